/*
 * Covers two sketch rules: turning a sketch point into a polar reading, and the sign a wall
 * opening uses to offset from its wall, which depends on a flag, the polygon's winding and the
 * door's opening side.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.Calculations;

namespace Zalvalix.Core.DistoMath.Tests
{
    public class PartRulesTests
    {
        [Fact]
        public void PolarReadingOfASketchPointMeasuresVerticalAngleFromZenith()
        {
            // For (0, 3, 4) the distance is √(9 + 16) = 5 and V is acos(4 / 5) ≈ 0.6435 rad, the
            // angle from straight up.
            var polar = new SketchPoint(0, 3, 4).ToPolar();
            Assert.Equal(5, polar.Dist, 9);
            Assert.Equal(0, polar.Hz, 9);
            Assert.Equal(Math.Acos(0.8), polar.V, 9);
        }

        [Fact]
        public void WallOpeningOffsetFlipsForCounterClockwisePolygonsAndInsideLeftDoors()
        {
            var opening = new SketchWallOpening { WallOpeningType = WallOpeningType.WallOpening };
            // A plain opening gets 1 when clockwise and −1 when counterclockwise with the flag
            // true; with it false, counterclockwise stays 1.
            Assert.Equal(1, opening.GetOffsetDirection(true, EPolygonDirection.Clockwise));
            Assert.Equal(-1, opening.GetOffsetDirection(true, EPolygonDirection.CounterClockwise));
            Assert.Equal(1, opening.GetOffsetDirection(false, EPolygonDirection.CounterClockwise));

            // An InsideLeft door is expected to give 1 in the case where the plain opening gave
            // −1.
            var door = new SketchWallOpening { DoorDirectionType = DoorOpeningDirectionType.InsideLeft };
            Assert.Equal(1, door.GetOffsetDirection(true, EPolygonDirection.CounterClockwise));
        }
    }
}
