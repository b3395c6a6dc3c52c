using System;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public static class SnappingExtensions
    {
        /// <summary>
        /// Returns the allowed angle nearest to the angle (radians), measured the short way round
        /// the circle, so 6.2 snaps to 0 rather than to 11π/6. No allowed angles: the angle stays.
        /// </summary>
        public static double Snap(this double angle, double[] allowedAngles)
        {
            var snapped = angle;
            var smallestDifference = double.MaxValue;
            foreach (var allowedAngle in allowedAngles)
            {
                var difference = Math.Abs(Angle.GetShortest(angle, allowedAngle));
                if (difference < smallestDifference)
                {
                    smallestDifference = difference;
                    snapped = allowedAngle;
                }
            }

            return snapped;
        }
    }
}
