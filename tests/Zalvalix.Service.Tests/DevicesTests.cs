/*
 * Checks that DevicesPersistence keeps device entries on disk under the TestIo root. An entry
 * added by one instance is reloaded by a fresh instance over the same io, and deleting it with an
 * entry that carries only its serial number removes it for later instances. A Devices.xml that is
 * not valid XML loads as an empty list instead of throwing.
 */
using System.IO;
using System.Linq;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Service.JarvisPersistence;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Tests
{
    public class DevicesTests
    {
        [Fact]
        public void DeviceSavedInDevicesXmlIsReloadedAndForgottenBySerialNumber()
        {
            var io = TestIo.Create<ISystemIo>(TestIo.NewRoot());
            new DevicesPersistence(io).AddDevice(new DeviceEntry { SerialNumber = "EAEF042C", DeviceName = "D5 DiSTO EAEF042C", ConnectionType = DeviceConnectionType.Bluetooth });

            var restarted = new DevicesPersistence(io);
            var saved = Assert.Single(restarted.LoadDevices());
            Assert.Equal(DeviceConnectionType.Bluetooth, saved.ConnectionType);

            // Only the serial number is set here, so it alone is enough to match the stored entry.
            restarted.DeleteDevice(new DeviceEntry { SerialNumber = "EAEF042C" });
            Assert.Empty(new DevicesPersistence(io).LoadDevices());
        }

        [Fact]
        public void UnreadableDevicesXmlLoadsAsEmptyList()
        {
            var root = TestIo.NewRoot();
            // The XML is cut off mid-tag.
            File.WriteAllText(Path.Combine(root, "Devices.xml"), "<not a device list");
            Assert.Empty(new DevicesPersistence(TestIo.Create<ISystemIo>(root)).LoadDevices());
        }
    }
}
