/*
 * Shows one onboarding card built from its view model, with a positive button, a negative button
 * shown only when it has an action, and an optional switch. Positive notifies the view model and
 * then dismisses. Negative and back run CloseBtnAction when it is set, otherwise
 * NegativeBtnAction, and then dismiss. The switch reports its state through OnSwitchChangedAction,
 * and CloseOnboardingEvent lets the view model dismiss the card from any thread. Subscriptions
 * made in OnViewCreatedHook are removed on detach, and every dismissal ends in the view model's
 * OnDismiss.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.OnboardingDialog
{
    /// <summary>
    /// One onboarding card: title, description, more info, an image, a positive button (next or
    /// let's go), a negative button (back or cancel) and, when asked for, the "show onboarding"
    /// switch. The view model closes it through CloseOnboarding.
    /// </summary>
    public class OnboardingDialog : CustomDialogFragment<OnboardingDialogViewModel>
    {
        public const string Name = "dialog.onboarding";
        private Button _positiveButton;
        private Button _negativeButton;
        private Switch _showOnboardingSwitch;

        public OnboardingDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel, so the card closes only through its buttons, back
            // or the view model's close event.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_Onboarding, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.DescriptionText;

            var moreInfo = view.FindViewById<TextView>(Resource.Id.TextViewMoreInfo);
            // Visibility depends on MoreInfoTextId, not on MoreInfoText: an empty id hides the
            // line even when text exists.
            moreInfo.Text = string.IsNullOrEmpty(ViewModel.MoreInfoTextId) ? string.Empty : ViewModel.MoreInfoText;
            moreInfo.Visibility = string.IsNullOrEmpty(ViewModel.MoreInfoTextId) ? ViewStates.Gone : ViewStates.Visible;

            var image = view.FindViewById<ImageView>(Resource.Id.ImageViewImage);
            // Only a positive resource id shows an image; 0 or a negative id hides the image view.
            if (ViewModel.ResourceImageId > 0)
            {
                image.SetImageResource(ViewModel.ResourceImageId);
                image.Visibility = ViewStates.Visible;
            }
            else
            {
                image.Visibility = ViewStates.Gone;
            }

            _positiveButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _positiveButton.Text = ViewModel.PositiveBtnText;

            _negativeButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _negativeButton.Text = ViewModel.NegativeBtnText;
            // The first card has nothing to go back to unless it can be cancelled.
            _negativeButton.Visibility = ViewModel.NegativeBtnAction != null || ViewModel.CloseBtnAction != null
                ? ViewStates.Visible
                : ViewStates.Gone;

            _showOnboardingSwitch = view.FindViewById<Switch>(Resource.Id.SwitchKeepShowing);
            var switchText = view.FindViewById<TextView>(Resource.Id.TextViewKeepShowing);
            switchText.Text = ViewModel.ShowOnboardingText;
            var switchVisibility = ViewModel.HaveToShowOnboardingSwitch ? ViewStates.Visible : ViewStates.Gone;
            _showOnboardingSwitch.Visibility = switchVisibility;
            switchText.Visibility = switchVisibility;
            // The switch starts checked on every showing, and because this happens before
            // SetupBinding, the starting value raises no OnSwitchCheck.
            _showOnboardingSwitch.Checked = true;

            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Runs on every dismissal, whichever path closed the card.
            ViewModel?.OnDismiss();
        }

        protected override void HandleBackPressed()
        {
            // Back is the negative button: back to the previous card, or cancel the onboarding.
            OnNegativeClicked(this, EventArgs.Empty);
        }

        private void OnPositiveClicked(object sender, EventArgs e)
        {
            // The view model is notified before the card is dismissed.
            ViewModel?.NotifyPositiveButtonAction();
            Dismiss();
        }

        private void OnNegativeClicked(object sender, EventArgs e)
        {
            // CloseBtnAction takes precedence, so when both are set only it runs; when neither is
            // set the card is only dismissed.
            var action = ViewModel?.CloseBtnAction ?? ViewModel?.NegativeBtnAction;
            action?.Invoke();
            Dismiss();
        }

        private void OnSwitchCheck(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewModel?.OnSwitchChangedAction?.Invoke(e.IsChecked);
        }

        private void OnCloseOnboarding(object sender, EventArgs e)
        {
            // The close event may come from another thread, so the dismissal is posted to the UI
            // thread.
            Activity?.RunOnUiThread(Dismiss);
        }

        /// <summary>
        /// Every handler added here is removed in ReleaseBinding, so a new subscription needs its
        /// removal there too.
        /// </summary>
        private void SetupBinding()
        {
            _positiveButton.Click += OnPositiveClicked;
            _negativeButton.Click += OnNegativeClicked;
            _showOnboardingSwitch.CheckedChange += OnSwitchCheck;
            ViewModel.CloseOnboardingEvent += OnCloseOnboarding;
        }

        private void ReleaseBinding()
        {
            // _positiveButton is still null when the view was never created, and then nothing was
            // subscribed.
            if (_positiveButton == null)
            {
                return;
            }

            _positiveButton.Click -= OnPositiveClicked;
            _negativeButton.Click -= OnNegativeClicked;
            _showOnboardingSwitch.CheckedChange -= OnSwitchCheck;
            if (ViewModel != null)
            {
                ViewModel.CloseOnboardingEvent -= OnCloseOnboarding;
            }
        }
    }
}
