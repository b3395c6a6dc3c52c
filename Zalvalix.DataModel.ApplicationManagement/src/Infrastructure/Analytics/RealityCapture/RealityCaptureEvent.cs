/*
 * Base for reality-capture analytics events; its constructor tags each event with group id
 * "reality_capture" before the subclass constructor runs.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.RealityCapture
{
    public abstract class RealityCaptureEvent : AnalyticsEvent
    {
        protected const string RealityCaptureGroupId = "reality_capture";

        protected RealityCaptureEvent()
        {
            TextKeyValues.Add(GroupIdKey, RealityCaptureGroupId);
        }
    }
}
