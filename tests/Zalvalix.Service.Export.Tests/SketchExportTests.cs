/*
 * Checks that sketches export correctly to DXF and JPEG. A two-room sketch goes through the CAD
 * and JPEG exporters. The DXF text is scanned for LINE entities by layer and for label and frame
 * strings, and the JPEG is decoded and sampled for dark pixels. DWG export, a DXF target in a
 * folder that does not exist, and an empty sketch for JPEG are the failing cases. The other
 * collaborators are fakes built with Fake<T>.With, whose lambdas answer each call by the member
 * name and argument array.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using SkiaSharp;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Service.JpegExport;
using Zalvalix.TeighaLib.Wrapper;

namespace Zalvalix.Service.Export.Tests
{
    public class SketchExportTests
    {
        /// <summary>
        /// GetLocalizedValue hands back its first argument unchanged, and GetText formats a double
        /// with two decimals, so 4 becomes "4.00". Every other member answers null.
        /// </summary>
        private static readonly IBasicNumberLocalization Numbers = Fake<IBasicNumberLocalization>.With((m, a) =>
            m.Name == "GetLocalizedValue" ? a[0] : m.Name == "GetText" ? ((double)a[0]).ToString("0.00") : null);

        /// <summary>
        /// Only CreatePolygonCreator returns something, a fake polygon calculator built without a
        /// handler.
        /// </summary>
        private static readonly ICalculatorFactory Calculators = Fake<ICalculatorFactory>.With((m, a) =>
            m.Name == "CreatePolygonCreator" ? Fake<IPolygonCalculator>.With() : null);

        /// <summary>Two 4 x 3 rooms side by side.</summary>
        private static DistoFile TwoRooms()
        {
            var sketch = new Sketch();
            // The rooms span x 0..4 and x 4..8, so they share the wall at x = 4.
            foreach (double x in new[] { 0.0, 4.0 })
            {
                var corners = new[] { new SketchPoint(x, 0, 0), new SketchPoint(x + 4, 0, 0), new SketchPoint(x + 4, 3, 0), new SketchPoint(x, 3, 0) };
                var room = new SketchPolygon();
                for (int i = 0; i < 4; i++)
                {
                    // The modulo closes each ring: at i = 3 the line runs from corners[3] back to
                    // corners[0].
                    room.PolyLines.Add(new SketchLine(corners[i], corners[(i + 1) % 4]));
                }
                sketch.AddUpdatePolygon(room);
            }
            var file = new DistoFile();
            file.Documents.Add(new Document { Sketch = sketch });
            return file;
        }

        private static CadExportInterface CadExport(string tempPath)
        {
            // Embedded resources are deployed into the test folder through a fake whose TempPath
            // getter returns it. This happens before the export interface is constructed.
            CadExportInterface.DeployEmbeddedResources(Fake<IExportSystemIo>.With((m, a) => m.Name == "get_TempPath" ? tempPath : null));
            ITextMeter textMeter = Fake<ITextMeter>.With((m, a) =>
            {
                // The text meter writes a width into the third argument and a height into the
                // fourth. The width is the string length times the size times 0.6, so "P8" at size
                // 0.5 gives 0.6, and the height equals the size.
                a[2] = ((string)a[0]).Length * (double)a[1] * 0.6;
                a[3] = a[1];
                return true;
            });
            return new CadExportInterface(Fake<IExportSettings>.With(), Fake<IBasicTextLocalization>.With(), Numbers,
                Fake<IExportFileService>.With(), new TeighaCore(), Fake<IExportBitmapUtility>.With(),
                Fake<IExportLocationProvider>.With((m, a) => new LocationData()), textMeter, Calculators, NullLogger.Instance);
        }

        [Fact]
        public void CadExportWritesTheRoomsToDxfAndDwgAnswersTheLibraryError()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            CadExportInterface export = CadExport(folder);
            string path = Path.Combine(folder, "rooms.dxf");

            export.ExportSketchTo2DDxf(TwoRooms(), path);

            string[] dxf = File.ReadAllLines(path);
            // A DXF entity starts with a "0" line followed by its name. The range stops one short
            // of the end so dxf[i + 1] stays in bounds. The fourth line from each "0" marker is
            // taken as that LINE's layer name.
            string[] lines = Enumerable.Range(0, dxf.Length - 1).Where(i => dxf[i].Trim() == "0" && dxf[i + 1] == "LINE")
                .Select(i => dxf[i + 3]).ToArray();
            // 8 walls on the sketched-line layer, each with a point cross at its start
            Assert.Equal(8, lines.Count(layer => layer == "ALRINOR_SKETCHED_LINE"));
            // 16 is two strokes per point cross times 8 points.
            Assert.Equal(16, lines.Count(layer => layer == "ALRINOR_POINT"));
            // wall names a..h and point names P1..P8 as texts
            Assert.Contains("h", dxf);
            Assert.Contains("P8", dxf);
            Assert.Contains("Paper_Space_Frame", dxf);

            // Both calls go through the drawing library, and both are expected to surface its
            // exception rather than write a file.
            Assert.Throws<TeighaCoreException>(() => export.ExportSketchTo2DDwg(TwoRooms(), Path.Combine(folder, "rooms.dwg")));
            Assert.Throws<TeighaCoreException>(() => export.ExportSketchTo2DDxf(TwoRooms(), Path.Combine(folder, "missing", "rooms.dxf")));
        }

        [Fact]
        public void RoomSketchWithAFlatRoomStillExportsToDxf()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            DistoFile file = TwoRooms();
            Sketch sketch = file.Documents[0].Sketch;
            sketch.SketchType = SketchType.Room;
            // a closed room whose three corners lie on one line has no winding and no wall outline
            var flat = new SketchPolygon();
            // The three points are collinear, and the third line closes back to (10,0).
            var corners = new[] { new SketchPoint(10, 0, 0), new SketchPoint(12, 0, 0), new SketchPoint(14, 0, 0) };
            for (int i = 0; i < 3; i++)
            {
                flat.PolyLines.Add(new SketchLine(corners[i], corners[(i + 1) % 3]));
            }
            sketch.AddUpdatePolygon(flat);
            string path = Path.Combine(folder, "flat.dxf");

            CadExport(folder).ExportSketchTo2DDxf(file, path);

            // The export still completes, and the real rooms' walls keep their layer in the file.
            Assert.Contains("ALRINOR_SKETCHED_LINE", File.ReadAllLines(path));
        }

        [Fact]
        public void JpegExportOfASketchIsNotBlank()
        {
            var export = new JpgExportInterface(Numbers, new ExportValues(), Fake<IExportBitmapUtility>.With(), Calculators, NullLogger.Instance);
            var output = new MemoryStream();

            export.ExportSketchPlan(TwoRooms(), output);

            using SKBitmap image = SKBitmap.Decode(output.ToArray());
            // A sketch plan is expected to render at least 3000 pixels on each side.
            Assert.True(image.Width >= 3000 && image.Height >= 3000);
            int dark = 0;
            // Every fourth pixel in each direction is sampled, and a red channel below 128 counts
            // as dark.
            for (int y = 0; y < image.Height; y += 4)
                for (int x = 0; x < image.Width; x += 4)
                    dark += image.GetPixel(x, y).Red < 128 ? 1 : 0;
            Assert.True(dark > 100, $"only {dark} dark samples");

            // an empty sketch has no extent to scale: the export fails and writes nothing
            var empty = new DistoFile();
            empty.Documents.Add(new Document { Sketch = new Sketch() });
            var nothing = new MemoryStream();
            Assert.ThrowsAny<ArithmeticException>(() => export.ExportSketchPlan(empty, nothing));
            // The failure happens before anything reaches the stream.
            Assert.Equal(0, nothing.Length);
        }
    }
}
