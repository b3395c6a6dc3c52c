/*
 * Android side of the home page view model. It answers the base class's start-screen, what's-new
 * and license questions from shared preferences and app context flags, and writes the screen
 * states back. Purchase changes refresh the tiles on the UI thread.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Service.AppController.Modules.Home;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    /// <summary>
    /// Home page view models
    /// </summary>
    public class PageHomeViewModel : PageHomeViewModelBase
    {
        public EventHandler ShowLicenseScreen;

        /// <summary>
        /// Platform-specific startup screen check.
        /// </summary>
        protected override bool IsStartScreenNeedToBePresented => AppContext.SharedPreferences.GetBoolean("start_screen_presented", false);

        /// <summary>
        /// Platform-specific update screen check.
        /// </summary>
        protected override bool IsWhatsNewScreenNeedToBePresented => AppContext.SharedPreferences.GetBoolean("whats_new_screen_presented", false);

        protected override bool ShouldShowStartScreen => AppContext.AreStartScreenAlreadyPresents;

        protected override bool ShouldShowWhatsNewScreen => AppContext.AreWhatsNewScreenAlreadyPresents;

        /// <summary>
        /// Runs UpdateTiles through the active activity's RunOnUiThread. When no activity is
        /// active, the change is not shown here.
        /// </summary>
        protected override void PurchasedItemsChanged(object sender, EventArgs e)
        {
            var app = (DistoApplication)Android.App.Application.Context;
            var ahost = app?.ActiveActivity;
            if (ahost != null)
            {
                ahost.RunOnUiThread(() => UpdateTiles());
            }
        }

        protected override void SaveStartScreenState()
        {
            // Stores the inverse of IsStartScreenOn under the same key that
            // IsStartScreenNeedToBePresented reads, which defaults to false.
            AppContext?.SharedPrefEditor?.PutBoolean("start_screen_presented", !IsStartScreenOn);
            // Apply commits the edits to memory at once and writes them to disk in the background.
            AppContext?.SharedPrefEditor?.Apply();
        }

        protected override void SaveWhatsNewScreenState()
        {
            AppContext?.SharedPrefEditor?.PutBoolean("whats_new_screen_presented", !IsWhatsNewScreenOn);
            AppContext?.SharedPrefEditor?.Apply();
        }

        protected override void SaveLicenseAgreemendState()
        {
        }

        /// <summary>
        /// Defaults to true when the key has never been written.
        /// </summary>
        protected override bool IsLicenseAgreemendAccepted => AppContext.SharedPreferences.GetBoolean("should_show_license_screen", true);
    }
}
