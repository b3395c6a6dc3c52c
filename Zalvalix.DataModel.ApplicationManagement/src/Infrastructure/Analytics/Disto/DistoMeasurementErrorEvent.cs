/*
 * Records a failed measurement as an analytics event whose id follows the container type and whose
 * variant text names the failure.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.Disto
{
    public class DistoMeasurementErrorEvent : DistoMeasurementEvent
    {
        private readonly string _eventId;

        public DistoMeasurementErrorEvent(DistoItemContainer container, ELaserDistanceOffset offset, Exception ex)
            : base(offset)
        {
            _eventId = GetEventId(container.Type);

            // A DistoCoreException gives "error_" followed by its status text; any other
            // exception, or null, gives plain "error".
            var distoException = ex as DistoCoreException;
            if (distoException != null)
            {

                TextKeyValues.Add(ItemVariantKey, "error_" + distoException.DistoStatus);
            }
            else
            {
                TextKeyValues.Add(ItemVariantKey, "error");
            }
            // Every error event carries -1 as its numeric value.
            DoubleKeyValues.Add(ValueKey, -1);
        }

        public override string EventId
        {
            get { return _eventId; }
        }
    }
}
