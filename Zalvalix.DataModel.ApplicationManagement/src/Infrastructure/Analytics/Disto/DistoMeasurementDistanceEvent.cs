/*
 * Records a successful distance measurement as an analytics event under the Distance container's
 * event id. The distance is stored as a numeric value and also as a text range bucket.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.Disto
{
    public class DistoMeasurementDistanceEvent : DistoMeasurementEvent
    {
        public DistoMeasurementDistanceEvent(DistoCoreEdmMeasurement measurement, ELaserDistanceOffset offset)
            : base(offset)
        {
            TextKeyValues.Add(RangeKey, GetDistanceRange(measurement.Distance));
            DoubleKeyValues.Add(ValueKey, measurement.Distance);
        }

        public override string EventId
        {
            get { return GetEventId(ContainerType.Distance); }
        }
    }
}
