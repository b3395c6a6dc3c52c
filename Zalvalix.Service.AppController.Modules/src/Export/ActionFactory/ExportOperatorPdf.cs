namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Common.Settings;
    using global::Zalvalix.DataModel.Export;
    using global::Zalvalix.DataModel.Export.SceneExport;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.DistoFileManagement;
    using global::Zalvalix.Service.Persistence;
    using Zalvatia.Framework.Common.Wrappers;
    using System.Collections.Generic;

    /// <summary>
    /// Custom class for PDF export that uses overriden factory method
    /// </summary>
    public partial class ExportOperatorPdf : ExportOperatorBase
    {
        /// <summary>
        /// Stores export config
        /// </summary>
        private readonly ExportConfig _exportConfig;

        /// <summary>
        /// Constructor for pdf export operator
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
        /// <param name="settingsService">Stores settings service</param>
        /// <param name="deployItems">Flag that determines if default items (settings or other) should be deployed</param>
        public ExportOperatorPdf(DistoFileService fileService, ExportPersistence persistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, ISettingsService settingsService, bool deployItems)
            : base(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, deployItems)
        {
            // Shares its pattern with the basic PDF operator, so both write "<name>_export.pdf"
            // for the same item name.
            Persistence.Format = "{0}_export.pdf";
            // A missing or unparsable font size setting falls back to Big.
            if (!Enum.TryParse(settingsService.GetSettingValue("reality_capture.font_size"), out PdfFontSizes fontSize))
            {
                fontSize = PdfFontSizes.Large;
            }
            // Scene lines always on and model lines always off; label visibility comes from the
            // user's settings.
            _exportConfig = new ExportConfig()
            {
                ExportSceneLines = true,
                ExportModelLines = false,
                ShowDistanceLabels = settingsService.GetSettingBoolValue("distance_show.labels"),
                ShowAreaLabels = settingsService.GetSettingBoolValue("area_show.labels"),
                ShowCircumferenceLabels = settingsService.GetSettingBoolValue("circumference_show.labels"),
                PdfFontSize = fontSize
            };
        }

        /// <summary>
        /// Determines whether export process should evaluate exported sketch
        /// </summary>
        /// <returns>Logical state</returns>
        protected override bool ShouldEvaluate()
        {
            // This full PDF is the only sketch operator here that asks the export process to
            // evaluate the sketch.
            return true;
        }

        /// <summary>
        /// Gets pdf export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, string> GetExportAction()
        {
            return ExportToPdf;
        }

        /// <summary>
        /// Gets pdf export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, List<string>> GetMultipleExportAction()
        {
            // Each item yields a single PDF.
            throw new NotSupportedException("No multiple splitted files export for pdf supported");
        }
    }
}
