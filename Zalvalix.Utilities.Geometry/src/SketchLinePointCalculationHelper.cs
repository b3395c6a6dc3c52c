/*
 * Computes the outline vertices of doors, windows and plain wall openings placed on a sketch line.
 * CalculateOpening converts the line ends to 2D through the given converter and measures the
 * length. It then asks the opening for its distances from each end, its width, its door direction
 * and an offset side derived from the polygon's closed state and winding. Finally it dispatches by
 * opening type to one of three vertex builders. Each builder places two points on the line and
 * offsets copies perpendicular to it through LineCalculationHelper. Two GetTouchPointOnLine
 * overloads project a point onto a line.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Utilities.Geometry.Extensions;

namespace Zalvalix.Utilities.Geometry
{
    public static class SketchLinePointCalculationHelper
    {
        /// <summary>
        /// Plain Euclidean length, for example (0,0) to (3,4) gives 5.
        /// </summary>
        public static double CalculateLineLength(World2DPoint startPoint, World2DPoint endPoint)
        {
            return World2DPoint.GetDistance(startPoint, endPoint);
        }

        public static World2DPoint[] CalculateOpening(SketchPolygon sketchPolygon, SketchLine sketchLine, SketchWallOpening sketchWallOpening, ICoordinateConverter coordinateConverter)
        {
            // Both ends go through the same converter so that length, distances and the polygon's
            // winding are all taken in one plane.
            var line1Start = coordinateConverter.Convert(sketchLine.StartPoint);
            var line1End = coordinateConverter.Convert(sketchLine.EndPoint);

            var lineLength = CalculateLineLength(line1Start, line1End);

            var distanceOfOpeningFromStart = sketchWallOpening.GetCorrectDistanceFromStart(lineLength);
            var distanceOfOpeningFromEnd = sketchWallOpening.GetCorrectDistanceFromEnd(lineLength);
            var openingWidth = sketchWallOpening.DrawingWidth;
            var direction = sketchWallOpening.DoorDirectionType;
            // Side of the line the opening extends to. CheckDoorOrientation treats a value of 1 as
            // one side and any other value as the other.
            var offsetDirection = sketchWallOpening.GetOffsetDirection(sketchPolygon.IsClosed, sketchPolygon.GetPolygonDirection(coordinateConverter));

            if (sketchWallOpening.WallOpeningType == WallOpeningType.Door)
            {
                var vertices = CalculateDoorOpening(line1Start, line1End, distanceOfOpeningFromStart, distanceOfOpeningFromEnd,
                    openingWidth, direction, offsetDirection);

                // The four door corners, read from the result's named properties in this fixed
                // order.
                return new[] { vertices.CommonVertice, vertices.ParallelVertice, vertices.OrthogonalVertice, vertices.ForthVertex };
            }

            if (sketchWallOpening.WallOpeningType == WallOpeningType.WallOpening)
            {
                return CalculateOpeningVertices(line1Start, line1End, distanceOfOpeningFromStart,
                    distanceOfOpeningFromEnd);
            }

            // Any opening type other than Door and WallOpening is drawn with the window shape.
            return CalculateWindowVertices(line1Start, line1End, distanceOfOpeningFromStart,
                distanceOfOpeningFromEnd, offsetDirection);
        }

        /// <summary>
        /// Builds a door from two points on the line, one measured from each end, plus copies of
        /// both pushed doorWidth off the line to the offsetDirection side. The orthogonal vertex is
        /// always derived from closeVertex and the fourth from commonVertex.
        /// </summary>
        public static DoorOpeningVertices CalculateDoorOpening(World2DPoint lineStartPoint, World2DPoint lineEndPoint, double distanceFromStart,
            double distanceFromEnd, double doorWidth, DoorOpeningDirectionType direction, int offsetDirection)
        {
            World2DPoint closeVertex;
            World2DPoint commonVertex;
            World2DPoint orthogonalVertex;
            World2DPoint forthVertex;

            // Both branches produce the same four points. Only the roles swap: here the point
            // measured from the end is closeVertex, while in the else branch it becomes
            // commonVertex. That swap reverses the order of corners in the result.
            if (CheckDoorOrientation(direction, offsetDirection))
            {
                closeVertex = LineCalculationHelper.GetPointOnLineRadius(lineEndPoint, lineStartPoint, distanceFromEnd);
                commonVertex = LineCalculationHelper.GetPointOnLineRadius(lineStartPoint, lineEndPoint, distanceFromStart);
                orthogonalVertex = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, closeVertex,
                    offsetDirection, doorWidth);
                forthVertex = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, commonVertex, offsetDirection,
                    doorWidth);
            }
            else
            {
                closeVertex = LineCalculationHelper.GetPointOnLineRadius(lineStartPoint, lineEndPoint, distanceFromStart);
                commonVertex = LineCalculationHelper.GetPointOnLineRadius(lineEndPoint, lineStartPoint, distanceFromEnd);
                orthogonalVertex = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, closeVertex,
                    offsetDirection, doorWidth);
                forthVertex = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, commonVertex, offsetDirection,
                    doorWidth);
            }


            return new DoorOpeningVertices(closeVertex, commonVertex, orthogonalVertex, forthVertex);
        }

        /// <summary>
        /// Returns true for OutsideLeft or InsideRight when offsetDirection is 1, and for
        /// OutsideRight or InsideLeft for any other offset. For example, InsideRight with offset -1
        /// gives false, while OutsideRight with offset -1 gives true.
        /// </summary>
        private static bool CheckDoorOrientation(DoorOpeningDirectionType direction, int offsetDirection)
        {
            if (offsetDirection == 1)
            {
                if (direction == DoorOpeningDirectionType.OutsideLeft || direction == DoorOpeningDirectionType.InsideRight)
                {
                    return true;
                }
            }
            else
            {
                if (direction == DoorOpeningDirectionType.OutsideRight || direction == DoorOpeningDirectionType.InsideLeft)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A thin band around the gap, 0.1 to each side of the line. The corners run around the
        /// band: both sides at the end-measured point, then both sides at the start-measured point.
        /// </summary>
        public static World2DPoint[] CalculateOpeningVertices(World2DPoint lineStartPoint, World2DPoint lineEndPoint, double distanceFromStart,
            double distanceFromEnd)
        {
            var vertices = new World2DPoint[4];
            var closeVertex = LineCalculationHelper.GetPointOnLineRadius(lineEndPoint, lineStartPoint, distanceFromEnd);
            var commonVertex = LineCalculationHelper.GetPointOnLineRadius(lineStartPoint, lineEndPoint, distanceFromStart);
            // The fixed signs 1 and -1 make the band symmetric about the line, so the polygon's
            // winding plays no part.
            vertices[0] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, closeVertex, 1, 0.1);
            vertices[1] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, closeVertex, -1, 0.1);
            vertices[2] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, commonVertex, -1, 0.1);
            vertices[3] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, commonVertex, 1, 0.1);
            return vertices;
        }

        /// <summary>
        /// A window rectangle made of the two on-line points plus copies pushed 0.2 to the offset
        /// side. The corners are ordered around the shape: end-measured point, its copy, the
        /// start-measured copy, then the start-measured point.
        /// </summary>
        public static World2DPoint[] CalculateWindowVertices(World2DPoint lineStartPoint, World2DPoint lineEndPoint, double distanceFromStart,
            double distanceFromEnd, int offsetDirection)
        {
            var vertices = new World2DPoint[4];
            var closeVertex = LineCalculationHelper.GetPointOnLineRadius(lineEndPoint, lineStartPoint, distanceFromEnd);
            var commonVertex = LineCalculationHelper.GetPointOnLineRadius(lineStartPoint, lineEndPoint, distanceFromStart);
            vertices[0] = closeVertex;
            vertices[1] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, closeVertex, offsetDirection, 0.2);
            vertices[2] = LineCalculationHelper.GetPerpendicularPoint(lineStartPoint, lineEndPoint, commonVertex, offsetDirection, 0.2);
            vertices[3] = commonVertex;
            return vertices;
        }

        /// <summary>
        /// Projects position onto the line through the two points using Line2D, converting to
        /// Point2D for the call and back afterwards.
        /// </summary>
        public static World2DPoint GetTouchPointOnLine(World2DPoint startPoint, World2DPoint endPoint, World2DPoint position)
        {
            var line = new Line2D(Convert(startPoint), Convert(endPoint));
            var point = line.GetPointProjection(Convert(position));
            return Convert(point);
        }

        /// <summary>
        /// Same projection, also reporting in sign which side of the line the position lies on, as
        /// Line2D.GetSign returns it.
        /// </summary>
        public static World2DPoint GetTouchPointOnLine(World2DPoint startPoint, World2DPoint endPoint, World2DPoint position, out int sign)
        {
            var line = new Line2D(Convert(startPoint), Convert(endPoint));
            var point = Convert(position);
            sign = line.GetSign(point);
            return Convert(line.GetPointProjection(point));
        }

        /// <summary>
        /// These copy only X and Y, the same as the GeometryExtensions methods.
        /// </summary>
        private static Point2D Convert(World2DPoint position)
        {
            return new Point2D { X = position.X, Y = position.Y };
        }

        private static World2DPoint Convert(Point2D position)
        {
            return new World2DPoint { X = position.X, Y = position.Y };
        }
    }
}
