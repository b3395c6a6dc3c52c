/*
 * Decides when to ask the user for an app review and drives a flow of three dialogs whose outcome
 * is saved in settings. CheckAndShowUserReview makes the decision once per instance, using the
 * stored version, the should-show flag and a timestamp that holds either the first use or the end
 * of a postponement. The initial dialog leads to a positive dialog that can request a store
 * review, or to a negative dialog that can request feedback. Each button clears the pending
 * dialog, postpones the review or turns reviews off, and callers learn the outcome only through
 * the events raised here.
 */
using System;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Utility.Extensions;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels
{
    public class UserReviewViewModelHelper : IUserReviewViewModelHelper
    {
        public event EventHandler<AppReviewDialogViewModel> AppReviewDialogRequested;
        public event EventHandler FeedbackRequested;
        public event EventHandler ApplicationReviewRequested;
        public event EventHandler<string> LogFirebaseEvent;
        
        /// <summary>
        /// Equals 604,800,000, which is seven days counted in milliseconds; PostponeReview adds it
        /// directly to a ToTimestamp value, and it still fits in an int.
        /// </summary>
        private const int PostponeDurationDays = 7 * 1000 * 60 * 60 * 24;
        private const int MaxTimesReviewShouldBeShown = 3;

        private ISettingsService _settingsService;
        private string _currentAppVersion;
        /// <summary>
        /// Holds the dialog still waiting for an answer; buttons that end the flow clear it, and a
        /// button that opens the next dialog replaces it.
        /// </summary>
        private AppReviewDialogViewModel _appReviewDialogVm;
        /// <summary>
        /// Limits the settings check to one per helper instance; a pending dialog is still raised
        /// again on later calls.
        /// </summary>
        private bool _alreadyChecked;

        public UserReviewViewModelHelper(ISettingsService settingsService, string appVersion)
        {
            _settingsService = settingsService;
            _currentAppVersion = appVersion;
        }

        public void CheckAndShowUserReview()
        {
            // A dialog not yet answered is raised again on each call, before the once-only check
            // and regardless of it.
            if (_appReviewDialogVm != null)
            {
                AppReviewDialogRequested?.Invoke(this, _appReviewDialogVm);
                return;
            }

            if (_alreadyChecked)
                return;

            _alreadyChecked = true;
            
            var shouldShowUserReview = ShouldShowUserReview();
            if (!shouldShowUserReview)
            {
                return;
            }

            // A postponement chosen from the positive dialog skips the initial question next time.
            var isReviewPostponed = _settingsService.GetSettingBoolValue("general.is_app_review_postponed");
            if (isReviewPostponed)
            {
                RequestPositiveReviewDialog();
            }
            else
            {
                RequestInitialReviewDialog();
            }
        }

        public void NotifyFeedbackRequested()
        {
            DoNotShowReviewAgain();
            
            FeedbackRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A missing or unparsable installation date counts as first use: initial values are stored
        /// and no review is shown. If the should-show flag is off, nothing is checked. Any
        /// exception during the check, such as Equals on a null stored version, resets the stored
        /// values in the same way.
        /// </summary>
        private bool ShouldShowUserReview()
        {
            var installationDateTimeStampRaw =
                _settingsService.GetSettingValue("general.installation_date");

            var shouldShowAppReview =
                _settingsService.GetSettingBoolValue("general.should_show_app_review");

            var currentDate = DateTime.Now;
            var shouldShowUserReviewResult = false;

            if (!long.TryParse(installationDateTimeStampRaw, out var installationDateTimeStamp))
            {
                SaveInitialInformation(currentDate);
            }
            else if (shouldShowAppReview)
            {
                try
                {
                    shouldShowUserReviewResult = CheckIfUserReviewShouldBeShown(installationDateTimeStamp, currentDate);
                }
                catch (Exception)
                {
                    SaveInitialInformation(currentDate);
                }
            }

            return shouldShowUserReviewResult;
        }

        private void SaveInitialInformation(DateTime currentDate)
        {
            _settingsService.SetSettingValue("general.installation_date",
                currentDate.ToTimestamp().ToString());
            _settingsService.SetSettingValue("general.latest_version", _currentAppVersion);
            _settingsService.SetSettingValue("general.should_show_app_review", true);
            _settingsService.SetSettingValue("general.is_app_review_postponed", false);
        }

        private bool CheckIfUserReviewShouldBeShown(long installationDateTimeStamp, DateTime currentDate)
        {
            var latestVersion = _settingsService.GetSettingValue("general.latest_version");
            var currentDateTimeStamp = currentDate.ToTimestamp();
            var shouldShowUserReview = false;

            // The review shows only when the stored version matches and the current time has
            // reached the stored timestamp. First use stores the current time, so a later check on
            // the same version passes at once; a postponement stores now plus seven days, so
            // checks fail until then.
            var shouldShowReview = latestVersion.Equals(_currentAppVersion) &&
                                   currentDateTimeStamp >= installationDateTimeStamp;

            if (shouldShowReview)
            {
                shouldShowUserReview = true;
            }
            else if (latestVersion != _currentAppVersion)
            {
                _settingsService.SetSettingValue("general.latest_version", _currentAppVersion);
                _settingsService.SetSettingValue("general.installation_date",
                    currentDateTimeStamp.ToString());
            }

            return shouldShowUserReview;
        }

        /// <summary>
        /// The liked and not-liked callbacks do not clear the pending dialog, because opening the
        /// next dialog replaces it.
        /// </summary>
        public void RequestInitialReviewDialog()
        {
            _appReviewDialogVm = new AppReviewDialogViewModel(
                () =>
                {
                    RequestPositiveReviewDialog();
                    
                    LogFirebaseEvent?.Invoke(this, "Review_Initial_Liked");
                }, () =>
                {
                    RequestNegativeReviewDialog();
                    
                    LogFirebaseEvent?.Invoke(this, "Review_Initial_NotLiked");
                }, () =>
                {
                    // Postponing counts as a showing. Below the limit, the review is postponed
                    // without the positive flag, so the initial dialog returns after seven days;
                    // at the limit, reviews are simply turned off.
                    ClearAppReviewVm();
                    
                    var timesReviewHasBeenShown = ChangeTimesReviewHasBeenShown();

                    if (!timesReviewHasBeenShown)
                    {
                        PostponeReview(false);
                    }
                    
                    LogFirebaseEvent?.Invoke(this, "Review_Initial_Postponed");
                },
                "review.dialog.share_opinion",
                "review.dialog.do_you_like_disto_plan",
                "review.dialog.like_disto_plan",
                "review.dialog.not_really",
                "common.label.cancel"
            );

            AppReviewDialogRequested?.Invoke(this, _appReviewDialogVm);
        }

        /// <summary>
        /// The first callback turns reviews off and requests the store review. The second postpones
        /// with the positive flag, so this dialog comes back directly, and the third turns reviews
        /// off.
        /// </summary>
        public void RequestPositiveReviewDialog()
        {
            _appReviewDialogVm = new AppReviewDialogViewModel(
                () =>
                {
                    ClearAppReviewVm();
                    
                    DoNotShowReviewAgain();
                    
                    ApplicationReviewRequested?.Invoke(this, EventArgs.Empty);
                }, () =>
                {
                    ClearAppReviewVm();
                    
                    PostponeReview(true);
                    
                    LogFirebaseEvent?.Invoke(this, "Review_PostponeReview");
                }, () =>
                {
                    ClearAppReviewVm();
                    
                    DoNotShowReviewAgain();
                },
                "review.dialog.thanks_for_support",
                "review.dialog.app_store_review_title",
                "review.dialog.review_disto_plan",
                "review.dialog.remind_me_later",
                "review.dialog.no_thanks");

            AppReviewDialogRequested?.Invoke(this, _appReviewDialogVm);
        }

        protected void RequestNegativeReviewDialog()
        {
            // There are only two callbacks: the first requests feedback, which also turns reviews
            // off, and the second turns reviews off.
            _appReviewDialogVm = new AppReviewDialogViewModel(
                () =>
                {
                    ClearAppReviewVm();

                    NotifyFeedbackRequested();
                },
                () =>
                {
                    ClearAppReviewVm();
                    
                    DoNotShowReviewAgain();
                },
                "review.dialog.help_us_improve",
                "review.dialog.help_us_improve_description",
                "review.dialog.contact_us",
                "review.dialog.no_thanks");

            AppReviewDialogRequested?.Invoke(this, _appReviewDialogVm);
        }

        private void PostponeReview(bool isPositiveReview)
        {
            var daysLater = DateTime.Now.ToTimestamp() + PostponeDurationDays;
            // installation_date now holds the earliest next showing rather than a first-use time.
            _settingsService.SetSettingValue("general.is_app_review_postponed", isPositiveReview);
            _settingsService.SetSettingValue("general.should_show_app_review", true);
            _settingsService.SetSettingValue("general.installation_date", daysLater.ToString());
        }

        private void DoNotShowReviewAgain()
        {
            _settingsService.SetSettingValue("general.should_show_app_review", false);
            _settingsService.SetSettingValue("general.is_app_review_postponed", false);
            
            LogFirebaseEvent?.Invoke(this, "Review_NotShowAgain");
        }
        
        /// <summary>
        /// Returns true when this showing reaches the limit and turns reviews off. If the counter
        /// setting is missing or unreadable, counting starts from zero.
        /// </summary>
        private bool ChangeTimesReviewHasBeenShown()
        {
            var result = false;
            
            if (!int.TryParse(_settingsService.GetSettingValue("general.times_review_has_been_shown"), out var times))
                times = 0;
            
            times += 1;

            if (times == MaxTimesReviewShouldBeShown)
            {
                // At the limit, the counter itself is not written back. A stored 2 becomes 3,
                // equals the limit, disables reviews and returns true; a stored 1 becomes 2 and is
                // saved.
                _settingsService.SetSettingValue("general.should_show_app_review", false);
                result = true;
            }
            else
            {
                _settingsService.SetSettingValue("general.times_review_has_been_shown", times);
            }

            return result;
        }

        private void ClearAppReviewVm()
        {
            _appReviewDialogVm = null;
        }
    }
}
