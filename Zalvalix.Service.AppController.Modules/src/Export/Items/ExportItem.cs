using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.Export.Items
{
    /// <summary>
    /// Represents a single exportable item. It contains an id of <see cref="DistoFile"/> and the file itself.
    /// </summary>
    public class ExportItem : IExportItem
    {
        /// <summary>
        /// Id of <see cref="IExportItem.File"/>.
        /// </summary>
        public IdType Id { get; }

        /// <summary>
        /// Disto file to export.
        /// </summary>
        public DistoFile File { get; }

        /// <summary>
        /// Constructor creates an exportable item from given <see cref="DistoFile"/>.
        /// </summary>
        /// <param name="file">Contentfile e.g. <see cref="SketchModel"/>.</param>
        public ExportItem(DistoFile file)
        {
            // file must not be null, because its ContentId is read straight away.
            Id = file.ContentId;
            File = file;
        }
    }
}
