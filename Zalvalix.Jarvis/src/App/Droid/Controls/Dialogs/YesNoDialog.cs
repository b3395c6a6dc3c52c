/*
 * Shows a modal yes/no dialog whose description is rendered from HTML and which can show a switch,
 * for example to stop showing it again. Texts and actions come from YesNoDialogViewModel; buttons
 * and switch are wired in SetupBinding and unwired in OnDetach. Yes runs YesAction, No and the
 * back key run NoAction, and each of these dismisses the dialog; the switch only reports its state
 * to OnSwitchChangedAction.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Android.Text;
using Java.Lang;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs
{
    public class YesNoDialog : CustomDialogFragment<YesNoDialogViewModel>
    {
        public const string Name = "dialog.yes_no";
        private Button _noButton;
        private Button _yesButton;

        private Switch _keepShowingDialogSwitch;
        private TextView _keepShowingDialogTv;

        public YesNoDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Tapping outside does not cancel the dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_YesNo, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;

            // The description is parsed as HTML, so markup in the text is formatted rather than
            // shown literally.
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).TextFormatted = BuildVersionUtil.GetTextFromHtml(ViewModel.DescriptionText, FromHtmlOptions.SeparatorLineBreakList);

            _yesButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _yesButton.Text = ViewModel.YesButtonText;

            _noButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _noButton.Text = ViewModel.NoButtonText;

            _keepShowingDialogSwitch = view.FindViewById<Switch>(Resource.Id.SwitchKeepShowing);
            _keepShowingDialogTv = view.FindViewById<TextView>(Resource.Id.TextViewKeepShowing);
            _keepShowingDialogTv.Text = ViewModel.HideSwitchText;

            // The switch and its label are shown only when the view model has a switch action;
            // Gone also removes their layout space.
            _keepShowingDialogSwitch.Visibility = ViewModel.OnSwitchChangedAction != null ? ViewStates.Visible : ViewStates.Gone;
            _keepShowingDialogTv.Visibility = ViewModel.OnSwitchChangedAction != null ? ViewStates.Visible : ViewStates.Gone;

            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        /// <summary>
        /// The back key counts as a No answer: NoAction runs and the dialog closes.
        /// </summary>
        protected override void HandleBackPressed()
        {
            ViewModel.NoAction?.Invoke();
            Dismiss();
        }

        private void OnNoButtonClicked(object sender, System.EventArgs e)
        {
            ViewModel.NoAction?.Invoke();
            Dismiss();
        }

        private void OnYesButtonClicked(object sender, System.EventArgs e)
        {
            ViewModel.YesAction?.Invoke();
            Dismiss();
        }

        /// <summary>
        /// Passes the switch's current Checked value, so the action gets the new state after each
        /// change.
        /// </summary>
        private void OnSwitchCheck(object sender, System.EventArgs e)
        {
            ViewModel.OnSwitchChangedAction?.Invoke(_keepShowingDialogSwitch.Checked);
        }

        private void SetupBinding()
        {
            _yesButton.Click += OnYesButtonClicked;
            _noButton.Click += OnNoButtonClicked;
            _keepShowingDialogSwitch.CheckedChange += OnSwitchCheck;
        }

        private void ReleaseBinding()
        {
            // The null checks cover a detach before OnViewCreatedHook found the views.
            if (_yesButton != null)
            {
                _yesButton.Click -= OnYesButtonClicked;
            }

            if (_noButton != null)
            {
                _noButton.Click -= OnNoButtonClicked;
            }

            if (_keepShowingDialogSwitch != null)
            {
                _keepShowingDialogSwitch.CheckedChange -= OnSwitchCheck;
            }
        }
    }
}
