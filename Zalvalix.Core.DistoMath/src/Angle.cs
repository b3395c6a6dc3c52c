/*
 * Angles are handled in radians. Two methods reduce an angle into either [0, 2π) or [-π, π).
 * GetShortest first reduces both inputs to [0, 2π) and then compares their gap with π to choose
 * the shorter way round.
 */
using System;

namespace Zalvalix.Core.DistoMath
{
    public class Angle
    {
        public static double NormalAbsolute(double angle)
        {
            // The C# % operator keeps the sign of the dividend, so negative inputs stay negative
            // here and need the shift on the next line.
            angle = angle % (2 * Math.PI);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public static double NormalRelative(double angle)
        {
            angle = angle % (2 * Math.PI);
            if (angle < 0)
            {
                return angle < -Math.PI ? angle + 2 * Math.PI : angle;
            }
            return angle >= Math.PI ? angle - 2 * Math.PI : angle;
        }
        /// <summary>
        /// direction and length
        /// </summary>
        public static double GetShortest(double fromAngle, double toAngle)
        {
            fromAngle = Angle.NormalAbsolute(fromAngle);
            toAngle = Angle.NormalAbsolute(toAngle);

            double angle;
            if (Math.Abs(toAngle - fromAngle) < Math.PI)
            {
                angle = toAngle - fromAngle;
            }
            else
            {
                // When the gap is π or more, the rotation goes the other way. For example, from
                // 0.1 to 6.2 the gap is 6.1, so the result is -(2π - 6.1) ≈ -0.183.
                angle = Math.Sign(fromAngle - toAngle) * (2 * Math.PI - Math.Abs(toAngle - fromAngle));
            }
            return angle;
        }
    }
}
