/*
 * Carries one device through an event; the device is set in the constructor and exposed read-only.
 */
using System;
using Zalvalix.DataModel.GarnoRix;

namespace Zalvalix.Service.Devices
{
    public class CheckDeviceEventArgs : EventArgs
    {
        private readonly IDevice _device;

        public IDevice Device
        {
            get { return _device; }
        }

        public CheckDeviceEventArgs(IDevice device)
        {
            _device = device;
        }
    }
}
