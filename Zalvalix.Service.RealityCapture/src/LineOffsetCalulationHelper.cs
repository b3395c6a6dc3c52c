/*
 * Computes points set back from a corner along a line. Each public method first gets an anchor
 * point from LineCalculationHelper.GetSketchLineCenterPoint using neighbouring points, then passes
 * that anchor and a target point to GetEndOffsetPosition, which asks for the point at the
 * anchor-to-target distance less the offset.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.RealityCapture
{
    public class LineOffsetCalulationHelper
    {
        public static World2DPoint GetEndOffsetPosition(World2DPoint start, World2DPoint end, double offset)
        {
            // Only Length of this vector is used, so its direction does not matter.
            var line = new Vector2D(new Point2D(end.X, end.Y), new Point2D(start.X, start.Y));
            // Example: a distance of 10 with offset 2 gives radius 8, passed to
            // GetPointOnLineRadius with start and end.
            var r = line.Length - offset;
            return LineCalculationHelper.GetPointOnLineRadius(start, end, r);
        }

        public static World2DPoint GetConnectedLineStartOffset(DrawingAreaLine line, DrawingAreaLine previousLine, double offset)
        {
            // The anchor comes from this line's end and the previous line's start, and the offset
            // is taken toward this line's start.
            var intersectionPoint = LineCalculationHelper.GetSketchLineCenterPoint(line.EndPoint.Position, previousLine.StartPoint.Position);
            return GetEndOffsetPosition(intersectionPoint, line.StartPoint.Position, offset);
        }

        public static World2DPoint GetConnectedLineEndOffset(DrawingAreaLine line, DrawingAreaLine nextLine, double offset)
        {
            // Mirror of the method above: this line's start and the next line's end, with the
            // offset taken toward this line's end.
            var intersectionPoint = LineCalculationHelper.GetSketchLineCenterPoint(line.StartPoint.Position, nextLine.EndPoint.Position);
            return GetEndOffsetPosition(intersectionPoint, line.EndPoint.Position, offset);
        }

        public static World2DPoint GetPolyOffsetPosition(IList<DrawingScenePoint> scenePoints, int i, double offset)
        {
            // Adding Count before the modulo keeps the index non-negative at i=0; with 4 points,
            // i=0 gives previous 3 and next 1, and i=3 gives next 0. An empty list makes the
            // modulo throw DivideByZeroException.
            var previous = scenePoints[(i - 1 + scenePoints.Count) % scenePoints.Count];
            var next = scenePoints[(i + 1 + scenePoints.Count) % scenePoints.Count];
            var intersectionPoint = LineCalculationHelper.GetSketchLineCenterPoint(previous.Position, next.Position);
            return GetEndOffsetPosition(intersectionPoint, scenePoints[i].Position, offset);
        }
    }
}
