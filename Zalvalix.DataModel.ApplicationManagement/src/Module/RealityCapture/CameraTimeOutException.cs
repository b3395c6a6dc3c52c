/*
 * Exception with a fixed message for images not received in time; RealityCaptureErrorEvent reports
 * it as "error_capture_timeout".
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CameraTimeOutException : Exception
    {
        public CameraTimeOutException()
            : base("Received expected images not in time")
        {
        }
    }
}
