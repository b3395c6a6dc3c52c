namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System.Collections.Generic;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Disto;
    using global::Zalvalix.DataModel.Export;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.AppController.Modules.Export.Items;
    using global::Zalvalix.Service.DistoFileManagement;
    using global::Zalvalix.Service.Persistence;
    using Zalvatia.Framework.Common.Wrappers;

    /// <summary>
    /// Custom class for export disto area action
    /// </summary>
    public class ExportOperatorPdfDisto : ExportOperatorBase
    {
        /// <summary>
        /// Constructor for pdf disto export operator
        /// </summary>
        /// <param name="fileService">Stores file service</param>
        /// <param name="persistence">Stores persistence service</param>
        /// <param name="pdfExport">Stores PDF export service for action usage</param>
        /// <param name="cadExport">Stores CAD export service for action usage</param>
        /// <param name="jpgExport">Stores JPG export service for action usage</param>
        /// <param name="exportValues">Stores export process functional wrapper</param>
        /// <param name="bitmapUtility">Stores bitmap helper</param>
        /// <param name="deviceTools">Stores device helper</param>
        /// <param name="textLocalization">Stores text localization service</param>
        /// <param name="deployItems">Flag that determines if default items (settings or other) should be deployed</param>
        public ExportOperatorPdfDisto(DistoFileService fileService, ExportPersistence persistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, bool deployItems)
            : base(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, deployItems)
        {
            // This pattern only lasts until the first export, which replaces it.
            Persistence.Format = "{0}.pdf";
        }

        /// <summary>
        /// Determines whether export process should evaluate exported sketch
        /// </summary>
        /// <returns>Logical state</returns>
        protected override bool ShouldEvaluate()
        {
            // Measurement PDFs request evaluation like the full sketch PDF.
            return true;
        }

        /// <summary>
        /// Gets pdf export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override System.Func<IExportItem, string> GetExportAction()
        {
            return ExportToPdf;
        }

        /// <summary>
        /// Gets pdf export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override System.Func<IExportItem, List<string>> GetMultipleExportAction()
        {
            throw new System.NotSupportedException("No multiple splitted files export for disto pdf supported");
        }

        /// <summary>
        /// Exported PDFs open in the device's PDF viewer.
        /// </summary>
        protected override System.Action<string> GetOpenAction()
        {
            return DeviceTools.OpenPdf;
        }

        /// <summary>
        /// Pdf custom export action
        /// </summary>
        /// <param name="item">Stores export item</param>
        /// <returns>Returns exported file name</returns>
        private string ExportToPdf(IExportItem item)
        {
            // Replaces the constructor pattern on each call, so the saved name always ends in
            // "_export.pdf".
            Persistence.Format = "{0}_export.pdf";

            // Any item that is not a DistoExportItem gives null measurements, which are still
            // passed to the PDF exporter.
            var measurements = (item as DistoExportItem)?.ExportItems;
            // The name comes from localized text, not from the item, so every measurement export
            // starts from the same base name.
            var defaultName = DefaultNameHelper.GetDistoExportName(TextLocalization);
            var fileName = Persistence.GetDistoFileName(defaultName);
            var path = Persistence.SaveExportToFolder(fileName,
                output => PdfExport.ExportDistoItems(measurements, output, fileName));
            return path;
        }
    }
}
