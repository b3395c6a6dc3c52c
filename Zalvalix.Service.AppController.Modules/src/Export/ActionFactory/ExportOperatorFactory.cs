namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using global::Zalvalix.DataModel.Common.Settings;
    using global::Zalvalix.DataModel.Export;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.DistoFileManagement;
    using global::Zalvalix.Service.Persistence;
    using Zalvatia.Framework.Common.Wrappers;

    /// <summary>
    /// Factory for providing export operators
    /// </summary>
    public class ExportOperatorFactory
    {
        /// <summary>
        /// Stores file service
        /// </summary>
        private readonly DistoFileService _fileService;

        /// <summary>
        /// Stores export persistence
        /// </summary>
        private readonly ExportPersistence _exportPersistence;

        /// <summary>
        /// Stores PDf export service for action usage
        /// </summary>
        private readonly IPdfExportService _pdfExport;

        /// <summary>
        /// Stores CAD export service for action usage
        /// </summary>
        private readonly ICadExportService _cadExport;

        /// <summary>
        /// Stores jpg export service for action usage
        /// </summary>
        private readonly IJpgExportService _jpgExport;

        /// <summary>
        /// Stores export process functional wrapper
        /// </summary>
        private readonly ExportValues _exportValues;

        /// <summary>
        /// Stores bitmap helper
        /// </summary>
        private readonly IBitmapUtility _bitmapUtility;

        /// <summary>
        /// Stores device helper
        /// </summary>
        private readonly IDeviceTools _deviceTools;

        /// <summary>
        /// Stores text localization service
        /// </summary>
        private readonly ITextLocalization _textLocalization;

        /// <summary>
        /// Stores settings
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Initializes an instance of <see cref="ExportOperatorFactory" />.
        /// </summary>
        /// <param name="fileService">Stores file service</param>
        /// <param name="exportPersistence">Stores export persistence</param>
        /// <param name="pdfExport">Stores PDf export service for action usage</param>
        /// <param name="cadExport">Stores CAD export service for action usage</param>
        /// <param name="jpgExport">Stores jpg export service for action usage</param>
        /// <param name="exportValues">Stores export process functional wrapper</param>
        /// <param name="bitmapUtility">Stores bitmap helper</param>
        /// <param name="deviceTools">Stores device helper</param>
        /// <param name="textLocalization">Stores localization service</param>
        /// <param name="settingsService">Stores settings service</param>
        public ExportOperatorFactory(DistoFileService fileService, ExportPersistence exportPersistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, ISettingsService settingsService)
        {
            _fileService = fileService;
            _exportPersistence = exportPersistence;
            _pdfExport = pdfExport;
            _cadExport = cadExport;
            _jpgExport = jpgExport;
            _exportValues = exportValues;
            _bitmapUtility = bitmapUtility;
            _deviceTools = deviceTools;
            _textLocalization = textLocalization;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Factory method that returns export operator based on type specified
        /// </summary>
        /// <param name="type">Type of export operator</param>
        /// <param name="deployItems">Flag that determines if default items (settings or other) should be deployed</param>
        /// <returns>Export operator</returns>
        public ExportOperatorBase GetActionOperator(ExportType type, bool deployItems)
        {
            // Every operator gets the same shared services; only the subclass and, for CAD, the
            // type differ.
            switch (type)
            {
                case ExportType.Jpg:
                    return new ExportOperatorJpg(_fileService, _exportPersistence, _pdfExport, _cadExport, _jpgExport, _exportValues, _bitmapUtility, _deviceTools, _textLocalization, _settingsService, deployItems);

                case ExportType.Pdf:
                    return new ExportOperatorPdf(_fileService, _exportPersistence, _pdfExport, _cadExport, _jpgExport, _exportValues, _bitmapUtility, _deviceTools, _textLocalization, _settingsService, deployItems);

                case ExportType.PdfBasic:
                    return new ExportOperatorPdfBasic(_fileService, _exportPersistence, _pdfExport, _cadExport, _jpgExport, _exportValues, _bitmapUtility, _deviceTools, _textLocalization, _settingsService, deployItems);

                // All six CAD types share one operator class, which picks its exporter and file
                // pattern from the type passed on.
                case ExportType.Dxf2D:
                case ExportType.Dxf2DRoomHeight:
                case ExportType.Dxf3D:
                case ExportType.Dwg2D:
                case ExportType.Dwg2DRoomHeight:
                case ExportType.Dwg3D:
                    // The CAD operator takes no settings service, so label and font settings do
                    // not reach CAD exports.
                    return new ExportOperatorCad(type, _fileService, _exportPersistence, _pdfExport, _cadExport, _jpgExport, _exportValues, _bitmapUtility, _deviceTools, _textLocalization, deployItems);

                default:
                    // Any export type without a case here, including types with an operator
                    // elsewhere, is rejected.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Gets PDF operator for disto action
        /// </summary>
        /// <returns>PDF operator</returns>
        public ExportOperatorBase GetPdfDistoOperator()
        {
            // The measurement PDF operator is never built through GetActionOperator and always
            // passes false for deployItems.
            return new ExportOperatorPdfDisto(_fileService, _exportPersistence, _pdfExport, _cadExport, _jpgExport, _exportValues, _bitmapUtility, _deviceTools, _textLocalization, false);
        }
    }
}
