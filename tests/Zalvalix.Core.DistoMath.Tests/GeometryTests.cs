/*
 * Checks the geometry helpers on small shapes whose answers can be worked out by hand. The shapes
 * are a 2 by 3 rectangle, 45-degree lines, unit conversions, quaternion turns and planes tilted by
 * 30 degrees. Each test only builds inputs and compares results, so tests share no state and can
 * run in any order. Floating results are compared to 9 or 12 decimal places, and exact integer
 * results are compared directly.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;

namespace Zalvalix.Core.DistoMath.Tests
{
    public class GeometryTests
    {
        private static Point2D[] Rectangle() =>
            new[] { new Point2D(0, 0), new Point2D(2, 0), new Point2D(2, 3), new Point2D(0, 3) };

        [Fact]
        public void PolygonAreaSignGivesDirectionAndReversingTurnsItOver()
        {
            var points = Rectangle();
            // Shoelace sum for the corners in order: 0 + 6 + 6 + 0 = 12, halved to 6, and positive
            // because the corners run counterclockwise.
            Assert.Equal(6, CPolygon2D.PolygonArea(points), 9);
            Assert.Equal(EPolygonDirection.CounterClockwise, CPolygon2D.GetPointsDirection(points));

            var polygon = new CPolygon2D(points);
            polygon.ReverseVerticesDirection();
            Assert.Equal(EPolygonDirection.Clockwise, polygon.GetVerticesDirection());
            // The static helper keeps the sign of the reversed order. The instance method below
            // still reports 6, so it does not depend on vertex order.
            Assert.Equal(-6, CPolygon2D.PolygonArea(polygon.Vertices), 9);
            Assert.Equal(6, polygon.GetPolygonArea(), 9);

            // The centroid of the 2 by 3 rectangle sits at half its width and half its height.
            var centroid = CPolygon2D.GetCentroid(points);
            Assert.Equal(1, centroid.X, 9);
            Assert.Equal(1.5, centroid.Y, 9);

            // Three collinear points enclose zero area, so no direction can be chosen. The
            // centroid X is still expected to be 1, the mean of 0, 1 and 2.
            var onALine = new[] { new Point2D(0, 0), new Point2D(1, 1), new Point2D(2, 2) };
            Assert.Equal(EPolygonDirection.Unknown, CPolygon2D.GetPointsDirection(onALine));
            Assert.Equal(1, CPolygon2D.GetCentroid(onALine).X, 9);
        }

        [Fact]
        public void LinesIntersectUnlessParallelAndTellTheSideOfAPoint()
        {
            var line = new Line2D(new Point2D(0, 0), new Point2D(4, 4));
            // The line y = x meets the horizontal line y = 2 at (2, 2).
            var crossing = line.IntersectionWith(new Line2D(new Point2D(0, 2), new Point2D(1, 2)));
            Assert.Equal(2, crossing.X, 9);
            Assert.Equal(2, crossing.Y, 9);

            // From (1, 0) to (3, 2) the slope is 1, the same as the first line, so no intersection
            // exists and null is expected.
            var parallel = new Line2D(new Point2D(1, 0), new Point2D(3, 2));
            Assert.True(line.IsParallel(parallel));
            Assert.Null(line.IntersectionWith(parallel));

            // Points on either side of y = x get opposite signs, with (0, 1) on the positive side.
            Assert.Equal(1, line.GetSign(new Point2D(0, 1)));
            Assert.Equal(-1, line.GetSign(new Point2D(1, 0)));
            // Dropping a perpendicular from (0, 2) onto y = x lands halfway along, at (1, 1).
            var foot = line.GetPointProjection(new Point2D(0, 2));
            Assert.True(Point2D.AreSamePoints(new Point2D(1, 1), foot));
            // This pins the sign convention of GetLineAngle for a line rising at 45 degrees.
            Assert.Equal(-Math.PI / 4, line.GetLineAngle(), 9);
        }

        [Fact]
        public void UnitsConvertFromMeterAndRadian()
        {
            Assert.Equal(0.3048, UnitConverter.FtToMeter(1), 12);
            Assert.Equal(1, UnitConverter.MeterToIn(0.0254), 12);
            Assert.Equal(1, UnitConverter.MeterToYd(0.9144), 12);
            // 1234 mm becomes 1.234 m, then 123.4 cm.
            Assert.Equal(123.4, UnitConverter.MeterToCm(UnitConverter.MmToMeter(1234)), 9);
            // One square metre divided by 0.3048 squared.
            Assert.Equal(10.7639104, UnitConverter.SqMeterToSqFt(1), 6);
            Assert.Equal(35.3146667, UnitConverter.CuMeterToCuFt(1), 6);
            // The Grad helpers give 180 for pi, while Gon maps 200 to pi.
            Assert.Equal(180, UnitConverter.RadToGrad(Math.PI), 9);
            Assert.Equal(Math.PI, UnitConverter.GonToRad(200), 12);
            double degrees45 = UnitConverter.GradToRad(45);
            // At 45 degrees rise equals run, giving 100 percent, 1 to 1, and 12 inches per foot.
            Assert.Equal(100, UnitConverter.RadToSlopePercent(degrees45), 9);
            Assert.Equal(1, UnitConverter.RadToSlope1ToN(degrees45), 9);
            Assert.Equal(12, UnitConverter.RadToSlopeInToFt(degrees45), 9);
        }

        [Fact]
        public void QuaternionRotatesVectorsAndSplitsIntoEulerAngles()
        {
            // A quarter turn about Z carries the X axis onto the Y axis.
            var quarterTurn = Quaternion.GetRotatedZQuaternion(Math.PI / 2);
            var rotated = quarterTurn.Rotate(new Vector(1, 0, 0));
            Assert.Equal(0, rotated.X, 9);
            Assert.Equal(1, rotated.Y, 9);

            // two eighth turns make a quarter turn; ZYX gives roll, pitch, yaw at 0, 1, 2
            var yaw = Quaternion.GetRotatedZQuaternion(Math.PI / 4) * Quaternion.GetRotatedZQuaternion(Math.PI / 4);
            double s = Math.Sin(0.15);
            // Half-angle 0.15 about Y gives a pitch of 0.3, which is the value expected at index
            // 1.
            var pitch = new Quaternion(Math.Cos(0.15), 0, s, 0);
            var euler = (yaw * pitch).ToEuler(Quaternion.RotSequence.ZYX);
            Assert.Equal(0, euler[0], 9);
            Assert.Equal(0.3, euler[1], 9);
            Assert.Equal(Math.PI / 2, euler[2], 9);

            // Turning about the Z axis moves (1, 0) to (0, 1) and leaves the height 5 unchanged.
            var point = new Vector(0, 0, 1).RotatePoint(new Point3D(1, 0, 5), Math.PI / 2);
            Assert.Equal(0, point.X, 9);
            Assert.Equal(1, point.Y, 9);
            Assert.Equal(5, point.Z, 9);

            // A norm of 2 is not a unit quaternion. Normalize scales it to (1, 0, 0, 0).
            var raw = new Quaternion(2, 0, 0, 0);
            Assert.False(raw.IsValid);
            raw.Normalize();
            Assert.True(raw.IsValid);
        }

        [Fact]
        public void TiltedRectangleKeepsItsAreaInTheProjectionOfItsPlane()
        {
            // The 3-long side is tilted 30 degrees out of the floor, so the floor footprint would
            // shrink but the in-plane area stays 2 × 3.
            double c = 3 * Math.Cos(Math.PI / 6), s = 3 * Math.Sin(Math.PI / 6);
            IPoint3D[] corners = { new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(2, c, s), new Point3D(0, c, s) };
            var projection = new Triangle(corners[0], corners[1], corners[2]).GetPlane().GetProjection();

            var projected = Array.ConvertAll(corners, projection.Transform);
            // Projecting into the rectangle's own plane keeps the true area of 6.
            Assert.Equal(6, new CPolygon2D(projected).GetPolygonArea(), 9);
            var back = projection.GetPoint3D(projected[2]);
            Assert.Equal(0, back.GetSlopeDist(corners[2]), 9);

            // Three points on the X axis define no plane, so GetPlane must throw.
            Assert.Throws<InvalidOperationException>(() =>
                new Triangle(corners[0], corners[1], new Point3D(4, 0, 0)).GetPlane());
        }

        [Fact]
        public void ProjectionsFromTheSameSettingsAreTheSame()
        {
            Projection Wall(double y, double sensorX) =>
                new Projection(new Plane(new Point3D(0, y, 0), new Vector(0, 1, 0.2)), new Point3D(sensorX, -5, 1));
            Projection Floor(double z) => new Projection(new Plane(new Point3D(0, 0, z), new Vector(0, 0, 1)));

            Assert.True(Wall(2, 1).IsSame(Wall(2, 1)));
            // Moving the plane from y = 2 to y = 3, or the sensor from x = 1 to x = 4, each makes
            // the projections differ.
            Assert.False(Wall(2, 1).IsSame(Wall(3, 1)));
            Assert.False(Wall(2, 1).IsSame(Wall(2, 4)));
            Assert.True(Floor(0).IsSame(Projection.GroundProjection));
            Assert.False(Floor(0).IsSame(Floor(3)));
        }

        [Fact]
        public void BoxesGrowWithTheirPointsAndPad()
        {
            var box = new Box2D();
            Assert.True(box.IsEmpty);
            box.AddPoint(new Point2D(1, 1));
            // A box around one point has no width or height yet.
            Assert.False(box.HasDimension);
            box.AddPoint(new Point2D(-1, 4));
            box.AddPoint(new Point2D(0, 2));
            Assert.Equal(-1, box.MinX);
            Assert.Equal(4, box.MaxY);
            // After the three points, X spans -1 to 1 and Y spans 1 to 4.
            Assert.Equal(2, box.Width);
            Assert.Equal(3, box.Height);
            Assert.Equal(2.5, box.Center.Y);
            // The padding of 0.5 and 1 is added on each side: width 2 + 2 × 0.5 = 3 and MinY 1 − 1
            // = 0.
            var padded = box.GetBoxWithPadding(0.5, 1);
            Assert.Equal(3, padded.Width);
            Assert.Equal(0, padded.MinY);
            // The padded box is a new box, and the original keeps its width.
            Assert.Equal(2, box.Width);

            var box3D = new Box3D();
            box3D.AddLine(new Point3D(0, 0, 0), new Point3D(2, 3, 6));
            // The diagonal is sqrt(4 + 9 + 36) = 7, and half of it is 3.5.
            Assert.Equal(3.5, box3D.MaxCenterDistance, 9);
            Assert.Equal(3, box3D.Center.Z);
            Assert.Equal(5, Box3D.Create(4, 5, 6).Depth);
        }

        [Fact]
        public void ScalesRoundToEvenStepsAndAnglesSnap()
        {
            // 87 rounds up to the next even step, 100, and a value already on a step is kept.
            Assert.Equal(100, ScalingHelper.GetEvenNumberScalingFactor(87));
            Assert.Equal(200, ScalingHelper.GetEvenNumberScalingFactor(200));
            Assert.Equal(0.5, ScalingHelper.GetEvenNumberScalingFactor(0.3), 12);
            Assert.Equal(1, ScalingHelper.GetScalingFactor(1.2), 12);
            // 93 degrees snaps to the nearest 45-degree multiple, 90 degrees.
            Assert.Equal(Math.PI / 2, SnappingHelper.Snap(UnitConverter.GradToRad(93), Math.PI / 4), 12);
        }
    }
}
