/*
 * Analytics event whose id is the given name unchanged and whose key/value bags stay empty unless
 * a caller fills them.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics
{
    public class SimpleEvent : AnalyticsEvent
    {
        private readonly string _eventId;

        public override string EventId
        {
            get { return _eventId; }
        }

        public SimpleEvent(string name)
        {
            _eventId = name;
        }
    }
}
