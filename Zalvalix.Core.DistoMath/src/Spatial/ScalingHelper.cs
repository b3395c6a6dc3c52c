using System;

namespace Zalvalix.Core.DistoMath.Spatial
{
    /// <summary>
    /// Rounding of scales and raster steps to round numbers
    /// </summary>
    public static class ScalingHelper
    {
        /// <summary>
        /// Steps within one decade for GetEvenNumberScalingFactor
        /// </summary>
        private static readonly double[] EvenSteps = { 1.0, 2.0, 5.0, 10.0 };

        /// <summary>
        /// The power of ten at or below the value, e.g. 1.2 gives 1 and 0.34 gives 0.1. A value
        /// that is not positive is returned unchanged.
        /// </summary>
        public static double GetScalingFactor(double value)
        {
            if (!(value > 0) || double.IsInfinity(value))
                return value;
            return Math.Pow(10, Math.Floor(Math.Log10(value)));
        }

        /// <summary>
        /// The smallest scale of the series 1, 2, 5, 10, 20, 50, ... that is at least the value,
        /// e.g. 87 gives 100 and 0.3 gives 0.5, so a drawing scaled by it still fits. A value
        /// that is not positive gives 1.
        /// </summary>
        public static double GetEvenNumberScalingFactor(double value)
        {
            if (!(value > 0) || double.IsInfinity(value))
                return 1.0;
            double decade = GetScalingFactor(value);
            foreach (double step in EvenSteps)
            {
                // A small tolerance keeps an exact step such as 200 from moving on to 500.
                if (decade * step >= value * (1 - 1e-12))
                    return decade * step;
            }
            return decade * 10;
        }
    }
}
