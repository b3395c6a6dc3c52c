/*
 * Produces the PDF pages for a 3D point-to-point measurement document. It checks that a sketch
 * exists and installs a Measure3DDrawingFactory built from the sketch's coordinate converter and
 * the supplied JPG image. It then runs the inherited title, sketch, table and document steps in
 * that order.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf
{
    class PdfP2PMeasure3DExporter : PdfSketchExporter
    {
        public PdfP2PMeasure3DExporter(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization,
            IExportGeoProvider geoProvider, DrawingContext context, PdfContext pdfContext, ExportValues values, ICalculatorFactory calculatorFactory, ExportConfig exportConfig, ILogger logger) : base(textLocalization, numberLocalization,
            geoProvider, context, pdfContext, values, calculatorFactory, exportConfig, logger)
        {
        }

        public void GetMeasure3DReport(Document document, JpgImage jpgImage)
        {
            var sketch = document.Sketch;

            // Without a sketch, nothing is added to the report; the call only logs.
            if (sketch == null)
            {
                Logger?.LogInformation("Sketch empty!");
                return;
            }

            // The factory is assigned before any of the drawing steps below run.
            DrawingFactorySketch = new Measure3DDrawingFactory(NumberLocalization, PdfResourceManager, sketch.GetCoordinateConverter(),
                                                DrawingContext, Values, CalculatorFactory, Logger, jpgImage, ExportConfig);

            var placeList = document.Places;
            
            // Steps run in page order: the title, the sketch drawing, the sketch table, then the
            // remaining document content.
            AddSketchTitel(document);
            DrawSketch(sketch, placeList);
            AddSketchTable(sketch);
            DrawDocument(sketch, placeList, document.Name);

            Logger?.LogInformation("Document complete!");
        }
    }
}
