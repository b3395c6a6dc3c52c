/*
 * Writes a sketch as a 2D DXF or DWG file. Each export method logs the file name, starts a fresh
 * drawing through the base class, has the shared Dwg2DFactory draw the sketch and its paper space,
 * then saves and closes the drawing. The two methods differ only in the save format.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.DwgFactory;
using Zalvalix.Service.CadExport.TeighaLib;
using System.IO;

namespace Zalvalix.Service.CadExport.DwgExport
{
    /// <summary>
    /// Handles the 2d Export
    /// </summary>
    internal class DwgExport2D : DwgExportBase
    {
        private readonly Dwg2DFactory _exportFactory;

        internal DwgExport2D(ITeighaCore teighaCore, Sketch sketch, IBasicNumberLocalization numberLocalization, IBasicTextLocalization textLocalization, ITextMeter textMeter, ICalculatorFactory calculatorFactory) : base(teighaCore, numberLocalization)
        {

          // The factory gets the sketch when it is built, while the export methods draw
          // document.Sketch, so the two are passed in separately.
          _exportFactory = new Dwg2DFactory(TeighaCore, sketch, numberLocalization, textLocalization, textMeter, calculatorFactory);
        }

        /// <summary>
        /// Exports the sketch as 2d-dxf
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="path"></param>
        internal void ExportSketchTo2DDxf(ExportHeaderInfo headerInfo, Document document, string path)
        {
            var fileName = Path.GetFileName(path);
            System.Console.WriteLine($"Exporting {fileName}!");
            // Must run before drawing: it opens the new drawing, in the selected length unit, that
            // the factory draws into.
            Initialize();

            _exportFactory.Draw2DSketch(document.Sketch, headerInfo);

            // Saving also closes the drawing, so the next export needs Initialize again.
            SaveDxf(path);
        }

        /// <summary>
        /// Exports the sketch as 2D-dwg
        /// </summary>
        /// <param name="headerInfo"></param>
        /// <param name="document"></param>
        /// <param name="path"></param>
        internal void ExportSketchTo2DDwg(ExportHeaderInfo headerInfo, Document document, string path)
        {
            var fileName = Path.GetFileName(path);
            System.Console.WriteLine($"Exporting {fileName}!");
            Initialize();

            _exportFactory.Draw2DSketch(document.Sketch, headerInfo);

            SaveDwg(path);
        }

    }
}
