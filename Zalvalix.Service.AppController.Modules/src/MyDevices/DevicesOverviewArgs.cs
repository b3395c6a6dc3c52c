/*
 * Activation arguments for the devices overview page. Each constructor sets only one value. The
 * entry constructor leaves ReturnOnConnection false, and the flag constructor leaves
 * DisconnectedDeviceEntry null. The overview page copies both values on activation.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;


namespace Zalvalix.Service.AppController.Modules.MyDevices

{
    public class DevicesOverviewArgs : ActivationArgs
    {

        #region Properties

        private readonly DeviceEntry _disconnectedDeviceEntry;
        public DeviceEntry DisconnectedDeviceEntry
        {
            get
            {
                return _disconnectedDeviceEntry;
            }
        }

        public bool ReturnOnConnection { get; private set; }

        #endregion Properties

        public DevicesOverviewArgs(DeviceEntry disconnectedDeviceEntry)
        {
            _disconnectedDeviceEntry = disconnectedDeviceEntry;
        }

        public DevicesOverviewArgs(bool returnOnConnection)
        {
            ReturnOnConnection = returnOnConnection;
        }
    }
}
