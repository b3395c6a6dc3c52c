/*
 * Maps device connection state and model identifiers to drawable resources and display strings.
 * ToDeviceModelEnum turns model strings reported by a device into DeviceModelEnum, and
 * ToDeviceModelString gives the short label that the prefix helpers embed. The two conversions are
 * not inverses: "D1-1" becomes D1, which prints as "D1". Unlisted values fall back to an unknown
 * icon, to DeviceModelEnum.Unknown, or to an empty label.
 */
using Zalvalix.DataModel.GarnoRix.Devices;

namespace Zalvalix.Jarvis.App.Droid.Utility
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Wlan gets the group icon and every other connection type gets the BLE icon; a
        /// disconnected device gets the grey variant of either. Example: Wlan with isConnected
        /// false returns group_grey.
        /// </summary>
        public static int GetConnectionImage(DeviceConnectionType connectionType, bool isConnected)
        {
            var image = 0;
            if (isConnected)
            {
                if (connectionType == DeviceConnectionType.Wlan)
                {
                    image = Resource.Drawable.group;
                }
                else
                {
                    image = Resource.Drawable.ble_icon;
                }
            }
            else
            {
                if (connectionType == DeviceConnectionType.Wlan)
                {
                    image = Resource.Drawable.group_grey;
                }
                else
                {
                    image = Resource.Drawable.ble_icon_grey;
                }
            }
            return image;

        }
        /// <summary>
        /// D110 and E7100i share one icon; Unknown and any enum value without a case get
        /// ic_unknown.
        /// </summary>
        public static int GetDeviceModelImage(DeviceModelEnum deviceModel)
        {
            var image = 0;
            switch (deviceModel)
            {
                case DeviceModelEnum.D1:
                    image = Resource.Drawable.ic_d1;
                    break;
                case DeviceModelEnum.D110:
                case DeviceModelEnum.E7100i:
                    image = Resource.Drawable.ic_d110;
                    break;
                case DeviceModelEnum.D2:
                    image = Resource.Drawable.ic_d2;
                    break;
                case DeviceModelEnum.D5:
                    image = Resource.Drawable.ic_d5;
                    break;
                case DeviceModelEnum.X3:
                    image = Resource.Drawable.ic_x3;
                    break;
                case DeviceModelEnum.X4:
                    image = Resource.Drawable.ic_x4;
                    break;
                case DeviceModelEnum.D510:
                    image = Resource.Drawable.ic_d510;
                    break;
                case DeviceModelEnum.D810:
                    image = Resource.Drawable.ic_d810;
                    break;
                case DeviceModelEnum.S910:
                    image = Resource.Drawable.ic_s910;
                    break;
                case DeviceModelEnum.X6:
                    image = Resource.Drawable.ic_x6;
                    break;
                default:
                    image = Resource.Drawable.ic_unknown;
                    break;
            }
            return image;
        }

        public static DeviceModelEnum ToDeviceModelEnum(string deviceModel)
        {
            // Matching is exact and case-sensitive, and several models are reported with a "-1"
            // suffix. "0" is listed explicitly but gives the same Unknown as any unmatched or null
            // string.
            return deviceModel switch
            {
                "D1-1" => DeviceModelEnum.D1,
                "D110" => DeviceModelEnum.D110,
                "E7100i" => DeviceModelEnum.E7100i,
                "D2" => DeviceModelEnum.D2,
                "0" => DeviceModelEnum.Unknown,
                "D510" => DeviceModelEnum.D510,
                "D810" => DeviceModelEnum.D810,
                "D5-1" => DeviceModelEnum.D5,
                "S910" => DeviceModelEnum.S910,
                "X3-1" => DeviceModelEnum.X3,
                "X4-1" => DeviceModelEnum.X4,
                "X6-1" => DeviceModelEnum.X6,
                _ => DeviceModelEnum.Unknown,
            };
        }

        public static string ToDeviceModelString(DeviceModelEnum deviceModel)
        {
            // Unknown and unlisted values map to string.Empty, so the prefix helpers then return
            // only the prefix followed by a space.
            return deviceModel switch
            {
                DeviceModelEnum.D1 => "D1",
                DeviceModelEnum.D110 => "D110",
                DeviceModelEnum.E7100i => "E7100i",
                DeviceModelEnum.D2 => "D2",
                DeviceModelEnum.D510 => "D510",
                DeviceModelEnum.D810 => "D810",
                DeviceModelEnum.D5 => "D5",
                DeviceModelEnum.S910 => "S910",
                DeviceModelEnum.X3 => "X3",
                DeviceModelEnum.X4 => "X4",
				DeviceModelEnum.X6 => "X6",
				_ => string.Empty,
            };
        }

        public static string GetDeviceModelWithDistoPrefix(DeviceModelEnum deviceModel)
        {
            // Example: D510 gives "DISTO D510".
            return $"DISTO {ToDeviceModelString(deviceModel)}";
        }

        public static string GetDeviceModelWithAlrinorPrefix(DeviceModelEnum deviceModel)
        {
            return $"Alrinor DISTO {ToDeviceModelString(deviceModel)}";
        }

        public static string GetDeviceModelWithAlrinorTMPrefix(DeviceModelEnum deviceModel)
        {
            // The trademark sign is wrapped in HTML sup and small tags, so this string displays as
            // intended only in a view that renders HTML.
            return $"Alrinor DISTO<sup><small><small>TM</small></small></sup> {ToDeviceModelString(deviceModel)}";
        }
    }
}
