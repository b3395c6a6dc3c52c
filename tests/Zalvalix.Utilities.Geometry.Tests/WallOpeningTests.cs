/*
 * Checks that SketchWallOpening positions its centre along a wall line using its width and its
 * measured distance from the start or the end.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Utilities.Geometry.Tests
{
    public class WallOpeningTests
    {
        [Fact]
        public void OpeningCentreIsPlacedFromTheMeasuredDistance()
        {
            var line = new SketchLine(new SketchPoint(0, 0, 0), new SketchPoint(5, 0, 0));
            var converter = new DefaultCoordinateConverter();
            var opening = new SketchWallOpening { Width = 0.8, DistanceFromStart = 1.0 };

            // 1.0 to the opening's edge plus half its width.
            Assert.Equal(1.4, opening.GetPosition(line, converter).X, 9);

            opening.DistanceFromEnd = 1.0;
            // Measured from the end: 5 − 1.0 − 0.4 = 3.6. The test expects this even though
            // DistanceFromStart is still set.
            Assert.Equal(3.6, opening.GetPosition(line, converter).X, 9);
        }
    }
}
