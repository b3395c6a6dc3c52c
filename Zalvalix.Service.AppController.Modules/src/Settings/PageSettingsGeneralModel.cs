/*
 * Exposes two general settings, autostart and measurement sounds, to the page view as boolean
 * properties. Each one reads from and writes to the settings service under its own key on every
 * access, so the value shown is whatever the service currently holds.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsGeneralModel : PageModel
    {
        private readonly ISettingsService _settingsService;

        public PageSettingsGeneralModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public bool DoAutoStart
        {
            get
            {
                return _settingsService.GetSettingBoolValue("general.autostart");
            }
            set
            {
                _settingsService.SetSettingValue("general.autostart", value);
            }
        }

        public bool MeasurementSounds
        {
            get
            {
                return _settingsService.GetSettingBoolValue("general.measure_sound");
            }
            set
            {
                _settingsService.SetSettingValue("general.measure_sound", value);
            }
        }
    }
}
