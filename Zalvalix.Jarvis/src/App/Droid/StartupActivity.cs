/*
 * Launcher activity that shows a splash fragment, then on a background task loads localized
 * settings and either opens the license agreement fragment or initializes the application. The
 * choice depends on a config switch and on a shared preference that SaveLicenseAgreemendState sets
 * to false once the license is accepted. _isLicenseShown stops later resumes from replacing the
 * license fragment with the splash, and stops the license screen from opening twice. A shared
 * splash flag, set on pause and cleared on post-resume, decides whether the Firebase analytics
 * instance is created.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat;
using AndroidX.AppCompat.App;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.License_Agreement;
using Zalvalix.Jarvis.Shared.Configuration;
using Microsoft.Maui.ApplicationModel;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace Zalvalix.Jarvis.App.Droid
{
    [Activity (
        Theme="@style/Theme.Startup",
        MainLauncher = true,
        LaunchMode=LaunchMode.SingleTask,
        ScreenOrientation=ScreenOrientation.Portrait,
        Name="com.alrinor.jarvis.StartupActivity")]
    [IntentFilter(new []{"disto.plan.action.OPEN"}, Categories = new[]{"android.intent.category.DEFAULT"})]
    public class StartupActivity : BaseActivity
    {
        // Only ever set to true, by OpenLicenseScreen, so it holds for the rest of this activity
        // instance's life.
        private bool _isLicenseShown;

        public ITextLocalization TextLocalization;
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.activity_startup);
        }
        
        protected override void OnResume()
        {
            base.OnResume();
            if (!_isLicenseShown)
            {
                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                var splashFragment = new SplashFragment();
                transaction.Replace(Resource.Id.container, splashFragment, "splashFragment");
                transaction.Commit();
            }
        }

        protected override void OnPostResume()
        {
            // After OnPause the flag is true, so a resume that follows a pause skips creating the
            // analytics instance; the flag is cleared right after.
            if (!AppContext.IsSplashHidden)
            {
                CreateFirebaseAnalyticsInstance();
            }

            base.OnPostResume();
            AppContext.IsSplashHidden = false;
            // Localization setup and the license check run off the UI thread, so TextLocalization
            // is assigned only once this task reaches that step.
            Task.Factory.StartNew(() =>
            {
                AppContext.SetupSettingsLocalization();
                TextLocalization = AppContext.TextLocalization;

                CheckForLicenseScreen();
            });
        }

        protected override void OnPause()
        {
            base.OnPause();
            AppContext.IsSplashHidden = true;
        }

        public void InitializeApplication()
        {
            AppContext.InitializeApplication();
        }

        public void CheckForLicenseScreen()
        {
            if (AppConfigManager.AppConfig.ConfigData.IsLicenseAgreementEnabled && EvaluateShouldShowLicenseScreen())
            {
                // This flag is cleared even when the license fragment is already up, because the
                // assignment comes before the early return.
                HomeActivity.ShouldShowSubscriptionScreen = false;
                if (_isLicenseShown)
                    return;
                OpenLicenseScreen();
            }
            else
            {
                InitializeApplication();
            }
        }

        private bool EvaluateShouldShowLicenseScreen()
        {
            // The default is true, so a fresh install with no stored value sees the license
            // screen.
            return AppContext.SharedPreferences.GetBoolean("should_show_license_screen", true);
        }

        private void OpenLicenseScreen()
        {
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            var licenseFragment = new LicenseAgreementFragment();
            transaction.Replace(Resource.Id.container, licenseFragment, "licenseFragment");
            transaction.Commit();
            _isLicenseShown = true;
        }

        public void SaveLicenseAgreemendState()
        {
            // Stores false so the next CheckForLicenseScreen goes straight to
            // InitializeApplication; Apply persists the change asynchronously.
            AppContext?.SharedPrefEditor?.PutBoolean("should_show_license_screen", false);
            AppContext?.SharedPrefEditor?.Apply();
        }
    }
}
