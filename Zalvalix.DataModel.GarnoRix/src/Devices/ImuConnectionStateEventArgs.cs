/*
 * Carries the IMU connection flag to OnImuConnectionStateChangedEvent subscribers; IsConnected
 * stays publicly settable after construction.
 */
using System;
namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class ImuConnectionStateEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }

        public ImuConnectionStateEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
