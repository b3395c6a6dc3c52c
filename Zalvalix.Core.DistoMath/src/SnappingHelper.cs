using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Snapping of values to a raster
    /// </summary>
    public static class SnappingHelper
    {
        /// <summary>
        /// Snaps the value to the nearest multiple of the step, e.g. 93 degrees with a 45 degree
        /// step gives 90 degrees.
        /// </summary>
        public static double Snap(double value, double step)
        {
            return Math.Round(value / step) * step;
        }
    }
}
