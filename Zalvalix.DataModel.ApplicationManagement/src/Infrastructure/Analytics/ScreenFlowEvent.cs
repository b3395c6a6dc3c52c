/*
 * Analytics event for a screen visit with no key values; the id puts a prefix on the given name,
 * so "Home" becomes "ScreenFlow_Home".
 */
namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics
{
    public class ScreenFlowEvent : AnalyticsEvent
    {
        private const string ScreenFlowFormat = "ScreenFlow_{0}";

        private readonly string _eventId;

        public override string EventId
        {
            get { return _eventId; }
        }

        public ScreenFlowEvent(string name)
        {
            _eventId = string.Format(ScreenFlowFormat, name);
        }
    }
}
