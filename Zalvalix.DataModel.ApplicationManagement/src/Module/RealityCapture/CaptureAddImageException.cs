/*
 * Keeps the failure from adding an image as InnerException under a fixed message; it is reported
 * as "error_add_image_failed".
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CaptureAddImageException : Exception
    {
        public CaptureAddImageException(Exception ex)
            : base("Failed to add image to image library", ex)
        {
        }
    }
}
