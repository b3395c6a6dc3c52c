/*
 * Merges clockwise wall outlines two at a time into one outline of their union by walking along
 * their edges. A two-slot array holds the combined outline built so far in slot 0 and the polygon
 * being added in slot 1. AddPolygon reorders the new polygon clockwise, then GetCombinedPolygon
 * starts at the leftmost vertex of either outline, follows the current outline's edges and
 * switches to the other outline at the nearest crossing, adding crossing points as new vertices
 * until it returns to the start. A successful walk replaces slot 0 and reclassifies NoEdge
 * vertices that now form corners; a walk that reaches an already added vertex fails and leaves
 * slot 0 unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.Extensions;
using Zalvalix.Utilities.Geometry.References;

// ReSharper disable CompareOfFloatsByEqualityOperator
namespace Zalvalix.Service.SketchAndDoc
{
    public class WallPolygonVertexMerger
    {
        /// <summary>
        /// Slot 0 is null if the first polygon's direction was Unknown; slot 1 holds the most
        /// recently added polygon and is cleared after a successful merge.
        /// </summary>
        private List<WallVertexReference>[] _polygons;

        public WallPolygonVertexMerger(List<WallVertexReference> basePolygon)
        {
            _polygons = new List<WallVertexReference>[2] {VerifyPolygonDirections(basePolygon), null};
        }

        public List<WallVertexReference> CombinedWallVertexPointReferences => _polygons[0];

        /// <summary>
        /// Returns true only when a merged outline was produced and stored.
        /// </summary>
        public bool AddPolygon(List<WallVertexReference> polygon)
        {
            // A null result here (direction Unknown) makes the method return false without
            // attempting a merge.
            _polygons[1] = VerifyPolygonDirections(polygon);

            // If slot 0 is null, no polygon can be merged, so every call returns false.
            if (_polygons[0] != null && _polygons[1] != null)
            {
                var combinedPolygon = GetCombinedPolygon();

                if (combinedPolygon != null)
                {
                    // Crossing points added by the walk can change which existing NoEdge vertices
                    // now sit at corners, so their types are rechecked before the result is
                    // stored.
                    _polygons = new List<WallVertexReference>[2] {VerifyUnknownEdges(combinedPolygon), null};
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When a new polygon is added, some vertex vertexTypes of old vertices can become outdated.
        /// We need to verify if unknown edges can be outside or inside edges now
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        private List<WallVertexReference> VerifyUnknownEdges(List<WallVertexReference> polygon)
        {
            for (var i = 0; i < polygon.Count; i++)
            {
                if (polygon[i].VertexType == EVertexType.NoEdge)
                {
                    var point = polygon[i];
                    // Neighbours wrap around the list ends, so the first vertex's previous
                    // neighbour is the last one and vice versa.
                    var previousPoint = i - 1 >= 0 ? polygon[i - 1] : polygon[polygon.Count - 1];
                    var nextPoint = i + 1 < polygon.Count ? polygon[i + 1] : polygon[0];

                    // A vertex between two parallel edges lies on a straight run and stays NoEdge.
                    if (LineCalculationHelper.AreParallel(previousPoint, point, point, nextPoint) == false)
                    {
                        var lineA = new Line2D(previousPoint.ConvertToPoint2D(), point.ConvertToPoint2D());
                        var lineB = new Line2D(point.ConvertToPoint2D(), nextPoint.ConvertToPoint2D());

                        // The signed turn from the incoming edge to the outgoing one decides the
                        // type: a negative turn gives InsideEdge, zero or positive gives
                        // OutsideEdge.
                        if (GetAngleDifferenceBetweenLines(lineA, lineB) < 0)
                        {
                            // This changes the vertex object itself, so the new type is also seen
                            // through any other list holding the same reference.
                            polygon[i].VertexType = EVertexType.InsideEdge;
                        }
                        else
                        {
                            polygon[i].VertexType = EVertexType.OutsideEdge;
                        }
                    }
                }
            }
            return polygon;
        }

        /// <summary>
        /// Returns the input's own vertex objects reordered clockwise, or null when the direction
        /// is Unknown.
        /// </summary>
        private List<WallVertexReference> VerifyPolygonDirections(List<WallVertexReference> polygon)
        {
            List<WallVertexReference> result = null;
            var helperPolygon = new CPolygon2D(polygon
                .Select(point => new Point2D(point.X, point.Y)).ToArray());
            var direction = helperPolygon.GetVerticesDirection();

            if (direction != EPolygonDirection.Unknown)
            {
                // Only the helper polygon's point order is reversed; the matching vertex objects
                // are then picked from the input in that order.
                if (direction != EPolygonDirection.Clockwise)
                    helperPolygon.ReverseVerticesDirection();

                result = new List<WallVertexReference>();

                for (var i = 0; i < helperPolygon.Vertices.Length; i++)
                {
                    // Each reordered point maps back to the first input vertex at the same
                    // position, so two vertices at one position both resolve to the first, and
                    // Find yields null for a point with no match.
                    result.Add(polygon.Find((point) =>
                        Point2D.AreSamePoints(point.ConvertToPoint2D(), helperPolygon.Vertices[i])));
                }
            }

            return result;
        }

        private List<WallVertexReference> GetCombinedPolygon()
        {
            var polygonIdx = 0;
            var polygonVertexOffset = 0;
            var leftestPoint = _polygons[polygonIdx][polygonVertexOffset];

            for (var i = 0; i < 2; i++)
            {
                for (var j = 0; j < _polygons[i].Count; j++)
                {
                    var point = _polygons[i][j];

                    // Smallest X wins; X values within 1e-10 count as equal and then the larger Y
                    // wins. The leftmost point of either outline lies on the outer boundary of
                    // their union, so the walk can start there.
                    if (point.X < leftestPoint.X ||
                        (Math.Abs(point.X - leftestPoint.X) < 1e-10 && point.Y > leftestPoint.Y))
                    {
                        polygonIdx = i;
                        polygonVertexOffset = j;

                        leftestPoint = _polygons[polygonIdx][polygonVertexOffset];
                    }
                }
            }

            var combinedPolygonVertices = new List<WallVertexReference>();
            // The walk ends when it reaches this point again.
            var startPoint = leftestPoint;
            combinedPolygonVertices.Add(startPoint);

            // The segment walked in the previous pass; initially the first edge of the starting
            // outline, so the first overlap check compares that edge with itself.
            var lastStartPoint = leftestPoint;
            var lastEndPoint = _polygons[polygonIdx][(polygonVertexOffset + 1) % _polygons[polygonIdx].Count];

            // Each pass handles one segment from leftestPoint, the current position (a vertex or a
            // crossing point), to nextSamePoint, the next vertex of the current outline; the loop
            // only ends by closing or by detecting a revisit.
            while (true)
            {
                var nextPolygonVertex = (polygonVertexOffset + 1) % _polygons[polygonIdx].Count;
                var nextSamePoint = _polygons[polygonIdx][nextPolygonVertex];

                // A duplicate consecutive vertex would give a zero-length segment, so the walk
                // steps one vertex past it; only one duplicate is skipped per pass.
                if (Point2D.AreSamePoints(leftestPoint.ConvertToPoint2D(), nextSamePoint.ConvertToPoint2D()))
                {
                    // points needs to be removed
                    polygonVertexOffset = nextPolygonVertex;
                    leftestPoint = _polygons[polygonIdx][polygonVertexOffset];
                    nextPolygonVertex = (polygonVertexOffset + 1) % _polygons[polygonIdx].Count;
                    nextSamePoint = _polygons[polygonIdx][nextPolygonVertex];
                }

                // The outline vertex the current segment belongs to; it differs from leftestPoint
                // when the walk resumed at a crossing point.
                var startPointLineA = _polygons[polygonIdx][polygonVertexOffset];
                var otherPolygonIdx = (polygonIdx + 1) % 2;
                WallVertexReference intersectionReference = null;
                var intersectionPosition = -1;
                // Proportions run from 0 at the segment start to 1 at its end, so 2 ensures the
                // first crossing found is kept.
                var lastProportion = 2d;
                var startNewIteration = true;

                for (var i = 0; i < _polygons[otherPolygonIdx].Count; i++)
                {
                    var nextOtherPolygonVertex = (i + 1) % _polygons[otherPolygonIdx].Count;
                    var startPointLineB = _polygons[otherPolygonIdx][i];
                    var endPointLineB = _polygons[otherPolygonIdx][nextOtherPolygonVertex];
                    FindIntersection(startPointLineA, leftestPoint, nextSamePoint,
                        startPointLineB, endPointLineB, out var newIntersectionReference,
                        out var parallelIntersectionWithSameStart,
                        out var intersectionWithSameStart, out var intersectionProportion);

                    if (double.IsNaN(intersectionProportion) == false)
                    {
                        // A contact at the very start of the segment means the other outline
                        // passes through the current position; if its edge continues validly, the
                        // walk switches to that edge without adding a vertex.
                        if (intersectionWithSameStart ||
                            parallelIntersectionWithSameStart)
                        {
                            // take line b if valid

                            var isLineIntersectionValid = IsIntersectionLineValid(leftestPoint, nextSamePoint,
                                startPointLineB, endPointLineB, lastStartPoint, lastEndPoint,
                                parallelIntersectionWithSameStart);

                            if (isLineIntersectionValid)
                            {
                                polygonIdx = (polygonIdx + 1) % 2;
                                polygonVertexOffset = i;
                                startNewIteration = false;
                                break;
                            }

                            // An invalid contact at the start is skipped instead of being
                            // considered as closest, since its proportion of 0 would otherwise
                            // always win.
                            continue;
                        }

                        // Find closest intersection point
                        if (intersectionProportion < lastProportion)
                        {
                            lastProportion = intersectionProportion;
                            intersectionPosition = i;
                            intersectionReference = newIntersectionReference;
                        }
                    }
                }

                // Remembered for the overlap check in the next pass.
                lastStartPoint = leftestPoint;
                lastEndPoint = nextSamePoint;

                if (startNewIteration)
                {
                    if (intersectionReference != null)
                    {
                        // Intersection found

                        if (IsCombinedPolygonClosed(startPoint, intersectionReference))
                        {
                            break;
                        }

                        // Reaching a vertex already added, other than the start, means the walk is
                        // cycling, so the merge fails and returns null.
                        if (IsPointInvalid(combinedPolygonVertices, intersectionReference))
                        {
                            combinedPolygonVertices = null;
                            break;
                        }

                        combinedPolygonVertices.Add(intersectionReference);
                        // The walk continues on the other outline along its edge at
                        // intersectionPosition, starting from the crossing point just added.
                        polygonIdx = (polygonIdx + 1) % 2;
                        leftestPoint = combinedPolygonVertices.Last();
                        polygonVertexOffset = intersectionPosition;
                    }
                    else
                    {
                        // no intersection -> take closest point 
                        leftestPoint = nextSamePoint;
                        // With no crossing, the whole segment belongs to the union boundary, so
                        // its end vertex becomes the next vertex.
                        polygonVertexOffset = nextPolygonVertex;

                        if (IsCombinedPolygonClosed(startPoint, leftestPoint))
                        {
                            break;
                        }

                        if (IsPointInvalid(combinedPolygonVertices, leftestPoint))
                        {
                            combinedPolygonVertices = null;
                            break;
                        }

                        combinedPolygonVertices.Add(leftestPoint);
                    }
                }
            }

            return combinedPolygonVertices;
        }
        
        /// <summary>
        /// Reports where segment A meets segment B as a proportion along A: NaN when they do not
        /// meet, 0 with a flag set when they meet at A's start, otherwise the distance from A's
        /// start divided by A's length.
        /// </summary>
        private void FindIntersection(
            WallVertexReference baseStartPointLineA,
            WallVertexReference startPointLineA,
            WallVertexReference endPointLineA,
            WallVertexReference startPointLineB,
            WallVertexReference endPointLineB,
            out WallVertexReference intersectionReference,
            out bool parallelIntersectionWithSameStart,
            out bool intersectionWithSameStart,
            out double intersectionProportion)
        {
            parallelIntersectionWithSameStart = false;
            intersectionWithSameStart = false;

            if (LineCalculationHelper.TryFindIntersectionOnLine(startPointLineA, endPointLineA, startPointLineB,
                endPointLineB, out var intersectionPoint))
            {
                // A crossing exactly at B's end is not reported from this edge: unless the
                // segments are also parallel with B's start on A, it ends as NaN.
                if (Point2D.AreSamePoints(endPointLineB.ConvertToPoint2D(), intersectionPoint.ConvertToPoint2D()))
                {
                    // new polygon vertex lies exactly on old polygon vertex
                    //  => use this point combination
                }
                else
                {
                    if (Point2D.AreSamePoints(startPointLineA.ConvertToPoint2D(), intersectionPoint.ConvertToPoint2D()))
                    {
                        intersectionWithSameStart = true;
                        intersectionProportion = 0.0;
                    }
                    else
                    {
                        intersectionProportion =
                            LineCalculationHelper.GetDistance(startPointLineA, intersectionPoint) /
                            LineCalculationHelper.GetDistance(startPointLineA, endPointLineA);
                    }

                    intersectionReference = GetWallIntersectionPointReference(baseStartPointLineA, startPointLineA,
                        endPointLineA,
                        startPointLineB, endPointLineB, intersectionPoint);

                    return;
                }
            }

            // Overlapping parallel segments have no single crossing, so B's start is taken as the
            // contact point when it lies on A.
            if (LineCalculationHelper.AreParallel(startPointLineA, endPointLineA, startPointLineB, endPointLineB))
            {
                if (LineCalculationHelper.IsPointOnLine(startPointLineA, endPointLineA, startPointLineB))
                {
                    intersectionReference = GetWallIntersectionPointReference(baseStartPointLineA, startPointLineA,
                        endPointLineA,
                        startPointLineB, endPointLineB, startPointLineB);

                    if (Point2D.AreSamePoints(startPointLineA.ConvertToPoint2D(),
                        startPointLineB.ConvertToPoint2D()))
                    {
                        parallelIntersectionWithSameStart = true;
                        intersectionProportion = 0.0;
                        return;
                    }

                    // Example: A from (0,0) to (4,0) with B starting at (2,0) gives 2 / 4 = 0.5.
                    intersectionProportion = LineCalculationHelper.GetDistance(startPointLineA, startPointLineB) /
                                             LineCalculationHelper.GetDistance(startPointLineA, endPointLineA);

                    return;
                }
            }
            
            // No contact: NaN tells the caller to ignore this edge of B.
            intersectionReference = null;
            intersectionProportion = Double.NaN;
        }

        /// <summary>
        /// Builds the vertex for a contact point, attaching the line ids it can resolve and
        /// choosing its type from how the segments meet.
        /// </summary>
        private WallVertexReference GetWallIntersectionPointReference(WallVertexReference baseStartPointLineA, WallVertexReference startPointLineA, WallVertexReference endPointLineA,
            WallVertexReference startPointLineB, WallVertexReference endPointLineB,
            World2DPoint intersectionPoint)
        {
            var vertexType = EVertexType.NoEdge;
            var newLinesIds = new List<IdType>();
            IdType lineId = null;

            // When B starts on A, the segments overlap or touch, so the point stays NoEdge and
            // only the id of A's underlying line is kept; baseStartPointLineA is used because the
            // current start may be a crossing point whose line ids differ.
            if (LineCalculationHelper.IsPointOnLine(startPointLineA, endPointLineA, startPointLineB))
            {
                if (TryGetMatchingBaseLineId(baseStartPointLineA, endPointLineA, out lineId))
                {
                    newLinesIds.Add(lineId);
                }
            }
            else
            {
                if (TryGetMatchingBaseLineId(startPointLineA, endPointLineA, out lineId))
                {
                    newLinesIds.Add(lineId);
                }

                if (TryGetMatchingBaseLineId(startPointLineB, endPointLineB, out lineId))
                {
                    newLinesIds.Add(lineId);
                }

                // A true crossing of two outlines forms a corner and takes the ids of both
                // crossing lines.
                vertexType = EVertexType.InsideEdge;
            }

            return new WallVertexReference(intersectionPoint, newLinesIds, vertexType);
        }

        private bool TryGetMatchingBaseLineId(WallVertexReference pointA, WallVertexReference pointB, out IdType lineId)
        {
            // An id is returned only when exactly one linked line id is common to both points;
            // zero or several common ids give false and a null id.
            var matchingIds = pointA.LinkedLineIds.Intersect(pointB.LinkedLineIds).ToList();

            if (matchingIds.Count == 1)
            {
                lineId = matchingIds[0];
                return true;
            }

            lineId = null;
            return false;
        }

        /// <summary>
        /// Decides whether the walk may switch onto B at the start of segment A.
        /// </summary>
        private bool IsIntersectionLineValid(
            WallVertexReference startPointLineA, WallVertexReference endPointLineA,
            WallVertexReference startPointLineB, WallVertexReference endPointLineB,
            WallVertexReference lastStartPointLineA, WallVertexReference lastEndPointLineA,
            bool parallelLineWithSameStart)
        {
            var lineA = new Line2D(startPointLineA.ConvertToPoint2D(), endPointLineA.ConvertToPoint2D());
            var lineB = new Line2D(startPointLineB.ConvertToPoint2D(), endPointLineB.ConvertToPoint2D());

            // For an overlap, the turn from the previous segment to A must not be negative, and B
            // must not start where the previous segment started, which would lead the walk back.
            if (parallelLineWithSameStart)
            {
                var lastLine = new Line2D(lastStartPointLineA.ConvertToPoint2D(), lastEndPointLineA.ConvertToPoint2D());

                if (GetAngleDifferenceBetweenLines(lastLine, lineA) < 0)
                {
                    return false;
                }

                if (Point2D.AreSamePoints(lastStartPointLineA.ConvertToPoint2D(), startPointLineB.ConvertToPoint2D()))
                {
                    return false;
                }
                
                return true;
            }

            // For a crossing at A's start, that start must lie on B, the turn from B to A must not
            // be negative, and B must not end at A's start, where only its endpoint touches.
            if (LineCalculationHelper.IsPointOnLine(startPointLineB, endPointLineB, startPointLineA) == false)
            {
                return false;
            }

            if (GetAngleDifferenceBetweenLines(lineB, lineA) < 0)
            {
                return false;
            }

            if (Point2D.AreSamePoints( endPointLineB.ConvertToPoint2D(), startPointLineA.ConvertToPoint2D()))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Returns the signed angle from lineA to lineB normalized to [-π, π]; for example, angles
        /// of 170° and -170° give a raw difference of -340°, shifted by 360° to 20°.
        /// </summary>
        private double GetAngleDifferenceBetweenLines(Line2D lineA, Line2D lineB)
        {
            var angleA = lineA.GetLineAngle();
            var angleDif = lineB.GetLineAngle() - angleA;

            while (angleDif < -Math.PI)
                angleDif += Math.PI * 2;
            while (angleDif > Math.PI)
                angleDif -= Math.PI * 2;

            return angleDif;
        }

        /// <summary>
        /// True when the point matches any vertex already in the list by position.
        /// </summary>
        private bool IsPointInvalid(List<WallVertexReference> combinedPolygonVertices, World2DPoint newPoint)
        {
            for (var i = 0; i < combinedPolygonVertices.Count; i++)
            {
                if (Point2D.AreSamePoints(combinedPolygonVertices[i].ConvertToPoint2D(), newPoint.ConvertToPoint2D()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares by position, so a new vertex object at the start position also closes the
        /// outline.
        /// </summary>
        private bool IsCombinedPolygonClosed(World2DPoint startPoint, World2DPoint newPoint)
        {
            return Point2D.AreSamePoints(startPoint.ConvertToPoint2D(), newPoint.ConvertToPoint2D());
        }
    }
}
