/*
 * Tests the native wrappers: the polygon solver, the image tile cutter and the rendering service.
 * Each test drives one wrapper and checks its results by recomputing or comparing exact bytes.
 */
using System;
using System.IO;
using Telrenex.Api.Service;
using Zalvalix.Ceres.Wrapper;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Tiles.Api.Wrapper;

namespace Zalvalix.Service.Export.Tests
{
    public class NativeWrapperTests
    {
        [Fact]
        public void UnmeasuredLastLineIsScaledToCloseTheRoom()
        {
            // a 3 x 2 rectangle whose computed last wall came out 0.5 short
            var lines = new[] { new Vector(3, 0, 0), new Vector(0, 2, 0), new Vector(-3, 0, 0), new Vector(0, -1.5, 0) };

            // The solver returns an angle correction for each line and a scale for the last line.
            SolverResult result = new CeresSolver().ClosePolygonByFittingAngles(lines, false);

            double gapX = 0, gapY = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line is rotated by its correction relative to the first line, so turning
                // the whole outline does not affect the gap.
                double f = i == 3 ? result.LastLineScale : 1, t = result.AngleCorrections[i] - result.AngleCorrections[0];
                gapX += f * (Math.Cos(t) * lines[i].X - Math.Sin(t) * lines[i].Y);
                gapY += f * (Math.Sin(t) * lines[i].X + Math.Cos(t) * lines[i].Y);
            }
            // The sum of the corrected line vectors must come back to the start, so the polygon
            // closes.
            Assert.Equal(0, gapX, 6);
            Assert.Equal(0, gapY, 6);
            // Without any angle change, the last line would need a scale of 2 / 1.5 ≈ 1.33; a
            // scale above 1.2 shows that most of the gap is closed by scaling.
            Assert.True(result.LastLineScale > 1.2, $"scale {result.LastLineScale}");
        }

        [Fact]
        public void DistoTilesCutsAScaledRgbTileFromTheCachedImage()
        {
            var tiles = new DistoTiles(new DistoStatusAccessor());
            tiles.Initialize(Path.GetTempPath(), EDistoCoreLogLevel.LogNothing);
            // 4 x 2 ARGB image: pixel (x, y) is red 10x, green 10y, blue 7
            var image = new byte[4 * 2 * 4];
            // With 4 pixels per row, p % 4 is x and p / 4 is y; byte 0 of each pixel is alpha.
            for (int p = 0; p < 8; p++)
            {
                image[4 * p] = 255;
                image[4 * p + 1] = (byte)(10 * (p % 4));
                image[4 * p + 2] = (byte)(10 * (p / 4));
                image[4 * p + 3] = 7;
            }
            // The cached image is what the tile calls below read from.
            tiles.CacheImage(4, 2, image);

            // the whole image cut down to 2 x 2 RGB pixels takes every second column
            var tile = new DistoCoreImageTile { EndX = 4, EndY = 2, Width = 2, Height = 2 };
            // The tile fills its Data buffer in place.
            tiles.GetDistoStereoImageTile(tile);

            var rgb = new byte[12];
            Buffer.BlockCopy(tile.Data, 0, rgb, 0, 12);
            // Columns 1 and 3 are sampled: row 0 gives (10,0,7) and (30,0,7), row 1 gives
            // (10,10,7) and (30,10,7); alpha is dropped.
            Assert.Equal(new byte[] { 10, 0, 7, 30, 0, 7, 10, 10, 7, 30, 10, 7 }, rgb);

            tiles.RemoveAllTiles();
            // With the cache cleared, the same request throws, and its status maps to the message
            // below.
            var error = Assert.Throws<DistoCoreException>(() => tiles.GetDistoStereoImageTile(tile));
            Assert.Equal("No image is cached under this index.", tiles.GetErrorMessage(error.DistoStatus));
        }

        [Fact]
        public void TelrenexIsCreatedAndDestroyedThroughTheService()
        {
            TelrenexService.CreateInstance(new Telrenex.Api.ViewUtilities.Telrenex());
            TelrenexService service = TelrenexService.Instance;
            // Initialize must come before any composite is created.
            service.Initialize(new Configuration());
            int composite = service.CreateComposite();

            Assert.True(service.SetCompositeWindow(composite, 0, 0, 640, 480));
            Assert.True(service.Render(composite));
            Assert.True(service.DestroyComposite(composite));
            // Once its composite is destroyed, a render call must fail rather than throw.
            Assert.False(service.Render(composite));

            // stops the callback listener and destroys the engine
            TelrenexService.DestroyInstance();
            // DestroyInstance also clears the static instance, so a later test has to call
            // CreateInstance again.
            Assert.Null(TelrenexService.Instance);
        }
    }
}
