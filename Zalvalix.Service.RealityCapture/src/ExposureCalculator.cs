/*
 * Maps linearly between integer exposure steps from -limit to +limit and values from 0 to a
 * maximum, with exposure zero at the middle of the value range. CalculateExposure uses that
 * mapping on a 0–255 brightness to find the required step, subtracts it from the current exposure
 * and clamps the result to ±compensation.
 */
using System;

namespace Zalvalix.Service.RealityCapture
{
    public static class ExposureCalculator
    {
        public static int CalculateExposure(int exposure, int newBrightness, int compensation)
        {
            // Example: brightness 255, compensation 2 gives scale 255/4 = 63.75 and (255 - 127.5)
            // / 63.75 = 2; with current exposure 1 the result is 1 - 2 = -1, inside the range.
            var requiredExposure = GetExposureFromValue(newBrightness, 255, compensation);
            var proposedExposure = exposure - requiredExposure;

            if (proposedExposure > compensation)
            {
                return compensation;
            }
            else if (proposedExposure < -compensation)
            {
                return -compensation;
            }

            return proposedExposure;
        }

        public static int GetValueFromExposure(int exposure, int maxValue, int compensationLimit)
        {
            // Example with maxValue 255 and limit 2: exposure -2 gives 0, exposure 2 gives 255,
            // and exposure 0 gives 127.5, which Math.Round's round-half-to-even turns into 128.
            double scale = (double)maxValue / (2 * compensationLimit);
            return (int)Math.Round(exposure * scale + maxValue / 2.0);
        }

        public static int GetExposureFromValue(int value, int maxValue, int compensationLimit)
        {
            int newExposure = 0;

            // A limit of zero or below skips the calculation and returns exposure 0, which avoids
            // a zero divisor.
            if (compensationLimit > 0)
            {
                double scale = (double)maxValue / (compensationLimit * 2);
                // Rounding happens before clamping, so values outside 0..maxValue map past the
                // limit and are then pulled back to it.
                newExposure = (int)Math.Round((value - maxValue / 2.0) / scale);

                if (newExposure < -compensationLimit)
                {
                    newExposure = -compensationLimit;
                }
                else if (newExposure > compensationLimit)
                {
                    newExposure = compensationLimit;
                }
            }            
            return newExposure;
        }

        public static int CalculateComposedValue(int averageBrightness, int exposureLimit)
        {
            // Integer division makes this the odd step count from -half to +half: limit 6 gives 7,
            // and limit 7 also gives 7.
            int aspect_const = exposureLimit / 2 * 2 + 1;

            // Example with limit 6 (half 3): brightness 255 gives 1785/256 = 6, result 3;
            // brightness 0 gives -3; brightness 73 gives 1, result -2; brightness 74 gives 2,
            // which is one below half, so the check returns 0 instead of -1.
            int composedValue = aspect_const * averageBrightness / 256;
            if (composedValue + 1 == exposureLimit / 2)
            {
                return 0;
            }

            return composedValue - exposureLimit / 2;
        }
    }
}
