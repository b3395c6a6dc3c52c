/*
 * Builds the relative path of a model's info file by trimming the model string and placing it,
 * with an .xml suffix, inside the DeviceModelInfo folder, so " D5 " becomes
 * "DeviceModelInfo/D5.xml". Null or empty input returns null.
 */
using System;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public static class DeviceModelExtensions
    {

        public static string GetXmlFileName(this string deviceModel)
        {
            if (string.IsNullOrEmpty(deviceModel)) return null;
            string name = deviceModel.Trim() + ".xml";
            return String.Format(DeviceModelInfoFolderFormat, name);
        }

        private static string DeviceModelInfoFolderFormat = "DeviceModelInfo/{0}";
    }
}
