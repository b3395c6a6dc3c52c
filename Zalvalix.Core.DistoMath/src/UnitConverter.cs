using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Conversions between the base units meter and radian and the units shown to the user.
    /// "Grad" stands for degrees (360 to the circle), "Gon" for gradians (400 to the circle).
    /// </summary>
    public static class UnitConverter
    {
        private const double MetersPerFoot = 0.3048;
        private const double MetersPerInch = 0.0254;
        private const double MetersPerYard = 0.9144;

        #region Length

        public static double MeterToCm(double value) { return value * 100.0; }

        public static double CmToMeter(double value) { return value / 100.0; }

        public static double MeterToMm(double value) { return value * 1000.0; }

        public static double MmToMeter(double value) { return value / 1000.0; }

        public static double MeterToYd(double value) { return value / MetersPerYard; }

        public static double YdToMeter(double value) { return value * MetersPerYard; }

        public static double MeterToFt(double value) { return value / MetersPerFoot; }

        public static double FtToMeter(double value) { return value * MetersPerFoot; }

        public static double MeterToIn(double value) { return value / MetersPerInch; }

        public static double InToMeter(double value) { return value * MetersPerInch; }

        #endregion

        #region Area

        public static double SqMeterToSqCm(double value) { return value * 1.0e4; }

        public static double SqMeterToSqMm(double value) { return value * 1.0e6; }

        public static double SqMeterToSqYd(double value) { return value / (MetersPerYard * MetersPerYard); }

        public static double SqMeterToSqFt(double value) { return value / (MetersPerFoot * MetersPerFoot); }

        public static double SqMeterToSqInch(double value) { return value / (MetersPerInch * MetersPerInch); }

        #endregion

        #region Volume

        public static double CuMeterToCuYd(double value) { return value / (MetersPerYard * MetersPerYard * MetersPerYard); }

        public static double CuMeterToCuFt(double value) { return value / (MetersPerFoot * MetersPerFoot * MetersPerFoot); }

        public static double CuMeterToLiter(double value) { return value * 1000.0; }

        #endregion

        #region Angle

        public static double RadToGrad(double value) { return value * 180.0 / Math.PI; }

        public static double GradToRad(double value) { return value * Math.PI / 180.0; }

        public static double RadToGon(double value) { return value * 200.0 / Math.PI; }

        public static double GonToRad(double value) { return value * Math.PI / 200.0; }

        /// <summary>
        /// Slope in percent: rise per 100 of run, e.g. 45 degrees gives 100
        /// </summary>
        public static double RadToSlopePercent(double value) { return Math.Tan(value) * 100.0; }

        /// <summary>
        /// Slope as N of the ratio 1:N (run per unit of rise), e.g. 45 degrees gives 1
        /// </summary>
        public static double RadToSlope1ToN(double value) { return 1.0 / Math.Tan(value); }

        /// <summary>
        /// Slope as inches of rise per foot of run, e.g. 45 degrees gives 12
        /// </summary>
        public static double RadToSlopeInToFt(double value) { return Math.Tan(value) * 12.0; }

        #endregion
    }
}
