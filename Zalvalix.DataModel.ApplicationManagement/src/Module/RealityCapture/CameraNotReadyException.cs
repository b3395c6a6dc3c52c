/*
 * Exception with a fixed message and no inner exception, for a camera that is not ready.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CameraNotReadyException : Exception
    {
        public CameraNotReadyException()
            : base("Camera is not ready")
        {
        }
    }
}
