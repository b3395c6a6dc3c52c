/*
 * Pairs a device with a connection flag for ConnectionStateChanged subscribers, mirroring the two
 * arguments of IConnectionListener.OnConnectionStateChanged. Both values are fixed at
 * construction, so IsConnected reports the flag passed in, not the device's current state.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        private readonly IDevice _device;
        private readonly bool _isConnected;

        public IDevice Device
        {
            get
            {
                return _device;
            }
        }

        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
        }

        public ConnectionStateChangedEventArgs(IDevice device, bool isConnected)
        {
            _device = device;
            _isConnected = isConnected;
        }
    }
}
