/*
 * Home tiles page for this module. It exposes start-up settings flags to the view and remembers
 * whether it was last reached from the subscription screen.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Home
{
    public class PageJarvisHomeModel : PageTilesModel
    {
        public bool ComeFromSubscriptionScreen;

        private readonly ISettingsService _settingsService;

        public PageJarvisHomeModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public bool IsWhatsNewScreenOn => _settingsService.GetSettingBoolValue("whats_new_screen");

        public bool IsStartScreenOn => _settingsService.GetSettingBoolValue("start_screen");

        public bool IsLicenseAgreementAccepted => _settingsService.GetSettingBoolValue("is.license_agreement_accepted");

        /// <summary>
        /// Only sets the flag to true, when the args are SubscriptionScreenArgs, and nothing in
        /// this class clears it. The null check is redundant, because `is` is already false for
        /// null.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            if (args != null && args is SubscriptionScreenArgs)
            {
                ComeFromSubscriptionScreen = true;
            }
        }
    }
}
