/*
 * Backs a dialog with a title, a description, an image, two buttons and a set of named choices,
 * each mapped to an action. The selected key is kept in CurrentChoice, which the caller or the
 * view sets; texts are localized from their ids on each read.
 */
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class RadioButtonViewModel : DialogViewModel
    {
        #region Private fields

        readonly string _titleTextId;
        readonly string _descriptionTextId;
        readonly string _leftBtnTextId;
        readonly string _rightBtnTextId;

        #endregion

        #region Public

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);
        public  string DescriptionText => TextLocalization.GetLocalizedText(_descriptionTextId);

        public  string LeftBtnText => TextLocalization.GetLocalizedText(_leftBtnTextId);

        public  string RightBtnText => TextLocalization.GetLocalizedText(_rightBtnTextId);

        public int ImageId { get; private set; }

        /// <summary>
        /// Stored as passed, so changes the caller later makes to this dictionary also show here.
        /// </summary>
        public Dictionary<string, Action> Choices { get; private set; }

        public Action LeftButtonAction { get; private set; }

        /// <summary>
        /// Null until someone sets it, unless the longer constructor receives a default choice.
        /// </summary>
        public string CurrentChoice { get; set; }

        #endregion

        #region Ctor

        public RadioButtonViewModel(string titleTextId, string descriptionTextId,
            string leftBtnTextId, string rightBtnTextId,int imageId, Dictionary<string, Action> choices)
        {
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _leftBtnTextId = leftBtnTextId;
            _rightBtnTextId = rightBtnTextId;
            ImageId = imageId;
            Choices = choices;
        }

        /// <summary>
        /// A null defaultChoice leaves CurrentChoice unset; LeftButtonAction is set only by this
        /// overload and stays null with the shorter one.
        /// </summary>
        public RadioButtonViewModel(string titleTextId, string descriptionTextId,
            string leftBtnTextId, string rightBtnTextId, int imageId , Dictionary<string, Action> choices, Action leftButtonAction ,string defaultChoice = null) :
            this(titleTextId, descriptionTextId, leftBtnTextId, rightBtnTextId,imageId ,choices)
        {
            LeftButtonAction = leftButtonAction;
            if (defaultChoice != null)
                CurrentChoice = defaultChoice;
        }

        #endregion
    }
}
