/*
 * Devices overview arguments that also carry reference data. The one-argument constructor always
 * sets ReturnOnConnection to true. The overview page keeps these arguments only when ReferenceData
 * is not null.
 */
using Zalvalix.Service.AppController.Modules.Disto;


namespace Zalvalix.Service.AppController.Modules.MyDevices

{
    public class DevicesOverviewMeasureSketchArgs : DevicesOverviewArgs
    {
        #region Properties
        private readonly ReferenceDataContainer _referenceData;
        public ReferenceDataContainer ReferenceData { get { return _referenceData; } }
        #endregion Properties

        public DevicesOverviewMeasureSketchArgs(ReferenceDataContainer referenceData) :
            base(true)
        {
            _referenceData = referenceData;
        }

        public DevicesOverviewMeasureSketchArgs(bool returnOnConnection, ReferenceDataContainer referenceData) :
            base(returnOnConnection)
        {
            _referenceData = referenceData;
        }
    }
}
