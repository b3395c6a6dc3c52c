/*
 * Page model with one setting-backed flag. IsStartScreenOn asks the settings service for the
 * start_screen boolean on every read and never caches the value.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Licensing
{
    public class PageLicenseAgreementModel : PageModel
    {
        #region Fields

        private readonly ISettingsService _settingsService;

        #endregion Fields

        public PageLicenseAgreementModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public bool IsStartScreenOn => _settingsService.GetSettingBoolValue("start_screen");
    }
}
