/*
 * Activation arguments that carry a single device entry, fixed at construction, to the device info
 * page, which copies it when activated with these arguments.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;


namespace Zalvalix.Service.AppController.Modules.MyDevices

{
    public class DeviceInfoArgs : ActivationArgs
    {

        #region Properties

        private readonly DeviceEntry _deviceEntry;
        public DeviceEntry DeviceEntry
        {
            get
            {
                return _deviceEntry;
            }
        }

        #endregion Properties

        public DeviceInfoArgs(DeviceEntry deviceEntry)
        {
            _deviceEntry = deviceEntry;
        }
    }
}
