using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A plane in Hesse normal form: Normal · p + Distance = 0, with a unit Normal.
    /// </summary>
    public class Plane
    {
        /// <summary>
        /// The plane counts as horizontal when its normal is this close (radians) to vertical
        /// </summary>
        private const double HorizontalTolerance = 1e-6;

        #region Constructors

        /// <summary>
        /// Plane through point, orthogonal to normal
        /// </summary>
        public Plane(IPoint3D point, Vector normal)
        {
            Normal = normal.GetNorm();
            Distance = -(Normal.X * point.X + Normal.Y * point.Y + Normal.Z * point.Z);
        }

        /// <summary>
        /// Plane with normal and distance, e.g. normal (0,0,1) and distance 0 is z = 0
        /// </summary>
        public Plane(Vector normal, double distance)
        {
            Normal = normal;
            Distance = distance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Normal vector of the plane
        /// </summary>
        public Vector Normal { get; set; }

        /// <summary>
        /// Signed distance term: the plane holds the points p with Normal · p + Distance = 0
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Is the normal vertical?
        /// </summary>
        public bool IsHorizontal => Math.Abs(GetSlope() - Math.PI / 2) < HorizontalTolerance;

        #endregion

        #region Methods

        public Plane Clone()
        {
            return new Plane(Normal.Clone(), Distance);
        }

        /// <summary>
        /// Elevation of the normal above the horizon, 0 to π/2: π/2 for a horizontal plane, 0 for
        /// a vertical one.
        /// </summary>
        public double GetSlope()
        {
            return Math.Atan2(Math.Abs(Normal.Z), Math.Sqrt(Normal.X * Normal.X + Normal.Y * Normal.Y));
        }

        /// <summary>
        /// Direction of steepest rise within the plane: the up vector minus its part along the
        /// normal. Zero for a horizontal plane, up (0,0,1) for a vertical one.
        /// </summary>
        public Vector GetGradient()
        {
            Vector n = Normal.GetNorm();
            return new Vector(-n.Z * n.X, -n.Z * n.Y, 1 - n.Z * n.Z);
        }

        /// <summary>
        /// Distance between the point and its projection onto the plane
        /// </summary>
        public double GetDistance(IPoint3D point)
        {
            return Math.Abs(GetSignedDistance(point));
        }

        /// <summary>
        /// Foot of the perpendicular from the point onto the plane
        /// </summary>
        public IPoint3D GetPointProjection(IPoint3D point)
        {
            double d = GetSignedDistance(point);
            Vector n = Normal.GetNorm();
            return new Point3D(point.X - d * n.X, point.Y - d * n.Y, point.Z - d * n.Z);
        }

        /// <summary>
        /// Signed angle from firstVector to secondVector, turning about the plane normal
        /// (counter-clockwise positive when looking against the normal), in (-π, π].
        /// </summary>
        public double GetVectorAngle(Vector firstVector, Vector secondVector)
        {
            Vector cross = Vector.CrossProduct(firstVector, secondVector);
            return Math.Atan2(Vector.ScalarProduct(cross, Normal), Vector.ScalarProduct(firstVector, secondVector));
        }

        /// <summary>
        /// The single point this plane shares with the two other planes, or null when two of the
        /// three are parallel.
        /// </summary>
        public IPoint3D Intersection(Plane second, Plane third)
        {
            Vector n1 = Normal, n2 = second.Normal, n3 = third.Normal;
            Vector n2xn3 = Vector.CrossProduct(n2, n3);
            double det = Vector.ScalarProduct(n1, n2xn3);
            if (Math.Abs(det) < 1e-12)
                return null;

            Vector n3xn1 = Vector.CrossProduct(n3, n1);
            Vector n1xn2 = Vector.CrossProduct(n1, n2);
            double d1 = -Distance / det, d2 = -second.Distance / det, d3 = -third.Distance / det;
            return new Point3D(
                d1 * n2xn3.X + d2 * n3xn1.X + d3 * n1xn2.X,
                d1 * n2xn3.Y + d2 * n3xn1.Y + d3 * n1xn2.Y,
                d1 * n2xn3.Z + d2 * n3xn1.Z + d3 * n1xn2.Z);
        }

        /// <summary>
        /// Projection of points onto this plane
        /// </summary>
        public Projection GetProjection()
        {
            return new Projection(this);
        }

        private double GetSignedDistance(IPoint3D point)
        {
            return (Normal.X * point.X + Normal.Y * point.Y + Normal.Z * point.Z + Distance) / Normal.Length;
        }

        #endregion
    }
}
