/*
 * Shows a text input dialog built from its view model's texts, default value, validator and
 * actions. OnViewCreatedHook fills the views, hands the edit text both its view model and the view
 * model's validator, sets done's state, then subscribes to the two buttons and to TextChanged and
 * DonePressed. OnDetach removes those subscriptions. The done button and the keyboard's done key
 * both go through OnDoneClicked, which checks IsValidInput again.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditTextDialog
{
    /// <summary>
    /// Asks for a text (a name, a label): done is enabled only while the input is valid; done runs
    /// the done action, cancel and back the cancel action, and both close the dialog.
    /// </summary>
    public class EditTextDialog : CustomDialogFragment<DialogEditTextViewModel>
    {
        public const string Name = "dialog.edit_text";
        private CustomEditText _editText;
        private Button _doneButton;
        private Button _cancelButton;

        public EditTextDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel; only done, cancel or back close the dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_EditText, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.DescriptionText;

            // An empty field starts with the default value.
            if (string.IsNullOrEmpty(ViewModel.EditTextViewModel.Text))
            {
                // Only an empty field takes the default; text already set on the edit text view
                // model is kept.
                ViewModel.EditTextViewModel.Text = ViewModel.DefaultValueString;
            }

            _editText = view.FindViewById<CustomEditText>(Resource.Id.EditTextInput);
            _editText.SetViewModel(ViewModel.EditTextViewModel);
            // Passes the view model's validator to the edit text as well as the binding above.
            _editText.SetTextWatcher(ViewModel.TextValidator);

            _doneButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _doneButton.Text = ViewModel.DoneButtonText;
            _cancelButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _cancelButton.Text = ViewModel.CancelButtonText;

            // Sets the starting state before any text change arrives; for example, a default the
            // validator rejects leaves done disabled.
            UpdateDoneEnabled();
            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Back behaves exactly like cancel.
            OnCancelClicked(this, EventArgs.Empty);
        }

        private void UpdateDoneEnabled()
        {
            // Done is disabled when the view model is gone; otherwise it follows IsValidInput.
            _doneButton.Enabled = ViewModel != null && ViewModel.IsValidInput;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // The change event may be raised off the UI thread, so the button update is posted to
            // it.
            Activity?.RunOnUiThread(UpdateDoneEnabled);
        }

        private void OnDoneClicked(object sender, EventArgs e)
        {
            // Checked again because the keyboard's done key raises DonePressed, which reaches this
            // handler even while the button is disabled.
            if (ViewModel == null || !ViewModel.IsValidInput)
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

        private void SetupBinding()
        {
            _doneButton.Click += OnDoneClicked;
            _cancelButton.Click += OnCancelClicked;
            ViewModel.EditTextViewModel.TextChanged += OnTextChanged;
            ViewModel.EditTextViewModel.DonePressed += OnDoneClicked;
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
            if (ViewModel != null)
            {
                ViewModel.EditTextViewModel.TextChanged -= OnTextChanged;
                ViewModel.EditTextViewModel.DonePressed -= OnDoneClicked;
            }
        }
    }
}
