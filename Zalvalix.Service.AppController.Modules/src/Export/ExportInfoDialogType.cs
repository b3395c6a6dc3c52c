namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// Dialogs the export evaluation asks the UI to show before an export starts.
    /// </summary>
    public enum ExportInfoDialogType
    {
        /// <summary>
        /// User details are missing: enter them now (yes) or export without them (no).
        /// </summary>
        UpdateUserInfo,

        /// <summary>
        /// The export will take long: the user confirms before it starts.
        /// </summary>
        ExportConfirmation
    }
}
