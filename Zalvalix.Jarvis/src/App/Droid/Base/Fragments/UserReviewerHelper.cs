/*
 * Carries out the review actions a page asks for: opening the configured feedback e-mail address,
 * opening the app's store listing, and showing or closing one app-review dialog. Each launch first
 * reports an analytics event through the callback given to the constructor. It then opens the
 * target through SyncedLauncher and logs a warning if the launch throws.
 */
using Android.Content;
using AndroidX.Fragment.App;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AppReviewDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Utility;
using System;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.App.Droid.Base.Fragments
{
    public class UserReviewerHelper
    {
        private Action<string> _notifyFirebaseEvent;

        private ILogger _logger;

        /// <summary>
        /// The only dialog this helper tracks. It is replaced on each show and cleared on close.
        /// </summary>
        private AppReviewDialog _appReviewDialog;

        public UserReviewerHelper(Action<string> sendFirebaseEvent, ILogger logger)
        {
            _notifyFirebaseEvent = sendFirebaseEvent;
            _logger = logger;
        }

        public void OpenEmail()
        {
            try
            {
                // The event is reported before the launch, so it is sent even when no e-mail app
                // can open the address.
                _notifyFirebaseEvent?.Invoke("Review_OpenEmail");
                SyncedLauncher.Open(AppConfigManager.AppConfig.ConfigData.Email);
            }
            catch (Exception e)
            {
                _logger?.Warn("There is no e-mail provider installed on this phone", e);
            }
        }

        public void ShowAppReviewDialog(FragmentManager fragmentManager, AppReviewDialogViewModel vm)
        {
            if (fragmentManager == null)
            {
                return;
            }

            // The previous dialog is dismissed first, so only the newest one stays open.
            if (_appReviewDialog != null)
            {
                _appReviewDialog.Dismiss();
            }

            _appReviewDialog = CustomDialogFragment.NewInstance<AppReviewDialog, AppReviewDialogViewModel>(vm);
            _appReviewDialog.Show(fragmentManager, "dialog.app_review");
        }

        public void CloseAppReviewDialog()
        {
            if (_appReviewDialog == null)
            {
                return;
            }

            _appReviewDialog.Dismiss();
            // Setting the field to null makes repeated close calls do nothing.
            _appReviewDialog = null;
        }

        public void OpenGooglePlayReview(Context context)
        {
            try
            {
                _notifyFirebaseEvent?.Invoke("Review_OpenAppStore");
                // Builds a market URI from this app's package name, so the store opens on its own
                // listing.
                SyncedLauncher.Open("market://details?id=" + context.PackageName);
            }
            catch (Exception e)
            {
                _logger?.Warn("There is no GooglePlay services on this phone", e);
            }
        }
    }
}
