/*
 * Exposes the accessories settings page's state to its view. The automatic device connection flag
 * is read from and written to the settings service under one key on every access. The injected
 * sensor object is handed out as is, so the model keeps no state of its own.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsAccessoriesModel : PageModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IDistoSensor _distoSensor;

        public PageSettingsAccessoriesModel(ISettingsService settingsService, IDistoSensor distoSensor)
        {
            _settingsService = settingsService;
            _distoSensor = distoSensor;
        }

        public bool DeviceAutoConnect
        {
            get
            {
                return _settingsService.GetSettingBoolValue("device_auto_connect");
            }
            set
            {
                _settingsService.SetSettingValue("device_auto_connect", value);
            }
        }

        /// <summary>
        /// Returns the same sensor instance given to the constructor.
        /// </summary>
        public IDistoSensor DistoSensor
        {
            get
            {
                return _distoSensor;
            }
        }
    }
}
