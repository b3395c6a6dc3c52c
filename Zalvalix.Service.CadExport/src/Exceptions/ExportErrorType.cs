namespace Zalvalix.Service.CadExport.Exceptions
{
    /// <summary>
    /// Export failures reported to the user in an error dialog.
    /// </summary>
    public enum ExportErrorType
    {
        /// <summary>
        /// Not all rooms have a room height (see RoomHeightZeroException).
        /// </summary>
        RoomHeightZero
    }
}
