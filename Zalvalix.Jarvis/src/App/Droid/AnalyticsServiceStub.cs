/*
 * Implements the analytics interface with methods that do nothing, so every event, screen name,
 * user property and user id hash passed to it is discarded.
 */
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;

namespace Zalvalix.Jarvis.App.Droid
{
    public class AnalyticsServiceStub : IAnalyticsService
    {
        public void TrackEvent(IAnalyticsEvent analyticEvent)
        {
        }

        public void TrackScreen(string name)
        {
        }

        public void SetUserProperty(string propertyId, string value)
        {
        }

        public void SetUserIdHash(string serialNumber, string boardNumber)
        {
        }
    }
}
