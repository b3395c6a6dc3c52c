/*
 * Exception with a fixed message and no inner exception, for calibration target features that were
 * not detected in an added image.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CalibrationTargetFeaturesNotDetectedException : Exception
    {
        public CalibrationTargetFeaturesNotDetectedException()
            : base("The calibration target feature of the added image was not detected")
        {
        }
    }
}
