/*
 * Shows a length dialog whose view model supplies every text, the range check, the meter service
 * and the done, cancel, remove and dismiss actions. OnViewCreatedHook fills the views and seeds an
 * empty field with the default. It then sets done's enabled state and subscribes to the buttons,
 * to the edit text view model's TextChanged and DonePressed, and to the meter's distance,
 * disconnect and error events. Only after that does it start the meter service, and only when the
 * view model asks for it. Handlers post their view changes through RunOnUiThread, and OnDetach
 * removes every subscription and stops the meter service.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditMeasurementDialog
{
    /// <summary>
    /// Asks for a length, typed or measured with a connected meter: the value goes into the edit
    /// field, done is enabled while it is in range, remove is shown when there was a value before.
    /// </summary>
    public class EditMeasurementDialog : CustomDialogFragment<DialogEditMeasurementViewModel>
    {
        public const string Name = "dialog.edit_measurement";
        private CustomEditText _editText;
        private TextView _errorText;
        private Button _doneButton;
        private Button _cancelButton;
        private Button _removeButton;

        public EditMeasurementDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel, so the dialog closes only through its buttons, the
            // keyboard's done key or back.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_EditMeasurement, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewUnit).Text = ViewModel.LengthUnitText;

            // Only an empty field takes the default; text already set on the edit text view model
            // is kept.
            if (string.IsNullOrEmpty(ViewModel.EditTextViewModel.Text))
            {
                ViewModel.EditTextViewModel.Text = ViewModel.DefaultValueString;
            }

            _editText = view.FindViewById<CustomEditText>(Resource.Id.EditTextInput);
            _editText.SetViewModel(ViewModel.EditTextViewModel);

            _errorText = view.FindViewById<TextView>(Resource.Id.TextViewDescription);
            // The error line starts hidden, is shown by meter disconnects or errors, and is hidden
            // again by the next text change.
            _errorText.Visibility = ViewStates.Gone;

            _doneButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _doneButton.Text = ViewModel.DoneButtonText;
            _cancelButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _cancelButton.Text = ViewModel.CancelButtonText;
            _removeButton = view.FindViewById<Button>(Resource.Id.ButtonRemove);
            _removeButton.Text = ViewModel.RemoveButtonText;
            // Remove needs both the flag and a non-null RemoveAction; with the flag set but no
            // action, a tap would only close the dialog, so the button stays hidden.
            _removeButton.Visibility = ViewModel.RemoveButtonVisible && ViewModel.RemoveAction != null
                ? ViewStates.Visible
                : ViewStates.Gone;

            // Sets done's state for the starting text before any change event arrives; for
            // example, an out-of-range default leaves done disabled until the value is corrected.
            UpdateDoneEnabled();
            SetupBinding();

            // The meter starts after SetupBinding, so a distance it reports straight away already
            // reaches OnDistanceReceived.
            if (ViewModel.ShouldMeasureWithDisto)
            {
                ViewModel.StartDistoService();
            }
        }

        public override void OnDetach()
        {
            // Releasing here also stops the meter service, and it is skipped when the view was
            // never built.
            ReleaseBinding();

            base.OnDetach();
        }

        public override void OnDismiss(Android.Content.IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Runs on every dismissal, in addition to the done, cancel or remove action that
            // closed the dialog.
            ViewModel?.OnDismissAction?.Invoke();
        }

        protected override void HandleBackPressed()
        {
            // Back behaves exactly like cancel.
            OnCancelClicked(this, EventArgs.Empty);
        }

        private void UpdateDoneEnabled()
        {
            // Done is disabled when the view model is gone; otherwise it follows IsInRange.
            _doneButton.Enabled = ViewModel != null && ViewModel.IsInRange;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // A changed value hides the last meter error and rechecks the range on the UI thread.
            Activity?.RunOnUiThread(() =>
            {
                _errorText.Visibility = ViewStates.Gone;
                UpdateDoneEnabled();
            });
        }

        private void OnDistanceReceived(object sender, string distance)
        {
            // The measured distance replaces the field's text as received.
            Activity?.RunOnUiThread(() => _editText.Text = distance);
        }

        private void OnDistoDisconnected(object sender, EventArgs e)
        {
            Activity?.RunOnUiThread(() => ShowError(ViewModel?.DistoDisconnectMsg));
        }

        private void OnDistoError(object sender, WrappedErrorEventArgs e)
        {
            // The view model builds the shown text from a message key and the error's own message.
            Activity?.RunOnUiThread(() => ShowError(ViewModel?.ErrorText("edit_measurement.disto_error", e.Message)));
        }

        private void ShowError(string text)
        {
            _errorText.Text = text;
            _errorText.Visibility = ViewStates.Visible;
        }

        private void OnDoneClicked(object sender, EventArgs e)
        {
            // Checked again because the keyboard's done key raises DonePressed, which reaches this
            // handler even while the button is disabled.
            if (ViewModel == null || !ViewModel.IsInRange)
            {
                return;
            }

            // The dialog is dismissed before DoneAction runs.
            Dismiss();
            ViewModel.DoneAction?.Invoke();
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            Dismiss();
            ViewModel?.CancelAction?.Invoke();
        }

        private void OnRemoveClicked(object sender, EventArgs e)
        {
            Dismiss();
            ViewModel?.RemoveAction?.Invoke();
        }

        /// <summary>
        /// Every handler added here is removed in ReleaseBinding, so a new subscription needs its
        /// removal there too.
        /// </summary>
        private void SetupBinding()
        {
            _doneButton.Click += OnDoneClicked;
            _cancelButton.Click += OnCancelClicked;
            _removeButton.Click += OnRemoveClicked;
            ViewModel.EditTextViewModel.TextChanged += OnTextChanged;
            ViewModel.EditTextViewModel.DonePressed += OnDoneClicked;
            ViewModel.OnDistoDistanceReceived += OnDistanceReceived;
            ViewModel.OnDistoDisconnected += OnDistoDisconnected;
            ViewModel.OnDistoError += OnDistoError;
        }

        private void ReleaseBinding()
        {
            // _doneButton is still null when the view was never created, and then nothing was
            // subscribed.
            if (_doneButton == null)
            {
                return;
            }

            _doneButton.Click -= OnDoneClicked;
            _cancelButton.Click -= OnCancelClicked;
            _removeButton.Click -= OnRemoveClicked;
            if (ViewModel != null)
            {
                ViewModel.EditTextViewModel.TextChanged -= OnTextChanged;
                ViewModel.EditTextViewModel.DonePressed -= OnDoneClicked;
                ViewModel.OnDistoDistanceReceived -= OnDistanceReceived;
                ViewModel.OnDistoDisconnected -= OnDistoDisconnected;
                ViewModel.OnDistoError -= OnDistoError;
                ViewModel.StopDistoService();
            }
        }
    }
}
