using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Rotation quaternion W + Xi + Yj + Zk, e.g. the orientation reported by the device's IMU.
    /// </summary>
    public class Quaternion
    {
        /// <summary>
        /// A quaternion whose magnitude differs from 1 by more than this is not a valid rotation
        /// </summary>
        private const double MagnitudeTolerance = 1e-3;

        /// <summary>
        /// Axis order of an Euler angle decomposition: the first axis is rotated about first
        /// (intrinsic, q = q1 * q2 * q3). ToEuler returns the angles in reverse order, the angle
        /// about the last axis at index 0 and about the first axis at index 2.
        /// </summary>
        public enum RotSequence
        {
            ZYX,
            ZXY,
            XYZ
        }

        #region Constructors

        public Quaternion(double w, double x, double y, double z)
        {
            W = w;
            X = x;
            Y = y;
            Z = z;
        }

        #endregion

        #region Properties

        public double W { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Only a quaternion of magnitude 1 describes a rotation
        /// </summary>
        public bool IsValid => Math.Abs(Magnitude - 1.0) < MagnitudeTolerance;

        private double Magnitude => Math.Sqrt(W * W + X * X + Y * Y + Z * Z);

        #endregion

        #region Methods

        /// <summary>
        /// Scales this quaternion to magnitude 1
        /// </summary>
        public void Normalize()
        {
            double magnitude = Magnitude;
            W /= magnitude;
            X /= magnitude;
            Y /= magnitude;
            Z /= magnitude;
        }

        /// <summary>
        /// Rotates the vector by this (unit) quaternion: q v q*
        /// </summary>
        public Vector Rotate(Vector v)
        {
            // t = 2 (q.xyz x v); v' = v + W t + q.xyz x t
            double tx = 2 * (Y * v.Z - Z * v.Y);
            double ty = 2 * (Z * v.X - X * v.Z);
            double tz = 2 * (X * v.Y - Y * v.X);
            return new Vector(
                v.X + W * tx + (Y * tz - Z * ty),
                v.Y + W * ty + (Z * tx - X * tz),
                v.Z + W * tz + (X * ty - Y * tx));
        }

        /// <summary>
        /// Euler angles in radians of the given axis sequence, in reverse order of the sequence:
        /// for ZYX index 0 is the roll (X), 1 the pitch (Y) and 2 the yaw (Z).
        /// </summary>
        public double[] ToEuler(RotSequence sequence)
        {
            double ww = W * W, xx = X * X, yy = Y * Y, zz = Z * Z;
            switch (sequence)
            {
                case RotSequence.ZYX:
                    return ThreeAxisRotation(2 * (X * Y + W * Z), ww + xx - yy - zz, -2 * (X * Z - W * Y),
                        2 * (Y * Z + W * X), ww - xx - yy + zz);
                case RotSequence.ZXY:
                    return ThreeAxisRotation(-2 * (X * Y - W * Z), ww - xx + yy - zz, 2 * (Y * Z + W * X),
                        -2 * (X * Z - W * Y), ww - xx - yy + zz);
                case RotSequence.XYZ:
                    return ThreeAxisRotation(-2 * (Y * Z - W * X), ww - xx - yy + zz, 2 * (X * Z + W * Y),
                        -2 * (X * Y - W * Z), ww + xx - yy - zz);
                default:
                    throw new ArgumentOutOfRangeException(nameof(sequence), sequence, null);
            }
        }

        private static double[] ThreeAxisRotation(double r11, double r12, double r21, double r31, double r32)
        {
            // Rounding can push the sine just past 1.
            double sine = Math.Max(-1.0, Math.Min(1.0, r21));
            return new[] { Math.Atan2(r31, r32), Math.Asin(sine), Math.Atan2(r11, r12) };
        }

        public override string ToString()
        {
            return $"W={W}, X={X}, Y={Y}, Z={Z}";
        }

        #endregion

        #region Static

        /// <summary>
        /// Rotation by angle (radians) about the Z-axis
        /// </summary>
        public static Quaternion GetRotatedZQuaternion(double angle)
        {
            return new Quaternion(Math.Cos(angle / 2), 0, 0, Math.Sin(angle / 2));
        }

        /// <summary>
        /// Hamilton product: the rotation q2 followed by q1
        /// </summary>
        public static Quaternion operator *(Quaternion q1, Quaternion q2)
        {
            return new Quaternion(
                q1.W * q2.W - q1.X * q2.X - q1.Y * q2.Y - q1.Z * q2.Z,
                q1.W * q2.X + q1.X * q2.W + q1.Y * q2.Z - q1.Z * q2.Y,
                q1.W * q2.Y - q1.X * q2.Z + q1.Y * q2.W + q1.Z * q2.X,
                q1.W * q2.Z + q1.X * q2.Y - q1.Y * q2.X + q1.Z * q2.W);
        }

        #endregion
    }
}
