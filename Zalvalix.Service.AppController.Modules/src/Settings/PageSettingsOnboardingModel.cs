/*
 * Exposes the flags that decide whether each onboarding, start, what's new and license screen is
 * shown, as boolean properties over the settings service. Every getter and setter goes straight to
 * the service under a fixed key, with no caching and no checks between properties. The model
 * therefore holds no state, and each read returns whatever was last stored, including changes made
 * elsewhere.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsOnboardingModel : PageModel
    {
        private readonly ISettingsService _settingsService;

        public PageSettingsOnboardingModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        /// <summary>
        /// Backed by the key onboarding.measure_plan. The next four properties follow the same
        /// pattern, with one onboarding.* key per screen.
        /// </summary>
        public bool ShouldShowOnboardingMeasurePlan
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.measure_plan");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.measure_plan", value);
            }
        }

        public bool ShouldShowOnboardingSmartRoom
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.smart_room");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.smart_room", value);
            }
        }

        public bool ShouldShowOnboardingSketchOnPhoto
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.sketch_on_photo");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.sketch_on_photo", value);
            }
        }

        public bool ShouldShowOnboardingSketchPlan
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.sketch_plan");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.sketch_plan", value);
            }
        }

        public bool ShouldShowOnboardingMeasure3D
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.measure_3d");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.measure_3d", value);
            }
        }

        /// <summary>
        /// Unlike the flags above, this property and the next use keys without the onboarding
        /// prefix: start_screen and whats_new_screen.
        /// </summary>
        public bool ShouldShowOnboardingStartScreen
        {
            get
            {
                return _settingsService.GetSettingBoolValue("start_screen");
            }
            set
            {
                _settingsService.SetSettingValue("start_screen", value);
            }
        }

        public bool ShouldShowOnboardingWhatsNewScreen
        {
            get
            {
                return _settingsService.GetSettingBoolValue("whats_new_screen");
            }
            set
            {
                _settingsService.SetSettingValue("whats_new_screen", value);
            }
        }

        /// <summary>
        /// Backed by is.license_agreement_accepted. The getter returns that stored flag unchanged,
        /// and the setter writes the given value under the same key.
        /// </summary>
        public bool ShouldShowLicenseAgreementScreen
        {
            get
            {
                return _settingsService.GetSettingBoolValue("is.license_agreement_accepted");
            }
            set
            {
                _settingsService.SetSettingValue("is.license_agreement_accepted", value);
            }
        }
        /// <summary>
        /// The three reality capture flags share the onboarding.reality_capture prefix, with one
        /// key each for capture, measure and matching point.
        /// </summary>
        public bool ShouldShowOnboardingRcCapture
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.reality_capture.capture");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.reality_capture.capture", value);
            }
        }
        public bool ShouldShowOnboardingRcMeasure
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.reality_capture.measure");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.reality_capture.measure", value);
            }
        }
        public bool ShouldShowOnboardingRcMatchingPoint
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.reality_capture.matching_point");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.reality_capture.matching_point", value);
            }
        }
    }
}
