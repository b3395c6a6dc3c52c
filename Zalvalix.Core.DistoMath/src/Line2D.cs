using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// The infinite line through two points in the plane
    /// </summary>
    public class Line2D
    {
        /// <summary>
        /// Lines whose directions span less than this (relative sine) count as parallel
        /// </summary>
        private const double ParallelTolerance = 1e-10;

        private readonly Point2D _startPoint;
        private readonly Point2D _endPoint;

        public Line2D(Point2D startPoint, Point2D endPoint)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        private double Dx => _endPoint.X - _startPoint.X;

        private double Dy => _endPoint.Y - _startPoint.Y;

        /// <summary>
        /// Direction angle from start to end point against the X-axis, measured clockwise, in (-π, π]
        /// </summary>
        public double GetLineAngle()
        {
            return Math.Atan2(-Dy, Dx);
        }

        /// <summary>
        /// Side of the line the point lies on, looking from start to end point: 1 left, -1 right,
        /// 0 on the line.
        /// </summary>
        public int GetSign(Point2D point)
        {
            return Math.Sign(Dx * (point.Y - _startPoint.Y) - Dy * (point.X - _startPoint.X));
        }

        /// <summary>
        /// Foot of the perpendicular from the point onto the line; may lie beyond either end.
        /// </summary>
        public Point2D GetPointProjection(Point2D point)
        {
            double t = ((point.X - _startPoint.X) * Dx + (point.Y - _startPoint.Y) * Dy) / (Dx * Dx + Dy * Dy);
            return new Point2D(_startPoint.X + t * Dx, _startPoint.Y + t * Dy);
        }

        public bool IsParallel(Line2D other)
        {
            double cross = Dx * other.Dy - Dy * other.Dx;
            double lengths = Math.Sqrt((Dx * Dx + Dy * Dy) * (other.Dx * other.Dx + other.Dy * other.Dy));
            return Math.Abs(cross) <= ParallelTolerance * lengths;
        }

        /// <summary>
        /// Crossing point of the two infinite lines, or null when they are parallel.
        /// </summary>
        public Point2D IntersectionWith(Line2D other)
        {
            if (IsParallel(other))
                return null;

            double cross = Dx * other.Dy - Dy * other.Dx;
            double t = ((other._startPoint.X - _startPoint.X) * other.Dy - (other._startPoint.Y - _startPoint.Y) * other.Dx) / cross;
            return new Point2D(_startPoint.X + t * Dx, _startPoint.Y + t * Dy);
        }
    }
}
