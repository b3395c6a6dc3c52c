/*
 * Carries a Distocom link flag for both the P2P and SmartRoom Distocom events in IDevicesService;
 * the flag stays publicly settable.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class DistocomConnectionEventArgs : EventArgs
    {
        public bool IsDistocomConnected { get; set; }

        public DistocomConnectionEventArgs(bool isDistocomConnected)
        {
            IsDistocomConnected = isDistocomConnected;
        }
    }
}
