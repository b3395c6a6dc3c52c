using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using System.Collections.Generic;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public class DrawCalculationHelper
    {
        private const double AngleOfArrowHead = System.Math.PI / 6;

        /// <summary>
        /// Builds points along the arc from startPoint around centerPoint, one every segmentAngle
        /// radians, at the distance of startPoint from the center.
        /// </summary>
        public static List<World2DPoint> CalculateWallOpeningArcPoints(World2DPoint startPoint, World2DPoint endPoint,
            World2DPoint centerPoint, double segmentAngle)
        {
            Vector2D startVector = new Vector2D(startPoint.X - centerPoint.X, startPoint.Y - centerPoint.Y);
            Vector2D endVector = (new Vector2D(endPoint.X - centerPoint.X, endPoint.Y - centerPoint.Y))
                .GetNorm();

            double startAngle = startVector.GetAngle();
            double endAngle = endVector.GetAngle();

            // Signed shortest angle from start to end direction; its sign sets the sweep
            // direction.
            double radius = Angle.GetShortest(startAngle, endAngle);

            double length = startVector.Length;
            List<World2DPoint> points = new List<World2DPoint>();

            // Truncates toward zero, but keeps at least one sector, so a sweep smaller than
            // segmentAngle still gives both arc ends.
            int angleNumberOfSectors = System.Math.Max(1, (int)System.Math.Abs((radius) / segmentAngle));
            double sector = (radius) / angleNumberOfSectors;

            // Inclusive bound gives sectors + 1 points, so both arc ends are included. With a
            // sweep of 1.0 and segmentAngle 0.3 there are 3 sectors and 4 points.
            for (double i = 0; i <= angleNumberOfSectors; i++)
            {
                // Sign(i) is 0 on the first pass, so the first point is the unrotated start;
                // startVector is rotated in place, so each later pass adds one more sector.
                startVector.Rotate(sector * System.Math.Sign(i));
                Vector2D pointOfArc = length * startVector.GetNorm();
                World2DPoint point = new World2DPoint(centerPoint.X + pointOfArc.X, centerPoint.Y + pointOfArc.Y);
                points.Add(point);
            }

            return points;
        }

        /// <summary>
        /// The head is drawn at the chosen end, with its wings pointing back along the line.
        /// </summary>
        public static DrawingElementPoints CalculateArrowHead(DrawingSketchLine line, EArrowHeadPosition position, double headLength)
        {
            if (position == EArrowHeadPosition.InsideStart)
            {
                return CalculateArrowHead(line.StartPoint, line.EndPoint, headLength, AngleOfArrowHead);
            }
            return CalculateArrowHead(line.EndPoint, line.StartPoint, headLength, AngleOfArrowHead);
        }

        /// <summary>
        /// The wings are headLength long and lie angle radians to each side of the direction from
        /// startPoint to endPoint.
        /// </summary>
        private static DrawingElementPoints CalculateArrowHead(DrawingSketchPoint startPoint, DrawingSketchPoint endPoint,
            double headLength, double angle)
        {
            DrawingElementPoints points = new DrawingElementPoints();

            Point2D fixedPoint = Convert(startPoint);
            Vector2D fixCorrdinate = new Vector2D(fixedPoint.X, fixedPoint.Y);

            Point2D nonFixedPoint = Convert(endPoint);
            Vector2D leftPointCoordinate = (new Vector2D(fixedPoint, nonFixedPoint)).GetNorm();

            leftPointCoordinate.Rotate(angle);

            Vector2D rightPointCoordinate = (new Vector2D(fixedPoint, nonFixedPoint)).GetNorm();
            rightPointCoordinate.Rotate(-angle);

            // The vector turned by +angle becomes the point stored as LeftPoint and the one turned
            // by -angle becomes RightPoint, so keep these names and assignments paired.
            Vector2D rightPoint = fixCorrdinate + headLength * leftPointCoordinate;
            Vector2D leftPoint = fixCorrdinate + headLength * rightPointCoordinate;

            points.CommonPoint = new World2DPoint(fixedPoint.X, fixedPoint.Y);
            points.LeftPoint = new World2DPoint(rightPoint.X, rightPoint.Y);
            points.RightPoint = new World2DPoint(leftPoint.X, leftPoint.Y);


            return points;
        }

        private static Point2D Convert(DrawingSketchPoint point)
        {
            return new Point2D(point.Position.X, point.Position.Y);
        }

        /// <summary>
        /// This method is used for the special case that the user wants create a
        /// wallOpening. In this case we have to check if the oldPolygon is a room or not.
        /// If this actually check in not true (isOldPolygonClosed do not match the result)
        /// we have to check if the orientation of rotation was switched. If the orientation was switched
        /// we have to change the orientation of the new wallOpening else the orientation stay the same.
        /// </summary>
        /// <param name="newPolygon"></param>
        /// <param name="isOldPolygonClosed"></param>
        /// <param name="coordinateConverter"></param>
        public static void ChangeWallOpeningIfPolygonClosed(SketchPolygon newPolygon, bool isOldPolygonClosed, ICoordinateConverter coordinateConverter)
        {
            if (CheckIfPolygonSwitchedOrientation(newPolygon, isOldPolygonClosed, coordinateConverter))
            {
                SwitchAllWallOpenings(newPolygon);
            }
        }

        /// <summary>
        /// Only a clockwise direction flips the openings; any other value leaves them as they are.
        /// </summary>
        public static void CheckCwAndSwitchAllWallOpenings(SketchPolygon polygon, EPolygonDirection direction)
        {
            if (direction == EPolygonDirection.Clockwise)
            {
                SwitchAllWallOpenings(polygon);
            }
        }

        /// <summary>
        /// Switch Sides of the whole polygon (e.g. every wallOpening).
        /// </summary>
        /// <param name="polygon"></param>
        public static void SwitchAllWallOpenings(SketchPolygon polygon)
        {
            // Every opening on every line is switched, so calling this twice restores the original
            // sides.
            foreach (SketchLine line in polygon.PolyLines)
            {
                foreach (SketchWallOpening wallOpening in line.WallOpening)
                {
                    wallOpening.SwitchSides();
                }
            }
        }

        /// <summary>
        /// This check is for the special case if the user wants to create a wallOpening
        /// on a closed polygon. In this case, we have to check if the closed state changed
        /// and the new polygon is oriented clockwise.
        /// </summary>
        /// <param name="isOldPolygonClosed"></param>
        /// <param name="newPolygon"></param>      
        /// <returns></returns>
        public static bool CheckIfPolygonSwitchedOrientation(
            SketchPolygon newPolygon,
            bool isOldPolygonClosed,
            ICoordinateConverter coordinateConverter)
        {
            // A flip happens only when the closed state changed and the new polygon is clockwise.
            var newStat = newPolygon.IsClosed;
            if (newStat != isOldPolygonClosed)
            {
                // check the direction
                EPolygonDirection polygonDir = SketchExtensions.GetPolygonDirection(newPolygon, coordinateConverter);
                // switch the orientation if Cw is the orientation
                if (polygonDir == EPolygonDirection.Clockwise)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
