/*
 * Exposes the sound playback setting as one boolean property for its page. It reads and writes the
 * settings.play_sounds key on each access and keeps no state in the model.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsSoundsModel : PageModel
    {
        private readonly ISettingsService _settingsService;

        public PageSettingsSoundsModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public bool ShouldPlaySounds
        {
            get
            {
                return _settingsService.GetSettingBoolValue("settings.play_sounds");
            }
            set
            {
                _settingsService.SetSettingValue("settings.play_sounds", value);
            }
        }
    }
}
