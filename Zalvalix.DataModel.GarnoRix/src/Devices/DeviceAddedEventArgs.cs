/*
 * Carries a DeviceEntry to DeviceSaved subscribers; the reference cannot be replaced, but the
 * entry's own properties stay settable.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class DeviceAddedEventArgs : EventArgs
    {
        private readonly DeviceEntry _deviceEntry;

        public DeviceEntry Device
        {
            get
            {
                return _deviceEntry;
            }
        }

        public DeviceAddedEventArgs(DeviceEntry entry)
        {
            _deviceEntry = entry;
        }
    }
}
