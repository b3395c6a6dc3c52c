/*
 * Static geometry helpers for CAD export. They map sketch points to paper coordinates, build
 * rotated rectangles, interpolate and offset points along lines, measure angles and distances, and
 * split label text into lines. Angles are in radians and pass through Angle.NormalRelative.
 * Outward and perpendicular directions assume a counter-clockwise polygon and are flipped by π for
 * a clockwise one. GetTextAngle builds on these and turns a label angle by π once it is more than
 * π/2 plus AngleTolerance. No state is kept between calls, so the methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.CadExport.Helpers
{
    public class CadDrawingHelper
    {
        /// <summary>
        /// GetTextAngle passes this margin to GetPointedAngle, so a label angle is not flipped
        /// until it is more than this margin past vertical.
        /// </summary>
        public const double AngleTolerance = Math.PI / 50; //0.0628 -> +- 3.6°
        /// <summary>
        /// GetLineBreaks splits on this one-character separator, and its Substring(breakIndex + 1)
        /// step relies on the length being 1.
        /// </summary>
        public const string NewLineConstant = "\n";

        /// <summary>
        /// Adds point to paperBox2D and reports whether the box is still strictly narrower and
        /// lower than limitBox2D; an equal size counts as not fitting. The result is checkLimits
        /// ANDed with both tests, so a caller that feeds the returned flag back in keeps false once
        /// any point has overflowed.
        /// </summary>
        public static bool CheckPaperLimits(Point2D point, Box2D paperBox2D, bool checkLimits, Box2D limitBox2D)
        {
            paperBox2D.AddPoint(point);
            var widthFits = paperBox2D.Width < limitBox2D.Width;
            var heightFits = paperBox2D.Height < limitBox2D.Height;
            checkLimits &= widthFits;
            checkLimits &= heightFits;
            return checkLimits;
        }

        /// <summary>
        /// Converts the sketch point to world 2D, subtracts the offset, scales by scalingFactor
        /// times paperUnit, then adds the centering shift. Example: world X 5, offsetX 1,
        /// scalingFactor 0.01, paperUnit 1000 and centeringShiftX 20 give (5 − 1) · 0.01 · 1000 +
        /// 20 = 60. Y goes through the same steps with its own offset and shift.
        /// </summary>
        public static Point2D GetDrawingCoordinates(SketchPoint sketchPoint, ICoordinateConverter coordinateConverter,
            double scalingFactor, double paperUnit, double offsetX, double offsetY, double centeringShiftX,
            double centeringShiftY)
        {
            var world2dPoint = coordinateConverter.Convert(sketchPoint);
            var x = (world2dPoint.X - offsetX) * scalingFactor * paperUnit;
            var y = (world2dPoint.Y - offsetY) * scalingFactor * paperUnit;
            return new Point2D(x + centeringShiftX, y + centeringShiftY);
        }

        /// <summary>
        /// Axis-aligned form of the rotated overload below, with angle 0.
        /// </summary>
        public static List<Point2D> GetRectangle(double x, double y, double w, double h)
        {
            return GetRectangle(x, y, w, h, 0);
        }

        /// <summary>
        /// Returns the four corners of a w × h rectangle centred on (x, y) and rotated by angle
        /// radians about that centre. With angle 0, x = 0, y = 0, w = 4 and h = 2, the corners are
        /// (−2, −1), (2, −1), (2, 1), (−2, 1): bottom-left first, then counter-clockwise. Rotation
        /// turns all four corners together, so this order is kept.
        /// </summary>
        public static List<Point2D> GetRectangle(double x, double y, double w, double h, double angle)
        {
            var cs = Math.Cos(angle);
            var sn = Math.Sin(angle);

            var p1 = new Point2D {X = x - w / 2.0 * cs + h / 2.0 * sn, Y = y - w / 2.0 * sn - h / 2.0 * cs};
            var p2 = new Point2D {X = x + w / 2.0 * cs + h / 2.0 * sn, Y = y + w / 2.0 * sn - h / 2.0 * cs};
            var p3 = new Point2D {X = x + w / 2.0 * cs - h / 2.0 * sn, Y = y + w / 2.0 * sn + h / 2.0 * cs};
            var p4 = new Point2D {X = x - w / 2.0 * cs - h / 2.0 * sn, Y = y - w / 2.0 * sn + h / 2.0 * cs};

            return new List<Point2D> {p1, p2, p3, p4};
        }

        /// <summary>
        /// assuming point on z
        /// </summary>
        public static IList<Point3D> Get3DRectangle(Point3D sketchPoint, double width, double height)
        {
            // The rectangle is axis-aligned and every corner takes sketchPoint.Z, so it lies flat
            // in that horizontal plane.
            return
                GetRectangle(sketchPoint.X, sketchPoint.Y, width, height)
                    .Select(p => new Point3D(p.X, p.Y, sketchPoint.Z)).ToList();
        }

        /// <summary>
        /// Moves textPoint by horizontalShift along the direction angle and by verticalShift along
        /// angle + π/2. Example: at angle π/2, horizontalShift 1 moves the point by +1 in Y, while
        /// verticalShift 1 moves it by −1 in X.
        /// </summary>
        private static Point2D ShiftPoint(Point2D textPoint, double angle, double horizontalShift, double verticalShift)
        {
            var cs = Math.Cos(angle);
            var sn = Math.Sin(angle);

            return new Point2D(textPoint.X + horizontalShift * cs - verticalShift * sn,
                textPoint.Y + verticalShift * cs + horizontalShift * sn);
        }

        /// <summary>
        /// middle point of a line.
        /// </summary>
        public static SketchPoint GetLineMiddlePoint(SketchLine line)
        {
            return GetLineRelativePoint(line.StartPoint, line.EndPoint, 0.5);
        }

        /// <summary>
        /// middle point of a edge line between two points
        /// </summary>
        public static SketchPoint GetLineMiddlePoint(SketchPoint point1, SketchPoint point2)
        {
            return GetLineRelativePoint(point1, point2, 0.5);
        }

        /// <summary>
        /// calculates geometry line point
        /// </summary>
        /// <param name="line"></param>
        /// <param name="relativePosition">value between 0 and 1, ([0] -startPoint of line, [1] endPoint of line)</param>
        public static SketchPoint GetLineRelativePoint(SketchLine line, double relativePosition)
        {
            return GetLineRelativePoint(line.StartPoint, line.EndPoint, relativePosition);
        }

        /// <summary>
        /// calculates point on edge between respected points
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="relativePosition">between 0 and 1, [0] - startEdgePoint, [1] - endEdgePoint</param>
        public static SketchPoint GetLineRelativePoint(SketchPoint startPoint, SketchPoint endPoint,
            double relativePosition)
        {
            // Linear interpolation on all three axes. The position is not clamped, so values
            // outside 0..1 extrapolate beyond the ends. Example: 0.25 from (0, 0, 0) to (4, 8, 2)
            // gives (1, 2, 0.5).
            var oneMinusPosition = 1 - relativePosition;
            var x = oneMinusPosition * startPoint.X + relativePosition * endPoint.X;
            var y = oneMinusPosition * startPoint.Y + relativePosition * endPoint.Y;
            var z = oneMinusPosition * startPoint.Z + relativePosition * endPoint.Z;
            return new SketchPoint(x, y, z);
        }

        public static Point2D GetCenterPoint(Point2D startPoint, Point2D endPoint)
        {
            return new Point2D((startPoint.X + endPoint.X) / 2.0, (startPoint.Y + endPoint.Y) / 2.0);
        }

        /// <summary>
        /// Point on perpendicular to the line towards given direction 
        /// </summary>
        /// <param name="middlePoint"></param>
        /// <param name="offset"></param>
        /// <param name="lineAngle">in radians, should be circle-adjusted</param>
        /// <param name="direction"></param>
        public static Point2D GetPerpendicularOffsetPoint(Point2D middlePoint,
            double offset, double lineAngle, EPolygonDirection direction)
        {
            // The perpendicular is the counter-clockwise line angle minus π/2, the right-hand side
            // of travel, which lies outside a counter-clockwise polygon. Example: a line at angle
            // 0 in a counter-clockwise polygon gives −π/2, so offset 1 moves the point by −1 in Y.
            // The shifted coordinates are assigned to middlePoint before it is returned.
            var perpendicularCcw = GetPerpendicularOutsideAngle(lineAngle, direction);

            middlePoint.X = middlePoint.X + offset * Math.Cos(perpendicularCcw);
            middlePoint.Y = middlePoint.Y + offset * Math.Sin(perpendicularCcw);
            return middlePoint;
        }

        public static SketchPoint GetPerpendicularOffsetPoint(SketchPoint middlePoint,
            double offset, double lineAngle, EPolygonDirection direction)
        {
            // Same offset as the Point2D overload, but the result is a new point with Z set to 0,
            // whatever Z middlePoint had.
            var perpendicularCcw = GetPerpendicularOutsideAngle(lineAngle, direction);

            var x = middlePoint.X + offset * Math.Cos(perpendicularCcw);
            var y = middlePoint.Y + offset * Math.Sin(perpendicularCcw);
            return new SketchPoint(x, y, 0);
        }

        /// <summary>
        /// Point on perpendicular to the line at OUTWARDS direction
        /// only for closed polygon, assumes ccw
        /// </summary>
        /// <param name="middlePoint"></param>
        /// <param name="offset"></param>
        /// <param name="outwardsLineAngle">in radians, should be circle-adjusted</param>
        public static SketchPoint GetPerpendicularOffsetPoint(SketchPoint middlePoint,
            double offset, double outwardsLineAngle)
        {
            return GetPerpendicularOffsetPoint(middlePoint, offset, outwardsLineAngle, EPolygonDirection.CounterClockwise);
        }

        /// <summary>
        /// Point shifted by offset towards the given direction
        /// </summary>
        /// <param name="sketchPoint"></param>
        /// <param name="offset"></param>
        /// <param name="directionAngle">in radians, should be circle-adjusted</param>
        public static SketchPoint ShiftSketchPoint(SketchPoint sketchPoint,
            double offset, double directionAngle)
        {
            // Moves along directionAngle itself, not along a perpendicular. Z of the result is
            // always 0.
            var x = sketchPoint.X + offset * Math.Cos(directionAngle);
            var y = sketchPoint.Y + offset * Math.Sin(directionAngle);
            return new SketchPoint(x, y, 0);
        }

        /// <summary>
        /// Point shifted by offset towards the given direction
        /// </summary>
        /// <param name="sketchPoint"></param>
        /// <param name="offset"></param>
        /// <param name="directionAngle">in radians, should be circle-adjusted</param>
        public static Point2D ShiftPoint(Point2D sketchPoint,
            double offset, double directionAngle)
        {
            // Point2D counterpart of ShiftSketchPoint; it returns a new point.
            var x = sketchPoint.X + offset * Math.Cos(directionAngle);
            var y = sketchPoint.Y + offset * Math.Sin(directionAngle);
            return new Point2D(x, y);
        }

        public static List<Point3D> GetPointList(SketchLine line)
        {
            return GetPointList(line, 0, 0, 0);
        }

        public static List<Point3D> GetPointList(SketchLine line, double offsetX, double offsetY, double offsetZ)
        {
            // The start point comes first and the end point second. Each coordinate has its offset
            // subtracted, so the offsets move the origin rather than the line.
            return new List<Point3D>
            {
                new Point3D(line.StartPoint.X - offsetX, line.StartPoint.Y - offsetY,
                    line.StartPoint.Z - offsetZ),
                new Point3D(line.EndPoint.X - offsetX, line.EndPoint.Y - offsetY,
                    line.EndPoint.Z - offsetZ)
            };
        }


        public static IList<Point2D> ConvertWorldTo2DList(IList<World2DPoint> points)
        {
            // Copies only X and Y into a new list.
            return points.Select(p => new Point2D(p.X, p.Y)).ToList();
        }

        /// <summary>
        /// gets the vertices of each polygon
        /// </summary>
        public static IList<SketchPoint> GetVertices(Sketch sketch)
        {
            var vertices = new List<SketchPoint>();
            // Vertices of all polygons go into one flat list in polygon order, with no marker
            // where one polygon ends.
            foreach (var polygon in sketch.Polygons)
            {
                vertices.AddRange(GetVertices(polygon));
            }
            return vertices; 
        }

        /// <summary>
        /// gets polyline starting points + end point if polygon is not closed
        /// </summary>
        public static IList<SketchPoint> GetVertices(SketchPolygon polygon)
        {
            // Each polyline contributes its start point. For a closed polygon the last end point
            // is not added, while an open polygon adds it so its final corner is kept. A polygon
            // with no polylines yields an empty list.
            var vertices = polygon.PolyLines.Select(l => l.StartPoint).ToList();
            if (!polygon.IsClosed && polygon.PolyLines.Count > 0)
            {
                vertices.Add(polygon.PolyLines.Last().EndPoint);
            }

            return vertices;
        }


        /// <summary>
        /// Straight-line distance in the X-Y plane.
        /// </summary>
        public static double GetDistance(PicturePoint p1, PicturePoint p2)
        {
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static double GetDistance(Point2D p1, Point2D p2)
        {
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static SketchPoint GetPolygonMiddlePoint(SketchPolygon polygon)
        {
            // The centre is the plain average of the GetVertices points, not an area centroid. A
            // polygon without polylines gives an empty list, and Enumerable.Average then throws
            // InvalidOperationException.
            var points = GetVertices(polygon);

            var x = points.Average(v => v.X);
            var y = points.Average(v => v.Y);
            var z = points.Average(v => v.Z);

            return new SketchPoint(x, y, z);
        }

        /// <summary>
        /// gets the angle perpendicular to the anticlockwise line angle
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="direction"></param>
        public static double GetPerpendicularOutsideAngle(double angle, EPolygonDirection direction)
        {
            // A clockwise direction first turns the angle by π, and then π/2 is subtracted.
            // Example: angle 0 with a clockwise direction gives π − π/2 = π/2. The subtraction
            // comes after the normalization, so the result is not normalized again.
            angle = GetCcwLineAngle(angle, direction);

            angle -= Math.PI / 2;
            return angle;
        }

        public static double GetOutwardsAngle(Point2D startPoint, Point2D endPoint, EPolygonDirection direction)
        {
            // Measures the start-to-end angle and applies the same clockwise flip as
            // GetCcwLineAngle.
            return GetCcwLineAngle(GetAngle(startPoint, endPoint), direction);
        }


        public static double GetTextAngle(double outwardsLineAngle)
        {
            var pi = Math.PI;
            // The outward angle is turned back by π before GetPointedAngle decides whether to turn
            // it once more.
            outwardsLineAngle -= pi;

            return GetPointedAngle(outwardsLineAngle, AngleTolerance);
        }

        public static double GetPointedAngle(double angle, double angleTolerance)
        {
            var pi = Math.PI;
            angle = Angle.NormalRelative(angle);
            // After NormalRelative, an angle whose magnitude is more than π/2 + angleTolerance is
            // turned by π and then normalized again. Example with the default tolerance of 3.6°:
            // 100° becomes 100° − 180° = −80°, while 92° is kept.
            return Angle.NormalRelative(Math.Abs(angle) > pi / 2 + angleTolerance ? angle - pi : angle);
        }

        public static double GetCcwLineAngle(double lineAngle, EPolygonDirection direction)
        {
            var pi = Math.PI;
            // Only EPolygonDirection.Clockwise flips the line by π; any other value is only
            // normalized.
            var flip = direction.Equals(EPolygonDirection.Clockwise);
            lineAngle += flip ? pi : 0;
            lineAngle = Angle.NormalRelative(lineAngle);

            return lineAngle;
        }

        public static double GetAngle(Point2D startPoint, Point2D endPoint)
        {
            // Coincident points have no direction, so they return 0.
            if (startPoint.Equals(endPoint))
            {
                return 0.0;
            }
            // Atan2 of the differences gives the direction in radians from the +X axis, in the
            // range −π to π.
            var dx = endPoint.X - startPoint.X;
            var dy = endPoint.Y - startPoint.Y;

            return Math.Atan2(dy, dx);
        }

        public static double GetAngle(SketchLine line, ICoordinateConverter converter)
        {
            return GetAngle(line.StartPoint, line.EndPoint, converter);
        }

        /// <summary>
        /// gets y/x angle between two points 
        /// </summary>
        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint)
        {
            // Uses a new DefaultCoordinateConverter, so the angle is measured on converted
            // coordinates rather than raw sketch values.
            return GetAngle(startPoint, endPoint, new DefaultCoordinateConverter());
        }

        /// <summary>
        /// gets y/x angle between two points + converts coordinates
        /// </summary>
        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint, ICoordinateConverter converter)
        {
            // Both points are converted first, so the angle matches the drawing plane. Unlike the
            // Point2D overload, coincident points are not special-cased and go straight to Atan2.
            var worldStart = converter.Convert(startPoint);
            var worldEnd = converter.Convert(endPoint);
            var dx = worldEnd.X - worldStart.X;
            var dy = worldEnd.Y - worldStart.Y;

            return Math.Atan2(dy, dx);
        }

        /// <summary>
        /// box to print text -> [0.25*H + boxRise] from edge line towards center
        /// </summary>
        private static List<Point2D> GetTextBox(Point2D centerPoint, double boxWidth, double boxHeight, double boxRise,
            double pointedAngle)
        {
            // The shift goes along pointedAngle + π/2 (see ShiftPoint), and the box is then built
            // with the same rotation so its sides stay parallel to the text direction.
            centerPoint = ShiftPoint(centerPoint, pointedAngle, 0, boxHeight * 0.25 + boxRise);

            return GetRectangle(centerPoint.X, centerPoint.Y,
                boxWidth, boxHeight, pointedAngle);
        }

        public static List<string> GetLineBreaks(string text)
        {
            var lines = new List<string>();
            // Each pass cuts off the text up to the first separator. Example: "a\nb\n" gives "a",
            // "b" and a final empty string, and text without a separator returns a one-item list.
            while (text.Contains(NewLineConstant))
            {
                var breakIndex = text.IndexOf(NewLineConstant, StringComparison.Ordinal);
                lines.Add(text.Substring(0, breakIndex));
                text = text.Substring(breakIndex + 1);
            }

            lines.Add(text);
            return lines;
        }
    }
}
