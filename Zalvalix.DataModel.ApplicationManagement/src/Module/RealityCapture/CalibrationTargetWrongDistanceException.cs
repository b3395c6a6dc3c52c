/*
 * Exception with a fixed message and no inner exception, for a calibration target at the wrong
 * distance.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CalibrationTargetWrongDistanceException : Exception
    {
        public CalibrationTargetWrongDistanceException()
            : base("The calibration target has a wrong distance")
        {
        }
    }
}
