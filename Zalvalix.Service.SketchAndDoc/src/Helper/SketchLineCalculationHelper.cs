/*
 * Forwards sketch-line and wall-opening calculations to SketchLinePointCalculationHelper. It
 * unpacks drawing lines and drawing openings into their positions, distances and direction
 * settings, so callers can pass drawing objects directly. No geometry is computed here; each
 * result is whatever the target helper returns for the fields chosen.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public static class SketchLineCalculationHelper
    {
        public static double CalculateLineLength(World2DPoint startPoint, World2DPoint endPoint)
        {
            return SketchLinePointCalculationHelper.CalculateLineLength(startPoint, endPoint);
        }

        /// <summary>
        /// Both DrawingSketchLine overloads pass the endpoint positions; this one leaves out the
        /// side indicator that the next one returns through sign.
        /// </summary>
        public static World2DPoint GetTouchPointOnLine(DrawingSketchLine line, World2DPoint position)
        {
            return SketchLinePointCalculationHelper.GetTouchPointOnLine(line.StartPoint.Position, line.EndPoint.Position, position);
        }

        public static World2DPoint GetTouchPointOnLine(DrawingSketchLine line, World2DPoint position, out int sign)
        {
            return SketchLinePointCalculationHelper.GetTouchPointOnLine(line.StartPoint.Position, line.EndPoint.Position, position, out sign);
        }

        public static World2DPoint[] CalculateOpening(SketchPolygon sketchPolygon, SketchLine sketchLine, SketchWallOpening sketchWallOpening, ICoordinateConverter coordinateConverter)
        {
            return SketchLinePointCalculationHelper.CalculateOpening(sketchPolygon, sketchLine, sketchWallOpening, coordinateConverter);
        }

        public static DoorOpeningVertices CalculateDoorOpening(DrawingSketchWallOpening opening)
        {
            // Doors also pass drawing width, wall direction type and offset direction; plain
            // opening vertices take only the line ends and the two distances, and windows add only
            // the offset direction.
            return SketchLinePointCalculationHelper.CalculateDoorOpening(opening.LineStartPoint, opening.LineEndPoint, opening.CorrectDistanceFromStart, opening.CorrectDistanceFromEnd, opening.DrawingWidth, opening.WallDirectionType, opening.OffsetDirection);
        }

        public static World2DPoint[] CalculateOpeningVertices(DrawingSketchWallOpening wallOpening)
        {
            return SketchLinePointCalculationHelper.CalculateOpeningVertices(wallOpening.LineStartPoint, wallOpening.LineEndPoint, wallOpening.CorrectDistanceFromStart, wallOpening.CorrectDistanceFromEnd);
        }

        public static World2DPoint[] CalculateWindowVertices(DrawingSketchWallOpening wallOpening)
        {
            return SketchLinePointCalculationHelper.CalculateWindowVertices(wallOpening.LineStartPoint, wallOpening.LineEndPoint, wallOpening.CorrectDistanceFromStart, wallOpening.CorrectDistanceFromEnd, wallOpening.OffsetDirection);
        }

        /// <summary>
        /// Same projection as the DrawingSketchLine overload, for callers that already hold the raw
        /// endpoints.
        /// </summary>
        public static World2DPoint GetTouchPointOnLine(World2DPoint startPoint, World2DPoint endPoint, World2DPoint position)
        {
            return SketchLinePointCalculationHelper.GetTouchPointOnLine(startPoint, endPoint, position);
        }
    }
}
