/*
 * Exception with a fixed message and no inner exception, for a calibration target that is not in
 * the frame.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CalibrationTargetNotInFrameException : Exception
    {
        public CalibrationTargetNotInFrameException()
            : base("The calibration target was not in the frame")
        {
        }
    }
}
