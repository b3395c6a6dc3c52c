/*
 * Carries the device list found during discovery to DeviceFound subscribers. The reference is
 * stored as passed, so later changes to that list show through Devices.
 */
using System;
using System.Collections.Generic;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class AvailableDevicesChangedEventArgs : EventArgs
    {
        private readonly IList<DeviceEntry> _deviceList;

        public IList<DeviceEntry> Devices
        {
            get
            {
                return _deviceList;
            }
        }

        public AvailableDevicesChangedEventArgs(IList<DeviceEntry> deviceList)
        {
            _deviceList = deviceList;
        }
    }
}
