/*
 * Implements ICadExportService as a thin front over the DWG and DXF writers. Each export call
 * builds a fresh writer from the injected services and passes it the file's document or scene.
 * Sketch exports go to DwgExport2D for 2D or DwgExport3D for 3D and raw output, and all of them
 * first build an ExportHeaderInfo from the file's metadata, its project file and the merged tag
 * list. Scene exports skip the header and run SceneDwgExport3D on the file's first scene. Only the
 * dependencies set in the constructor are shared, so calls do not depend on each other's order.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport;
using Zalvalix.Service.CadExport.Helpers;
using Zalvalix.Service.CadExport.Resources;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.CadExport
{
    public class CadExportInterface : ICadExportService
    {
        /// <summary>
        /// Stores the dependencies as given, with no null checks. _logger is used only through ?.
        /// in GetExportHeaderInfo, so it may be null.
        /// </summary>
        public CadExportInterface(
            IExportSettings settings,
            IBasicTextLocalization textLocalization,
            IBasicNumberLocalization numberLocalization,
            IExportFileService fileService,
            ITeighaCore teighaCore,
            IExportBitmapUtility bitmapUtility,
            IExportLocationProvider locationProvider,
            ITextMeter textMeter,
            ICalculatorFactory calculatorFactory,
            Microsoft.Extensions.Logging.ILogger logger)
        {
            _settings = settings;
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _fileService = fileService;
            _teighaCore = teighaCore;
            _bitmapUtility = bitmapUtility;
            _locationProvider = locationProvider;
            _textMeter = textMeter;
            _calculatorFactory = calculatorFactory;
            _logger = logger;
        }

        /// <summary>
        /// Static and independent of any instance: writes the resource files named in
        /// CadResourceConstants.DeployedResources through the given system IO.
        /// </summary>
        public static void DeployEmbeddedResources(IExportSystemIo systemIo)
        {
            CadResourceHelper.DeployEmbeddedResources(systemIo, CadResourceConstants.DeployedResources);
        }

        /// <summary>
        /// Returns the core passed to the constructor. The 3D and scene exports read it through
        /// this property and the 2D exports through the field, so both use the same object.
        /// </summary>
        public ITeighaCore TeighaCore => _teighaCore;

        public void ExportSketchTo2DDxf(DistoFile zalvalixFile, string path)
        {
            var document = zalvalixFile.Document;

            // Only the 2D writer takes the calculator factory. The header info is built while the
            // next call's arguments are evaluated, which is after this writer is created.
            var exportSketch = new DwgExport2D(_teighaCore, document.Sketch, 
                _numberLocalization, _textLocalization, _textMeter, _calculatorFactory);
            exportSketch.ExportSketchTo2DDxf(GetExportHeaderInfo(zalvalixFile, _logger), document, path);
        }

        /// <summary>
        /// Same steps as the 2D DXF export; only the final writer call differs.
        /// </summary>
        public void ExportSketchTo2DDwg(DistoFile zalvalixFile, string path)
        {
            var document = zalvalixFile.Document;

            var exportSketch = new DwgExport2D(_teighaCore, document.Sketch,
                _numberLocalization, _textLocalization, _textMeter, _calculatorFactory);
            exportSketch.ExportSketchTo2DDwg(GetExportHeaderInfo(zalvalixFile, _logger), document, path);
        }

        /// <summary>
        /// The 3D geometry comes from the caller's sketch3D, while document.Sketch still goes to
        /// the writer's constructor.
        /// </summary>
        public void ExportSketchTo3DDxf(DistoFile zalvalixFile, Sketch3D sketch3D, string path)
        {
            var document = zalvalixFile.Document;
            var headerInfo = GetExportHeaderInfo(zalvalixFile, _logger);

            var export3D = new DwgExport3D(TeighaCore, document.Sketch, 
                _numberLocalization, _textLocalization, _textMeter);
            export3D.ExportSketchTo3DDxf(headerInfo, document, sketch3D, path);
        }

        public void ExportSketchTo3DDwg(DistoFile zalvalixFile, Sketch3D sketch3D, string path)
        {
            var headerInfo = GetExportHeaderInfo(zalvalixFile, _logger);
            var document = zalvalixFile.Document;

            var export3D = new DwgExport3D(TeighaCore, document.Sketch, 
                _numberLocalization, _textLocalization, _textMeter);
            export3D.ExportSketchTo3DDwg(headerInfo, document, sketch3D, path);
        }

        /// <summary>
        /// Raw exports use the 3D writer but take no Sketch3D, so the writer gets only the document
        /// and its sketch.
        /// </summary>
        public void ExportSketchToRawDxf(DistoFile zalvalixFile, string path)
        {
            var headerInfo = GetExportHeaderInfo(zalvalixFile, _logger);
            var document = zalvalixFile.Document;

            var export3D = new DwgExport3D(TeighaCore, document.Sketch, 
                _numberLocalization, _textLocalization, _textMeter);
            export3D.ExportSketchToRawDxf(headerInfo, document, path);
        }

        public void ExportSketchToRawDwg(DistoFile zalvalixFile, string path)
        {
            var headerInfo = GetExportHeaderInfo(zalvalixFile, _logger);
            var document = zalvalixFile.Document;

            var export3D = new DwgExport3D(TeighaCore, document.Sketch, 
                _numberLocalization, _textLocalization, _textMeter);
            export3D.ExportSketchToRawDwg(headerInfo, document, path);
        }

        public void ExportSceneTo3DDxf(DistoFile zalvalixFile, int frameIndex, StereoViewPoint viewPoint, string path)
        {
            // Only the first scene is exported, and First() throws InvalidOperationException when
            // the file has no scenes. No header info or tags are built for scene exports.
            var scene = zalvalixFile.Scenes.First();

            var sceneDwgExport = new SceneDwgExport3D(TeighaCore, scene, _numberLocalization);
            sceneDwgExport.ExportSceneTo3DDxf(path, frameIndex, viewPoint);
        }

        public void ExportSceneTo3DDwg(DistoFile zalvalixFile, int frameIndex, StereoViewPoint viewPoint, string path)
        {
            var scene = zalvalixFile.Scenes.First();

            var sceneDwgExport = new SceneDwgExport3D(TeighaCore, scene, _numberLocalization);
            sceneDwgExport.ExportSceneTo3DDwg(path, frameIndex, viewPoint);
        }

        /// <summary>
        /// Looks up the project file for the tags and the header, then falls back to the provider's
        /// location when the metadata carries none.
        /// </summary>
        private ExportHeaderInfo GetExportHeaderInfo(DistoFile zalvalixFile, Microsoft.Extensions.Logging.ILogger logger)
        {
            var metaData = zalvalixFile.ContentMetaData;
            var projectFile = _fileService.GetProject(zalvalixFile);
            var tags = GetTags(zalvalixFile, projectFile);
            
            // An empty metadata location leads to the logged message and the extra defaultLocation
            // argument; otherwise the helper gets no location override.
            if (MetaDataHelper.GetLocation(metaData).IsEmpty)
            {
                logger?.LogError(" Info: No Location Data available: Location Update needed while exporting sketch!");
                var defaultLocation = _locationProvider.GetLocation();
                return ExportHeaderInfoHelper.GetExportHeaderInfo(_settings, projectFile, _bitmapUtility, metaData, tags, defaultLocation);
            }

            return ExportHeaderInfoHelper.GetExportHeaderInfo(_settings, projectFile, _bitmapUtility, metaData, tags);
        }

        /// <summary>
        /// Starts from a copy of the file's own tags. When the project file has tags, they are
        /// appended and duplicates are removed: file tags a, b and project tags b, c give a, b, c.
        /// With no project file or no project tags, the copied file list is returned as it is, so
        /// repeats inside it stay.
        /// </summary>
        internal static XmlSerializableList<string> GetTags(DistoFile zalvalixFile, DistoFile projectFile)
        {
            var tags = new XmlSerializableList<string>(
                zalvalixFile.ContentTags.ToList());

            if (projectFile?.ContentTags != null)
            {
                var projectTags = projectFile.ContentTags;
                tags.AddRange(projectTags);

                return new XmlSerializableList<string>(tags.Distinct().ToList());
            }

            return tags;
        }

        /// <summary>
        /// All dependencies are set once in the constructor and never replaced.
        /// </summary>
        private readonly IExportSettings _settings;
        private readonly IBasicTextLocalization _textLocalization;
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly IExportFileService _fileService;
        private readonly ITeighaCore _teighaCore;
        private readonly IExportBitmapUtility _bitmapUtility;
        private readonly IExportLocationProvider _locationProvider;
        private readonly ITextMeter _textMeter;
        private readonly ICalculatorFactory _calculatorFactory;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
    }
}
