/*
 * Converts sketch geometry into PDF drawing primitives for the export. It scales and offsets
 * sketch coordinates onto paper, builds Apitron paths for polygons, doors and circles, and
 * computes rectangle corners, offset points and line angles. Text placement follows one chain: a
 * label's angle comes from GetOutwardsAngle, GetTextAngle and GetPointedAngle, and its size comes
 * from the ITextMeter through GetTextWidth. GetTextObject then positions a rotated, multi-line
 * TextObject. Font sizes are 9 points times the factor GetFontSize returns for the configured size
 * step, and label boxes use the same scale. All members are static and hold no state beyond
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Apitron.PDF.Kit.FixedLayout.Content;
using Zalvalix.DataModel.Localization;
using Path = Apitron.PDF.Kit.FixedLayout.Content.Path;

namespace Zalvalix.Service.PdfExport.Helpers
{
    public class PdfDrawingHelper
    {
        /// <summary>
        /// Separator used both to split label text into lines in GetLineBreaks and to join
        /// circumference and area texts, so a joined label breaks into two text lines when drawn.
        /// </summary>
        public const string NewLineConstant = "\n";

        #region transforms

        /// <summary>
        /// Convenience overload that assumes no earlier scaling and passes 1.0 as the old factor.
        /// </summary>
        public static double CalcScalingFactor(Box2D boudaryBox, Box2D limitBox, bool correctPaperUnits)
        {
            return CalcScalingFactor(boudaryBox, limitBox, correctPaperUnits, 1.0);
        }

        /// <summary>
        /// The needed factor is the larger of the width and height ratios of the content box to the
        /// limit box, times the paper unit correction. It is rounded by ScalingHelper and its
        /// reciprocal is returned. For a 10 by 5 content box, a 2 by 2 limit, no correction and old
        /// factor 1, the ratios are 5 and 2.5, so 5 goes to GetEvenNumberScalingFactor and one over
        /// its result comes back.
        /// </summary>
        public static double CalcScalingFactor(Box2D boudaryBox, Box2D limitBox, bool correctPaperUnits, double oldScalingFactor)
        {
            var paperUnits = correctPaperUnits ? 2925.26 : 1.0;
            // Dividing by oldScalingFactor makes the result relative to a scale already applied;
            // an old factor of 2 halves the paper units.
            paperUnits /= oldScalingFactor;
            var factorX = boudaryBox.Width / limitBox.Width * paperUnits;
            var factorY = boudaryBox.Height / limitBox.Height * paperUnits;
            var factor = Math.Max(factorX, factorY);

            return 1.0 / ScalingHelper.GetEvenNumberScalingFactor(factor);
        }

        public static bool CheckPaperLimits(Point2D point, Box2D paperBox2D, bool checkLimits, Box2D limitBox2D)
        {
            // The box grows by the point before the comparison, so repeated calls over many points
            // test the running extent of all of them. The result is true only if checkLimits came
            // in true and both sides stay strictly below the limit box; an equal width or height
            // already fails.
            paperBox2D.AddPoint(point);
            var widthSmaller = paperBox2D.Width < limitBox2D.Width;
            var heightSmaller = paperBox2D.Height < limitBox2D.Height;
            checkLimits &= widthSmaller;
            checkLimits &= heightSmaller;
            return checkLimits;
        }

        //This method transforms the coordinates of a sketch point based on scaling factors and offsets
        //It returns a new point in 2D space that has been transformed by the given parameters
        public static Point2D GetDrawingCoordinates(SketchPoint sketchPoint, ICoordinateConverter coordinateConverter, 
            double scalingFactor, double paperUnit, double offsetX, double offsetY, double centeringShiftX, double centeringShiftY)
        {
            //convert the sketch point to a world coordinate
            var point2D = coordinateConverter.Convert(sketchPoint);

            //apply the transformations
            var x = (point2D.X - offsetX) * scalingFactor * paperUnit;
            var y = (point2D.Y - offsetY) * scalingFactor * paperUnit;

            // For a converted point (12, 7), offsets (2, 3), scalingFactor 0.5 and paperUnit 10,
            // this gives (50, 20) before the centering shifts are added.
            return new Point2D(x + centeringShiftX, y + centeringShiftY);
        }

        public static Path GetClosedPath(IList<Point2D> vertices)
        {
            var count = vertices.Count;
            // The path starts at the last vertex and then draws a line to every vertex in order,
            // so the final segment ends where the path began and the outline closes without a
            // separate close command. The list must hold at least one vertex, since the last index
            // is read first.
            var path = new Path(vertices[vertices.Count - 1].X, vertices[vertices.Count - 1].Y);
            for (var i = 0; i < count; i++)
            {
                path.AppendLine(vertices[i].X, vertices[i].Y);
            }
            return path;
        }

        #endregion

        #region path

        /// <summary>
        /// Ratio of control-point distance to radius when one cubic Bézier segment approximates a
        /// quarter circle; DrawDoorPath and DrawCirclePath both use it.
        /// </summary>
        private const double KappaConstant = 0.5522847498;

        public static Path DrawDoorPath(double radius, double doorAngle, double outwardsAngle, Point2D middlePoint)
        {
            var mathPi = Math.PI;
            var arcMultiplier = doorAngle > mathPi / 4 || doorAngle < -(mathPi * 3 / 4) ? -1 : 1; //take the smaller arc, not the bigger one
            // The hinge corner (x0, y0) sits half a radius back from middlePoint along
            // outwardsAngle, or half a radius forward when arcMultiplier is -1. For doorAngle 0
            // the multiplier is 1; for doorAngle pi/2 it exceeds pi/4 and becomes -1.
            var x0 = middlePoint.X - radius * arcMultiplier * Math.Cos(outwardsAngle) / 2;
            var y0 = middlePoint.Y - radius * arcMultiplier * Math.Sin(outwardsAngle) / 2;
            var k = KappaConstant * radius;
            // From here doorAngle is absolute: (cos, sin) points along it at full radius, and
            // (-sin, cos) is that direction turned a quarter turn counterclockwise.
            doorAngle = doorAngle + outwardsAngle;
            var cos = radius * Math.Cos(doorAngle);
            var sin = radius * Math.Sin(doorAngle);
            var cosK = k * Math.Cos(doorAngle);
            var sinK = k * Math.Sin(doorAngle);
            // The outline is a quarter-circle wedge. A Bézier arc runs from the point a quarter
            // turn ahead of the door angle to the point on it, then straight lines go to the hinge
            // and back to the start. Control points lie k along the tangents at both arc ends.
            var path = new Path(x0 - sin, y0 + cos);
            path.AppendCubicBezier(x0 - sin + cosK, y0 + cos + sinK, x0 + cos - sinK, y0 + cosK + sin, x0 + cos, y0 + sin);
            path.AppendLine(x0, y0);
            path.AppendLine(x0 - sin, y0 + cos);

            return path;
        }

        public static Path DrawCirclePath(double radius, Point2D middlePoint)
        {
            var x0 = middlePoint.X;
            var y0 = middlePoint.Y;
            var k = KappaConstant * radius;
            // Four Bézier quarter arcs run from the top point to the right, bottom and left points
            // and back to the top, so the path ends at its start. With radius 10 at (0, 0) they
            // pass through (0, 10), (10, 0), (0, -10) and (-10, 0).
            var path = new Path(x0, y0 + radius);
            path.AppendCubicBezier(x0 + k, y0 + radius, x0 + radius, y0 + k, x0 + radius, y0);
            path.AppendCubicBezier(x0 + radius, y0 - k, x0 + k, y0 - radius, x0, y0 - radius);
            path.AppendCubicBezier(x0 - k, y0 - radius, x0 - radius, y0 - k, x0 - radius, y0);
            path.AppendCubicBezier(x0 - radius, y0 + k, x0 - k, y0 + radius, x0, y0 + radius);

            return path;
        }

        /// <summary>
        /// Axis-aligned variant; corner order is the same as in the angled overload.
        /// </summary>
        public static List<Point2D> GetRectangle(double x, double y, double w, double h)
        {
            return GetRectangle(x, y, w, h, 0);
        }

        /// <summary>
        /// Returns the four corners of a w by h rectangle centred on (x, y) and turned by angle
        /// radians around that centre. At angle 0 they come out as (x - w/2, y - h/2), (x + w/2, y
        /// - h/2), (x + w/2, y + h/2), (x - w/2, y + h/2); w = 4, h = 2 at the origin gives (-2,
        /// -1), (2, -1), (2, 1), (-2, 1). GetTextBox uses this to outline labels.
        /// </summary>
        public static List<Point2D> GetRectangle(double x, double y, double w, double h, double angle)
        {
            //w : width, h : height
            //an = angle
            //sa = cos(an)
            //ca = sin(an)
            var sa = Math.Cos(angle);
            var ca = Math.Sin(angle);
            // |p1p2| = h;  |p1p4| = w
            var dxw = w / 2 * sa - h / 2 * ca; //p1x
            var dyw = w / 2 * ca + h / 2 * sa; //p1y
            var dxh = w / 2 * sa + h / 2 * ca; //p2x
            var dyh = -w / 2 * ca + h / 2 * sa; //p4x

            return new List<Point2D>
            {
                new Point2D {X = x - dxw, Y = y - dyw},
                new Point2D {X = x + dxh, Y = y - dyh},
                new Point2D {X = x + dxw, Y = y + dyw},
                new Point2D {X = x - dxh, Y = y + dyh},
            };
        }

        public static IList<Point3D> Get3DRectangle(Point3D sketchPoint, double width, double height)
        {
            // The rectangle is axis-aligned in the XY plane, with width along X, height along Y,
            // and every corner at the point's Z.
            return GetRectangle(sketchPoint.X, sketchPoint.Y, width, height).Select(p => new Point3D(p.X, p.Y, sketchPoint.Z)).ToList();
        }

        //when x axis is horizontal the points need to be rotated
        private static Point2D ShiftPoint(Point2D textPoint, double angle, double horizontalShift, double verticalShift)
        {
            //otocenie o male y
            var cosBeta = Math.Cos(angle);
            var sinBeta = Math.Sin(angle);

            // |p1p2| = h;  |p1p4| = w
            var dx = horizontalShift * cosBeta - verticalShift * sinBeta; //p1x
            // Both shifts are rotated by angle before being added, so horizontalShift moves along
            // the text direction and verticalShift moves across it. With angle pi/2,
            // horizontalShift 10 and verticalShift 0, the point moves by +10 in Y.
            var dy = verticalShift * cosBeta + horizontalShift * sinBeta; //p1y

            return new Point2D(textPoint.X + dx, textPoint.Y + dy);
        }

        #endregion

        #region point and line calculation

        public static SketchPoint GetLineMiddlePoint(SketchLine line)
        {
            return GetLineRelativePoint(line.StartPoint, line.EndPoint, 0.5);
        }

        public static SketchPoint GetLineMiddlePoint(SketchPoint point1, SketchPoint point2)
        {
            return GetLineRelativePoint(point1, point2, 0.5);
        }

        public static SketchPoint GetLineRelativePoint(SketchLine line, double relativePosition)
        {
            return GetLineRelativePoint(line.StartPoint, line.EndPoint, relativePosition);
        }

        /// <summary>
        /// Linear interpolation on all three axes. 0 gives the start point and 1 gives the end
        /// point; values outside 0..1 extrapolate past the ends. For (0, 0, 0) to (10, 4, 2) at
        /// 0.25 the result is (2.5, 1, 0.5).
        /// </summary>
        public static SketchPoint GetLineRelativePoint(SketchPoint startPoint, SketchPoint endPoint, double relativePosition)
        {
            var invPosition = (1 - relativePosition);
            var x = invPosition * startPoint.X + relativePosition * endPoint.X;
            var y = invPosition * startPoint.Y + relativePosition * endPoint.Y;
            var z = invPosition * startPoint.Z + relativePosition * endPoint.Z;

            return new SketchPoint(x, y, z);
        }

        public static Point2D GetCenterPoint(Point2D startPoint, Point2D endPoint)
        {
            // Plain 2D midpoint; line labels and their boxes are anchored here.
            return new Point2D((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
        }

        /// <summary>
        /// Get middle point shifted to perpendicular direction 
        /// </summary>
        /// <param name="middlePoint">center</param>
        /// <param name="offset">shift</param>
        /// <param name="lineAngle">line angle</param>
        /// <param name="direction">polygon direction</param>
        /// <returns></returns>
        public static Point2D GetPerpendicularOffsetPoint(Point2D middlePoint, double offset, double lineAngle, EPolygonDirection direction)
        {
            // The offset direction is the direction-corrected line angle turned a quarter turn
            // clockwise. The shifted coordinates are written into middlePoint, and middlePoint is
            // returned.
            var angle = GetPerpendicularOutsideAngle(lineAngle, direction);

            middlePoint.X = middlePoint.X + offset * Math.Cos(angle);
            middlePoint.Y = middlePoint.Y + offset * Math.Sin(angle);

            return middlePoint;
        }

        /// <summary>
        /// Get middle point shifted to perpendicular direction 
        /// </summary>
        /// <param name="middlePoint">center</param>
        /// <param name="offset">shift</param>
        /// <param name="lineAngle">line angle</param>
        /// <param name="direction">polygon direction</param>
        /// <returns></returns>
        public static SketchPoint GetPerpendicularOffsetPoint(SketchPoint middlePoint, double offset, double lineAngle, EPolygonDirection direction)
        {
            // Same shift as the Point2D overload, but a new point is built with Z set to 0, so any
            // height is dropped. For a counterclockwise line at angle 0 and offset 5 from (0, 0),
            // the angle becomes -pi/2 and the point lands at about (0, -5).
            var angle = GetPerpendicularOutsideAngle(lineAngle, direction);

            var x = middlePoint.X + offset * Math.Cos(angle);
            var y = middlePoint.Y + offset * Math.Sin(angle);

            return new SketchPoint(x, y, 0.0);
        }

        public static SketchPoint GetPerpendicularOffsetPoint(SketchPoint middlePoint, double offset, double outwardsLineAngle)
        {
            // Counterclockwise adds no half turn, so the given angle is only turned by minus a
            // quarter turn.
            return GetPerpendicularOffsetPoint(middlePoint, offset, outwardsLineAngle, EPolygonDirection.CounterClockwise);
        }

        public static SketchPoint ShiftSketchPoint(SketchPoint sketchPoint, double offset, double directionAngle)
        {
            // Moves the point offset units along directionAngle and resets Z to 0, as the
            // perpendicular variants do.
            var x = sketchPoint.X + offset * Math.Cos(directionAngle);
            var y = sketchPoint.Y + offset * Math.Sin(directionAngle);

            return new SketchPoint(x, y, 0.0);
        }

        public static Point2D ShiftPoint(Point2D sketchPoint, double offset, double directionAngle)
        {
            // Same move for plain 2D points. The private ShiftPoint overload with two shifts
            // rotates a horizontal and vertical pair instead.
            var x = sketchPoint.X + offset * Math.Cos(directionAngle);
            var y = sketchPoint.Y + offset * Math.Sin(directionAngle);

            return new Point2D(x, y);
        }

        public static List<Point3D> GetPointList(SketchLine line)
        {
            return GetPointList(line, 0.0, 0.0, 0.0);
        }

        public static List<Point3D> GetPointList(SketchLine line, double offsetX, double offsetY, double offsetZ)
        {
            // Both end points are translated by subtracting the offsets, so passing a reference
            // origin makes the line relative to it.
            return new List<Point3D>
            {
                new Point3D(line.StartPoint.X - offsetX, line.StartPoint.Y - offsetY, line.StartPoint.Z - offsetZ),
                new Point3D(line.EndPoint.X - offsetX, line.EndPoint.Y - offsetY, line.EndPoint.Z - offsetZ)
            };
        }

        public static IList<Point2D> ConvertWorldTo2DList(IList<World2DPoint> points)
        {
            // Keeps only X and Y of each world point, in the same order.
            return points.Select(p => new Point2D(p.X, p.Y)).ToList();
        }

        public static IList<SketchPoint> GetVertices(Sketch sketch)
        {
            var vertices = new List<SketchPoint>();

            // Vertices of all polygons are concatenated in polygon order; a point shared by two
            // polygons appears once for each.
            foreach (var sketchPolygon in sketch.Polygons)
                vertices.AddRange(GetVertices(sketchPolygon));

            return vertices;
        }

        public static IList<SketchPoint> GetVertices(SketchPolygon polygon)
        {
            // Each polyline contributes its start point, so a closed polygon with n lines gives n
            // vertices. For an open polygon the last end point is added, giving n + 1. A polygon
            // without polylines yields an empty list.
            var points = polygon.PolyLines.Select(l => l.StartPoint).ToList();

            //fill in the last point
            if (!polygon.IsClosed && polygon.PolyLines.Count > 0)
                points.Add(polygon.PolyLines.Last().EndPoint);

            return points;
        }

        #endregion

        public static double GetDistance(PicturePoint p1, PicturePoint p2)
        {
            // PicturePoint only holds the difference vector. The result is the Euclidean length of
            // p2 - p1, for example 5 from (0, 0) to (3, 4).
            PicturePoint result = new PicturePoint();

            result.X = p2.X - p1.X;
            result.Y = p2.Y - p1.Y;

            return Math.Sqrt(result.X * result.X + result.Y * result.Y);
        }

        public static double GetDistance(Point2D p1, Point2D p2) {
            // Same computation for Point2D inputs, again using PicturePoint for the difference.
            PicturePoint result = new PicturePoint();

            result.X = p2.X - p1.X;
            result.Y = p2.Y - p1.Y;

            return Math.Sqrt(result.X * result.X + result.Y * result.Y);
        }

        public static SketchPoint GetPolygonMiddlePoint(SketchPolygon polygon)
        {
            // The middle is the plain average of the vertices, not the area centroid, so clustered
            // vertices pull it toward their side. A polygon without polylines gives no vertices,
            // and Average then throws InvalidOperationException.
            var vertices = GetVertices(polygon);

            var x = vertices.Average(v => v.X);
            var y = vertices.Average(v => v.Y);
            var z = vertices.Average(v => v.Z);

            return new SketchPoint(x, y, z);
        }

        public static string GetAreaAndCircumference(SketchPolygon polygon, IPolygonCalculator polygonCalculator, IBasicNumberLocalization numberLocalization)
        {
            // A NaN from the calculator suppresses that part of the label, and so does an empty
            // localized text. The newline is added only when both parts exist. The result is
            // circumference then area on two lines, a single line, or an empty string.
            var circumference = polygonCalculator.GetCircumference(polygon);
            var area = polygonCalculator.GetFloorArea(polygon);

            var circumferenceText = string.Empty;
            if (!double.IsNaN(circumference))
            {
                circumferenceText = numberLocalization.GetText(circumference, MeasureType.Length);
            }
            var areaText = string.Empty;
            if (!double.IsNaN(area))
            {
                areaText = numberLocalization.GetText(area, MeasureType.Area);
            }

            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(circumferenceText))
            {
                sb.Append(circumferenceText);
            }
            if (!string.IsNullOrEmpty(areaText))
            {
                if (sb.Length > 0)
                {
                    sb.Append(NewLineConstant);
                }
                sb.Append(areaText);
            }

            return sb.ToString();
        }

        public static string GetAreaAndCircumference(SketchPolygon polygon, IPolygonCalculator polygonCalculator, IBasicNumberLocalization numberLocalization, ExportConfig exportConfig)
        {
            // Same assembly as the overload above, but each part also needs its ExportConfig flag.
            // With ShowCircumferenceLabels and ShowAreaLabels both off, the result is an empty
            // string.
            var circumference = polygonCalculator.GetCircumference(polygon);
            var area = polygonCalculator.GetFloorArea(polygon);

            var circumferenceText = string.Empty;
            if (!double.IsNaN(circumference) && exportConfig.ShowCircumferenceLabels)
            {
                circumferenceText = numberLocalization.GetText(circumference, MeasureType.Length);
            }
            var areaText = string.Empty;
            if (!double.IsNaN(area) && exportConfig.ShowAreaLabels)
            {
                areaText = numberLocalization.GetText(area, MeasureType.Area);
            }

            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(circumferenceText))
            {
                sb.Append(circumferenceText);
            }
            if (!string.IsNullOrEmpty(areaText))
            {
                if (sb.Length > 0)
                {
                    sb.Append(NewLineConstant);
                }
                sb.Append(areaText);
            }

            return sb.ToString();
        }

        #region angle calculation

        public static double GetPerpendicularOutsideAngle(double angle, EPolygonDirection direction)
        {
            // After the direction correction the angle is turned a quarter turn clockwise; it is
            // not normalized again afterwards.
            angle = GetCcwLineAngle(angle, direction);
            //subtract 90 degrees
            angle -= Math.PI / 2;

            return angle;
        }

        public static double GetOutwardsAngle(Point2D startPoint, Point2D endPoint, EPolygonDirection direction)
        {
            // Outward direction of the segment: its direct angle for a counterclockwise polygon,
            // turned half a turn for a clockwise one, then normalized.
            return GetCcwLineAngle(GetAngle(startPoint, endPoint), direction);
        }

        public static double GetTextAngle(Point2D startPoint, Point2D endPoint, EPolygonDirection direction, out bool angleShifted)
        {
            var outwardsAngle = GetOutwardsAngle(startPoint, endPoint, direction);
            var textAngle = GetTextAngle(outwardsAngle);
            // angleShifted is true when the text angle stays within 0.0628 radians of the outward
            // angle, that is, when GetPointedAngle undid the half turn GetTextAngle subtracted.
            // Outward angle 0 gives text angle 0 and true. Outward angle pi gives text angle 0 and
            // false.
            angleShifted = Math.Abs(textAngle - outwardsAngle) < 0.06283185307179587;

            return textAngle;
        }

        public static double GetTextAngle(double outwardsLineAngle)
        {
            var pi = Math.PI;

            // Text is first laid against the outward direction. GetPointedAngle then turns it back
            // if it points more than a quarter turn plus the tolerance away from zero.
            outwardsLineAngle -= pi;

            return GetPointedAngle(outwardsLineAngle, 0.06283185307179587);
        }

        public static double GetPointedAngle(double angle, double angleTolerance)
        {
            var pi = Math.PI;
            angle = Angle.NormalRelative(angle);

            // An angle whose normalized magnitude exceeds a quarter turn plus angleTolerance is
            // turned by a half turn and normalized again, so labels on leftward lines read the
            // other way. Angles inside the tolerance band are kept, so a nearly vertical line
            // keeps one reading direction on both sides of exact vertical.
            return Angle.NormalRelative(Math.Abs(angle) > pi / 2 + angleTolerance ? angle - pi : angle);
        }

        public static double GetCcwLineAngle(double lineAngle, EPolygonDirection direction)
        {
            var pi = Math.PI;
            var clockwiseTurn = direction.Equals(EPolygonDirection.Clockwise);
            // Only Clockwise adds a half turn; every other direction value leaves the angle
            // unchanged before normalization.
            lineAngle += clockwiseTurn ? pi : 0.0;

            lineAngle = Angle.NormalRelative(lineAngle);

            return lineAngle;
        }

        public static double GetAngle(Point2D startPoint, Point2D endPoint)
        {
            // Identical points give 0 instead of an undefined direction. Otherwise Atan2 returns
            // the vector's angle in radians, for example pi/4 from (0, 0) to (1, 1).
            if (startPoint.Equals(endPoint)) return 0.0;
            
            var wx = endPoint.X - startPoint.X;
            var wy = endPoint.Y - startPoint.Y;

            return Math.Atan2(wy, wx);
        }

        public static double GetAngle(SketchLine line, ICoordinateConverter converter)
        {
            return GetAngle(line.StartPoint, line.EndPoint, converter);
        }

        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint)
        {
            // A DefaultCoordinateConverter is used when no converter is supplied.
            return GetAngle(startPoint, endPoint, new DefaultCoordinateConverter());
        }

        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint, ICoordinateConverter converter)
        {
            // Both points go through the converter first, so the angle is measured in converted
            // coordinates rather than raw sketch coordinates.
            var wxyStart = converter.Convert(startPoint);
            var wxyEnd = converter.Convert(endPoint);

            var wx = wxyEnd.X - wxyStart.X;
            var wy = wxyEnd.Y - wxyStart.Y;

            return Math.Atan2(wy, wx);
        }

        #endregion

        #region text

        public static TextObject GetAlignedTextObjectForSketch(Point2D startPoint, Point2D endPoint, string text, EPolygonDirection direction, double textRise, ITextMeter textMeter, bool shouldFlipText = false)
        {
            // Uses ExportConfig.Default for the font size.
            return GetAlignedTextObjectForSketch(startPoint, endPoint, text, direction, textRise, textMeter, ExportConfig.Default, shouldFlipText);
        }

        public static TextObject GetAlignedTextObjectForSketch(Point2D startPoint, Point2D endPoint, string text, EPolygonDirection direction, double textRise, ITextMeter textMeter, ExportConfig exportConfig, bool shouldFlipText = false)
        {
            double horizontalOffset;
            double verticalCenteringOffset;
            // The text is centred on the segment midpoint by starting it half its measured width
            // to the left. textHeight is the summed height of all lines the meter could measure.
            horizontalOffset = -0.5 * PdfDrawingHelper.GetTextWidth(text, textMeter, exportConfig.PdfFontSize, out var textHeight);
            verticalCenteringOffset = 0.5 * textHeight;

            var pointedAngle = PdfDrawingHelper.GetTextAngle(startPoint, endPoint, direction, out var textAngleShifted);
            textAngleShifted = shouldFlipText ? !textAngleShifted : textAngleShifted;
            // shouldFlipText inverts the side choice. When textAngleShifted ends up false, the
            // rise is negated and lowered by 1.3 half-heights, so the label sits on the other side
            // of the line. With rise 5 and text height 10 it becomes -5 - 6.5 = -11.5; true keeps
            // 5.
            textRise = textAngleShifted ? textRise : -textRise - 1.3 * verticalCenteringOffset;
            
            return GetTextObject(PdfDrawingHelper.GetCenterPoint(startPoint, endPoint), pointedAngle, text, horizontalOffset, textRise, exportConfig);
        }

        public static TextObject GetAlignedTextObject(Point2D startPoint, Point2D endPoint, string text, EPolygonDirection direction, double textRise, ITextMeter textMeter)
        {
            return GetAlignedTextObject(startPoint, endPoint, text, direction, textRise, textMeter, ExportConfig.Default);
        }

        public static TextObject GetAlignedTextObject(Point2D startPoint, Point2D endPoint, string text, EPolygonDirection direction, double textRise, ITextMeter textMeter, ExportConfig exportConfig)
        {
            // Unlike the sketch variant, the rise is used as given, so the text side does not
            // follow the angle flip.
            var horizontalOffset = GetCenteringTextOffset(text, textMeter, exportConfig.PdfFontSize);

            var pointedAngle = PdfDrawingHelper.GetTextAngle(startPoint, endPoint, direction, out var textAngleShifted);

            return GetTextObject(GetCenterPoint(startPoint, endPoint), pointedAngle, text, horizontalOffset, textRise, exportConfig);
        }

        public static TextObject GetCenteredTextObject(Point2D textPoint, string text, ITextMeter textMeter)
        {
            return GetCenteredTextObject(textPoint, text, textMeter, ExportConfig.Default);
        }

        public static TextObject GetCenteredTextObject(Point2D textPoint, string text, ITextMeter textMeter, ExportConfig exportConfig)
        {
            var horizontalOffset = GetCenteringTextOffset(text, textMeter, exportConfig.PdfFontSize);

            // Horizontal text centred on textPoint, raised by a fixed 5 units.
            return GetTextObject(textPoint, 0.0, text, horizontalOffset, 5.0, exportConfig); 
        }

        public static TextObject GetTextObject(Point2D textPoint, double pointedAngle, string text, double textHorizontalOffset, double textRise)
        {
            // Without a config the font is a fixed 9 points, the same as the Default size step.
            return GetTextObject(textPoint, pointedAngle, text, textHorizontalOffset, textRise, 9.0);
        }

        public static TextObject GetTextObject(Point2D textPoint, double pointedAngle, string text, double textHorizontalOffset, double textRise, ExportConfig exportConfig)
        {
            // The base font size is 9 points, scaled by the chosen size step. Large gives 11.25.
            return GetTextObject(textPoint, pointedAngle, text, textHorizontalOffset, textRise, 9.0 * GetFontSize(exportConfig.PdfFontSize));
        }
            
        /// <summary>
        /// Factor applied to the 9-point base, giving 6.75, 9, 11.25 or 13.5 points. Any other enum
        /// value throws ArgumentOutOfRangeException, so a new size step must be added here.
        /// </summary>
        private static double GetFontSize(PdfFontSizes pdfFontSize)
            {
                switch (pdfFontSize)
                {
                    case PdfFontSizes.Small:
                return 0.75;
                    case PdfFontSizes.Default:
                return 1;
                    case PdfFontSizes.Large:
                return 1.25;
                    case PdfFontSizes.Largest:
                return 1.50;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(pdfFontSize), pdfFontSize, null);
                }
            }

        public static TextObject GetTextObject(Point2D textPoint, double pointedAngle, string text, double textHorizontalOffset, double textRise, double fontSize)
        {
            var robotoFont = PdfDocumentHelper.RobotoFontPath;
            var textObject = new TextObject(robotoFont, fontSize);
            // The origin is the anchor shifted by the horizontal offset along the text and by the
            // rise across it, both rotated by pointedAngle. The text matrix applies the same
            // rotation, so offsets and glyphs turn together.
            var textOrigin = ShiftPoint(textPoint, pointedAngle, textHorizontalOffset, textRise);
            textObject.SetTextMatrix(Math.Cos(pointedAngle), Math.Sin(pointedAngle), -Math.Sin(pointedAngle),
                Math.Cos(pointedAngle), textOrigin.X, textOrigin.Y);
            // The leading is set before AddTextLines, which moves to each following line with
            // MoveToNextLine.
            textObject.SetTextLeading(fontSize * 0.6);

            var textLines = GetLineBreaks(text);

            AddTextLines(textLines, textObject);

            return textObject;
        }

        public static List<Point2D> GetLineTextBox(Point2D startPoint, Point2D endPoint, string text, EPolygonDirection direction, ITextMeter textMeter, ExportConfig exportConfig)
        {
            // The border margin scales with the font. At Default it adds 2 on each side of the width
            // and 2 to the 9-point height.
            var boxBorderFactor = 2.0 * GetFontSize(exportConfig.PdfFontSize);
            var boxWidth = GetTextWidth(text, textMeter, exportConfig.PdfFontSize) + 2 * boxBorderFactor;
            var boxHeight = 9.0 * GetFontSize(exportConfig.PdfFontSize) + boxBorderFactor;

            var pointedAngle = GetTextAngle(startPoint, endPoint, direction, out var textAngleShifted);

            var boxRise = 5.0;

            // The box is built around the segment midpoint, turned to the same angle the label
            // text would get.
            return GetTextBox(PdfDrawingHelper.GetCenterPoint(startPoint, endPoint), boxWidth, boxHeight, boxRise, pointedAngle);
        }

        public static List<Point2D> GetLineTextBox(Point2D startPoint, Point2D endPoint, string text,  EPolygonDirection direction, ITextMeter textMeter, out double pointedAngle, ExportConfig exportConfig)
        {
            // Same box as the overload above, but it also returns the text angle so the caller can
            // draw the text with the same rotation.
            var boxBorderFactor = 2.0 * GetFontSize(exportConfig.PdfFontSize);
            var boxWidth = GetTextWidth(text, textMeter, exportConfig.PdfFontSize) + 2 * boxBorderFactor;
            var boxHeight = 9.0 * GetFontSize(exportConfig.PdfFontSize) + boxBorderFactor;
            
            pointedAngle = GetTextAngle(startPoint, endPoint, direction, out var textAngleShifted);

            var boxRise = 5.0;

            return GetTextBox(PdfDrawingHelper.GetCenterPoint(startPoint, endPoint), boxWidth, boxHeight, boxRise, pointedAngle);
        }

        public static List<Point2D> GetTextBox(Point2D centerPoint, string text, ExportConfig exportConfig, ITextMeter textMeter, double boxRise)
        {
            // A horizontal box with the same border rules as the line boxes, around centerPoint
            // with a caller-chosen rise.
            var boxBorderFactor = 2.0 * GetFontSize(exportConfig.PdfFontSize);
            var boxWidth = GetTextWidth(text, textMeter, exportConfig.PdfFontSize) + 2 * boxBorderFactor;
            var boxHeight = 9.0 * GetFontSize(exportConfig.PdfFontSize) + boxBorderFactor;
            return GetTextBox(centerPoint, boxWidth, boxHeight, boxRise, 0.0);
        }

        private static List<Point2D> GetTextBox(Point2D centerPoint, double boxWidth, double boxHeight, double boxRise, double pointedAngle)
        {
            return GetTextBox(centerPoint, boxWidth, boxHeight, 0.0, boxRise, pointedAngle);
        }

        private static List<Point2D> GetTextBox(Point2D centerPoint, double boxWidth, double boxHeight, double horizontalShift, double boxRise, double pointedAngle)
        {
            // The centre is moved across the text direction by a quarter of the box height plus
            // the rise before the rotated rectangle is built. At Default size the height is 11, so
            // a rise of 5 moves it 7.75.
            centerPoint = ShiftPoint(centerPoint, pointedAngle, horizontalShift, boxHeight * 0.25 + boxRise);
            return GetRectangle(centerPoint.X, centerPoint.Y, boxWidth, boxHeight, pointedAngle);
        }

        public static double GetCenteringTextOffset(string text, ITextMeter textMeter, PdfFontSizes pdfFontSize)
        {
            // Negative half of the widest line, so text drawn from this offset is centred
            // horizontally on its anchor.
            return -0.5 * GetTextWidth(text, textMeter, pdfFontSize);
        }

        public static double GetCenteringTextOffset(string text, ITextMeter textMeter, out double verticalCenteringOffset)
        {
            // Uses the Default size. verticalCenteringOffset is half the summed height reported by
            // the meter, or 0 when nothing could be measured.
            var horizontalOffset = -0.5 * GetTextWidth(text, textMeter, out var textHeight);
            verticalCenteringOffset = 0.5 * textHeight;
            return horizontalOffset;
        }

        public static double GetTextHeight(string text)
        {
            // Allows 11 units per line regardless of font size; two lines give 22.
            var lineHeight = 11.0;
            var textLines = GetLineBreaks(text);

            if (textLines.Count == 0)
                return lineHeight;

            return lineHeight * textLines.Count;
        }

        public static double GetLongestTextLineWidth(string text, ITextMeter textMeter)
        {
            return GetLongestTextLineWidth(text, ExportConfig.Default, textMeter);
        }

        public static double GetLongestTextLineWidth(string text, ExportConfig exportConfig, ITextMeter textMeter)
        {
            // Null or empty text gives 0. Each line is measured on its own, so a line the meter
            // cannot measure gets its own character-count estimate instead of being skipped.
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            var textLines = GetLineBreaks(text);
            IList<double> widths = new List<double>();

            foreach (var textLine in textLines)
            {
                widths.Add(GetTextWidth(textLine, textMeter, exportConfig.PdfFontSize));
            }

            return widths.Max();
        }

        public static double GetTextWidth(string text, ITextMeter textMeter)
        {
            return GetTextWidth(text, textMeter, out _);
        }

        public static double GetTextWidth(string text, ITextMeter textMeter, PdfFontSizes pdfFontSize)
        {
            return GetTextWidth(text, textMeter, pdfFontSize, out _);
        }

        public static double GetTextWidth(string text, ITextMeter textMeter, out double totalTextHeigth)
        {
            // Without a size given, Default (factor 1, 9 points) is assumed.
            return GetTextWidth(text, textMeter, PdfFontSizes.Default, out totalTextHeigth);
        }

        public static double GetTextWidth(string text, ITextMeter textMeter, PdfFontSizes pdfFontSize, out double totalTextHeight)
            {
                // The height is reset first, so it stays 0 when the text is empty or no line can
                // be measured.
                totalTextHeight = 0.0;

            if (string.IsNullOrEmpty(text))
            {
                return 0.0;
            }

            var textLines = GetLineBreaks(text);
            
            var fontSize = (9.0 * GetFontSize(pdfFontSize));
            var maxWidth = 0.0;

            foreach (var textLine in textLines)
                {
                    // Width is the widest measured line and height is the sum of measured line
                    // heights; lines the meter rejects add to neither.
                    if (textMeter.TryMeasureTextWidthPdf(textLine, fontSize, "RobotoRegular", out var width, out var height))
                    {
                        maxWidth = Math.Max(maxWidth, width);
                        totalTextHeight += height;
                    }
                }

                // When no line could be measured, a rough estimate from the first line's character
                // count is used instead. It is given as a negated half width, so it is turned back into a width.
                if (maxWidth > 0.0)
                {
                return maxWidth;
                }

            // For a 3-character first line at 9 points, the backup offset is -3 * 4 * 1.2 / 2 =
            // -7.2, so the returned width is 14.4. A measured width of 0 also ends up here.
            return -2.0 * GetBackupOffset(textLines.FirstOrDefault(), fontSize);
        }

        internal static double GetBackupOffset(string text, double fontSize)
        {
            // Allows 4 units per character at 7.5 points, scaled linearly with font size, and
            // returns minus half of that total, in the form of a centering offset. text must not
            // be null.
            var fontSizeForwardScaling = fontSize / 7.5;
            return -1 * text.Length * 4.0 * fontSizeForwardScaling / 2.0;
        }

        public static List<string> GetLineBreaks(string text)
        {
            var result = new List<string>();

            const string textLineBreak = NewLineConstant;
            // Splits on every ordinal newline. The remainder after the last break is always added,
            // so the result has at least one entry. An empty string gives one empty line, and a
            // trailing newline gives an empty last line. text must not be null.
            while (text.Contains(textLineBreak))
            {
                var index = text.IndexOf(textLineBreak, StringComparison.Ordinal);
                result.Add(text.Substring(0, index));
                text = text.Substring(index + textLineBreak.Length);
            }
            result.Add(text);

            return result;
        }

        private static void AddTextLines(List<string> textLines, TextObject textObject)
        {
            //first line is given by point, the other have to be set appropriately
            textObject.AppendText(textLines.FirstOrDefault());
            // The first line is removed after being written, so the loop handles only the
            // following lines. This changes the passed list; GetTextObject passes a new list from
            // GetLineBreaks, which always has at least one entry for RemoveAt(0) to remove.
            textLines.RemoveAt(0);

            foreach (var text in textLines)
            {
                textObject.MoveToNextLine();
                textObject.AppendTextLine(text);
            }
        }

        public static Point2D GetCorrectedTextPosition(Point2D notCorrectedPosition, string text, ITextMeter textMeter)
        {
            var textLinesCount = GetLineBreaks(text).Count;

            // Single-line text keeps its position.
            if (textLinesCount <= 1)
            {
                return notCorrectedPosition;
            }

            //correction on horizontal
            var singleLineTextWidth = GetTextWidth(text, textMeter);
            // The horizontal change cancels out when the widest width from GetTextWidth equals
            // GetLongestTextLineWidth. They can differ when some lines fall back to the
            // character-count estimate.
            var left = notCorrectedPosition.X - singleLineTextWidth / 2;

            //correction on vertical
            var longestTextLineWidth = GetLongestTextLineWidth(text, textMeter);
            var textHeight = GetTextHeight(text) - 9 + 2;
            var x = left + longestTextLineWidth / 2;
            // The vertical correction uses the 11-unit line estimate. Two lines give a height of
            // 22, so textHeight is 15 and y drops by 7.5 + 0.15 * 24 = 11.1.
            var y = notCorrectedPosition.Y - textHeight / 2 - 0.15 * (GetTextHeight(text) + 2);

            return new Point2D(x, y);

        }

        #endregion
    }
}
