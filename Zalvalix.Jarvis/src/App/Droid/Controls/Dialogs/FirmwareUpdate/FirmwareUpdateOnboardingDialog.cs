/*
 * Shows a firmware update dialog in one of two modes, picked by the view model's IsForProgress
 * when the view is built. In the button mode the left and right buttons dismiss it and run their
 * actions, and back acts as left. In the progress mode a progress bar replaces the buttons and
 * back is ignored. OnViewCreatedHook fills texts and image, then subscribes to the buttons and to
 * three view model events carrying a progress message, a progress fraction and a new image. Each
 * handler applies its change through RunOnUiThread, and OnDetach removes the subscriptions.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.FirmwareUpdate
{
    /// <summary>
    /// Firmware update card: title, message, more info, an image and two buttons; while an update
    /// runs (IsForProgress) it shows the progress the view model reports instead of the buttons.
    /// </summary>
    public class FirmwareUpdateOnboardingDialog : CustomDialogFragment<FirmwareUpdateOnBoardingDialogViewModel>
    {
        public const string Name = "dialog.onboarding.firmware_update";
        private TextView _messageTextView;
        private TextView _updatesCountTextView;
        private ImageView _imageView;
        private ProgressBar _progressBar;
        private Button _rightButton;
        private Button _leftButton;

        public FirmwareUpdateOnboardingDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel, so in progress mode the dialog cannot be closed by
            // the user at all.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_FirmwareUpdate, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.Title;
            _messageTextView = view.FindViewById<TextView>(Resource.Id.TextViewDescription);
            _messageTextView.Text = ViewModel.Message;
            view.FindViewById<TextView>(Resource.Id.TextViewMoreInfo).Text = ViewModel.MoreInfo;

            _updatesCountTextView = view.FindViewById<TextView>(Resource.Id.TextViewUpdatesCount);
            _updatesCountTextView.Text = ViewModel.UpdatesCountText;

            _imageView = view.FindViewById<ImageView>(Resource.Id.ImageViewImage);
            // The starting image goes through the same helper that later image events use.
            UpdateImage(ViewModel.Image);

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBarUpdate);
            // A Max of 100 matches OnProgress, which scales the fraction it receives by 100.
            _progressBar.Max = 100;
            // The bar is shown only in progress mode; the buttons below take the opposite
            // visibility.
            _progressBar.Visibility = ViewModel.IsForProgress ? ViewStates.Visible : ViewStates.Gone;

            _rightButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _rightButton.Text = ViewModel.RightBtnText;
            _leftButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _leftButton.Text = ViewModel.LeftBtnText;

            // A running update cannot be left from its card.
            var buttonsVisibility = ViewModel.IsForProgress ? ViewStates.Gone : ViewStates.Visible;
            _rightButton.Visibility = buttonsVisibility;
            _leftButton.Visibility = buttonsVisibility;

            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // While an update runs, or without a view model, back does nothing; otherwise it acts
            // as the left button.
            if (ViewModel == null || ViewModel.IsForProgress)
            {
                return;
            }

            OnLeftClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by setup and UpdateImageEvent: a positive resource id shows that image, while 0
        /// or a negative id hides the image view.
        /// </summary>
        private void UpdateImage(int imageId)
        {
            if (imageId > 0)
            {
                _imageView.SetImageResource(imageId);
                _imageView.Visibility = ViewStates.Visible;
            }
            else
            {
                _imageView.Visibility = ViewStates.Gone;
            }
        }

        private void OnRightClicked(object sender, EventArgs e)
        {
            // The dialog is dismissed before the button's action runs.
            Dismiss();
            ViewModel?.RightBtnAction?.Invoke();
        }

        private void OnLeftClicked(object sender, EventArgs e)
        {
            Dismiss();
            ViewModel?.LeftBtnAction?.Invoke();
        }

        private void OnProgressMessage(object sender, string message)
        {
            // Each progress message replaces the card's message text.
            Activity?.RunOnUiThread(() => _messageTextView.Text = message);
        }

        private void OnProgress(object sender, float progress)
        {
            Activity?.RunOnUiThread(() =>
            {
                // The fraction is scaled and truncated, for example 0.426 becomes 42 of 100.
                _progressBar.Progress = (int)(progress * 100);
                // The count text is read again from the view model on every progress step.
                _updatesCountTextView.Text = ViewModel?.UpdatesCountText;
            });
        }

        private void OnUpdateImage(object sender, int imageId)
        {
            Activity?.RunOnUiThread(() => UpdateImage(imageId));
        }

        /// <summary>
        /// Every handler added here is removed in ReleaseBinding, so a new subscription needs its
        /// removal there too.
        /// </summary>
        private void SetupBinding()
        {
            _rightButton.Click += OnRightClicked;
            _leftButton.Click += OnLeftClicked;
            ViewModel.UpdateProgressChange += OnProgressMessage;
            ViewModel.UpdateProgressChangeF += OnProgress;
            ViewModel.UpdateImageEvent += OnUpdateImage;
        }

        private void ReleaseBinding()
        {
            // _rightButton is still null when the view was never created, and then nothing was
            // subscribed.
            if (_rightButton == null)
            {
                return;
            }

            _rightButton.Click -= OnRightClicked;
            _leftButton.Click -= OnLeftClicked;
            if (ViewModel != null)
            {
                ViewModel.UpdateProgressChange -= OnProgressMessage;
                ViewModel.UpdateProgressChangeF -= OnProgress;
                ViewModel.UpdateImageEvent -= OnUpdateImage;
            }
        }
    }
}
