using System.Linq;
using System.Text;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.JpegExport
{
    /// <summary>
    /// A wrapper class containing methods for geometrical calculations for drawing purposes.
    /// </summary>
    public class JpgDrawingHelper
    {
        private const double AngleTolerance = System.Math.PI / 50d;
        private const string NewLineConstant = "\n";

        /// <summary>
        /// Calculates a point lying on a line, at a given relative distance from the starting point.
        /// </summary>
        /// <param name="line">Line on which to operate</param>
        /// <param name="relativePosition">Relative distance on the line from the line's starting point.
        /// Defined on an interval from 0.0 to 1.0.</param>
        public static SketchPoint GetLineRelativePoint(SketchLine line, double relativePosition)
        {
            return GetLineRelativePoint(line.StartPoint, line.EndPoint, relativePosition);
        }

        /// <summary>
        /// Calculates a point lying on a line, at a given relative distance from the starting point.
        /// </summary>
        /// <param name="startPoint">Line starting point</param>
        /// <param name="endPoint">Line ending point</param>
        /// <param name="relativePosition">Relative distance on the line from the line's starting point.
        /// Defined on an interval from 0.0 to 1.0.</param>
        public static SketchPoint GetLineRelativePoint(SketchPoint startPoint, SketchPoint endPoint, double relativePosition)
        {
            // Linear interpolation: 0 gives the start point, 1 the end point, 0.5 the midpoint;
            // values outside 0..1 are not clamped and extrapolate past the ends.
            double ip = 1.0 - relativePosition;
            double x = ip * startPoint.X + relativePosition * endPoint.X;
            double y = ip * startPoint.Y + relativePosition * endPoint.Y;
            double z = ip * startPoint.Z + relativePosition * endPoint.Z;

            return new SketchPoint(x, y, z);
        }

        /// <summary>
        /// Calculates a parallel offset from a given point, along the line defined through an angle, clockwise or counterclockwise.
        /// </summary>
        /// <param name="middlePoint">Reference point from which a calculation will start</param>
        /// <param name="offset">Offset value from the middle point</param>
        /// <param name="lineAngle">Angle of the reference line on which the middle point resides</param>
        /// <param name="direction">Start point-end point winding - direction of path</param>
        public static Point2D GetPerpendicularOffsetPoint(Point2D middlePoint, double offset, double lineAngle, EPolygonDirection direction)
        {
            double angle = GetPerpendicularOutsideAngle(lineAngle, direction);
            // The caller's struct copy is modified and returned, so the caller's own value is not
            // changed. Y is subtracted because the drawing surface's Y axis points down, so a CCW
            // angle moves the point upwards on screen.
            middlePoint.X = middlePoint.X + offset * System.Math.Cos(angle);
            middlePoint.Y = middlePoint.Y - offset * System.Math.Sin(angle);

            return middlePoint;
        }

        /// <summary>
        /// Returns a collection of all vertices.
        /// </summary>
        /// <param name="polygon">The source polygon.</param>
        /// <returns>The vertcies.</returns>
        public static System.Collections.Generic.IList<SketchPoint> GetVertices(SketchPolygon polygon)
        {
            // A closed polygon's last end point equals its first start point, so start points
            // alone list each vertex once.
            System.Collections.Generic.IList<SketchPoint> startPoints = polygon.PolyLines.Select(l => l.StartPoint).ToList();
            // An open polyline needs its final end point appended, or the last vertex is lost.
            // With no lines, the result is empty.
            if (!polygon.IsClosed && polygon.PolyLines.Count > 0)
            {
                startPoints.Add(polygon.PolyLines.Last().EndPoint);
            }

            return startPoints;
        }

        /// <summary>
        /// Calculates the center (centroid) point of the specified polygon.
        /// </summary>
        /// <param name="polygon">Polygon to calculate from.</param>
        public static SketchPoint GetPolygonMiddlePoint(SketchPolygon polygon)
        {
            // This is the vertex average, not the area centroid; it matches the true centroid only
            // for symmetric shapes. An empty polygon makes Average throw.
            System.Collections.Generic.IList<SketchPoint> vertices = GetVertices(polygon);

            double x = vertices.Average(v => v.X);
            double y = vertices.Average(v => v.Y);
            double z = vertices.Average(v => v.Z);
            return new SketchPoint(x, y, z);
        }

        /// <summary>
        /// Builds the label text: circumference on the first line and area on the second. Either
        /// line is omitted when its value is NaN or its label is switched off, and the result can
        /// be an empty string.
        /// </summary>
        public static string GetAreaAndCircumference(SketchPolygon polygon, IPolygonCalculator polygonCalculator, IBasicNumberLocalization numberLocalization, ExportConfig exportConfig)
        {
            double circumference = polygonCalculator.GetCircumference(polygon);
            double floorArea = polygonCalculator.GetFloorArea(polygon);

            string circumferenceText = string.Empty;
            if (!double.IsNaN(circumference) && exportConfig.ShowCircumferenceLabels)
            {
                circumferenceText = numberLocalization.GetText(circumference, MeasureType.Length);
            }

            string areaText = string.Empty;
            if (!double.IsNaN(floorArea) && exportConfig.ShowAreaLabels)
            {
                areaText = numberLocalization.GetText(floorArea, MeasureType.Area);
            }

            StringBuilder content = new StringBuilder();
            if (!string.IsNullOrEmpty(circumferenceText))
            {
                content.Append(circumferenceText);
            }

            if (!string.IsNullOrEmpty(areaText))
            {
                // The newline goes in only between two parts, so a single value has no trailing or
                // leading line break.
                if (content.Length > 0)
                {
                    content.Append(NewLineConstant);
                }

                content.Append(areaText);
            }

            return content.ToString();
        }

        /// <summary>
        /// Given a line defined with an angle (CCW relative to the X+ axis), calculates a perpendicular angle
        /// (CCW, outside of the polygon bounds).
        /// Result angle is also tilted to the X+ plane.
        /// </summary>
        /// <param name="angle">Angle of the line.</param>
        /// <param name="direction">Start point-end point winding - direction of path</param>
        public static double GetPerpendicularOutsideAngle(double angle, EPolygonDirection direction)
        {
            angle = GetCcwLineAngle(angle, direction);
            // Rotating by a quarter turn clockwise points the normal away from the polygon
            // interior for the given winding.
            angle = angle - System.Math.PI / 2d;
            return angle;
        }

        public static double GetOutwardsAngle(Point2D startPoint, Point2D endPoint, EPolygonDirection direction)
        {
            double lineAngle = GetAngle(startPoint, endPoint);
            return GetCcwLineAngle(lineAngle, direction);
        }

        /// <summary>
        /// Given two points representing a segment, 
        /// </summary>
        /// <param name="startPoint">Start point of a line segment</param>
        /// <param name="endPoint">End point of a line segment.</param>
        /// <param name="direction">Start point-end point winding - direction of path</param>
        /// <param name="angleShifted">Indicates whether the angle had to be shifted (usually by PI),
        /// to keep the text readable</param>
        /// <returns>Return the angle normalized to stay readable (non mirrored-text).</returns>
        public static double GetTextAngle(Point2D startPoint, Point2D endPoint, EPolygonDirection direction, out bool angleShifted)
        {
            double angle = GetOutwardsAngle(startPoint, endPoint, direction);
            double shiftedAngle = GetTextAngle(angle);
            // The flag is true when the result stayed within tolerance of the outward angle. It is
            // not true when the text was rotated.
            angleShifted = System.Math.Abs(shiftedAngle - angle) < AngleTolerance;
            return shiftedAngle;
        }

        public static double GetTextAngle(double outwardsLineAngle)
        {
            double pi = System.Math.PI;
            // The outward angle is turned half a turn before normalising, so the text baseline
            // runs along the edge instead of across it.
            outwardsLineAngle = outwardsLineAngle - pi;

            return GetPointedAngle(outwardsLineAngle, AngleTolerance);
        }

        public static double GetPointedAngle(double angle, double angleTolerance)
        {
            // Despite its name this holds a full PI, so halfPi/2 is a quarter turn.
            double halfPi = System.Math.PI;
            angle = Angle.NormalRelative(angle);
            // Angles beyond a quarter turn plus tolerance from zero are turned by PI, so text is
            // never drawn upside down. The tolerance stops labels on near-vertical edges from
            // flipping back and forth. For example, 100° minus 180° gives -80°, which is kept,
            // while 0.6π becomes -0.4π.
            return Angle.NormalRelative(System.Math.Abs(angle) > halfPi/2d + angleTolerance ? angle - halfPi : angle);
        }

        /// <summary>
        /// Calculates the CCw angle of a line (shifted towards the outside of the path).
        /// </summary>
        /// <param name="lineAngle">Base of the line angle formula. Any full path line between two points with their angle points outwards.</param>
        /// <param name="direction">Start point-end point winding - direction of path</param>
        public static double GetCcwLineAngle(double lineAngle, EPolygonDirection direction)
        {
            double pi = System.Math.PI;
            // Clockwise paths are reversed by PI so that both windings yield an angle measured the
            // same way relative to the outside.
            lineAngle += direction.Equals(EPolygonDirection.Clockwise) ? pi : 0;
            lineAngle = Angle.NormalRelative(lineAngle);
            return lineAngle;
        }

        /// <summary>
        /// Calculates and converts (Inverts) an angle between the two points.
        /// </summary>
        /// <param name="startPoint">Start point of the line</param>
        /// <param name="endPoint">End point of the line</param>
        public static double GetAngle(Point2D startPoint, Point2D endPoint)
        {
            // Coincident points have no direction; returning 0 avoids depending on how Atan2(0,0)
            // behaves.
            if (startPoint.Equals(endPoint))
            {
                return 0;
            }

            double dx = endPoint.X - startPoint.X;
            double dy = endPoint.Y - startPoint.Y;

            // The result is in radians, within -PI..PI, measured from +X towards +Y.
            return System.Math.Atan2(dy, dx);
        }

        /// <summary>
        /// Calculates and converts (invert) an angle between the two points.
        /// </summary>
        /// <param name="line">The line containing start and end point</param>
        /// <param name="converter">Coordinate converter</param>
        /// <returns>Angle of the line</returns>
        public static double GetAngle(SketchLine line, ICoordinateConverter converter)
        {
            return GetAngle(line.StartPoint, line.EndPoint, converter);
        }

        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint)
        {
            // Uses the default world-to-2D projection; pass a converter when the drawing uses
            // another view.
            return GetAngle(startPoint, endPoint, new DefaultCoordinateConverter());
        }

        public static double GetAngle(SketchPoint startPoint, SketchPoint endPoint, ICoordinateConverter converter)
        {
            // Both points go through the same converter, so the angle is measured in the projected
            // 2D plane and not in 3D.
            World2DPoint converterStartPoint = converter.Convert(startPoint);
            World2DPoint converterEndPoint = converter.Convert(endPoint);

            double dx = converterEndPoint.X - converterStartPoint.X;
            double dy = converterEndPoint.Y - converterStartPoint.Y;

            return System.Math.Atan2(dy, dx);
        }
    }
}
