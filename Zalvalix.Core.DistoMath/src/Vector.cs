using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Represents a 3-dimensional vector
    /// </summary>
    public class Vector
    {
        #region Constructors

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Vector from startPoint to endPoint
        /// </summary>
        public Vector(IPoint3D startPoint, IPoint3D endPoint)
            : this(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y, endPoint.Z - startPoint.Z) { }

        #endregion

        #region Properties

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Euclidean length
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        #endregion

        #region Methods

        public Vector Clone()
        {
            return new Vector(X, Y, Z);
        }

        /// <summary>
        /// Unit vector of the same direction; a zero vector gives NaN components.
        /// </summary>
        public Vector GetNorm()
        {
            double length = Length;
            return new Vector(X / length, Y / length, Z / length);
        }

        /// <summary>
        /// Rotates the point about the axis through the origin along this vector by angle
        /// (radians, right-hand rule), using Rodrigues' rotation formula. The point is not changed.
        /// </summary>
        public IPoint3D RotatePoint(IPoint3D point, double angle)
        {
            Vector k = GetNorm();
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            Vector v = new Vector(point.X, point.Y, point.Z);
            Vector kxv = CrossProduct(k, v);
            double kv = ScalarProduct(k, v) * (1 - cos);
            return new Point3D(
                v.X * cos + kxv.X * sin + k.X * kv,
                v.Y * cos + kxv.Y * sin + k.Y * kv,
                v.Z * cos + kxv.Z * sin + k.Z * kv);
        }

        public override string ToString()
        {
            return $"({X},{Y},{Z})";
        }

        #endregion

        #region Static

        public static double ScalarProduct(Vector v1, Vector v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
        }

        public static Vector CrossProduct(Vector v1, Vector v2)
        {
            return new Vector(
                v1.Y * v2.Z - v1.Z * v2.Y,
                v1.Z * v2.X - v1.X * v2.Z,
                v1.X * v2.Y - v1.Y * v2.X);
        }

        public static Vector operator *(double factor, Vector v)
        {
            return new Vector(factor * v.X, factor * v.Y, factor * v.Z);
        }

        public static Vector operator *(Vector v, double factor)
        {
            return factor * v;
        }

        #endregion
    }
}
