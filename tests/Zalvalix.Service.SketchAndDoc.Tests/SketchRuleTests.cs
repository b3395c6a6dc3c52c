/*
 * Tests sketch geometry and placement rules. Each test builds a small shape and checks one
 * calculator or controller against a number worked out by hand. The shapes come from a flat
 * coordinate helper or are built point by point. The tests cover area and circumference of closed
 * and open outlines, re-measuring one wall of a room, angle snapping, the volume of a sloped pit,
 * the secure-point precondition for relocation and where a single wall's ground grid lies.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.Excavation.ExcavationVolumeCalculator;
using Zalvalix.Service.P2P.Relocation;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.SketchAndDoc.Tests
{
    public class SketchRuleTests
    {
        /// <summary>
        /// Turns x, y pairs into chained lines at z = 0. With four pairs, closed gives four lines,
        /// the last running from pair 3 back to pair 0, and open gives three lines with no closing
        /// segment.
        /// </summary>
        private static SketchPolygon Polygon(bool closed, params double[] xy)
        {
            var polygon = new SketchPolygon();
            var count = xy.Length / 2 - (closed ? 0 : 1);
            for (var i = 0; i < count; i++)
            {
                // The modulo wraps only the closing line: for i = 3 of four pairs, j = 4 % 4 = 0.
                var j = (i + 1) % (xy.Length / 2);
                polygon.PolyLines.Add(new SketchLine(new SketchPoint(xy[2 * i], xy[2 * i + 1], 0), new SketchPoint(xy[2 * j], xy[2 * j + 1], 0)));
            }
            return polygon;
        }

        [Fact]
        public void ClosedRoomHasAreaAndCircumferenceOpenOneHasNone()
        {
            var calculator = new SketchPolygonCalculator(new DefaultCoordinateConverter(), true);
            // A 4 x 3 rectangle, so the area is 12 and the circumference is 2 * (3 + 4) = 14.
            var room = Polygon(true, 0, 0, 0, 3, 4, 3, 4, 0);
            var open = Polygon(false, 0, 0, 0, 3, 4, 3, 4, 0);

            Assert.Equal(12, calculator.GetFloorArea(room), 9);
            Assert.Equal(14, calculator.GetCircumference(room), 9);
            // An open outline must give NaN rather than a partial value for either measure.
            Assert.True(double.IsNaN(calculator.GetFloorArea(open)));
            Assert.True(double.IsNaN(calculator.GetCircumference(open)));
        }

        [Fact]
        public void MeasuringAWallOfARoomMovesTheFreeCornerAndReportsSuccess()
        {
            var room = Polygon(true, 0, 0, 0, 3, 4, 3, 4, 0);
            var converter = new DefaultCoordinateConverter();

            var result = ScalingCalculationHelper.ScaleClosedPolygon(room, 1, 5, converter);

            Assert.Equal(ESketchTransformResult.Success, result);
            Assert.Equal(5, room.PolyLines[1].GetProjectedLength(converter), 9);
            Assert.True(room.IsClosed);
        }

        [Fact]
        public void DrawnDirectionSnapsToTheNearestAllowedAngle()
        {
            // The allowed angles are 0, 45 and 90 degrees. The direction to (1, 1.2) is about 50.2
            // degrees, which is nearest 45, so the snapped point must have X equal to Y.
            var snapping = new SnappingCalculator(new[] { 0.0, System.Math.PI / 4, System.Math.PI / 2 }, new List<World2DPoint>());

            var snapped = snapping.SnapPointAngle(new World2DPoint(0, 0), new World2DPoint(1, 1.2));

            Assert.Equal(snapped.X, snapped.Y, 9);
        }

        [Fact]
        public void ExcavationVolumeOfASlopedSquarePitIsAFrustum()
        {
            // Rim 10 x 10 at z = 0, floor at z = -2, walls at 45 degrees: the floor is 6 x 6, so
            // the volume is 2 / 3 * (100 + 36 + 60).
            var rim = new[] { new double[] { 0, 10, 10, 0 }, new double[] { 0, 0, 10, 10 }, new double[] { 0, 0, 0, 0 } };

            // The rim is passed as three rows, x, y and z, one column per corner. The expected 392
            // / 3 is about 130.67, checked to six decimals.
            Assert.Equal(392.0 / 3, new ExcavationVolumeCalculator().GetVolume(rim, 45, double.NaN, -2), 6);
        }

        [Fact]
        public void RelocationNeedsThreeSecurePoints()
        {
            var sketch = new Sketch();
            sketch.SecurePoints.Add(new SketchPoint(0, 0, 0));
            sketch.SecurePoints.Add(new SketchPoint(5, 0, 0));
            var relocation = new RelocationController(sketch);

            // With only two secure points, Start must throw, and the controller must stay inactive
            // afterwards.
            Assert.Throws<NotEnoughSecurePointsException>(() => relocation.Start(sketch.SecurePoints.First()));
            Assert.False(relocation.IsActive);
        }

        [Fact]
        public void GroundGridOfASingleWallLiesUnderTheWallOnItsLowestPoint()
        {
            // a wall 4 long along Y at x = 10, from z = 1 to z = 3
            var wall = new Sketch3D(SketchType.Measure3D);
            // The four corners are listed in order around the wall, bottom edge first.
            foreach (var (y, z) in new[] { (2.0, 1.0), (6.0, 1.0), (6.0, 3.0), (2.0, 3.0) })
            {
                wall.Points.Add(new SketchPoint(10, y, z));
            }

            // The first grid line is read as the centre line: it must sit at x = 10, at the mid y
            // of (2 + 6) / 2 = 4, and at the lowest z of 1.
            SketchLine centre = GroundGridFactory.GenerateGrid(wall)[0];

            Assert.Equal((10.0, 4.0, 1.0), (centre.StartPoint.X, (centre.StartPoint.Y + centre.EndPoint.Y) / 2, centre.StartPoint.Z));
        }
    }
}
