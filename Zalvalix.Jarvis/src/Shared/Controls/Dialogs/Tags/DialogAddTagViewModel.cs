/*
 * Holds the state of a dialog for entering a tag: the localized title, description and button
 * texts, the caller's list of existing tags, a text validator built with a 30-character limit, and
 * the done and cancel callbacks. The view writes the typed text to InputText and then calls
 * NotifyInputTextChanged. InputTextChanged handlers then re-read Items to get the existing tags
 * that match the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags
{
    public class DialogAddTagViewModel : DialogViewModel
    {
        private const int MaxNumberOfCharacters = 30;
        private readonly string _titleTextId;
        private readonly string _descriptionTextId;
        private readonly IList<string> _items;
        private readonly string _doneTextId;
        private readonly string _cancelTextId;
        private readonly Action<string> _doneAction;
        private Action _cancelAction;
        private string _inputText;
        private readonly IValidator _validator;
        private readonly ITextLocalization _textLocalization;
        private EditTextViewModelBase _inputViewModel;

        public event EventHandler? InputTextChanged;

        public string Title => _textLocalization.GetLocalizedText(_titleTextId);

        public string Description => _textLocalization.GetLocalizedText(_descriptionTextId);

        public string DoneText => _textLocalization.GetLocalizedText(_doneTextId);

        public string CancelText => _textLocalization.GetLocalizedText(_cancelTextId);

        /// <summary>
        /// Setting this raises no event, so without a following NotifyInputTextChanged call,
        /// listeners are not told to re-read Items.
        /// </summary>
        public string InputText
        {
            get => _inputText;
            set => _inputText = value;
        }

        /// <summary>
        /// Builds a new list on each read with the tags that contain the input as a case-sensitive
        /// ordinal substring. The initial empty input matches every tag, and input "oo" keeps
        /// "Roof" and "Door" but drops "Wall".
        /// </summary>
        public IList<string> Items => _items.Where(tag => tag.Contains(_inputText)).ToList();

        public Action<string> DoneAction => _doneAction;

        public Action CancelAction
        {
            get => _cancelAction;
            set => _cancelAction = value;
        }

        public IValidator TextValidator => _validator;

        public EditTextViewModelBase InputViewModel => _inputViewModel;

        public DialogAddTagViewModel(string titleTextId, string descriptionTextId, string doneTextId, string cancelTextId, IList<string> items, ITextLocalization textLocalization, Action<string> doneAction, Action cancelAction)
        {
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _items = items;
            _doneTextId = doneTextId;
            _cancelTextId = cancelTextId;
            _doneAction = doneAction;
            _cancelAction = cancelAction;
            _inputText = "";
            // The empty string and the 30-character limit go to TextValidator, which is exposed
            // through the TextValidator property.
            _validator = new TextValidator(string.Empty, MaxNumberOfCharacters);
            _textLocalization = textLocalization;
            // Nothing in this class copies text between this edit-text view model and InputText.
            _inputViewModel = new EditTextViewModelBase();
        }

        public void NotifyInputTextChanged()
        {
            InputTextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
