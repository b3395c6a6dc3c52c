/*
 * Describes a firmware update for a device: a per-component record of identifier, version and
 * name, and a summary holding brand, device name, version, update count and the component list.
 * The summary is the type passed to the callbacks of IDevice.StartUpdateProcess and
 * StartReinstallProcess.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public class FirmwareComponentUpdateInfo
    {
        public string ComponentIdentifier { get; set; }

        public string Version { get; set; }

        public string ComponentName { get; set; }

        public FirmwareComponentUpdateInfo(string componentIdentifier, string version, string componentName)
        {
            ComponentIdentifier = componentIdentifier;
            Version = version;
            ComponentName = componentName;
        }
    }


    public class FirmwareUpdateInfo
    {
        private readonly string _deviceName;
        private readonly string _version;
        private readonly string _brand;
        private readonly int _updatesCount;

        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
        }

        public string Brand
        {
            get
            {
                return _brand;
            }
        }

        public int UpdatesCount
        {
            get
            {
                return _updatesCount;
            }
        }

        public FirmwareComponentUpdateInfo[] FirmwareComponents { get; set; }

        /// <summary>
        /// Leaves every string null, UpdatesCount at zero and FirmwareComponents null. The backing
        /// fields are readonly and only FirmwareComponents has a setter, so the component list is
        /// the only value that can be filled in later.
        /// </summary>
        public FirmwareUpdateInfo()
        {

        }

        public FirmwareUpdateInfo(string brand, string deviceName, string version, int updatesCount, FirmwareComponentUpdateInfo[] firmwareComponents = null)
        {
            _brand = brand;
            _deviceName = deviceName;
            _version = version;
            _updatesCount = updatesCount;

            // A missing list becomes an empty array, so after this constructor FirmwareComponents
            // can be enumerated without a null check.
            if (firmwareComponents == null)
                FirmwareComponents = new FirmwareComponentUpdateInfo[0];
            else
                FirmwareComponents = firmwareComponents;
        }
    }

}
