using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Represents a 3-dimensional point
    /// </summary>
    public class Point3D : IPoint3D
    {
        #region Constructors

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="pointToCopy"></param>
        public Point3D(IPoint3D pointToCopy) : this(pointToCopy.X, pointToCopy.Y, pointToCopy.Z) { }

        /// <summary>
        /// Copy constructor with a base point reference and shift
        /// </summary>
        /// <param name="basePoint"></param>
        /// <param name="shift"></param>
        public Point3D(IPoint3D basePoint, Vector shift) : this(basePoint.X + shift.X, basePoint.Y + shift.Y, basePoint.Z + shift.Z) { }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public Point3D(double x, double y, double z)
        {
            // Coordinates stay settable after construction; Origin builds a new instance on every
            // access, so changing one never moves another.
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Constructor of a Point3D at base 0, 0, 0
        /// </summary>
        public Point3D() : this(0, 0, 0) { }

        #endregion

        #region Properties

        /// <summary>
        /// Value along the X-axis
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Value along the Y-axis
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Value along the Z-axis
        /// </summary>
        public double Z { get; set; }


        #endregion Properties


        #region Methods

        /// <summary>
        /// Get the distance between two points in 3 dimensional Euclidean space
        /// </summary>
        /// <param name="secondPoint"></param>
        /// <returns></returns>
        public double GetSlopeDist(IPoint3D secondPoint)
        {
            // A null secondPoint makes the member access throw; the catch turns that into NaN, so
            // callers must test for NaN rather than expect an exception.
            try
            {
                double dx = secondPoint.X - X;
                double dy = secondPoint.Y - Y;
                double dz = secondPoint.Z - Z;
                // Example: from (0,0,0) to (3,4,12) this gives sqrt(9 + 16 + 144) = 13.
                return Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            catch { return double.NaN; }
        }

        /// <summary>
        /// Get the projected distance on the x,y plane, with length only
        /// </summary>
        /// <param name="secondPoint"></param>
        /// <returns></returns>
        public double GetHorDist(IPoint3D secondPoint)
        {
            // Same rule as GetSlopeDist: a null secondPoint yields NaN instead of an exception.
            try
            {
                double dx = secondPoint.X - X;
                double dy = secondPoint.Y - Y;
                // Z is ignored, so the same points (0,0,0) and (3,4,12) give sqrt(9 + 16) = 5
                // here.
                return Math.Sqrt(dx * dx + dy * dy);
            }
            catch { return double.NaN; }
        }


        #endregion Methods

        #region Static

        /// <summary>
        /// Origin
        /// </summary>
        public static Point3D Origin => new Point3D(0, 0, 0);

        #endregion

    }
}
