using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Represents a 2-dimensional vector
    /// </summary>
    public class Vector2D
    {
        #region Constructors

        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Vector from startPoint to endPoint
        /// </summary>
        public Vector2D(Point2D startPoint, Point2D endPoint) : this(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y) { }

        #endregion

        #region Properties

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// Euclidean length
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y);

        #endregion

        #region Methods

        /// <summary>
        /// Unit vector of the same direction; a zero vector gives NaN components.
        /// </summary>
        public Vector2D GetNorm()
        {
            double length = Length;
            return new Vector2D(X / length, Y / length);
        }

        /// <summary>
        /// Perpendicular vector of the same length, turned clockwise by 90 degrees: it points to
        /// the right of this vector, e.g. (1,0) gives (0,-1).
        /// </summary>
        public Vector2D GetNormal()
        {
            return new Vector2D(Y, -X);
        }

        /// <summary>
        /// Direction angle against the X-axis in (-π, π]
        /// </summary>
        public double GetAngle()
        {
            return Math.Atan2(Y, X);
        }

        /// <summary>
        /// Rotates this vector in place by angle (radians, counter-clockwise) and returns it.
        /// </summary>
        public Vector2D Rotate(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double x = X * cos - Y * sin;
            double y = X * sin + Y * cos;
            X = x;
            Y = y;
            return this;
        }

        #endregion

        #region Static

        public static double ScalarProduct(Vector2D v1, Vector2D v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y;
        }

        public static Vector2D operator +(Vector2D v1, Vector2D v2)
        {
            return new Vector2D(v1.X + v2.X, v1.Y + v2.Y);
        }

        public static Vector2D operator -(Vector2D v)
        {
            return new Vector2D(-v.X, -v.Y);
        }

        public static Vector2D operator *(double factor, Vector2D v)
        {
            return new Vector2D(factor * v.X, factor * v.Y);
        }

        public static Vector2D operator *(Vector2D v, double factor)
        {
            return factor * v;
        }

        #endregion
    }
}
