/*
 * Exception with a fixed message and no inner exception, for a calibration target not detected in
 * an added image.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CalibrationTargetDetectionFailedException : Exception
    {
        public CalibrationTargetDetectionFailedException()
            : base("The calibration target was not detected in the added image")
        {
        }
    }
}
