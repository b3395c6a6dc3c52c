/*
 * Records one reality-capture shot as an analytics event with the fixed id "rc_capture", the
 * reality_capture group added by the base, and the frame index as its value.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.RealityCapture
{
    public class RealityCaptureCaptureEvent : RealityCaptureEvent
    {
        private readonly string _eventId;
        private const string CaptureEventId = "rc_capture";

        public RealityCaptureCaptureEvent(int frameIndex, double edmDistance, string flashSetting)
        {
            _eventId = CaptureEventId;
            DoubleKeyValues.Add(ValueKey, frameIndex);
        }

        public override string EventId
        {
            get { return _eventId; }
        }
    }
}
