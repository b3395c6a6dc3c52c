using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.DwgFactory;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.CadExport.DwgExport
{
    /// <summary>
    /// Handles the 3D export
    /// </summary>
    internal class DwgExport3D : DwgExportBase
    {
        private readonly Dwg3DFactory _exportFactory;
        private readonly DwgRawFactory _exportRawFactory;

        internal DwgExport3D(ITeighaCore teighaCore, Sketch sketch, IBasicNumberLocalization numberLocalization, IBasicTextLocalization textLocalization, ITextMeter textMeter) : base(teighaCore, numberLocalization)
        {
            // Both factories share the same Teigha core, and each export draws with only one of
            // them into the current drawing.
            _exportFactory = new Dwg3DFactory(TeighaCore, sketch, numberLocalization, textLocalization, textMeter);
            _exportRawFactory = new DwgRawFactory(TeighaCore, sketch, numberLocalization, textLocalization, textMeter);
        }

        /// <summary>
        /// Exports the sketch as 3D-dxf
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="sketch3D"></param>
        /// <param name="path"></param>
        internal void ExportSketchTo3DDxf(ExportHeaderInfo headerInfo, Document document, Sketch3D sketch3D, string path)
        {
            // Opens a fresh drawing; without it the factory would draw into a closed or previous
            // drawing.
            Initialize();
            _exportFactory.Draw3DSketch(headerInfo, document.Sketch, sketch3D);

            // SaveDxf closes the drawing after writing, so the instance can run another export
            // afterwards.
            SaveDxf(path);
        }

        /// <summary>
        /// Exports the sketch as 3D-dwg
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="sketch3D"></param>
        /// <param name="path"></param>
        internal void ExportSketchTo3DDwg(ExportHeaderInfo headerInfo, Document document, Sketch3D sketch3D, string path)
        {
            Initialize();
            _exportFactory.Draw3DSketch(headerInfo, document.Sketch, sketch3D);

            SaveDwg(path);
        }

        /// <summary>
        /// Exports the sketch as raw 2.5d dxf (4 vertex objects)
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="path"></param>
        internal void ExportSketchToRawDxf(ExportHeaderInfo headerInfo, Document document, string path)
        {
            Initialize();
            // The raw export takes only the 2D sketch and header info, without a Sketch3D.
            _exportRawFactory.DrawSketchRaw(headerInfo, document.Sketch);

            SaveDxf(path);
        }

        /// <summary>
        /// Exports the sketch as raw 2.5d dwg (4 vertex objects)
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="path"></param>
        internal void ExportSketchToRawDwg(ExportHeaderInfo headerInfo, Document document, string path)
        {
            Initialize();
            _exportRawFactory.DrawSketchRaw(headerInfo, document.Sketch);
            SaveDwg(path);
        }
    }
}
