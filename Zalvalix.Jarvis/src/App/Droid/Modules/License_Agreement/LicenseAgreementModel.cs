/*
 * Page model that reads the "start_screen" boolean setting from the injected settings service on
 * every access to IsStartScreenOn. The value is never cached.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Jarvis.App.Droid.Modules.License_Agreement
{
    class LicenseAgreementModel : PageModel
    {
        private readonly ISettingsService _settingsService;
        public LicenseAgreementModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public bool IsStartScreenOn
        {
            get { return _settingsService.GetSettingBoolValue("start_screen"); }
        }
    }
}
