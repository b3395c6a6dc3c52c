/*
 * One entry of a dialog list: a text id shown localized, an integer resource id, a purchase flag
 * and the action run on click. Click runs the action and logs any exception instead of letting it
 * reach the caller.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvatia.Framework.Logging;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList
{
    public class DialogListItemViewModel : ViewModelBase
    {
        private readonly string _textId;
        private readonly int _resourceId;

        private readonly ILogger _logger;
        private readonly ITextLocalization _textLocalization;

        private readonly Action _action;

        public bool EnabledPurchase { get; set; } = false;
        public int ResourceId => _resourceId;
        public string Text => TextLocalization.GetLocalizedText(_textId);

        public void Click()
        {
            try
            {
                // A null action also ends in the catch, because invoking a null delegate throws
                // NullReferenceException.
                _action.Invoke();
            }
            catch (Exception e)
            {
                _logger.Error("Failed to execute action", e);
            }
        }

        public DialogListItemViewModel(string textId, int resourceId, ITextLocalization textLocalization, Action action)
        {
            _textId = textId;
            _resourceId = resourceId;
            _action = action;
            _logger = LogManager.GetLogger(GetType());
            _textLocalization = textLocalization;
        }
    }
}
