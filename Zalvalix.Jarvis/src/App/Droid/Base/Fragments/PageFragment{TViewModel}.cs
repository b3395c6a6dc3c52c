/*
 * Generic page fragment that ties a fragment's lifecycle to a page view model, fetched from
 * PageViewFactory by type. It applies the view model's orientation on create and calls the view
 * model's lifecycle hooks. Between OnResume and OnPause it subscribes to the view model's
 * Firebase, message-dialog and review events. It turns these into dialogs, store or e-mail
 * launches through UserReviewerHelper, and analytics calls on the active BaseActivity. The
 * onboarding dialog is shown through an action given to the view model in OnStart. A flag saved
 * with the instance state lets a recreated fragment keep an onboarding dialog that is already on
 * screen.
 */
using System;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Jarvis.Shared.Utility;
using Android.Content;
using AndroidX.Fragment.App;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.OnboardingDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AppReviewDialog;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.App.Droid.Base.Fragments
{
    public class PageFragment<TViewModel> : PageFragment where TViewModel : PageViewModel
    {
        /// <summary>
        /// This bundle key is written as true on every save, so reading true marks a fragment
        /// recreated from saved state.
        /// </summary>
        private const string OrientationChangeKey = "change_orientation";

        /// <summary>
        /// Read from saved state in OnCreate, then consumed and reset by OnShowOnboardingAction.
        /// </summary>
        private bool _isOrientationChange;

        protected UserReviewerHelper UserReviewerHelper;

        /// <summary>
        /// Returns default (null) when the factory holds no view model of this type. OnViewCreated,
        /// OnResume, OnStart and OnPause dereference it, so they require the view model to be
        /// registered.
        /// </summary>
        protected new TViewModel ViewModel => PageViewFactory.Contains<TViewModel>() ? PageViewFactory.GetPageViewModel<TViewModel>() : default(TViewModel);

        /// <summary>
        /// Asks the factory directly, without the Contains check that ViewModel makes first.
        /// </summary>
        protected TViewModel ContainsViewModel => PageViewFactory.GetPageViewModel<TViewModel>();

        #region Creation Lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The orientation is applied only once the application is initialized and a view model
            // exists.
            if (AppContext.IsInitialized && ViewModel != null)
            {
                Activity.RequestedOrientation = ViewModel.PageOrientation.ConvertOrientation();
            }

            if (savedInstanceState != null)
            {
                _isOrientationChange = savedInstanceState.GetBoolean(OrientationChangeKey);
            }

            // The helper's event callback is this fragment's LogFirebaseEvent, which sends events
            // through the active BaseActivity.
            UserReviewerHelper = new UserReviewerHelper(LogFirebaseEvent, Logger);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            ViewModel.OnViewCreated();
            // Subclasses hook in here instead of overriding OnViewCreated, so the view model is
            // notified before their code runs.
            OnFragmentViewCreated(view, savedInstanceState);
        }

        protected virtual void OnFragmentViewCreated(View view, Bundle savedInstanceState)
        {

        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The value is true whatever the reason for saving, so any recreation from saved state
            // counts as an orientation change.
            outState.PutBoolean(OrientationChangeKey, true);
        }

        #endregion

        #region Live Lifecycle

        public override void OnResume()
        {
            base.OnResume();
            Logger.Debug($"On {GetType()} resume");

            // Binding is set up before the view model's OnResume, and OnPause releases it after
            // the view model's OnPause. Both view model calls therefore run while bound.
            SetupBinding();
            ViewModel.OnResume();

            // Each subscription here is matched by a removal in OnPause. A subscription added here
            // without one would fire its handler once more after every resume.
            ViewModel.FirebaseEventWithLocationInApp += OnSendFirebaseEventWithLocationInApp;
            ViewModel.SendFirebaseEvent += OnSendFirebaseEvent;

            ViewModel.RequestMessageDialog += OnRequestMessageDialog;

            ViewModel.ReviewHelper.FeedbackRequested += OnFeedbackRequested;
            ViewModel.ReviewHelper.ApplicationReviewRequested += OnApplicationReviewRequested;
            ViewModel.ReviewHelper.AppReviewDialogRequested += OnAppReviewDialogRequested;
            ViewModel.ReviewHelper.LogFirebaseEvent += OnSendFirebaseEvent;
        }

        public override void OnStart()
        {
            base.OnStart();
            Logger.Debug($"On {GetType()} start");

            // This is an assignment, not a subscription, so repeated starts replace the action
            // instead of stacking it.
            ViewModel.ShowOnboardingAction = OnShowOnboardingAction;
        }

        public override void OnStop()
        {
            base.OnStop();
            Logger.Debug($"On {GetType()} stop");
        }

        public override void OnPause()
        {
            base.OnPause();
            Logger.Debug($"On {GetType()} pause");

            ViewModel.OnPause();
            ReleaseBinding();

            ViewModel.FirebaseEventWithLocationInApp -= OnSendFirebaseEventWithLocationInApp;
            ViewModel.SendFirebaseEvent -= OnSendFirebaseEvent;

            ViewModel.RequestMessageDialog -= OnRequestMessageDialog;

            ViewModel.ReviewHelper.FeedbackRequested -= OnFeedbackRequested;
            ViewModel.ReviewHelper.ApplicationReviewRequested -= OnApplicationReviewRequested;
            ViewModel.ReviewHelper.AppReviewDialogRequested -= OnAppReviewDialogRequested;
            ViewModel.ReviewHelper.LogFirebaseEvent -= OnSendFirebaseEvent;
        }
        #endregion

        #region Destruction Lifecycle

        public override void OnDestroy()
        {
            Logger.Debug($"On {GetType()} destroy");
            // The null-conditional call means destroy leaves the view model alone when the factory
            // no longer holds one.
            ViewModel?.OnDestroy();
            base.OnDestroy();
        }
        #endregion

        #region Other Lifecycle

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            Logger.Debug($"On {GetType()} attach");
        }

        public override void OnDetach()
        {
            Logger.Debug($"On {GetType()} detach");
            base.OnDetach();
        }

        public override void OnDestroyView()
        {
            Logger.Debug($"On {GetType()} destroy");
            base.OnDestroyView();
        }

        #endregion

        protected virtual void SetupBinding()
        {
        }

        protected virtual void ReleaseBinding()
        {
        }

        protected string GetAssetAsString(string name)
        {
            string text;
            // The using block disposes the reader and the asset stream under it. The call needs
            // the fragment to be attached, because it reads Activity.Assets.
            using (var sr = new System.IO.StreamReader(Activity.Assets.Open(name)))
            {
                text = sr.ReadToEnd();
            }

            return text;
        }

        public void SetFirebaseCurrentScreen(string name)
        {
            (ActiveActivity as BaseActivity)?.SetFirebaseCurrentScreen(name);
        }

        public void LogFirebaseEvent(string eventName)
        {
            (ActiveActivity as BaseActivity)?.LogFirebaseEvent(eventName);
        }

        /// <summary>
        /// Adapts the event signature to LogFirebaseEvent. Both view model events and review-helper
        /// events use it.
        /// </summary>
        protected void OnSendFirebaseEvent(object sender, string e)
        {
            LogFirebaseEvent(e);
        }

        protected void OnSendFirebaseEventWithLocationInApp(object sender, string e)
        {
            var firebaseActivity = ActiveActivity as BaseActivity;
            if (firebaseActivity == null)
            {
                return;
            }

            // Logs twice: once with the bare name, and once with the active module's activity name
            // put in front. For example, e = "Export" gives "Export" and then "<activity
            // name>Export". The second log requires the active activity to be a ModuleActivity,
            // because the cast throws otherwise.
            firebaseActivity.LogFirebaseEvent(e, null);
            firebaseActivity.LogFirebaseEvent($"{FirebaseUtil.GetActivityName(((ModuleActivity)ActiveActivity).ActiveModule)}{e}", null);
        }

        public void ShowMessageDialog(MessageDialogViewModel dialogVm)
        {
            // The same tag is checked here and passed to Show, so at most one message dialog is
            // visible. A request made while one is showing is dropped.
            if (AppContext.IsDialogVisible("dialog.message"))
            {
                return;
            }

            var dialog = CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(dialogVm);
            dialog.Show(FragmentManager, "dialog.message");
        }

        public void ShowYesNoDialog(YesNoDialogViewModel dialogVm)
        {
            // The yes/no dialog follows the same one-at-a-time rule, under its own tag.
            if (AppContext.IsDialogVisible("dialog.yes_no"))
            {
                return;
            }

            var dialog = CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(dialogVm);
            dialog.Show(FragmentManager, "dialog.yes_no");
        }

        private void OnRequestMessageDialog(object sender, MessageDialogViewModel vm)
        {
            ShowMessageDialog(vm);
        }

        private void OnAppReviewDialogRequested(object sender, AppReviewDialogViewModel vm)
        {
            UserReviewerHelper.ShowAppReviewDialog(FragmentManager, vm);
        }
        
        private void OnApplicationReviewRequested(object sender, EventArgs e)
        {
            UserReviewerHelper.OpenGooglePlayReview(Context);
        }

        private void OnFeedbackRequested(object sender, EventArgs e)
        {
            UserReviewerHelper.OpenEmail();
        }

        public void HideNavigation()
        {
            // Switches to the UI thread, so callers may be on any thread. It only acts when the
            // active activity is a ModuleActivity.
            ActiveActivity?.RunOnUiThread(() =>
            {
                (ActiveActivity as ModuleActivity)?.HideToolbarAndDrawer();
            });
        }

        public void ShowNavigation()
        {
            ActiveActivity?.RunOnUiThread(() =>
            {
                (ActiveActivity as ModuleActivity)?.ShowDrawer();
            });
        }

        private void OnShowOnboardingAction(OnboardingDialogViewModel vm)
        {
            if (vm == null)
            {
                return;
            }

            // Taken before the lambda, from the active activity's support fragment manager rather
            // than from the fragment's own FragmentManager.
            var fragmentManager = ((FragmentActivity)ActiveActivity)?.SupportFragmentManager;
            if (AppContext.IsDialogVisible("dialog.onboarding"))
            {
                // After a recreation, the visible onboarding dialog is kept and this request is
                // dropped. Resetting the flag means only the first request after recreation is
                // skipped.
                if (_isOrientationChange)
                {
                    _isOrientationChange = false;
                    return;
                }

                // Otherwise the visible dialog is dismissed and replaced by one built for vm.
                AppContext.GetDialogViewModel("dialog.onboarding").DismissDialog();
            }

            // Also cleared when no dialog was visible, so that later requests always show the
            // dialog.
            _isOrientationChange = false;

            ActiveActivity?.RunOnUiThread(() =>
            {
                // Created and shown on the UI thread, after which the module activity's menu is
                // closed.
                var instance = CustomDialogFragment.NewInstance<OnboardingDialog, OnboardingDialogViewModel>(vm);
                instance.Show(fragmentManager, "dialog.onboarding");

                (ActiveActivity as ModuleActivity)?.CloseMenuAction();
            });
        }
    }
}
