/*
 * Runs the PDF export on small hand-built sketches and checks the output by reading it back with
 * PdfPig and rasterizing it with PdfRasterizer; it also tests the label collision resolver.
 * PdfExport wires PdfExportInterface to Fake<T>.With fakes, each given a lambda from method and
 * arguments to result. It adds a fixed number formatter, a real polygon calculator factory, and a
 * text meter that estimates width from character count.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using UglyToad.PdfPig;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.Export.Tests;
using Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection;
using Zalvalix.Service.PdfRasterizing;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.PdfExport.Tests
{
    public class PdfExportTests
    {
        /// <summary>
        /// Values pass through unchanged. GetText prints two decimals with the invariant culture
        /// and adds " m²" for areas and " m" otherwise, so an area of 12 reads "12.00 m²".
        /// </summary>
        private static readonly IBasicNumberLocalization Numbers = Fake<IBasicNumberLocalization>.With((m, a) =>
            m.Name == "GetLocalizedValue" || m.Name == "GetDelocalizedValue" ? a[0]
            : m.Name == "GetText" ? ((double)a[0]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + (a[1] is MeasureType.Area ? " m²" : " m")
            : null);

        /// <summary>
        /// A real SketchPolygonCalculator is built from the converter and flag the exporter passes
        /// in.
        /// </summary>
        private static readonly ICalculatorFactory Calculators = Fake<ICalculatorFactory>.With((m, a) =>
            m.Name == "CreatePolygonCreator" ? new SketchPolygonCalculator((ICoordinateConverter)a[0], (bool)a[1]) : null);

        /// <summary>A measured 4 x 3 room and a measured 5 x 3 room beside it.</summary>
        private static DistoFile TwoRooms()
        {
            var sketch = new Sketch();
            foreach (var (x, w) in new[] { (0.0, 4.0), (4.0, 5.0) })
            {
                // Corners go round from the bottom left. Line i joins corner i to corner (i + 1)
                // mod 4, so the fourth line closes back to the first corner.
                var corners = new[] { new SketchPoint(x, 0, 0), new SketchPoint(x + w, 0, 0), new SketchPoint(x + w, 3, 0), new SketchPoint(x, 3, 0) };
                var room = new SketchPolygon();
                for (int i = 0; i < 4; i++)
                {
                    // Even lines run along x and carry the width; odd lines carry the height of 3.
                    // The areas are therefore 4 x 3 = 12 and 5 x 3 = 15.
                    room.PolyLines.Add(new SketchLine(corners[i], corners[(i + 1) % 4]) { Measurement = i % 2 == 0 ? w : 3 });
                }
                sketch.AddUpdatePolygon(room);
            }
            var file = new DistoFile();
            file.Documents.Add(new Document { Sketch = sketch });
            return file;
        }

        private static PdfExportInterface PdfExport()
        {
            // Each call gets its own temp directory, which is handed out as TempPath for the
            // embedded resources.
            string temp = Directory.CreateTempSubdirectory().FullName;
            PdfExportInterface.DeployEmbeddedResources(Fake<IExportSystemIo>.With((m, a) => m.Name == "get_TempPath" ? temp : null));
            ITextMeter textMeter = Fake<ITextMeter>.With((m, a) =>
            {
                // Width is written into argument 3 as characters times size times 0.55, so "5.00"
                // at size 10 measures 22. Height is the size itself.
                a[3] = ((string)a[0]).Length * (double)a[1] * 0.55;
                a[4] = a[1];
                return true;
            });
            // Text localization returns its key, which is why the title is searched for by its key
            // below.
            return new PdfExportInterface(Fake<IExportSettings>.With(), Fake<IBasicTextLocalization>.With((m, a) => a[0]), Numbers,
                Fake<IExportGeoProvider>.With(), Fake<ISceneAccessorFactory>.With(), Fake<IExportFileService>.With(), new ExportValues(),
                Fake<IExportBitmapUtility>.With(), Fake<IExportLocationProvider>.With((m, a) => new LocationData()), textMeter, Calculators,
                NullLogger.Instance);
        }

        [Fact]
        public void SketchReportHoldsTheWallLengthsAndRoomAreasAndRasterizes()
        {
            var output = new MemoryStream();
            PdfExport().ExportSketch(TwoRooms(), output);

            using (var pdf = PdfDocument.Open(output.ToArray()))
            {
                // front page, sketch drawing, measurement table
                Assert.True(pdf.NumberOfPages >= 3, $"{pdf.NumberOfPages} pages");
                string text = string.Join("\n", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
                Assert.Contains("export.pdf.sketch.titel", text);
                // 12.00 and 15.00 are the room areas, and 5.00 and 3.00 are wall lengths.
                Assert.Contains("12.00", text);
                Assert.Contains("15.00", text);
                Assert.Contains("5.00", text);
                Assert.Contains("3.00", text);
            }

            // the sketch page, rasterized: A4 portrait fits 1000 pixels high, and something is drawn
            var rasterizer = new PdfRasterizer();
            // Each call gets a fresh stream over a copy of the bytes, so one read cannot leave
            // another stream's position at the end.
            Assert.True(rasterizer.GetNumberOfPages(new MemoryStream(output.ToArray())) >= 3);
            PdfRasterizedImage image = rasterizer.Render(new MemoryStream(output.ToArray()), 1000, 1, RasterizeColorFormat.Rgba);
            Assert.Equal(1000, image.Height);
            // A4 portrait is 210 by 297, and 1000 x 210 / 297 = 707.07 gives a width of 707.
            Assert.Equal(707, image.Width);
            Assert.Equal(image.Width * image.Height * 4, image.Data.Length);
            int dark = 0;
            // A pixel counts as dark when its red byte is below 100 and it is fully opaque.
            for (int i = 0; i < image.Data.Length; i += 4) dark += image.Data[i] < 100 && image.Data[i + 3] == 255 ? 1 : 0;
            Assert.True(dark > 500, $"only {dark} dark pixels");

            // Page index 99 is past the document's pages, so rendering throws.
            Assert.Throws<ArgumentException>(() => rasterizer.Render(new MemoryStream(output.ToArray()), 1000, 99, RasterizeColorFormat.Argb));
        }

        [Fact]
        public void SketchOnPhotoWithAWallMeasuredThereAndBackIsExported()
        {
            // a closed polygon of one wall measured there and back: it has no area, so no centroid
            var sketch = new Sketch { SketchType = SketchType.SketchOnPhoto };
            var wall = new SketchPolygon();
            // The second line runs back over the first, so the polygon encloses nothing.
            wall.PolyLines.Add(new SketchLine(new SketchPoint(100, 150, 0), new SketchPoint(300, 150, 0)) { Measurement = 2 });
            wall.PolyLines.Add(new SketchLine(new SketchPoint(300, 150, 0), new SketchPoint(100, 150, 0)) { Measurement = 2 });
            sketch.AddUpdatePolygon(wall);
            var file = new DistoFile();
            file.Documents.Add(new Document { Sketch = sketch });
            // A blank 400 x 300 bitmap is encoded as JPEG at quality 90, and the picture's size
            // matches it.
            using var photo = new SkiaSharp.SKBitmap(400, 300);
            var picture = new Zalvalix.DataModel.Disto.JpgImage { Width = 400, Height = 300, Data = photo.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90).ToArray() };
            var output = new MemoryStream();

            PdfExport().ExportSketchOnPhoto(file, picture, output);

            using (var pdf = PdfDocument.Open(output.ToArray()))
            {
                string text = string.Join("\n", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
                Assert.Contains("2.00", text);
            }
        }

        [Fact]
        public void ExportToAReadOnlyStreamFails()
        {
            // The stream is created read-only, so the export's write has to fail.
            var readOnly = new MemoryStream(new byte[16], false);
            Assert.Throws<InvalidOperationException>(() => PdfExport().ExportSketch(TwoRooms(), readOnly));
        }

        [Fact]
        public void LabelThatOnlyClearsItsNeighbourBackwardsSlidesBackAlongItsLine()
        {
            // a label from x 40 to 60 on a line from x 0 to 100; the other label covers x 45 and
            // beyond, so only a slide of 16 towards the line's start clears it
            LabelPolygonContainer Box(string name, double x1, double x2, double y1, double y2) => LabelPolygonContainer.Create(
                new[] { new Point2D(x1, y1), new Point2D(x2, y1), new Point2D(x2, y2), new Point2D(x1, y2) }.ToList(),
                name, new Point2D(0, 0), new Point2D(100, 0), 0, false);
            // Sliding 16 back moves the label from 40 to 60 over to 24 to 44, which ends just
            // short of the other label at 45.
            var moving = Box("a", 40, 60, 0, 10);
            var other = Box("b", 45, 200, -100, 100);

            Assert.True(new LabelCollisionResolver().ResolveCollision(moving, other, new[] { moving, other }.ToList()));
            Assert.Equal((24.0, 44.0), (moving.Vertices.Min(v => v.X), moving.Vertices.Max(v => v.X)));
        }
    }
}
