/*
 * Devices overview page model whose state is taken from activation arguments and cleared again on
 * deactivation.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.MyDevices
{
    public class PageDevicesOverviewModel : PageModel
    {
        #region Fields
        private readonly ISettingsService _settingsService;
        private readonly IDevicesService _devicesService;
        private DeviceEntry _disconnectedDeviceEntry;
        private bool _returnOnConnection;
        private DevicesOverviewMeasureSketchArgs _sketchArgs;
        #endregion Fields

        #region Properties
        public IDevicesService DevicesService
        {
            get
            {
                return _devicesService;
            }
        }
        public DeviceEntry DisconnectedDeviceEntry
        {
            get { return _disconnectedDeviceEntry; }
        }
        public bool ReturnOnConnection
        {
            get { return _returnOnConnection; }
        }
        /// <summary>
        /// Read from the device_auto_connect setting on every access.
        /// </summary>
        public bool AutoConnect
        {
            get { return _settingsService.GetSettingBoolValue("device_auto_connect"); }
        }
        /// <summary>
        /// True only while measure-sketch arguments with reference data are held.
        /// </summary>
        public bool FromSketch => SketchArgs != null;

        public DevicesOverviewMeasureSketchArgs SketchArgs
        {
            get { return _sketchArgs; }
        }
        #endregion Properties

        public PageDevicesOverviewModel(IDevicesService devicesService, ISettingsService settingsService)
        {
            _devicesService = devicesService;
            _settingsService = settingsService;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Overview arguments overwrite the entry and the return flag. Sketch arguments are
            // kept only when they carry reference data; otherwise the earlier value stays, which
            // is null after a deactivation.
            if (args is DevicesOverviewArgs devicesOverviewArgs)
            {
                _disconnectedDeviceEntry = devicesOverviewArgs.DisconnectedDeviceEntry;
                _returnOnConnection = devicesOverviewArgs.ReturnOnConnection;
                if (args is DevicesOverviewMeasureSketchArgs sketchArgs && sketchArgs.ReferenceData != null)
                {
                    _sketchArgs = sketchArgs;
                }
            }
            else
            {
                // Other argument types clear only the sketch arguments. The entry and the return
                // flag keep their earlier values.
                _sketchArgs = null;
            }
        }
        
        public override void OnDeactivate(System.Type newModule, System.Type newPage)
        {
            base.OnDeactivate(newModule,newPage);
            // ReturnOnConnection is not reset here, so it carries into the next activation unless
            // overview arguments overwrite it.
            _disconnectedDeviceEntry = null;
            _sketchArgs = null;
        }
    }
}
