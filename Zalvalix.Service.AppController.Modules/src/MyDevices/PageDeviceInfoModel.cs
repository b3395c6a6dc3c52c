/*
 * Device info page model that exposes the device service and the entry to show. OnActivate copies
 * the entry only from DeviceInfoArgs. With any other arguments the entry from an earlier
 * activation stays, and before any such activation the entry is null.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.GarnoRix.Devices;

namespace Zalvalix.Service.AppController.Modules.MyDevices
{
    public class PageDeviceInfoModel : PageModel
    {
        #region Properties

        private readonly IDevicesService _devicesService;
        public IDevicesService DevicesService
        {
            get
            {
                return _devicesService;
            }
        }

        private DeviceEntry _deviceEntry;
        public DeviceEntry DeviceEntry
        {
            get { return _deviceEntry; }
        }
        #endregion Properties

        public PageDeviceInfoModel(IDevicesService devicesService)
        {
            _devicesService = devicesService;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            if (args is DeviceInfoArgs deviceInfoArgs)
            {
                _deviceEntry = deviceInfoArgs.DeviceEntry;
            }
        }
    }
}
