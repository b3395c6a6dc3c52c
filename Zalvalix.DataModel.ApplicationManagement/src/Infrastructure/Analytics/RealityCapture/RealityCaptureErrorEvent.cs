/*
 * Records a failed reality-capture shot under the same "rc_capture" id as a successful one, told
 * apart by an item variant text chosen from the exception type. GetErrorValue tries the known
 * exception types in order, and GetErrorString puts the chosen token into "error_{token}".
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.RealityCapture
{
    public class RealityCaptureErrorEvent : RealityCaptureEvent
    {
        private readonly string _eventId;
        private const string CaptureEventId = "rc_capture";
        private const string ErrorStringFormat = "error_{0}";

        public RealityCaptureErrorEvent(int frameIndex, double edmDistance, string flashSetting, Exception ex)
        {
            _eventId = CaptureEventId;

            // Unlike the capture event, this adds no numeric value, so an error event carries only
            // the group id and the variant text.
            TextKeyValues.Add(ItemVariantKey, GetErrorValue(ex));
        }

        public override string EventId
        {
            get { return _eventId; }
        }

        /// <summary>
        /// The first matching type wins. A null exception, or one not listed here such as
        /// CapturePrepareShotException, falls through to "error_Unknown". Example: a
        /// CameraTimeOutException gives "error_capture_timeout".
        /// </summary>
        private string GetErrorValue(Exception ex)
        {
            var distoException = ex as DistoCoreException;
            if (distoException != null)
            {
                return GetErrorString(distoException.DistoStatus.ToString());
            }

            var captureAddImageException = ex as CaptureAddImageException;
            if (captureAddImageException != null)
            {
                return GetErrorString("add_image_failed");
            }

            var captureSynchronismException = ex as CaptureImageSynchronismException;
            if (captureSynchronismException != null)
            {
                return GetErrorString("not_in_sync");
            }

            var captureTimeOutEx = ex as AddingImageTimeOutException;
            if (captureTimeOutEx != null)
            {
                return GetErrorString("add_image_timeout");
            }

            var cameraTimeOutException = ex as CameraTimeOutException;
            if (cameraTimeOutException != null)
            {
                return GetErrorString("capture_timeout");
            }
            return GetErrorString("Unknown");
        }

        private static string GetErrorString(string value)
        {
            return string.Format(ErrorStringFormat, value);
        }
    }
}
