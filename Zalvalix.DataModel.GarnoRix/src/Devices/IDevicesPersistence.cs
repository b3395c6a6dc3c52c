using System.Collections.Generic;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    /// <summary>
    /// Storage for saved devices; add and delete return the resulting full list.
    /// </summary>
    public interface IDevicesPersistence
    {

        /// <summary>
        /// Returns the stored list after the add.
        /// </summary>
        IList<DeviceEntry> AddDevice(DeviceEntry deviceEntry);

        IList<DeviceEntry> AddDevices(IList<DeviceEntry> deviceEntries);

        IList<DeviceEntry> LoadDevices();

        /// <summary>
        /// Deletes a given device, returns a list with the remaining devices
        /// </summary>
        /// <param name="device">The device that shall be removed</param>
        IList<DeviceEntry> DeleteDevice(DeviceEntry device);

        /// <summary>
        /// Removes every saved entry.
        /// </summary>
        void ClearDevices();
    }
}
