/*
 * These helpers map a distance in meters to a position tolerance and step a tolerance up through
 * the same set of values. They also average slope distances from a sensor location to a list of
 * points. The thresholds and tolerances form two parallel ascending tables of eleven bands, from 2
 * m to 150 m. Both mapping methods walk these tables in order and return on the first matching
 * branch. Any input that matches no branch, including NaN, ends in a plain Exception.
 */
using System;
using System.Collections.Generic;

using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.P2P.Utils.Calculations
{
    public static class AccuracyHelper
    {
        #region Private Constants

        /// <summary>
        /// These are the upper bounds in meters, in ascending order. Each one pairs by name with
        /// the Tolerance constant returned for distances up to it.
        /// </summary>
        private const int Threshold_2m = 2;
        private const int Threshold_5m = 5;
        private const int Threshold_10m = 10;
        private const int Threshold_20m = 20;
        private const int Threshold_30m = 30;
        private const int Threshold_50m = 50;
        private const int Threshold_75m = 75;
        private const int Threshold_100m = 100;
        private const int Threshold_125m = 125;
        private const int Threshold_140m = 140;
        private const int Threshold_150m = 150;

        /// <summary>
        /// Describes the position tolerance in meters.
        /// </summary>
        private const double Tolerance_2m = 0.001;

        /// <summary>
        /// The tolerances rise with their paired thresholds, and GetNextAllowedAccuracy depends on
        /// that order when it compares them one after another.
        /// </summary>
        private const double Tolerance_5m = 0.0016;
        private const double Tolerance_10m = 0.003;
        private const double Tolerance_20m = 0.006;
        private const double Tolerance_30m = 0.009;
        private const double Tolerance_50m = 0.015;
        private const double Tolerance_75m = 0.023;
        private const double Tolerance_100m = 0.03;
        private const double Tolerance_125m = 0.04;
        private const double Tolerance_140m = 0.044;
        private const double Tolerance_150m = 0.048;

        #endregion Private Constants

        /// <summary>
        /// Each band is open at its lower end, so a distance exactly on a threshold gets the
        /// smaller tolerance. For example, 5 m gives 0.0016 and 5.01 m gives 0.003. Negative
        /// distances, distances above 150 m and NaN reach the exception.
        /// </summary>
        public static double MapToAccuracy(double distance)
        {
            if (distance >= 0 && distance <= Threshold_2m)
            {
                return Tolerance_2m;
            }
            if (distance > Threshold_2m && distance <= Threshold_5m)
            {
                return Tolerance_5m;
            }
            if (distance > Threshold_5m && distance <= Threshold_10m)
            {
                return Tolerance_10m;
            }
            if (distance > Threshold_10m && distance <= Threshold_20m)
            {
                return Tolerance_20m;
            }
            if (distance > Threshold_20m && distance <= Threshold_30m)
            {
                return Tolerance_30m;
            }
            if (distance > Threshold_30m && distance <= Threshold_50m)
            {
                return Tolerance_50m;
            }
            if (distance > Threshold_50m && distance <= Threshold_75m)
            {
                return Tolerance_75m;
            }
            if (distance > Threshold_75m && distance <= Threshold_100m)
            {
                return Tolerance_100m;
            }
            if (distance > Threshold_100m && distance <= Threshold_125m)
            {
                return Tolerance_125m;
            }
            if (distance > Threshold_125m && distance <= Threshold_140m)
            {
                return Tolerance_140m;
            }
            if (distance > Threshold_140m && distance <= Threshold_150m)
            {
                return Tolerance_150m;
            }
            throw new Exception(string.Format("No accuracy available for {0}", distance));
        }

        /// <summary>
        /// The result is the tolerance after the first one the input is strictly below. For
        /// example, 0.002 is not below 0.001 or 0.0016 but is below 0.003, so it returns 0.006. An
        /// exact 0.001 likewise returns 0.003. Inputs of 0.048 or more, and NaN, reach the
        /// exception.
        /// </summary>
        public static double GetNextAllowedAccuracy(double accuracy)
        {
            if (accuracy < Tolerance_2m)
            {
                return Tolerance_5m;
            }
            if (accuracy < Tolerance_5m)
            {
                return Tolerance_10m;
            }
            if (accuracy < Tolerance_10m)
            {
                return Tolerance_20m;
            }
            if (accuracy < Tolerance_20m)
            {
                return Tolerance_30m;
            }
            if (accuracy < Tolerance_30m)
            {
                return Tolerance_50m;
            }
            if (accuracy < Tolerance_50m)
            {
                return Tolerance_75m;
            }
            if (accuracy < Tolerance_75m)
            {
                return Tolerance_100m;
            }
            if (accuracy < Tolerance_100m)
            {
                return Tolerance_125m;
            }
            if (accuracy < Tolerance_125m)
            {
                return Tolerance_140m;
            }
            if (accuracy < Tolerance_140m)
            {
                return Tolerance_150m;
            }
            // Values from 0.044 up to but not including 0.048 have no higher band and return 0.048.
            if (accuracy < Tolerance_150m)
            {
                return Tolerance_150m;
            }
            throw new Exception(string.Format("No next accuracy available for {0}", accuracy));
        }

        /// <summary>
        /// The method sums the slope distance from the sensor's location to each point and divides
        /// by the count. With an empty list this is 0.0 / 0, which yields NaN in double arithmetic
        /// rather than throwing.
        /// </summary>
        public static double CalculateAverageDistanceToPoints(SensorLocation sensorLocation, List<SketchPoint> securePoints)
        {
            double averageDistanceToPoints = 0.0;
            foreach (SketchPoint point in securePoints)
            {
                averageDistanceToPoints += sensorLocation.Location.GetSlopeDist(point);
            }

            averageDistanceToPoints /= securePoints.Count;
            return averageDistanceToPoints;
        }


    }
}
