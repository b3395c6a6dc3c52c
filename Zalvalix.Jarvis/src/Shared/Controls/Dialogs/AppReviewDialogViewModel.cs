/*
 * Holds the localized texts and button callbacks for a dialog with a positive, a negative and an
 * optional postpone choice. Each text property looks up its stored text id on every read, so a
 * language change shows on the next read. The six-argument constructor leaves PostponeAction and
 * the postpone text id null, while the eight-argument one fills all three buttons. The callbacks
 * can only be set through the constructors.
 */
using System;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class AppReviewDialogViewModel : DialogViewModel
    {
        private string _titleTextId;
        private string _descriptionTextId;
        private string _positiveButtonTextId;
        private string _postponeButtonTextId;
        private string _negativeButtonTextId;

        public Action PositiveAction { get; private set; }
        public Action PostponeAction { get; private set; }
        public Action NegativeAction { get; private set; }

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);
        public string DescriptionText => TextLocalization.GetLocalizedText(_descriptionTextId);
        public string PositiveButtonText => TextLocalization.GetLocalizedText(_positiveButtonTextId);
        public string PostponeButtonText => TextLocalization.GetLocalizedText(_postponeButtonTextId);
        public string NegativeButtonText => TextLocalization.GetLocalizedText(_negativeButtonTextId);

        /// <summary>
        /// Two-button form: the postpone action and its text id stay unset.
        /// </summary>
        public AppReviewDialogViewModel(Action positiveAction, Action negativeAction, string titleTextId,
            string descriptionTextId, string positiveButtonTextId, string negativeButtonTextId)
        {
            PositiveAction = positiveAction;
            NegativeAction = negativeAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _positiveButtonTextId = positiveButtonTextId;
            _negativeButtonTextId = negativeButtonTextId;
        }
        /// <summary>
        /// Three-button form that adds the postpone action and its text id to the two-button form.
        /// </summary>
        public AppReviewDialogViewModel(Action positiveAction, Action postponeAction, Action negativeAction, string titleTextId,
            string descriptionTextId, string positiveButtonTextId, string postponeButtonTextId, string negativeButtonTextId)
        {
            PositiveAction = positiveAction;
            PostponeAction = postponeAction;
            NegativeAction = negativeAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _positiveButtonTextId = positiveButtonTextId;
            _postponeButtonTextId = postponeButtonTextId;
            _negativeButtonTextId = negativeButtonTextId;
        }
    }
}
