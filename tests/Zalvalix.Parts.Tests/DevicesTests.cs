/*
 * Tests that device discovery merges found meters into the saved device list. Fake answers the
 * persistence and finder interfaces. The finder reports two meters to the listener it is handed,
 * and the test waits on DeviceFound until the list holds both.
 */
using System.Collections.Generic;
using System.Threading;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Service.Devices;

namespace Zalvalix.Parts.Tests
{
    public class DevicesTests
    {
        /// <summary>
        /// Fake answers property reads through the getter names, so "get_Id" stands for the Id
        /// property.
        /// </summary>
        static IDevice Meter(string id, int state) =>
            Fake.Of<IDevice>(("get_Id", _ => id), ("get_Name", _ => "D5 " + id), ("get_ConnectionState", _ => state));

        [Fact]
        public void FoundMeterFillsItsSavedEntryAndNewOnesAreListedAfterTheSavedOnes()
        {
            var saved = new List<DeviceEntry> { new DeviceEntry { SerialNumber = "A1" } };
            IDevice a1 = Meter("A1", 1), b2 = Meter("B2", 0);
            var finder = Fake.Of<IDistoDeviceAbstraction>(("ConnectedDevices", _ => new List<IDevice>()),
                ("FindAvailableDevices", a => { ((IDistoDeviceListener)a[0]).OnAvailableDeviceFound(a1); ((IDistoDeviceListener)a[0]).OnAvailableDeviceFound(b2); return null; }));
            var service = new DevicesService(Fake.Of<IDevicesPersistence>(("LoadDevices", _ => saved)), finder);
            var both = new ManualResetEventSlim();
            // The event holding two devices signals the wait below, which allows the event to come
            // from any thread.
            service.DeviceFound += (s, e) => { if (e.Devices.Count == 2) both.Set(); };

            service.StartFinding();
            Assert.True(both.Wait(5000));
            service.StopFinding();

            var devices = service.Devices;
            Assert.Equal(new[] { "A1", "B2" }, new[] { devices[0].SerialNumber, devices[1].SerialNumber });
            // The saved entry object itself is reused and filled, not replaced by a copy.
            Assert.Same(saved[0], devices[0]);
            Assert.Same(a1, devices[0].Device);
            // a1 was built with state 1, and its entry is expected to read Connected.
            Assert.Equal(DeviceConnectionState.Connected, devices[0].ConnectionState);
            Assert.False(devices[1].IsAdded);
            // The newly found meter is listed without being added, while the available list marks
            // the saved meter as added.
            Assert.True(service.AvailableDevices[0].IsAdded);
        }
    }
}
