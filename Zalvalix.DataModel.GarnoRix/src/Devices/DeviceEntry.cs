/*
 * Describes known and discovered devices: enums for connection state, connection type and model,
 * and the DeviceEntry record that holds model, name, serial number and flags. Properties marked
 * XmlIgnore hold runtime state (the live IDevice, its connection state and values derived from
 * it), so XML serialization writes out only identity, connection type and the added and Yeti
 * flags.
 */
using System.Xml.Serialization;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public enum DeviceConnectionState
    {
        Disconnected = 0,
        Connected = 1,
    }

    public enum DeviceConnectionType
    {
        WiFiHotspot = 0,
        WiFiAp = 1,
        Bluetooth = 2,
        USB = 3,
        Wlan = 4,
        Wifi = 5,
        Fastest = 6,
        DistoWifi = 7,
        DistoPBluetooth = 8,
    }
    public enum DeviceModelEnum
    {
        Unknown = 0,
        D1 = 1,
        D110 = 2,
        E7100i = 3,
        D2 = 4,
        D510 = 5,
        D810 = 6,
        D5 = 7,
        S910 = 8,
        X3 = 9,
        X4 = 10,
        X6 = 11,
        DistoXBle = 12,
    }

    public class DeviceEntry
    {
        public string DeviceModelStr { get; set; }
        public string DeviceName { get; set; }
        public DeviceModelEnum DeviceModel { get; set; }
        public string SerialNumber { get; set; }
        public string DeviceModelShort { get; set; }

        /// <summary>
        /// Splits DeviceName on spaces: a name with two or more parts returns the last part, so a
        /// three-part name yields its third part. A null, empty or one-word name falls back to
        /// SerialNumber, which may itself be null.
        /// </summary>
        [XmlIgnore]
        public string SerialNumberPretty
        {
            get
            {
                if (!string.IsNullOrEmpty(DeviceName))
                {
                    var split = DeviceName.Split(' ');
                    if (split != null && split.Length >= 2)
                    {
                        // - D5 DiSTO Plus EAEF042C
                        return split[split.Length - 1];
                    }
                }
                return SerialNumber;
            }
        }
        public DeviceConnectionType ConnectionType { get; set; }

        [XmlIgnore]
        public DeviceConnectionState ConnectionState { get; set; }
        public bool IsAdded { get; set; }

        [XmlIgnore]
        public bool IsConnected => ConnectionState == DeviceConnectionState.Connected;

        [XmlIgnore]
        public IDevice Device { get; set; }
        public bool IsYeti { get; set; }

        public override string ToString()
        {
            return "DeviceEntry -> DeviceModelStr = " + DeviceModelStr +
                    " \nDeviceModelShort = " + DeviceModelShort +
                    " \nDeviceName = " + DeviceName + " \nSerialNumber = " + SerialNumber +
                    " \nIsAdded = " + IsAdded + " \nisConnected = " + IsConnected + " \nDeviceModelEnum = " + DeviceModel;
        }
    }
}
