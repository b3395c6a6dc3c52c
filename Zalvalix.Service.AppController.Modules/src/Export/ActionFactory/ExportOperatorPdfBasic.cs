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
    /// Custom class for PDF type export that uses overriden factory method
    /// </summary>
    public partial class ExportOperatorPdfBasic : ExportOperatorBase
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
        /// <param name="settingsService">Stores setting service</param>
        /// <param name="deployItems">Flag that determines if default items (settings or other) should be deployed</param>
        public ExportOperatorPdfBasic(DistoFileService fileService, ExportPersistence persistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, ISettingsService settingsService, bool deployItems)
            : base(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, deployItems)
        {
            // Same pattern as the full PDF export, so exporting one item both ways writes to the
            // same file name.
            Persistence.Format = "{0}_export.pdf";
            // A missing or unparsable font size setting falls back to Big.
            if (!Enum.TryParse(settingsService.GetSettingValue("reality_capture.font_size"), out PdfFontSizes fontSize))
            {
                fontSize = PdfFontSizes.Large;
            }
            // Built the same way as the full PDF config, so label settings behave identically in
            // both.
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
            // The basic PDF skips sketch evaluation, which is what sets it apart from the full PDF
            // operator.
            return false;
        }

        /// <summary>
        /// Gets pdf basic export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, string> GetExportAction()
        {
            return ExportToPdfBasic;
        }

        /// <summary>
        /// Gets pdf basic export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, List<string>> GetMultipleExportAction()
        {
            // Each item yields a single PDF.
            throw new NotSupportedException("No multiple splitted files export for pdf basic supported");
        }
    }
}
