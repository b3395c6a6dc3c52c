namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Common.DistoFileModel;
    using global::Zalvalix.DataModel.Common.Settings;
    using global::Zalvalix.DataModel.Export;
    using global::Zalvalix.DataModel.Export.SceneExport;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.DistoFileManagement;
    using global::Zalvalix.Service.Persistence;
    using Zalvatia.Framework.Common.Wrappers;
    using System.Collections.Generic;
    using Zalvatia.Framework.Logging;

    /// <summary>
    /// Custom class for JPG export that uses overriden factory method
    /// </summary>
    public partial class ExportOperatorJpg : ExportOperatorBase
    {
        /// <summary>
        /// Stores export config
        /// </summary>
        private readonly ExportConfig _exportConfig;

        /// <summary>
        /// Constructor for jpg export operator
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
        public ExportOperatorJpg(DistoFileService fileService, ExportPersistence persistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, ISettingsService settingsService, bool deployItems)
            : base(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, deployItems)
        {
            // Set before anything else so every item of this operator is saved as
            // "<name>_export.jpg".
            Persistence.Format = "{0}_export.jpg";
            // A missing or unrecognised font size setting falls back to Big rather than failing
            // the export; Enum.TryParse also accepts a numeric string.
            if (!Enum.TryParse(settingsService.GetSettingValue("reality_capture.font_size"), out PdfFontSizes fontSize))
            {
                fontSize = PdfFontSizes.Large;
            }
            // Scene lines are always drawn and model lines never; only the three label flags
            // follow the user's settings.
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
            // JPG output never requests sketch evaluation.
            return false; // no evaluation for jpg
        }

        /// <summary>
        /// Gets jpg export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, string> GetExportAction()
        {
            return ExportToJpgAction;
        }

        /// <summary>
        /// Gets jpg export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, List<string>> GetMultipleExportAction()
        {
            // JPG output is always one image per item.
            throw new NotSupportedException("No multiple splitted files export for jpg supported");
        }

        /// <summary>
        /// JPG export action
        /// </summary>
        /// <param name="item">Stores exported item</param>
        /// <returns>Exported file name</returns>
        private string ExportToJpgAction(IExportItem item)
        {
            var file = item.File;
            // Sketch-on-photo and sketch-on-floor-plan both take the photo path, for SketchPdf
            // and Sketch content alike.
            switch (file.Content)
            {
                case DistoFileContents.SketchPdf:
                    if (file.Document.Sketch.SketchType == SketchType.SketchOnPhoto || file.Document.Sketch.SketchType == SketchType.SketchOnFloorPlan)
                    {
                        return ExportSketchOnPhotoToJpg(file);
                    }

                    return ExportSketchToJpg(file);

                case DistoFileContents.Plan:
                case DistoFileContents.Document:
                    // Plain sketch content is handed to the DistoFile overload, which checks the
                    // sketch type on its own.
                    return ExportToJpgAction(file);

                default:
                    throw new ArgumentOutOfRangeException(nameof(file.Content), file.Content, null);
            }
        }

        /// <summary>
        /// JPG export action
        /// </summary>
        /// <param name="file">Stores exported file</param>
        /// <returns>Exported file name</returns>
        private string ExportToJpgAction(DistoFile file)
        {
            switch (file.Content)
            {
                case DistoFileContents.Plan:
                case DistoFileContents.Document:
                    // As in the item overload, SketchOnPhoto and SketchOnFloorPlan take the photo path here;
                    // other sketch types fall through to the plain sketch export.
                    if (file.Document.Sketch.SketchType == SketchType.SketchOnPhoto || file.Document.Sketch.SketchType == SketchType.SketchOnFloorPlan)
                    {
                        return ExportSketchOnPhotoToJpg(file);
                    }

                    return ExportSketchToJpg(file);

                default:
                    // Any content other than Sketch is rejected, including SketchPdf passed
                    // directly to this overload.
                    throw new ArgumentOutOfRangeException(nameof(file.Content), file.Content, null);
            }
        }

        /// <summary>
        /// Creates location dto from model data object
        /// </summary>
        /// <param name="gpsData">Stores model location data</param>
        /// <returns>Data tranfer object</returns>
        private LocationDataDto GetDto(GeoLocation gpsData)
        {
            // Only latitude and longitude are copied into the transfer object.
            var locationDataDto = new LocationDataDto
            {
                Latitude = gpsData.Latitude,
                Longitude = gpsData.Longitude
            };
            return locationDataDto;
        }
    }
}
