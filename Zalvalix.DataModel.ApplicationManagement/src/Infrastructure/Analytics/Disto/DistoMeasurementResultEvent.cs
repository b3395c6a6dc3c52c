/*
 * Concrete laser measurement analytics event built from a finished container. Using the base class
 * helpers, the constructor fixes the event id from the container's type, records its range label
 * as text and records its value as a number.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.Disto
{
    public class DistoMeasurementResultEvent : DistoMeasurementEvent
    {
        private readonly string _eventId;

        public DistoMeasurementResultEvent(DistoItemContainer container, double slope, ELaserDistanceOffset offset) : base(offset)
        {
            _eventId = GetEventId(container.Type);
            // The slope argument only affects the range label for smart horizontal containers.
            TextKeyValues.Add(RangeKey, GetRange(container.Type, slope, container));
            DoubleKeyValues.Add(ValueKey, GetDisplayValue(container.Type, slope, container));
        }

        public override string EventId
        {
            get { return _eventId; }
        }
    }
}
