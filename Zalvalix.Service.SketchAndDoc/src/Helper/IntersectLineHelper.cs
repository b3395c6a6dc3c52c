/*
 * Geometry helpers for joining sketch lines: projecting a point onto a line, intersecting two
 * infinite lines, and finding the neighbours of a selected line to decide whether their
 * intersections apply. TryFindLinesForIntersection finds the line ending where the selection
 * starts and the line starting where it ends, then compares their directions with AreParallel and
 * AreClockwise. IsOutOfViewBounds reads two static size fields, and the check stays off until both
 * are assigned.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using System;
using System.Collections.Generic;
using Point2D = Zalvalix.Core.DistoMath.Point2D;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public static class IntersectLineHelper
    {
        #region Fields

        /// <summary>
        /// Absolute tolerance used by both parallel tests: on the intersection determinant and on
        /// direction angles in radians.
        /// </summary>
        private const double Tolerance = 1e-10;

        #endregion

        #region Static Methods

        public static World2DPoint GetPerpendicularPointFromPointToLine(World2DPoint point, World2DPoint lineStartPoint, World2DPoint lineEndPoint)
        {
            var dx = lineEndPoint.X - lineStartPoint.X;
            var dy = lineEndPoint.Y - lineStartPoint.Y;

            // A zero-length line gives a norm of 0, so the divisions below yield NaN coordinates.
            var norm = Math.Sqrt(dx * dx + dy * dy);

            dx = dx / norm;
            dy = dy / norm;

            // a is the signed distance along the unit direction from the line start to the
            // projected point. The result can lie beyond either end, because the line is treated
            // as infinite. For example, line (0,0)-(10,0) and point (3,4) give a = 3 and the point
            // (3,0).
            var a = dx * (point.X - lineStartPoint.X) + dy * (point.Y - lineStartPoint.Y);

            var closestX = dx * a + lineStartPoint.X;
            var closestY = dy * a + lineStartPoint.Y;

            return new World2DPoint(closestX, closestY);
        }

        public static World2DPoint GetIntersectionPoint(
            World2DPoint prevLineStartPoint, World2DPoint prevLineEndPoint,
            World2DPoint nextLineStartPoint, World2DPoint nextLineEndPoint)
        {
            if (prevLineStartPoint == null || prevLineEndPoint == null || nextLineStartPoint == null || nextLineEndPoint == null)
            {
                return null;
            }

            // Each line is written as a*x + b*y = c, and the pair is solved with Cramer's rule.
            // For example, (0,0)-(2,2) and (0,2)-(2,0) give a determinant of -8 and the point
            // (1,1).
            var a1 = prevLineEndPoint.Y - prevLineStartPoint.Y;
            var b1 = prevLineStartPoint.X - prevLineEndPoint.X;
            var c1 = a1 * prevLineStartPoint.X + b1 * prevLineStartPoint.Y;

            var a2 = nextLineEndPoint.Y - nextLineStartPoint.Y;
            var b2 = nextLineStartPoint.X - nextLineEndPoint.X;
            var c2 = a2 * nextLineStartPoint.X + b2 * nextLineStartPoint.Y;

            var denominator = a1 * b2 - a2 * b1;

            // lines parallel -> intersection is returned as null
            if (Math.Abs(denominator) < Tolerance)
            {
                return null;
            }

            var x = (b2 * c1 - b1 * c2) / denominator;
            var y = (a1 * c2 - a2 * c1) / denominator;

            return new World2DPoint(x, y);
        }
        public static bool TryFindLinesForIntersection(DrawingSketchLine selectedLine, IList<DrawingSketchLine> lines, out DrawingSketchLine firstLine, out DrawingSketchLine lastLine)
        {
            // if something is null or the list is empty 
            // this function couldn't work correctly
            if (selectedLine == null || lines == null || lines.Count == 0)
            {
                firstLine = null;
                lastLine = null;
                return false;
            }

            World2DPoint start = selectedLine.StartPoint.Position;
            World2DPoint end = selectedLine.EndPoint.Position;

            DrawingSketchLine firstLineBuff = null;
            DrawingSketchLine lastLineBuff = null;

            // A neighbour is any other line whose end touches the selected start (first) or whose
            // start touches the selected end (last). If several lines match, the last one in the
            // list wins. IsSameLine only excludes a line with the same start and the same end, so
            // a reversed copy of the selection can fill both slots.
            foreach (var line in lines)
            {
                World2DPoint startBuff = line.StartPoint.Position;
                World2DPoint endBuff = line.EndPoint.Position;

                if (!IsSameLine(selectedLine, line))
                {
                    if (IsSamePoint(start, endBuff))
                    {
                        firstLineBuff = line;
                    }

                    if (IsSamePoint(end, startBuff))
                    {
                        lastLineBuff = line;
                    }
                }
            }

            var result = !(firstLineBuff == null || lastLineBuff == null);

            // The outs are assigned before the result checks, so a caller still gets whichever
            // neighbour was found when false is returned.
            firstLine = firstLineBuff;
            lastLine = lastLineBuff;

            if (!result)
            {
                return false;
            }

            // check if some lines are parallel -> done with double compare (line1/2 vs selected line)
            if (AreParallel(firstLine, lastLine))
            {
                return false;
            }

            if (AreParallel(firstLine, selectedLine))
            {
                return true;
            }

            if (AreParallel(lastLine, selectedLine))
            {
                return true;
            }

            // we want to see clokwise lines to check which should be changed
            var clockwise11 = AreClockwise(firstLine, selectedLine);
            var clockwise12 = AreClockwise(firstLine, lastLine);
            var clockwise21 = AreClockwise(lastLine, firstLine);
            var clockwise22 = AreClockwise(lastLine, selectedLine);

            return clockwise11 == clockwise12 || clockwise21 == clockwise22;
        }

        private static bool IsSamePoint(World2DPoint point1, World2DPoint point2)
        {
            return Point2D.AreSamePoints(new Point2D(point1.X, point1.Y), new Point2D(point2.X, point2.Y));
        }

        private static bool IsSameLine(DrawingSketchLine line1, DrawingSketchLine line2)
        {
            // compares start and end points
            return IsSamePoint(line1.StartPoint.Position, line2.StartPoint.Position) && IsSamePoint(line1.EndPoint.Position, line2.EndPoint.Position);
        }

        public static bool AreParallel(DrawingSketchLine line1, DrawingSketchLine line2)
        {
            var line1Vector = new Vector2D(line1.EndPoint.Position.X - line1.StartPoint.Position.X, line1.EndPoint.Position.Y - line1.StartPoint.Position.Y);
            var line2Vector = new Vector2D(line2.EndPoint.Position.X - line2.StartPoint.Position.X, line2.EndPoint.Position.Y - line2.StartPoint.Position.Y);

            var line1VectorOpposite = -line1Vector;

            // normalize to [0, 2*PI)
            var line1Direction = (2 * Math.PI + line1Vector.GetAngle()) % (2 * Math.PI);
            var line2Direction = (2 * Math.PI + line2Vector.GetAngle()) % (2 * Math.PI);
            var line1OppositeDirection = (2 * Math.PI + line1VectorOpposite.GetAngle()) % (2 * Math.PI);


            // Same and reversed directions both count as parallel.
            if (Math.Abs(line1Direction - line2Direction) < Tolerance || Math.Abs(line1OppositeDirection - line2Direction) < Tolerance)
            {
                return true;
            }

            return false;
        }

        private static bool AreClockwise(DrawingSketchLine line1, DrawingSketchLine line2)
        {
            var line1Vector = new Vector2D(line1.EndPoint.Position.X - line1.StartPoint.Position.X, line1.EndPoint.Position.Y - line1.StartPoint.Position.Y);
            var line2Vector = new Vector2D(line2.EndPoint.Position.X - line2.StartPoint.Position.X, line2.EndPoint.Position.Y - line2.StartPoint.Position.Y);

            // normalize to [0, 2*PI)
            var line1Direction = (2 * Math.PI + line1Vector.GetAngle()) % (2 * Math.PI);
            var line2Direction = (2 * Math.PI + line2Vector.GetAngle()) % (2 * Math.PI);

            // True when line2's direction is more than π counterclockwise from line1's. For
            // example, line1 along +x and line2 along -y give 3π/2, so true. Equal or opposite
            // directions give false.
            return (2 * Math.PI + line2Direction - line1Direction) % (2 * Math.PI) > Math.PI;
        }

        #endregion

        /// <summary>
        /// Static and shared by every caller; IsOutOfViewBounds reports nothing as out of bounds
        /// until both are set.
        /// </summary>
        public static int? WidthBounds;
        public static int? HeightBounds;

        /// <summary>
        /// Check if the given position is out of current view bounds.
        /// </summary>
        /// <param name="worldPosition">The world position to be checked.</param>
        /// <returns></returns>
        public static bool IsOutOfViewBounds(World2DPoint worldPosition)
        {
            if (WidthBounds == null || HeightBounds==null)
                return false;
            // Bounds are inclusive: X from 0 to WidthBounds and Y from 0 to HeightBounds count as
            // inside.
            if (worldPosition.X < 0  || worldPosition.X > WidthBounds)
                return true;
            if (worldPosition.Y < 0 || worldPosition.Y > HeightBounds)
                return true;
            return false;
        }
    }
}
