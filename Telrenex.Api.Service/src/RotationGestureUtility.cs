/*
 * Measures how far a two-finger gesture has turned: Atan2 gives the angle of the line from p1 to
 * p2 at the start and now, and the result is their signed difference in radians.
 */
using System;

namespace Telrenex.Api.Service
{
    public static class RotationGestureUtility
    {
        public static double CalculateAngle(double p1XStart, double p1YStart, double p2XStart, double p2YStart, double p1X, double p1Y, double p2X, double p2Y)
        {
            var firstAngle = Math.Atan2(p2YStart - p1YStart, p2XStart - p1XStart);
            var secondAngle = Math.Atan2(p2Y - p1Y, p2X - p1X);

            return GetRelativeChange(firstAngle, secondAngle);
        }

        public static double GetRelativeChange(double angle1, double angle2)
        {
            // C# % keeps the dividend's sign, so going from 3.0 to -3.0 gives -6.0; that is below
            // -π, so adding 2π yields about 0.28, and results stay within [-π, π].
            var angle = (angle2 - angle1) % (2 * Math.PI);
            if (angle < -Math.PI)
            {
                angle += 2 * Math.PI;
            }
            if (angle > Math.PI)
            {
                angle -= 2 * Math.PI;
            }
            return angle;
        }
    }
}
