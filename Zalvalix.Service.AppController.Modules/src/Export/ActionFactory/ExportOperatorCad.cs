namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using System.Collections.Generic;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Common.DistoFileModel;
    using global::Zalvalix.DataModel.Export;
    using global::Zalvalix.DataModel.Export.SceneExport;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.DistoFileManagement;
    using global::Zalvalix.Service.Persistence;
    using global::Zalvalix.Service.SketchAndDoc;
    using global::Zalvalix.Utilities.Geometry;
    using Zalvatia.Framework.Common.Wrappers;

    /// <summary>
    /// Custom class for CAD type export that uses overriden factory method
    /// </summary>
    public class ExportOperatorCad : ExportOperatorBase
    {
        /// <summary>
        /// Stores CAD type to be exported
        /// </summary>
        private readonly ExportType _cadType;

        /// <summary>
        /// Constructor for class
        /// </summary>
        /// <param name="cadType">Stores CAD type to be exported</param>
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
        public ExportOperatorCad(ExportType cadType, DistoFileService fileService, ExportPersistence persistence, IPdfExportService pdfExport, ICadExportService cadExport, IJpgExportService jpgExport, ExportValues exportValues, IBitmapUtility bitmapUtility, IDeviceTools deviceTools, ITextLocalization textLocalization, bool deployItems)
            : base(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, deployItems)
        {
            // The CAD type must be stored before GetFormat runs, because GetFormat switches on it;
            // swapping these two lines would always pick the default case and throw.
            _cadType = cadType;
            // The format is a composite pattern whose {0} is filled with the item name, so a Dxf3D
            // export of "Kitchen" gives "Kitchen_export_3D.dxf".
            Persistence.Format = GetFormat();
        }

        /// <summary>
        /// Determines whether export process should evaluate exported sketch
        /// </summary>
        /// <returns>Logical state</returns>
        protected override bool ShouldEvaluate()
        {
            // CAD exports never ask the base process to evaluate the sketch.
            return false;
        }

        /// <summary>
        /// Gets cad export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, string> GetExportAction()
        {
            // Each CAD type maps to exactly one export method; a type added to the factory but not
            // here throws at export time rather than at construction.
            switch (_cadType)
            {
                case ExportType.Dxf2D:
                    return Export2DDxf;
                case ExportType.Dxf2DRoomHeight:
                    return Export2DRoomHeightDxf;
                case ExportType.Dxf3D:
                    return Export3DDxf;
                case ExportType.Dwg2D:
                    return Export2DDwg;
                case ExportType.Dwg2DRoomHeight:
                    return Export2DRoomHeightDwg;
                case ExportType.Dwg3D:
                    return Export3DDwg;
                default:
                    // Only reachable if an operator is built with a non-CAD type outside the
                    // factory, which already fails in the constructor through GetFormat.
                    throw new ArgumentOutOfRangeException(nameof(_cadType), _cadType, null);
            }
        }

        /// <summary>
        /// Gets cad export action to be executed for each file
        /// </summary>
        /// <returns>Function to be executed for item export</returns>
        protected override Func<IExportItem, List<string>> GetMultipleExportAction()
        {
            // CAD output is always one file per item, so the split-file path is refused.
            throw new NotSupportedException("No multiple splitted files export for cad supported");
        }

        /// <summary>
        /// Exported CAD files open in the device's CAD viewer.
        /// </summary>
        protected override Action<string> GetOpenAction()
        {
            return DeviceTools.OpenDwg;
        }

        private string Export2DDxf(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchTo2DDxf, item.File);
        }

        private string Export2DDwg(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchTo2DDwg, item.File);
        }

        /// <summary>
        /// The plan raised to its room heights as a 3D model; a room without a height stops the
        /// export with RoomHeightZeroException.
        /// </summary>
        private string Export2DRoomHeightDxf(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchTo3DDxf, item.File, GetSketch3D(item.File));
        }

        private string Export2DRoomHeightDwg(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchTo3DDwg, item.File, GetSketch3D(item.File));
        }

        /// <summary>
        /// The measured points and lines with their heights, as measured.
        /// </summary>
        private string Export3DDxf(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchToRawDxf, item.File);
        }

        private string Export3DDwg(IExportItem item)
        {
            return Persistence.InitializeCadExport(CadExport.ExportSketchToRawDwg, item.File);
        }

        /// <summary>
        /// Builds the 3D model of the item's sketch the way the sketch service builds it for the
        /// 3D view: centred, with ground grid and origin.
        /// </summary>
        private static Sketch3D GetSketch3D(DistoFile file)
        {
            var sketch3D = Sketch3DFactory.GenerateAndCenter(file.Document.Sketch);
            sketch3D.Grid = GroundGridFactory.GenerateGrid(sketch3D);
            sketch3D.AddOrigin();
            return sketch3D;
        }

        /// <summary>
        /// Gets export format for this type
        /// </summary>
        /// <returns>Format</returns>
        private string GetFormat()
        {
            // Keep these cases in step with GetExportAction and with the CAD cases in the factory;
            // the 2D and 3D suffixes keep both files of one item from overwriting each other.
            switch (_cadType)
            {
                case ExportType.Dxf2D:
                    return "{0}_export_2D.dxf";
                case ExportType.Dxf2DRoomHeight:
                    return "{0}_export_2D_room_height.dxf";
                case ExportType.Dxf3D:
                    return "{0}_export_3D.dxf";
                case ExportType.Dwg2D:
                    return "{0}_export_2D.dwg";
                case ExportType.Dwg2DRoomHeight:
                    return "{0}_export_2D_room_height.dwg";
                case ExportType.Dwg3D:
                    return "{0}_export_3D.dwg";
                default:
                    // Thrown from the constructor, so an unsupported type never yields a usable
                    // operator.
                    throw new ArgumentOutOfRangeException(nameof(_cadType), _cadType, null);
            }
        }
    }
}
