/*
 * Turns Disto measurement data into PDF reports, and in one case passes a raw JPEG through, all
 * from one service class. Each public export builds front-page header data from the DistoFile and
 * hands off to an internal method. That method opens a PdfContext of a fixed ReportType on the
 * output stream, builds a DrawingContext, adds the front page and lets a report-specific exporter
 * draw the body. It then calls Write before the context is disposed. Document-style exports then
 * append one reality-capture section per scene, filtered by a start/end range kept in instance
 * fields and reported through ProgressChanged. Errors are logged and rethrown, and timing goes to
 * a static logger shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Pdf;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Resources;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport
{
    /// <summary>
    /// Besides the injected collaborators, its only mutable state is the scene range and counter
    /// fields and the ProgressChanged event. Every export call builds fresh PdfContext,
    /// DrawingContext and exporter objects.
    /// </summary>
    public class PdfExportInterface : IPdfExportService
    {
        /// <summary>
        /// Static, so timing entries from every instance and every export go through this one
        /// logger. Each InitializeAndStart below is paired with an End using the same tag. In the
        /// try/catch methods that End is reached only when no exception escapes.
        /// </summary>
        public static readonly PdfExportTimeLogger TimeLogger = new PdfExportTimeLogger();

        private const string P2PMeasure3DPhotoName = "P2PMeasure3D.jpg";
        private readonly IExportSettings _settings;
        private readonly IBasicTextLocalization _textLocalization;
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly IExportGeoProvider _geoProvider;
        /// <summary>
        /// Used only in ExtractSceneImage, to get an image accessor for a scene.
        /// </summary>
        private readonly ISceneAccessorFactory _factory;
        /// <summary>
        /// Supplies the project file and the per-scene DistoFiles. It also deploys the stereo data,
        /// which must happen before a scene image can be read.
        /// </summary>
        private readonly IExportFileService _fileService;
        /// <summary>
        /// Exposed as Values and passed to the header, sketch and Measure3D exporters. The scene,
        /// item and sketch-on-photo exporters do not receive it.
        /// </summary>
        private readonly ExportValues _exportValues;
        private readonly IExportBitmapUtility _bitmapUtility;
        /// <summary>
        /// Consulted only when the file's metadata carries an empty location.
        /// </summary>
        private readonly IExportLocationProvider _locationProvider;
        private readonly ITextMeter _textMeter;
        /// <summary>
        /// Passed to the sketch, sketch-on-photo and Measure3D exporters only.
        /// </summary>
        private readonly ICalculatorFactory _calculatorFactory;
        private readonly ILogger _logger;

        /// <summary>
        /// One-based count of scene references visited so far in the current document export.
        /// IsCurrentSceneAdded increments it before each range test, and
        /// InitializeSceneNotification resets it to zero.
        /// </summary>
        private int _currentSceneNumber;
        /// <summary>
        /// Taken from Document.NumberOfScenes and sent as the total in every progress event,
        /// whatever range was selected.
        /// </summary>
        private int _totalNumberOfScenes;
        /// <summary>
        /// Zero-based, inclusive bounds of the scenes to include, set by each range-taking export
        /// before any scene is visited. They stay on the instance until the next such export
        /// overwrites them.
        /// </summary>
        private int _startSceneIndex;
        private int _endSceneIndex;

        /// <summary>
        /// Raised once for each scene that passes the range test, just before that scene is loaded.
        /// It carries PreparingScenes, the current document-wide scene number and the document's
        /// scene total.
        /// </summary>
        public event EventHandler ProgressChanged;
        /// <summary>
        /// Same wiring as the constructor below, plus InitializeTempFolder. That method sets a
        /// static Apitron PDF Kit engine setting, so the folder applies to every PDF produced in
        /// the process afterwards, not only to this instance.
        /// </summary>
        public PdfExportInterface(IExportSettings settings,
            IBasicTextLocalization textLocalization,
            IBasicNumberLocalization numberLocalization,
            IExportGeoProvider geoProvider,
            ISceneAccessorFactory factory,
            IExportFileService fileService,
            ExportValues exportValues,
            IExportBitmapUtility bitmapUtility,
            IExportLocationProvider locationProvider,
            ITextMeter textMeter,
            ICalculatorFactory calculatorFactory,
            ILogger logger,
            string tempDirectory)
        {
            _settings = settings;
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _geoProvider = geoProvider;
            _factory = factory;
            _fileService = fileService;
            _exportValues = exportValues;
            _bitmapUtility = bitmapUtility;
            _locationProvider = locationProvider;
            _textMeter = textMeter;
            _calculatorFactory = calculatorFactory;
            _logger = logger;
            InitializeTempFolder(tempDirectory);
        }

        /// <summary>
        /// Leaves the Apitron temp folder at whatever value it already holds.
        /// </summary>
        public PdfExportInterface(IExportSettings settings,
            IBasicTextLocalization textLocalization,
            IBasicNumberLocalization numberLocalization,
            IExportGeoProvider geoProvider,
            ISceneAccessorFactory factory,
            IExportFileService fileService,
            ExportValues exportValues,
            IExportBitmapUtility bitmapUtility,
            IExportLocationProvider locationProvider,
            ITextMeter textMeter,
            ICalculatorFactory calculatorFactory,
            ILogger logger)
        {
            _settings = settings;
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _geoProvider = geoProvider;
            _factory = factory;
            _fileService = fileService;
            _exportValues = exportValues;
            _bitmapUtility = bitmapUtility;
            _locationProvider = locationProvider;
            _textMeter = textMeter;
            _calculatorFactory = calculatorFactory;
            _logger = logger;
        }

        /// <summary>
        /// Read-only view of the injected ExportValues, the same instance the header, sketch and
        /// Measure3D exporters receive.
        /// </summary>
        public ExportValues Values => _exportValues;

        /// <summary>
        /// Exports a list of measurement items rather than a DistoFile. The header therefore comes
        /// from settings and the file name instead of project metadata, and the timing tag wraps
        /// the whole call.
        /// </summary>
        public void ExportDistoItems(IList<DistoItemContainer> items, Stream output, string fileName)
        {
            const string logTag = "ExportDistoItemsToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            var headerInfo = ExportHeaderInfoHelper.GetZalvalixExportHeaderInfo(_settings, _bitmapUtility, fileName);
            ExportDistoItemsToPdf(headerInfo, items, output);
            // Skipped if ExportDistoItemsToPdf rethrows, which leaves this tag started but not
            // ended.
            TimeLogger.End(logTag, _logger);
        }

        /// <summary>
        /// Produces a Disto report: a Disto-specific front page followed by the measurement table,
        /// both drawn through one DrawingContext typed from the context.
        /// </summary>
        internal void ExportDistoItemsToPdf(ExportHeaderInfo headerInfo, IList<DistoItemContainer> items, Stream output)
        {
            try
            {
                // The using block disposes the PdfContext whether or not drawing succeeds. Write
                // is the last step inside it, so every page has been added before the document is
                // written.
                using (var pdfContext = new PdfContext(output, ReportType.Disto, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    AddDisto(headerInfo, pdfContext, drawingContext);
                    AddDistoTable(items, pdfContext, drawingContext);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                // Logs the error, then rethrows with a bare throw, so callers see the original
                // exception and stack trace.
                _logger?.LogError("Error in exporting DistoItems to PDF!", e);
                throw;
            }
        }
        /// <summary>
        /// Uses GenerateDistoFrontPage, not the GenerateFrontPage that Add calls for the other
        /// reports.
        /// </summary>
        private void AddDisto(ExportHeaderInfo headerInfo, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext)
        {
            var pdfHeader = new PdfHeader(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, Values, _logger);
            pdfHeader.GenerateDistoFrontPage(headerInfo);
        }
        /// <summary>
        /// Renders the items as a measurement report on the same PdfContext, after the front page.
        /// </summary>
        private void AddDistoTable(IList<DistoItemContainer> items, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext)
        {
            var pdfItemExporter = new PdfZalvalixItemExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, _logger);
            pdfItemExporter.GetZalvalixMeasurementReport(items);
        }
        /// <param name="distoFile">Contains the scene to be exported</param>
        /// <param name="scene">Scene to be exported</param>
        /// <param name="picture">Preprocessed picture of the scene</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportScene(DistoFile distoFile, Scene scene, JpgImage picture, Stream output)
        {
            // Default configuration. The caller supplies the picture, so no stereo data is
            // deployed.
            ExportScene(distoFile, scene, picture, output, ExportConfig.Default);
        }
        /// <param name="distoFile">Contains the scene to be exported</param>
        /// <param name="scene">Scene to be exported</param>
        /// <param name="picture">Preprocessed picture of the scene</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportScene(DistoFile distoFile, Scene scene, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            // The picture is used as given; only the header is derived from the DistoFile.
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSceneToPdf(headerInfo, scene, picture, output, exportConfig);
        }
        /// <summary> Exports a Scene of the given DistoFile. </summary>
        /// <param name="distoFile">Contains the scene to be exported</param>
        /// <param name="scene">Scene to be exported</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportScene(DistoFile distoFile, Scene scene, Stream output)
        {
            // Default configuration; the overload below extracts the scene image from the file.
            ExportScene(distoFile, scene, output, ExportConfig.Default);
        }
        /// <summary> Exports a Scene of the given DistoFile. </summary>
        /// <param name="distoFile">Contains the scene to be exported</param>
        /// <param name="scene">Scene to be exported</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportScene(DistoFile distoFile, Scene scene, Stream output, ExportConfig exportConfig)
        {
            // ExtractSceneImage is called directly here, not through TryExtractSceneImage. A
            // stereo-data deployment failure therefore leaves this call as an
            // OutOfMemoryException, before any PDF is started.
            var picture = ExtractSceneImage(distoFile, scene);
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSceneToPdf(headerInfo, scene, picture, output, exportConfig);
        }
        /// <summary>
        /// Single-scene export: front page, then one reality-capture report. It neither reads nor
        /// changes the scene range fields, so they keep whatever an earlier document export left.
        /// </summary>
        internal void ExportSceneToPdf(ExportHeaderInfo headerInfo, Scene scene, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            const string logTag = "ExportSceneToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.RealityCapture, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    Add(headerInfo, pdfContext, drawingContext);
                    ExportSceneToPdf(scene, picture, pdfContext, drawingContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting Reality Capture to PDF!", e);
                throw;
            }
            // Reached only on success; on failure the exception leaves before this tag is closed.
            TimeLogger.End(logTag, _logger);
        }
        /// <summary>
        /// The same config goes both to the exporter's constructor and to GetRealityCaptureReport.
        /// </summary>
        private void ExportSceneToPdf(Scene scene, JpgImage picture, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext, ExportConfig exportConfig)
        {
            var pdfSceneExporter = new PdfSceneExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, exportConfig, _logger);
            pdfSceneExporter.GetRealityCaptureReport(scene, picture, exportConfig);
        }
        /// <summary>
        /// Static, so it needs no instance. It deploys the resources listed in
        /// PdfResourceConstants.DeployedResources through the given IO abstraction.
        /// </summary>
        public static void DeployEmbeddedResources(IExportSystemIo systemIo)
        {
            PdfResourceHelper.DeployEmbeddedResources(systemIo, PdfResourceConstants.DeployedResources);
        }
        /// <summary>
        /// No PDF or header is involved. The stream is neither flushed nor closed by this method.
        /// </summary>
        public void ExportJpgImageToFile(JpgImage image, Stream output)
        {
            try
            {
                // Writes the whole byte array in one call, from offset 0 to Data.Length.
                output.Write(image.Data, 0, image.Data.Length);
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting Sketch to JPG!", e);
                throw;
            }
        }
        public void ExportSketchOnPhoto(DistoFile distoFile, JpgImage picture, Stream output)
        {
            ExportSketchOnPhoto(distoFile, picture, output, ExportConfig.Default);
        }
        /// <summary>
        /// Only distoFile.Document reaches the sketch-on-photo report; the file itself is used just
        /// for the header metadata.
        /// </summary>
        public void ExportSketchOnPhoto(DistoFile distoFile, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSketchOnPhotoToPdf(headerInfo, distoFile.Document, picture, output, exportConfig);
        }
        /// <summary>
        /// Same shape as the scene export, with ReportType.SketchOnPhoto: front page, then the
        /// sketch-on-photo report over the given picture.
        /// </summary>
        internal void ExportSketchOnPhotoToPdf(ExportHeaderInfo headerInfo, Document document, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            const string logTag = "ExportSketchOnPhotoToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.SketchOnPhoto, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    Add(headerInfo, pdfContext, drawingContext);
                    ExportSketchOnPhoto(document, picture, pdfContext, drawingContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }
        public void ExportSketchMeasure3D(DistoFile distoFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex)
        {
            ExportSketchMeasure3D(distoFile, picture, output, startSceneIndex, endSceneIndex, ExportConfig.Default);
        }
        public void ExportSketchMeasure3D(DistoFile distoFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSketchMeasure3DToPdf(headerInfo, distoFile, picture, output, startSceneIndex, endSceneIndex, exportConfig);
        }
        /// <summary>
        /// Public, unlike the other *ToPdf methods. Builds a Sketch-type PDF: front page, the
        /// Measure3D report for the document and picture, then the document's reality-capture
        /// scenes limited to the given range.
        /// </summary>
        public void ExportSketchMeasure3DToPdf(ExportHeaderInfo headerInfo, DistoFile distoFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            // The range is taken from the arguments and stored for IsCurrentSceneAdded.
            _startSceneIndex = startSceneIndex;
            _endSceneIndex = endSceneIndex;
            const string logTag = "ExportSketchMeasure3D";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.Sketch, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    // This exporter and the scenes below use the given export config.
                    var pdfP2PMeasure3DExporter = new PdfP2PMeasure3DExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, Values, _calculatorFactory, exportConfig, _logger);
                    // Add runs before GetMeasure3DReport, so the front page is drawn first even
                    // though the exporter object already exists.
                    Add(headerInfo, pdfContext, drawingContext);
                    pdfP2PMeasure3DExporter.GetMeasure3DReport(distoFile.Document, picture);
                    // Takes the whole DistoFile, not only its Document, because each scene
                    // reference is resolved through the file service relative to that file.
                    AddRealityCaptureItems(distoFile, pdfContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }
        private void ExportSketchOnPhoto(Document document, JpgImage picture, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext, ExportConfig exportConfig)
        {
            // Draws the full sketch-on-photo report. The import-plan path calls the same report
            // and then adds a layout.
            var pdfSketchOnPhotoExporter = new PdfSketchOnPhotoExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, _calculatorFactory, exportConfig, _logger);
            pdfSketchOnPhotoExporter.GetSketchOnPhotoReport(document, picture);
        }
        public void ExportSketchOnPhotoBasic(DistoFile distoFile, JpgImage picture, Stream output)
        {
            ExportSketchOnPhotoBasic(distoFile, picture, output, ExportConfig.Default);
        }

        public void ExportSketchOnPhotoBasic(DistoFile distoFile, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            // Basic variant: no header info is computed here.
            var document = distoFile.Document;
            ExportSketchOnPhotoBasicToPdf(document, picture, output, exportConfig);
        }
        /// <summary>
        /// Opens a SketchOnPhoto PDF without calling Add, so the output has no front page.
        /// </summary>
        public void ExportSketchOnPhotoBasicToPdf(Document document, JpgImage picture, Stream output, ExportConfig exportConfig)
        {
            const string logTag = "ExportSketchOnPhotoBasicToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.SketchOnPhoto, _logger))
                {
                    AddSketchOnPhotoBasic(document, picture, pdfContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }
        private void AddSketchOnPhotoBasic(Document document, JpgImage picture, PdfContext pdfContext, ExportConfig exportConfig)
        {
            // The DrawingContext is created here rather than by the caller, because the basic path
            // has no front page that would share it.
            var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
            var pdfSketchExporter = new PdfSketchOnPhotoExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, _calculatorFactory, exportConfig, _logger);
            pdfSketchExporter.GetSketchOnPhotoBasicReport(document, picture);
        }
        public void ExportSketch(DistoFile distoFile, Stream output)
        {
            ExportSketch(distoFile, output, ExportConfig.Default);
        }

        public void ExportSketch(DistoFile distoFile, Stream output, ExportConfig exportConfig)
        {
            // Header info comes from the file, the sketch body from its document.
            var document = distoFile.Document;
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSketchToPdf(headerInfo, document, output, exportConfig);
        }

        /// <summary>
        /// Internal shortcut to the default-config overload.
        /// </summary>
        internal void ExportSketchToPdf(ExportHeaderInfo headerInfo, Document document, Stream output)
        {
            ExportSketchToPdf(headerInfo, document, output, ExportConfig.Default);
        }

        /// <summary>
        /// Sketch report: front page, then the sketch tables and layout. Unlike
        /// ExportDocumentToPdf, no reality-capture scenes are appended.
        /// </summary>
        internal void ExportSketchToPdf(ExportHeaderInfo headerInfo, Document document, Stream output, ExportConfig exportConfig)
        {
            const string logTag = "ExportSketchToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.Sketch, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    Add(headerInfo, pdfContext, drawingContext);
                    CreateDocAndAddSketch(document, pdfContext, drawingContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }

        public void ExportSketchBasic(DistoFile distoFile, Stream output)
        {
            ExportSketchBasic(distoFile, output, ExportConfig.Default);
        }

        public void ExportSketchBasic(DistoFile distoFile, Stream output, ExportConfig exportConfig)
        {
            // Basic variant: only the document is passed on and no header is built.
            var document = distoFile.Document;
            ExportSketchBasicToPdf(document, output, exportConfig);
        }

        internal void ExportSketchBasicToPdf(Document document, Stream output)
        {
            ExportSketchBasicToPdf(document, output, ExportConfig.Default);
        }

        /// <summary>
        /// Same ReportType.Sketch and the same timing tag as ExportSketchToPdf, but with no front
        /// page; the body comes from GetBasicSketchReport.
        /// </summary>
        internal void ExportSketchBasicToPdf(Document document, Stream output, ExportConfig exportConfig)
        {
            const string logTag = "ExportSketchToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.Sketch, _logger))
                {
                    ExportBasicSketchToPdf(document, pdfContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }

        /// <summary>
        /// Builds its own DrawingContext, since no front page was drawn before it.
        /// </summary>
        private void ExportBasicSketchToPdf(Document document, PdfContext pdfContext, ExportConfig exportConfig)
        {
            var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
            var pdfSketchExporter = new PdfSketchExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, Values, _calculatorFactory, exportConfig, _logger);

            pdfSketchExporter.GetBasicSketchReport(document);
        }

        public void ExportImportPlan(DistoFile distoFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex)
        {
            ExportImportPlan(distoFile, picture, output, startSceneIndex, endSceneIndex, ExportConfig.Default);
        }

        public void ExportImportPlan(DistoFile distoFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            // The header comes from the file's metadata; the range and picture are passed through
            // unchanged.
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportSketchImportPlan(headerInfo, distoFile, picture, output, startSceneIndex, endSceneIndex, exportConfig);
        }

        /// <summary>
        /// The range fields are set first, so AddRealityCaptureItems filters the scenes appended
        /// after the import-plan pages.
        /// </summary>
        internal void ExportSketchImportPlan(ExportHeaderInfo headerInfo, DistoFile file, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            _startSceneIndex = startSceneIndex;
            _endSceneIndex = endSceneIndex;
            const string logTag = "ExportSketchImportPlanToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                // SketchImportPlan content gives ReportType.SketchImportPlan; any other content
                // value gives DocumentImportPlan.
                var pdfReportType = (file.Content == DistoFileContents.SketchImportPlan) ? ReportType.SketchImportPlan : ReportType.DocumentImportPlan;
                using (var pdfContext = new PdfContext(output, pdfReportType, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);
                    var document = file.Document;
                    Add(headerInfo, pdfContext, drawingContext);
                    ExportSketchImportPlan(document, picture, pdfContext, drawingContext, exportConfig);
                    AddRealityCaptureItems(file, pdfContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting sketch to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }
        /// <summary>
        /// Two passes with one exporter, in this order: the standard sketch-on-photo report, then
        /// the import-plan layout for the same document and picture.
        /// </summary>
        private void ExportSketchImportPlan(Document document, JpgImage picture, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext, ExportConfig exportConfig)
        {
            var pdfSketchOnPhotoExporter = new PdfSketchOnPhotoExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, _calculatorFactory, exportConfig, _logger);

            pdfSketchOnPhotoExporter.GetSketchOnPhotoReport(document, picture);
            pdfSketchOnPhotoExporter.AddSketchImportPlanLayout(document, picture);
        }
        /// <summary> Exports a whole DistoFile. </summary>
        /// <param name="distoFile">Contains the scenes to be exported</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportDocument(DistoFile distoFile, Stream output, int startSceneIndex, int endSceneIndex)
        {
            // Default configuration, same range handling as the overload below.
            ExportDocument(distoFile, output, startSceneIndex, endSceneIndex, ExportConfig.Default);
        }

        /// <summary> Exports a whole DistoFile. </summary>
        /// <param name="distoFile">Contains the scenes to be exported</param>
        /// <param name="output">PDF export output stream</param>
        public void ExportDocument(DistoFile distoFile, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            // Header info is computed once here and reused for the whole document PDF.
            var headerInfo = GetExportHeaderInfo(distoFile);
            ExportDocumentToPdf(headerInfo, distoFile, output, startSceneIndex, endSceneIndex, exportConfig);
        }
        /// <summary> Exports the sketch and all scenes of a document into one PDF format file.</summary>
        /// <param name="headerInfo">Contains the export header informations</param>
        /// <param name="distoFile">Contains the scenes to be exported</param>
        /// <param name="output">PDF export output stream</param>
        internal void ExportDocumentToPdf(ExportHeaderInfo headerInfo, DistoFile distoFile, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig)
        {
            // The range is stored before anything is drawn, and AddRealityCaptureItems reads it
            // later through IsCurrentSceneAdded. Example: start 2, end 4 admits counter values 3
            // to 5, so the third to fifth scenes counted over the whole document.
            _startSceneIndex = startSceneIndex;
            _endSceneIndex = endSceneIndex;
            const string logTag = "ExportDocumentToPdf";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                using (var pdfContext = new PdfContext(output, ReportType.SketchAndDocument, _logger))
                {
                    var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, pdfContext.Type);

                    Add(headerInfo, pdfContext, drawingContext);
                    CreateDocAndAddSketch(distoFile.Document, pdfContext, drawingContext, exportConfig);
                    AddRealityCaptureItems(distoFile, pdfContext, exportConfig);
                    pdfContext.Write();
                }
            }
            catch (OutOfMemoryException e)
            {
                // Caught ahead of the general handler only to log a memory-specific message; it is
                // rethrown the same way.
                _logger?.LogError("Error: Not enough Memory to export document to PDF!", e);
                throw;
            }
            catch (Exception e)
            {
                _logger?.LogError("Error in exporting document to PDF!", e);
                throw;
            }
            TimeLogger.End(logTag, _logger);
        }
        /// <summary>
        /// Draws the sketch report inside its own timing tag, nested within the caller's tag.
        /// </summary>
        private void CreateDocAndAddSketch(Document document, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext, ExportConfig exportConfig)
        {
            const string logTag = "DrawSketchTableAndLayout";
            TimeLogger.InitializeAndStart(logTag, _logger);
            var pdfSketchExporter = new PdfSketchExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, Values, _calculatorFactory, exportConfig, _logger);
            pdfSketchExporter.GetSketchReport(document);
            TimeLogger.End(logTag, _logger);
        }
        /// <summary>
        /// Appends the reality-capture scenes of every place in the document to the already open
        /// PdfContext. It builds its own DrawingContext typed RealityCapture instead of reusing the
        /// caller's, and shares one PdfSceneExporter across all places. Places are numbered from 1
        /// in enumeration order.
        /// </summary>
        private void AddRealityCaptureItems(DistoFile distoFile, PdfContext pdfContext, ExportConfig exportConfig)
        {
            var drawingContext = new Pdf.Drawing.DrawingContext(_textMeter, ReportType.RealityCapture);
            var document = distoFile.Document;
            // The place count is part of the tag, so runs with different counts are timed under
            // different tags.
            var logTag = $"AddRealityCaptureItems({document.Places.Count})";
            TimeLogger.InitializeAndStart(logTag, _logger);
            // Must run before the loop. IsCurrentSceneAdded counts up from the value set here, so
            // the range applies across the whole document rather than per place.
            InitializeSceneNotification(document.NumberOfScenes);
            var pdfSceneExporter = new PdfSceneExporter(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, exportConfig, _logger);
            var placeIndex = 1;
            foreach (var place in document.Places)
            {
                AddRealityCapture(distoFile, place, placeIndex, pdfSceneExporter, exportConfig);
                placeIndex++;
            }
            TimeLogger.End(logTag, _logger);
        }

        /// <summary>
        /// sceneIndex restarts at 1 for each place and serves only for logging and labels; the
        /// range test uses the document-wide counter. Example: place 1 has two scenes, place 2 has
        /// three, and the range is 1..3. The counter runs 1 to 5 and admits 2, 3 and 4: place 1
        /// scene 2, and place 2 scenes 1 and 2.
        /// </summary>
        private void AddRealityCapture(DistoFile distoFile, DocumentPlace place, int placeIndex, PdfSceneExporter pdfSceneExporter, ExportConfig exportConfig)
        {
            var sceneIndex = 0;
            foreach (var sceneRef in place.SceneReferences)
            {
                sceneIndex++;
                // The counter advances even for skipped references, so every reference, included
                // or not, moves the document-wide position.
                if (!IsCurrentSceneAdded()) continue;

                // Progress is reported before loading, so a scene later skipped for a missing id
                // has still produced an event.
                NotifyStartSceneExport();

                var logTag = $"Scene {sceneIndex} of DocumentPlace {placeIndex} deployment";
                TimeLogger.InitializeAndStart(logTag, _logger);
                // Throws FileNotFoundException when the scene's file cannot be obtained, which
                // ends the whole export rather than skipping the scene.
                var sceneDistoFile = TryGetSceneDistoFile(distoFile, sceneRef);
                // FirstOrDefault yields null when no scene in the loaded file has the referenced
                // id; that case is handled just below.
                var scene = sceneDistoFile.Scenes.FirstOrDefault(s => s.Id.Equals(sceneRef.SceneId));
                // A missing scene id does not stop the export: a warning is logged, the timer tag
                // is closed and the loop moves on.
                if (scene == null)
                {
                    _logger?.LogWarning($"The DistoFile {sceneRef.CmiFileName} does not contain the Scene with id {sceneRef.SceneId}! Scene with index = {sceneIndex} skipped!");
                    TimeLogger.End(logTag, _logger);
                    continue;
                }
                _logger?.LogInformation($"Scene {sceneIndex} of DocumentPlace {placeIndex} is beeing deployed...");
                // May be null: deployment failures and out-of-memory while reading come back as
                // null, and the scene is still added without an image.
                var sceneImage = TryExtractSceneImage(sceneDistoFile, scene);
                var imageInformation = sceneImage == null ? "could not be extracted!" : "extracted!";
                _logger?.LogInformation($"Scene {sceneIndex} of DocumentPlace {placeIndex} " + imageInformation);
                // The exporter receives the scene index within its place, the place index and the
                // parent file, including when sceneImage is null.
                pdfSceneExporter.AddRealityCaptureToDocument(scene, sceneImage, sceneIndex, placeIndex, distoFile, exportConfig);
                _logger?.LogInformation($"Scene {sceneIndex} of DocumentPlace {placeIndex} added to Document!");
                TimeLogger.End(logTag, _logger);
            }
        }

        /// <summary>
        /// Every failure path ends in a FileNotFoundException naming the scene file. A null result
        /// throws one inside the try, which the catch wraps as the inner exception of a second one.
        /// Errors from the file service are wrapped the same way.
        /// </summary>
        private DistoFile TryGetSceneDistoFile(DistoFile distoFile, SceneReference sceneRef)
        {
            try
            {
                var sceneDistoFile = _fileService.GetDocumentScene(distoFile, sceneRef.CmiFileName);
                if (sceneDistoFile == null)
                {
                    throw new FileNotFoundException("The DistoFile of the Scene " + sceneRef.CmiFileName + " could not be found!");
                }
                return sceneDistoFile;
            }
            catch (Exception e)
            {
                throw new FileNotFoundException("Trying to get the DistoFile of the Scene " + sceneRef.CmiFileName + " threw an exception!", e);
            }
        }

        /// <summary>
        /// Only OutOfMemoryException is logged and turned into a null image; any other exception
        /// still propagates. ExtractSceneImage rethrows deployment failures as
        /// OutOfMemoryException, so those also end up as null here.
        /// </summary>
        private JpgImage TryExtractSceneImage(DistoFile distofile, Scene scene)
        {
            try
            {
                return ExtractSceneImage(distofile, scene);
            }
            catch (OutOfMemoryException e)
            {
                _logger?.LogError("Failed to get image from imaging lib!", e);
            }
            return null;
        }
        /// <summary>
        /// Stereo data for the scene must be deployed before the image accessor is created. The
        /// image is then requested with index argument 0 for the left stereo viewpoint.
        /// </summary>
        private JpgImage ExtractSceneImage(DistoFile distoFile, Scene scene)
        {
            const string logTag = "ExtractSceneImage";
            TimeLogger.InitializeAndStart(logTag, _logger);
            try
            {
                _fileService.DeployStereoDataForImaging(distoFile, scene.Id);
            }
            catch (Exception e)
            {
                _logger?.LogError("Failed to deploy image!", e);
                // Any deployment exception is logged and rethrown as OutOfMemoryException, keeping
                // the original as inner exception; this is what lets TryExtractSceneImage treat it
                // as a missing image.
                throw new OutOfMemoryException("Failed to deploy image!", e);
            }
            var sceneImage = _factory
                .CreateImageAccessor(scene)
                .GetImage(0, StereoViewPoint.Left);
            // Reached only when both deployment and image reading succeed.
            TimeLogger.End(logTag, _logger);
            return sceneImage;
        }
        /// <summary>
        /// Null or empty leaves the engine setting untouched. Otherwise the directory is created if
        /// absent and assigned as the process-wide Apitron PDF Kit temp folder.
        /// </summary>
        private void InitializeTempFolder(string tempDirectory)
        {
            if (string.IsNullOrEmpty(tempDirectory)) return;
            // Directory.CreateDirectory also creates any missing parent directories.
            if (!Directory.Exists(tempDirectory)) Directory.CreateDirectory(tempDirectory);
            Apitron.PDF.Kit.Configuration.EngineSettings.TempFolder = tempDirectory;
        }

        /// <summary>
        /// Combines the file's metadata, the project file from the file service and the merged
        /// tags. When the metadata location is empty, the provider's current location is passed as
        /// an extra argument; otherwise the overload without a location is used.
        /// </summary>
        private ExportHeaderInfo GetExportHeaderInfo(DistoFile distoFile)
        {
            var metaData = distoFile.ContentMetaData;
            var projectFile = _fileService.GetProject(distoFile);
            var tags = GetTags(distoFile, projectFile);
            if (MetaDataHelper.GetLocation(metaData).IsEmpty)
            {
                // Logged at error level although the message reads as information; the export
                // continues with the provider's location.
                _logger?.LogError(" Info: No Location Data available: Location Update needed while exporting sketch!");
                return ExportHeaderInfoHelper.GetExportHeaderInfo(_settings, projectFile, _bitmapUtility, metaData, tags, _locationProvider.GetLocation());
            }
            return ExportHeaderInfoHelper.GetExportHeaderInfo(_settings, projectFile, _bitmapUtility, metaData, tags);
        }
        /// <summary>
        /// Starts from the file's tags; if the project file has tags, appends them and removes
        /// duplicates. Example: file tags a, b, a and project tags b, c give a, b and c once each.
        /// With no project tags the file's list is returned unchanged, duplicates included.
        /// </summary>
        internal static XmlSerializableList<string> GetTags(DistoFile distoFile, DistoFile projectFile)
        {

            var tags = new XmlSerializableList<string>(distoFile.ContentTags.ToList());
            // The null-conditional check covers both a missing project file and a project file
            // with no tags.
            if (projectFile?.ContentTags != null)
            {
                var projectTags = projectFile.ContentTags;
                tags.AddRange(projectTags);
                return new XmlSerializableList<string>(tags.Distinct().ToList());
            }
            return tags;
        }

        /// <summary>
        /// Draws the general front page used by every PDF report here except the Disto report and
        /// the basic exports.
        /// </summary>
        private void Add(ExportHeaderInfo headerInfo, PdfContext pdfContext, Pdf.Drawing.DrawingContext drawingContext)
        {
            var pdfHeader = new PdfHeader(_textLocalization, _numberLocalization, _geoProvider, drawingContext, pdfContext, Values, _logger);
            pdfHeader.GenerateFrontPage(headerInfo);
        }
        /// <summary>
        /// Advances the one-based counter and tests it against the zero-based inclusive range:
        /// counter &gt; start and counter &lt;= end + 1. Example: start 0, end 0 admits only
        /// counter 1, the first scene; start 3, end 2 admits none. It must be called exactly once
        /// per scene reference.
        /// </summary>
        internal bool IsCurrentSceneAdded()
        {
            _currentSceneNumber++;
            return _currentSceneNumber > _startSceneIndex && _currentSceneNumber <= _endSceneIndex + 1;
        }
        /// <summary>
        /// Sends the counter value IsCurrentSceneAdded has just set, so each event carries the
        /// scene's document-wide number, not its position within the selected range.
        /// </summary>
        private void NotifyStartSceneExport()
        {
            ProgressChanged?.Invoke(this, new ExportProgressArgs(ExportProgressSteps.PreparingScenes, _currentSceneNumber, _totalNumberOfScenes));
        }
        /// <summary>
        /// Called once per AddRealityCaptureItems run. Only the counter and total are reset here;
        /// the range fields keep what the export method set.
        /// </summary>
        private void InitializeSceneNotification(int totalScenes)
        {
            _currentSceneNumber = 0;
            _totalNumberOfScenes = totalScenes;
        }
    }
}
