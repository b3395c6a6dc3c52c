/*
 * Backs the Lantatec settings page by converting between typed values and entries in the settings
 * service. The pose count is kept as an enum name, the review duration as a number, and a separate
 * flag switches the review duration on or off.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;
using System;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsLantatecModel : PageModel
    {
        private readonly ISettingsService _settingsService;

        public PageSettingsLantatecModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public NumberOfPoses GetNumberOfPoses()
        {
            string nrOfPosesSettingsValue = _settingsService.GetSettingValue("lantatec.number_of_poses");
            // The parse result is ignored, so a missing or unknown name returns the enum's zero
            // value.
            Enum.TryParse(nrOfPosesSettingsValue, out NumberOfPoses posesEnumValue);
            return posesEnumValue;
        }

        public void SetNumberOfPoses(NumberOfPoses value)
        {
            _settingsService.SetSettingValue("lantatec.number_of_poses", value.ToString());
        }

        public bool ReviewDurationEnabled
        {
            get
            {
                return _settingsService.GetSettingBoolValue("lantatec.review_duration_enabled");
            }
            set
            {
                _settingsService.SetSettingValue("lantatec.review_duration_enabled", value);
            }
        }

        public double ReviewDuration
        {
            get
            {
                string reviewDurationInSettings = _settingsService.GetSettingValue("lantatec.review_duration");
                // A failed parse leaves 0, and parsing follows the current culture's number
                // format.
                double.TryParse(reviewDurationInSettings, out double reviewDuration);
                return reviewDuration;
            }
            set
            {
                // Passes the double itself rather than a formatted string, while the getter parses
                // the stored text back.
                _settingsService.SetSettingValue("lantatec.review_duration", value);
            }
        }
    }
}
