/*
 * Builds the corner vertices of wall bodies around a closed sketch polygon, working in the plan
 * view of DefaultCoordinateConverter. Each polyline is paired with the next one, the last wrapping
 * to the first. Both lines are shifted sideways by their wall thickness, toward a side set by the
 * polygon's winding. The shifted lines are then intersected, and each intersection becomes a
 * WallVertexReference tagged with both line ids. Snapping points are gathered alongside. A private
 * parameter object carries the polygon, the converter and both output lists through the helpers,
 * which append to those lists in order.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Utilities.Geometry.Extensions;
using Zalvalix.Utilities.Geometry.References;

namespace Zalvalix.Utilities.Geometry
{
    public static class WallPolygonCalculator
    {
        public static void CalculateWallVertices(SketchPolygon basePolygon,
            out List<WallVertexReference> wallVertices, out List<World2DPoint> wallSnappingVertices)
        {
            if (basePolygon.IsClosed)
            {
                var parameter = new SketchPolygonWallCalculatorParameter
                {
                    Polygon = basePolygon,
                    CoordinateConverter = new DefaultCoordinateConverter(),
                    WallVertices = new List<WallVertexReference>(),
                    WallSnappingVertices = new List<World2DPoint>()
                };

                SetWallVerticesByPolygon(parameter);

                wallVertices = parameter.WallVertices;
                wallSnappingVertices = parameter.WallSnappingVertices;
            }
            else
            {
                // An open polygon gives null for both outputs rather than empty lists, so callers
                // must check for null.
                wallSnappingVertices = null;
                wallVertices = null;
            }
        }

        private static void SetWallVerticesByPolygon(SketchPolygonWallCalculatorParameter parameter)
        {
            // With n lines this visits n consecutive pairs. An empty list leaves both outputs
            // empty. A single line is paired with itself, which is parallel, so only its end point
            // is added.
            for (var index = 0; index < parameter.Polygon.PolyLines.Count; index++)
            {
                var lineA = parameter.Polygon.PolyLines[index];
                var lineB = index == parameter.Polygon.PolyLines.Count - 1
                    ? parameter.Polygon.PolyLines[0]
                    : parameter.Polygon.PolyLines[index + 1];

                var lineBaseIds = new List<IdType> { lineA.Id, lineB.Id };
                // Every line is shifted twice, once as lineB of one pair and once as lineA of the
                // next.
                var lineAMoved = MoveLine(parameter, lineA);
                var lineBMoved = MoveLine(parameter, lineB);

                // The helper returns true only when the shifted lines are parallel, and in that
                // case it has added nothing.
                var success = GenerateEdgeAndSnappingVertices(parameter, lineAMoved, lineBMoved, lineBaseIds);

                if (success)
                {
                    // For parallel neighbours the corner falls back to lineA's original, unshifted
                    // end point, typed Inner.
                    parameter.WallVertices.Add(new WallVertexReference(
                      parameter.CoordinateConverter.Convert(lineA.EndPoint), lineBaseIds, EVertexType.Inner));
                }
            }
        }

        /// <summary>
        /// Intersects the two shifted lines and classifies the corner by the signed turn from lineA
        /// to lineB. It appends the corner vertex and any snapping points to the parameter's lists.
        /// </summary>
        private static bool GenerateEdgeAndSnappingVertices(SketchPolygonWallCalculatorParameter parameter, SketchLine lineA,
            SketchLine lineB, List<IdType> lineBaseIds)
        {
            // Remains None only on the parallel path, where no vertex is added.
            EVertexType vertexType = EVertexType.None;
            var point2Da = new Line2D(parameter.CoordinateConverter.Convert(lineA.StartPoint).ConvertToPoint2D(),
                parameter.CoordinateConverter.Convert(lineA.EndPoint).ConvertToPoint2D());

            var point2Db = new Line2D(parameter.CoordinateConverter.Convert(lineB.StartPoint).ConvertToPoint2D(),
                parameter.CoordinateConverter.Convert(lineB.EndPoint).ConvertToPoint2D());

            var lineIsEqual = point2Da.IsParallel(point2Db);

            if (!lineIsEqual)
            {
                var vertexIntersection = point2Da.IntersectionWith(point2Db).ConvertToWorld2DPoint();

                var angleDifference = GetAngleDifferenceBetweenLines(point2Da, point2Db);

                // A turn with the same sign as the winding (positive when clockwise, negative when
                // counterclockwise) is a shortened inner corner, and the intersection itself
                // becomes a snapping point.
                if (IsInnerEdge(parameter.Polygon.GetPolygonDirection(parameter.CoordinateConverter), angleDifference))
                {
                    parameter.WallSnappingVertices.Add(vertexIntersection);
                    vertexType = EVertexType.ShortenInner;
                }
                else
                {
                    // For other corners, only a turn near a right angle adds snapping points: the
                    // shifted lineA's end and the shifted lineB's start.
                    if (IsOuterEdgeOrthogonal(angleDifference))
                    {
                        parameter.WallSnappingVertices.Add(parameter.CoordinateConverter.Convert(lineA.EndPoint));
                        parameter.WallSnappingVertices.Add(parameter.CoordinateConverter.Convert(lineB.StartPoint));
                    }

                    vertexType = EVertexType.Inner;
                }

                parameter.WallVertices.Add(new WallVertexReference(vertexIntersection, lineBaseIds, vertexType));
            }

            return lineIsEqual;
        }

        /// <summary>
        /// For example, a clockwise polygon with a turn of +0.5 gives true and with -0.5 gives
        /// false; counterclockwise reverses both. A turn of exactly 0 is never inner.
        /// </summary>
        private static bool IsInnerEdge(EPolygonDirection polygonDirection, double angleDifference)
        {
            if ((polygonDirection == EPolygonDirection.Clockwise && angleDifference > 0) ||
                (polygonDirection == EPolygonDirection.CounterClockwise && angleDifference < 0))
            {
                return true;
            }

            return false;
        }

        private static bool IsOuterEdgeOrthogonal(double angleDifference)
        {
            // Matches turns within 0.01 radian of a quarter turn in either direction. For example,
            // -1.566 qualifies because ||-1.566| - 1.5708| ≈ 0.005.
            if (System.Math.Abs(System.Math.Abs(angleDifference) - System.Math.PI / 2) < 0.01)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Normalises the raw difference into [-π, π]. For example, line angles 3.0 and -3.0 differ
        /// by -6.0, which becomes about 0.283 after adding 2π once.
        /// </summary>
        private static double GetAngleDifferenceBetweenLines(Line2D lineA, Line2D lineB)
        {
            var angle1 = lineA.GetLineAngle();
            var angle2 = lineB.GetLineAngle();

            var angleDifference = angle2 - angle1;

            while (angleDifference < -System.Math.PI)
            {
                angleDifference += 2 * System.Math.PI;
            }

            while (angleDifference > System.Math.PI)
            {
                angleDifference -= 2 * System.Math.PI;
            }

            return angleDifference;
        }

        /// <summary>
        /// Offsets both ends perpendicular to the line by its wall thickness, on the
        /// winding-derived side. The moved 2D points go back through the converter, so their Z
        /// becomes 0.
        /// </summary>
        private static SketchLine MoveLine(SketchPolygonWallCalculatorParameter parameter, SketchLine line)
        {
            var startPoint = parameter.CoordinateConverter.Convert(line.StartPoint);
            var endPoint = parameter.CoordinateConverter.Convert(line.EndPoint);

            var movedStartPoint = LineCalculationHelper.GetPerpendicularPoint(
                startPoint, endPoint, startPoint, GetOffsetDirection(parameter), GetWallThickness(line));

            var movedEndPoint = LineCalculationHelper.GetPerpendicularPoint(
                startPoint, endPoint, endPoint, GetOffsetDirection(parameter), GetWallThickness(line));

            return new SketchLine(parameter.CoordinateConverter.Convert(movedStartPoint), parameter.CoordinateConverter.Convert(movedEndPoint));
        }

        /// <summary>
        /// Returns -1 for a counterclockwise polygon and 1 for any other direction.
        /// </summary>
        private static int GetOffsetDirection(SketchPolygonWallCalculatorParameter parameter)
        {
            var offsetDirection = 1;
            if (parameter.Polygon.GetPolygonDirection(parameter.CoordinateConverter) == EPolygonDirection.CounterClockwise)
            {
                offsetDirection = -1;
            }
            return offsetDirection;
        }

        /// <summary>
        /// A NaN thickness counts as 0, which leaves the moved line on top of the original.
        /// </summary>
        private static double GetWallThickness(SketchLine line)
        {
            if (!double.IsNaN(line.WallThickness))
            {
                return line.WallThickness;
            }

            return 0;
        }

        /// <summary>
        /// Shared state for one CalculateWallVertices call. The helpers add to its two lists in
        /// place.
        /// </summary>
        private class SketchPolygonWallCalculatorParameter
        {
            public SketchPolygon Polygon { get; set; }
            public ICoordinateConverter CoordinateConverter { get; set; }
            public List<WallVertexReference> WallVertices { get; set; }
            public List<World2DPoint> WallSnappingVertices { get; set; }
        }
    }
}
