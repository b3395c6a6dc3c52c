/*
 * View model that forwards IsStartScreenOn from its Model and stores the inverse of that value
 * under "start_screen_presented" in shared preferences.
 */
using Zalvalix.Service.AppController.Modules.Licensing;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices;
using System;

namespace Zalvalix.Jarvis.App.Droid.Modules.License_Agreement
{
    class LicenseAgreementViewModel : PageViewModel<PageLicenseAgreementModel>
    {
        public bool IsStartScreenOn
        {
            get { return Model.IsStartScreenOn; }
        }

        public void SaveStartScreenState()
        {
            // With a null AppContext or editor, both calls are skipped and nothing is stored.
            // Apply writes in the background without reporting failure.
            AppContext?.SharedPrefEditor?.PutBoolean("start_screen_presented", !IsStartScreenOn);
            AppContext?.SharedPrefEditor?.Apply();
        }
    }
}
