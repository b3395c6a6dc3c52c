/*
 * Carries a newly paired device to DevicePairedEvent subscribers; Device is set only in the
 * constructor.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class DevicePairedEventArgs : EventArgs
    {
        public IDevice Device { get; private set; }

        public DevicePairedEventArgs(IDevice device)
        {
            Device = device;
        }
    }
}
