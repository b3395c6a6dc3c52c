using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    /// <summary>
    /// One item chosen for export.
    /// </summary>
    public interface IExportItem
    {
        /// <summary>
        /// Gets the identifier of the export item.
        /// </summary>
        IdType Id { get; }

        /// <summary>
        /// Gets the file of the export item.
        /// </summary>
        DistoFile File { get; }
    }
}
