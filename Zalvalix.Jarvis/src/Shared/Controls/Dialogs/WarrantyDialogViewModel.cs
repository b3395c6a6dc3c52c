/*
 * Backs a dialog whose OK button opens the warranty URL passed to the constructor and whose cancel
 * button runs an optional callback. All four text ids are fixed in the constructor, and each one
 * is exposed both raw and localized.
 */
using System;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class WarrantyDialogViewModel : DialogViewModel
    {
        private readonly string _titleTextId;
        private readonly string _descriptionTextId;
        private readonly string _cancelBtnTextId;
        private readonly string _okBtnTextId;
        private readonly string _warrantyUrl;
        private Action _cancelAction;

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        public string TitleTextId => _titleTextId;

        public string DescriptionText => TextLocalization.GetLocalizedText(_descriptionTextId);

        public string DescriptionTextId => _descriptionTextId;

        public string CancelBtnText => TextLocalization.GetLocalizedText(_cancelBtnTextId);

        public string CancelBtnTextId => _cancelBtnTextId;

        public string OkBtnText => TextLocalization.GetLocalizedText(_okBtnTextId);

        public string WarrantyUrl => _warrantyUrl;

        public string OkBtnTextId => _okBtnTextId;

        /// <summary>
        /// Returns a new delegate on each read; invoking that delegate passes _warrantyUrl to
        /// SyncedLauncher.Open.
        /// </summary>
        public Action OkAction => () => SyncedLauncher.Open(_warrantyUrl);

        /// <summary>
        /// Settable by the owner; this class neither sets nor invokes it.
        /// </summary>
        public Action FinishAction { get; set; }

        public Action CancelAction => _cancelAction;

        /// <summary>
        /// cancelAction defaults to null, so CancelAction can be null and must be checked before it
        /// is invoked.
        /// </summary>
        public WarrantyDialogViewModel(string warrantyUrl, Action cancelAction = null)
        {
            _titleTextId = "my_devices.successfully_connected";
            _descriptionTextId = "my_devices.extend_warranty";
            _cancelBtnTextId = "my_devices.skip";
            _okBtnTextId = "my_devices.ok";
            _warrantyUrl = warrantyUrl;
            _cancelAction = cancelAction;
        }
    }
}
