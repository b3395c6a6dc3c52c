/*
 * Dialog fragment that edits one line of tag text and lists tag rows under it. Typed text flows
 * from the edit text's view model into InputText. The view model then raises InputTextChanged, and
 * the dialog rebuilds the rows and the done button's enabled state on the UI thread. Tapping a row
 * writes its tag into the edit field. Handlers are attached in SetupBinding after the view is
 * built and removed in ReleaseBinding on detach.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AddTagDialog
{
    /// <summary>
    /// Adds a tag: the user types a new one or picks one of the existing tags that contain the
    /// typed text; done hands the text to the done action when the validator accepts it.
    /// </summary>
    public class AddTagDialog : CustomDialogFragment<DialogAddTagViewModel>
    {
        public const string Name = "dialog.add_tag";
        private CustomEditText _editText;
        private LinearLayout _itemContainer;
        private Button _doneButton;
        private Button _cancelButton;

        public AddTagDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_AddTag, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.Title;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.Description;

            // Seeding the input view model before SetViewModel lets the edit text start with the
            // view model's current InputText.
            ViewModel.InputViewModel.Text = ViewModel.InputText;
            _editText = view.FindViewById<CustomEditText>(Resource.Id.EditTextInput);
            _editText.SetViewModel(ViewModel.InputViewModel);

            _itemContainer = view.FindViewById<LinearLayout>(Resource.Id.ItemListView);

            _doneButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _doneButton.Text = ViewModel.DoneText;
            _cancelButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _cancelButton.Text = ViewModel.CancelText;

            // UpdateItems needs the container and done button found above. It runs once here and
            // again on every InputTextChanged.
            UpdateItems();
            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            OnCancelClicked(this, EventArgs.Empty);
        }

        private void UpdateItems()
        {
            _itemContainer.RemoveAllViews();
            var inflater = LayoutInflater.From(_itemContainer.Context);
            foreach (var tag in ViewModel.Items)
            {
                var itemView = inflater.Inflate(Resource.Layout.Popup_Tag_List_Item, _itemContainer, false);
                itemView.FindViewById<TextView>(Resource.Id.PopupTagListItemTextView).Text = tag;
                var tagText = tag;
                itemView.Click += (sender, args) => _editText.Text = tagText;
                _itemContainer.AddView(itemView);
            }

            // The button follows the same validator that OnDoneClicked checks, and the keyboard's
            // done key also goes through OnDoneClicked. Invalid text is refused both ways.
            _doneButton.Enabled = ViewModel.TextValidator.IsValidInput(ViewModel.InputText);
        }

        private void OnInputChanged(object sender, EventArgs e)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }

            // A null text is stored as empty, so the later Trim in OnDoneClicked never gets null
            // from this path.
            viewModel.InputText = viewModel.InputViewModel.Text ?? string.Empty;
            viewModel.NotifyInputTextChanged();
        }

        private void OnInputTextChanged(object sender, EventArgs e)
        {
            // UpdateItems touches views, so it is posted to the UI thread. With no activity
            // attached, the rebuild is dropped.
            Activity?.RunOnUiThread(UpdateItems);
        }

        private void OnDoneClicked(object sender, EventArgs e)
        {
            if (ViewModel == null || !ViewModel.TextValidator.IsValidInput(ViewModel.InputText))
            {
                return;
            }

            // Text is validated as typed but trimmed on the way out; for example, "  tag " passes
            // the validator as is and is handed on as "tag". Dismiss runs before the action, which
            // gets the text already read.
            var text = ViewModel.InputText.Trim();
            Dismiss();
            ViewModel.DoneAction?.Invoke(text);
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
            ViewModel.InputViewModel.TextChanged += OnInputChanged;
            ViewModel.InputViewModel.DonePressed += OnDoneClicked;
            ViewModel.InputTextChanged += OnInputTextChanged;
        }

        private void ReleaseBinding()
        {
            // A null done button means the view was never built, so no handlers were attached.
            if (_doneButton == null)
            {
                return;
            }

            _doneButton.Click -= OnDoneClicked;
            _cancelButton.Click -= OnCancelClicked;
            // The view model's handlers are removed only while ViewModel still yields one.
            if (ViewModel != null)
            {
                ViewModel.InputViewModel.TextChanged -= OnInputChanged;
                ViewModel.InputViewModel.DonePressed -= OnDoneClicked;
                ViewModel.InputTextChanged -= OnInputTextChanged;
            }
        }
    }
}
