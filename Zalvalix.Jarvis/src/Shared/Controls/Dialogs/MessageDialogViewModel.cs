/*
 * Backs a one-button message dialog. A flag decides whether the title and message are localization
 * ids or literal text, while the OK label is always localized.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class MessageDialogViewModel : DialogViewModel
    {
        #region Private data

        readonly string _titleTextId;
        readonly string _messageTextId;
        readonly string _okBtnTextId;
        /// <summary>
        /// Defaults to true, so title and message are looked up; false shows them exactly as
        /// passed. The OK label ignores this flag.
        /// </summary>
        readonly bool _shouldUseStringsAsIds;
        readonly Action _okBtnAction;
        #endregion

        public string TitleText
        {
            get
            {
                return _shouldUseStringsAsIds ? TextLocalization.GetLocalizedText(_titleTextId) : _titleTextId;
            }
        }
        public string MessageText
        {
            get
            {
                return _shouldUseStringsAsIds ? TextLocalization.GetLocalizedText(_messageTextId) : _messageTextId;
            }
        }
        public string OkBtnText
        {
            get
            {
                return TextLocalization.GetLocalizedText(_okBtnTextId);
            }
        }

        public Action OkBtnAction
        {
            get { return _okBtnAction; }
        }

        /// <summary>
        /// OkBtnAction stays null with this overload.
        /// </summary>
        public MessageDialogViewModel(string titleTextId, string messageTextId, string okBtnTextId, bool shouldUseStringsAsIds = true)
        {
            _titleTextId = titleTextId;
            _messageTextId = messageTextId;
            _okBtnTextId = okBtnTextId;
            _shouldUseStringsAsIds = shouldUseStringsAsIds;
        }

        public MessageDialogViewModel(string titleTextId, string messageTextId, string okBtnTextId, Action okBtnAction, bool shouldUseStringsAsIds = true)
        {
            _titleTextId = titleTextId;
            _messageTextId = messageTextId;
            _okBtnTextId = okBtnTextId;
            _okBtnAction = okBtnAction;
            _shouldUseStringsAsIds = shouldUseStringsAsIds;
        }

      
    }
}
