using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using System.Collections.Generic;


namespace Zalvalix.Service.AppController.Modules.Export.Items
{
    /// <summary>
    /// Export item to define a list of disto items.
    /// </summary>
    public class DistoExportItem : IExportItem
    {
        /// <summary>
        /// Disto container items.
        /// </summary>
        public List<DistoItemContainer> ExportItems { get; }

        /// <summary>
        /// Always empty, no use for it.
        /// </summary>
        public IdType Id { get; }

        /// <summary>
        /// Always empty, no use for it.
        /// </summary>
        public DistoFile File { get; }

        /// <summary>
        /// Id and File are always null. Code that reads IExportItem.File has to handle this type.
        /// </summary>
        public DistoExportItem(List<DistoItemContainer> exportItems)
        {
            ExportItems = exportItems;

            Id = null;
            File = null;
        }
    }
}
