/*
 * Exception with a fixed message; RealityCaptureErrorEvent reports it as
 * "error_add_image_timeout".
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class AddingImageTimeOutException : Exception
    {
        public AddingImageTimeOutException()
            : base("Adding images to image lib timeout occured")
        {
        }
    }
}
