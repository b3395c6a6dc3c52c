/*
 * 2D geometry helpers for sketch lines: rotation, midpoints, projection parameters, offsets along
 * and across a line, parallel tests and segment intersection. One shared Tolerance drives the
 * angle comparison, the point-on-segment test and the test for a vanishing determinant.
 * TryFindIntersectionOnLine combines the two private steps: GetIntersectionPoint intersects the
 * infinite lines, and IsPointOnLine then confirms the point lies within both segments.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry
{
    public static class LineCalculationHelper
    {
        /// <summary>
        /// 10e-11 equals 1e-10; it is an absolute tolerance, not scaled by line length or
        /// coordinate size.
        /// </summary>
        private const double Tolerance = 10e-11;

        public static World2DPoint RotatePoint(World2DPoint pointToRotate, World2DPoint center, double angle)
        {
            World2DPoint rotatedPoint = new World2DPoint();
            // The angle is given in degrees; a positive angle turns from +X toward +Y about the
            // center.
            double angleInRadians = angle * (Math.PI / 180);
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);
            // Both coordinates are rounded to 2 decimals, which removes floating residue. For
            // example, rotating (1,0) about (0,0) by 90 gives a cosine of about 6e-17, so X rounds
            // to 0 and Y is 1.
            rotatedPoint.X = Math.Round(
                (cosTheta * (pointToRotate.X - center.X) - sinTheta * (pointToRotate.Y - center.Y) + center.X),
                2);
            rotatedPoint.Y = Math.Round(
                (sinTheta * (pointToRotate.X - center.X) + cosTheta * (pointToRotate.Y - center.Y) + center.Y),
                2);
            return rotatedPoint;
        }

        /// <summary>
        /// Returns the position of point in the middle of line
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns>Point in the middle of line</returns>
        public static World2DPoint GetSketchLineCenterPoint(World2DPoint startPoint, World2DPoint endPoint)
        {
            // Averages the endpoints; for example, (0,0) and (4,2) give (2,1).
            double x = (endPoint.X + startPoint.X) / 2;
            double y = (endPoint.Y + startPoint.Y) / 2;
            return new World2DPoint(x, y);
        }

        public static World3DPoint GetSketchLineCenterPoint(World3DPoint startPoint, World3DPoint endPoint)
        {
            double x = (endPoint.X + startPoint.X) / 2;
            double y = (endPoint.Y + startPoint.Y) / 2;
            double z = (endPoint.Z + startPoint.Z) / 2;
            return new World3DPoint(x, y, z);
        }

        /// <summary>
        /// Allows to understand where has the touchPoint been on drawn line
        /// </summary>
        /// <param name="touchPoint"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetPositionOnLine(Point2D touchPoint, SketchLine line)
        {
            Point2D origin = new Point2D(line.StartPoint.X, line.StartPoint.Y);
            Vector2D distance = new Vector2D(touchPoint.X - origin.X, touchPoint.Y - origin.Y);            //get distance vector (origin -> touchPoint)
            Vector2D originVector = GetLineVector(line);

            // Returns the projection parameter t = (d·v)/|v|², which is 0 at the start, 1 at the
            // end, and below 0 or above 1 beyond the ends. For line (0,0)-(10,0) and touch (5,3):
            // 50/10/10 = 0.5.
            return Vector2D.ScalarProduct(originVector, distance) / originVector.Length /  originVector.Length;
        }

        public static Vector2D GetLineVector(SketchLine line)
        {
            return new Vector2D(line.EndPoint.X - line.StartPoint.X, line.EndPoint.Y - line.StartPoint.Y);
        }

        /// <summary>
        /// Returns the coordinates of point, that is laying in given distance from given point. 
        /// Built upon orthogonal vector projection
        /// </summary>
        /// <param name="linePoint">Current point of line</param>
        /// <param name="newPosition">Point that follows the current one</param>
        /// <param name="horizontalLength">Length. Eg. 100</param>
        /// <returns></returns>
        public static World2DPoint GetPointOnLineRadius(World2DPoint linePoint, World2DPoint newPosition, double horizontalLength)
        {
            var betweenPointsVector = new Vector2D(newPosition.X - linePoint.X, newPosition.Y - linePoint.Y).GetNorm();
            // Result is linePoint plus horizontalLength times the GetNorm of the direction to
            // newPosition. GetPosition uses this to step a given distance along the line.
            var normalPoint = new Vector2D(linePoint.X, linePoint.Y) + horizontalLength * betweenPointsVector;

            return new World2DPoint(normalPoint.X, normalPoint.Y);
        }

        public static World2DPoint GetPerpendicularPoint(World2DPoint startPoint, World2DPoint endPoint, World2DPoint position, int sign, double perpendicularDist)
        {
            Vector2D line = new Vector2D(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y)
                .GetNorm()
                .GetNormal();
            // Math.Sign reduces sign to -1, 0 or 1, so only its sign matters and 0 returns
            // position unchanged; the trailing * -1 flips the side that GetNormal points to.
            Vector2D perpendicularPoint = new Vector2D(position.X, position.Y) + Math.Sign(sign) * perpendicularDist * line * -1;
            return new World2DPoint(perpendicularPoint.X, perpendicularPoint.Y);
        }

        /// <summary>
        /// Compares the angle of two vectors
        /// </summary>
        /// <param name="line1StartPoint"></param>
        /// <param name="line1EndPoint"></param>
        /// <param name="line2StartPoint"></param>
        /// <param name="line2EndPoint"></param>
        /// <returns></returns>
        public static bool AreParallel(World2DPoint line1StartPoint, World2DPoint line1EndPoint, 
            World2DPoint line2StartPoint, World2DPoint line2EndPoint)
        {
            var line1 = new Vector2D(line1EndPoint.X - line1StartPoint.X, line1EndPoint.Y - line1StartPoint.Y);
            var line2 = new Vector2D(line2EndPoint.X - line2StartPoint.X, line2EndPoint.Y - line2StartPoint.Y);
            // The reversed line1 lets lines pointing in opposite directions also count as
            // parallel.
            var line1redirected = -line1;

            // Adding 2π and taking the remainder makes a negative angle from GetAngle compare with
            // its positive equivalent.
            var angle1 = (2*Math.PI + line1.GetAngle()) % (2*Math.PI);
            var angle2 = (2*Math.PI + line2.GetAngle()) % (2*Math.PI);
            var angle3 = (2*Math.PI + line1redirected.GetAngle()) % (2*Math.PI);

            if (Math.Abs(angle1 - angle2) < Tolerance)
                return true;

            if (Math.Abs(angle3 - angle2) < Tolerance)
                return true;

            return false;
        }

        /// <summary>
        /// Tries to find intersection point on given line
        /// </summary>
        /// <param name="prevLineStartPoint"></param>
        /// <param name="prevLineEndPoint"></param>
        /// <param name="nextLineStartPoint"></param>
        /// <param name="nextLineEndPoint"></param>
        /// <param name="intersectionPoint"></param>
        /// <returns></returns>
        public static bool TryFindIntersectionOnLine(World2DPoint prevLineStartPoint, World2DPoint prevLineEndPoint,
            World2DPoint nextLineStartPoint, World2DPoint nextLineEndPoint, out World2DPoint intersectionPoint)
        {
            // Null when any point is null or the lines are near-parallel; then false is returned
            // with a null out value.
            intersectionPoint = GetIntersectionPoint(prevLineStartPoint, prevLineEndPoint, nextLineStartPoint, nextLineEndPoint);
            if (intersectionPoint == null)
            {
                return false;
            }

            // The crossing of the infinite lines must also lie on both segments, endpoints
            // included.
            if (IsPointOnLine(prevLineStartPoint, prevLineEndPoint, intersectionPoint)
                && IsPointOnLine(nextLineStartPoint, nextLineEndPoint, intersectionPoint))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the sum of distances from the StartPoint to ExpectedPointOnLine and from ExpectedPoint to EndPoint with length of line
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="expectedPointOnLine"></param>
        /// <returns></returns>
        public static bool IsPointOnLine(World2DPoint startPoint, World2DPoint endPoint, World2DPoint expectedPointOnLine)
        {
            double lineDistance = GetDistance(startPoint, endPoint);
            double distance1 = GetDistance(startPoint, expectedPointOnLine);
            double distance2 = GetDistance(expectedPointOnLine, endPoint);

            // By the triangle inequality, the two partial distances add up to the segment length
            // only for a point on the segment. For (0,0)-(10,0): point (4,0) gives 4+6=10, which
            // is true, while (4,3) gives 5+6.708, which is false.
            return Math.Abs(distance1 + distance2 - lineDistance) < Tolerance;
        }
        public static double GetDistance(World2DPoint p1, World2DPoint p2)
        {
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;

            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static World2DPoint GetIntersectionPoint(World2DPoint prevLineStartPoint, World2DPoint prevLineEndPoint,
            World2DPoint nextLineStartPoint, World2DPoint nextLineEndPoint)
        {
            if (prevLineStartPoint == null || prevLineEndPoint == null || nextLineStartPoint == null || 
                nextLineEndPoint == null)
            {
                return null;
            }
               
            // Each line is written as a·x + b·y = c, with a = dy and b = -dx, and then solved by
            // Cramer's rule. For (0,0)-(2,2) and (0,2)-(2,0): a1=2, b1=-2, c1=0, a2=-2, b2=-2,
            // c2=-4, delta=-8, giving x=1 and y=1.
            double a1 = prevLineEndPoint.Y - prevLineStartPoint.Y;
            double b1 = prevLineStartPoint.X - prevLineEndPoint.X;
            double c1 = a1*prevLineStartPoint.X + b1*prevLineStartPoint.Y;
 
            double a2 = nextLineEndPoint.Y - nextLineStartPoint.Y;
            double b2 = nextLineStartPoint.X - nextLineEndPoint.X;
            double c2 = a2*nextLineStartPoint.X + b2*nextLineStartPoint.Y;
 
            double delta = a1*b2 - a2*b1;
        
            // A near-zero determinant means the lines are parallel or coincident, so no single
            // point exists.
            if(Math.Abs(delta) < Tolerance)
            {
                return null;
            }
 
            double x = (b2*c1 - b1*c2)/delta;
            double y = (a1*c2 - a2*c1)/delta;
            return new World2DPoint(x,y);
        }
    }
}
