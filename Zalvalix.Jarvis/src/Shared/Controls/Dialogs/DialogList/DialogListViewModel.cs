/*
 * Describes a list dialog: title, description and cancel text ids resolved through the given
 * localization service on every read, plus the item view models and an abort action. It only
 * stores what the constructor receives; the view reads these properties and calls the actions
 * itself.
 */
using Zalvalix.DataModel.Localization;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList
{
    public class DialogListViewModel : DialogViewModel
    {
        private readonly string _titleTextId;
        private readonly string _descriptionTextId;

        private readonly IList<DialogListItemViewModel> _items;
        private readonly string _cancelTextId;
        private readonly ITextLocalization _textLocalization;
        private readonly System.Action _abortAction;


        public string Title => _textLocalization.GetLocalizedText(_titleTextId);
        public string Description => _textLocalization.GetLocalizedText(_descriptionTextId);
        public string CancelText => _textLocalization.GetLocalizedText(_cancelTextId);

        public IList<DialogListItemViewModel> Items => _items;

        /// <summary>
        /// Never invoked here; the view decides when to call it.
        /// </summary>
        public System.Action AbortAction => _abortAction;

        public DialogListViewModel(string titleTextId, 
            string descriptionTextId,
            string cancelTextId,
            IList<DialogListItemViewModel> items,
            ITextLocalization textLocalization,
            System.Action abortAction)
        { 
            this._titleTextId = titleTextId;
            this._descriptionTextId = descriptionTextId;
            // The list is kept as passed, so later changes made by the caller show through Items.
            this._items = items;
            this._cancelTextId = cancelTextId;
            this._textLocalization = textLocalization;
            this._abortAction = abortAction;
        }
    }
}
