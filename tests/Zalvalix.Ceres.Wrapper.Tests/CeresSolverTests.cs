/*
 * Checks that CeresSolver closes an open polygon by fitting per-line angle corrections: every line
 * is rotated by its correction, the rotated lines must sum to zero within three decimals, and the
 * last line keeps scale 1.
 */
using System;
using Zalvalix.Ceres.Wrapper;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Ceres.Wrapper.Tests
{
    public class CeresSolverTests
    {
        [Fact]
        public void AngleCorrectionsCloseAnOpenSquare()
        {
            // a 3 x 2 rectangle whose last wall was taken 0.1 rad off
            var lines = new[]
            {
                new Vector(3, 0, 0), new Vector(0, 2, 0), new Vector(-3, 0, 0),
                new Vector(2 * Math.Sin(0.1), -2 * Math.Cos(0.1), 0)
            };

            SolverResult result = new CeresSolver().ClosePolygonByFittingAngles(lines, true);

            // Uncorrected, the sum is about (0.200, 0.010): x = 3 − 3 + 2·sin 0.1, y = 2 − 2·cos
            // 0.1.
            double gapX = 0, gapY = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                // Standard 2D rotation of each line by its correction angle, accumulated into the
                // closing gap.
                double c = Math.Cos(result.AngleCorrections[i]), s = Math.Sin(result.AngleCorrections[i]);
                gapX += c * lines[i].X - s * lines[i].Y;
                gapY += s * lines[i].X + c * lines[i].Y;
            }
            Assert.Equal(0, gapX, 3);
            Assert.Equal(0, gapY, 3);
            Assert.Equal(1, result.LastLineScale, 9);
        }
    }
}
