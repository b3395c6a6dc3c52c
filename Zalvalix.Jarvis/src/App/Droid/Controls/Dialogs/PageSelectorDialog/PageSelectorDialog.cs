/*
 * Shows a page selector whose state lives in its view model. The edit text is bound to
 * SelectedPageNumber, and the arrows call LeftArrowAction or RightArrowAction and then write
 * CurrentSelectedPageNumber back into the field. Ok runs OkAction only while IsInRange. Each typed
 * change goes to the view model's OnTextChanged before ok's enabled state is refreshed on the UI
 * thread. Neither ok nor open PDF dismisses the dialog in this code, and OnDetach removes every
 * subscription made in SetupBinding.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.PageSelectorDialog;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.PageSelectorDialog
{
    /// <summary>
    /// Asks which page of a PDF becomes the photo: the page number is typed or stepped with the
    /// arrows; ok (enabled while the page is in range) runs the ok action, which renders the page and
    /// closes the dialog; open PDF shows the document; back cancels.
    /// </summary>
    public class PageSelectorDialog : CustomDialogFragment<PageSelectorDialogViewModel>
    {
        public const string Name = "dialog.page_selector";
        private CustomEditText _editText;
        private Button _leftArrowButton;
        private Button _rightArrowButton;
        private Button _openPdfButton;
        private Button _okButton;

        public PageSelectorDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel the dialog.
            Dialog.SetCanceledOnTouchOutside(false);
            return inflater.Inflate(Resource.Layout.Dialog_PageSelector, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.Description;
            _editText = view.FindViewById<CustomEditText>(Resource.Id.EditTextInput);
            // The field is bound to SelectedPageNumber, whose TextChanged and DonePressed events
            // SetupBinding subscribes to.
            _editText.SetViewModel(ViewModel.SelectedPageNumber);
            _leftArrowButton = view.FindViewById<Button>(Resource.Id.ButtonLeftArrow);
            _rightArrowButton = view.FindViewById<Button>(Resource.Id.ButtonRightArrow);
            _openPdfButton = view.FindViewById<Button>(Resource.Id.ButtonOpenPdf);
            _openPdfButton.Text = ViewModel.PdfButtonText;
            _okButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _okButton.Text = ViewModel.OkButtonText;

            // Sets ok's starting state from the page the view model already holds, before any
            // change event arrives.
            UpdateOkEnabled();
            SetupBinding();
        }

        public override void OnDetach()
        {
            ReleaseBinding();
            base.OnDetach();
        }

        private void UpdateOkEnabled()
        {
            // Reads IsInRange only, so it relies on the view model having processed the latest
            // text.
            _okButton.Enabled = ViewModel.IsInRange;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // The view model is told first, so IsInRange is current when the posted update reads
            // it.
            ViewModel.OnTextChanged();
            Activity?.RunOnUiThread(UpdateOkEnabled);
        }

        /// <summary>
        /// The arrows move the view model's page; the field shows it again.
        /// </summary>
        private void OnArrowClicked(object sender, EventArgs e)
        {
            // Both arrows share this handler, and any sender other than the left arrow counts as
            // the right arrow.
            if (sender == _leftArrowButton)
            {
                ViewModel.LeftArrowAction();
            }
            else
            {
                ViewModel.RightArrowAction();
            }
            // The field shows whatever page number the view model now holds after the arrow
            // action.
            _editText.Text = ViewModel.CurrentSelectedPageNumber.ToString();
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            // The keyboard's done key also reaches this handler, so the range is checked here
            // rather than trusting the button's enabled state.
            if (ViewModel.IsInRange)
            {
                ViewModel.OkAction?.Invoke();
            }
        }

        /// <summary>
        /// Opening the PDF leaves the dialog open.
        /// </summary>
        private void OnOpenPdfClicked(object sender, EventArgs e) => ViewModel.OpenPdfAction?.Invoke();

        private void SetupBinding()
        {
            _leftArrowButton.Click += OnArrowClicked;
            _rightArrowButton.Click += OnArrowClicked;
            _openPdfButton.Click += OnOpenPdfClicked;
            _okButton.Click += OnOkClicked;
            ViewModel.SelectedPageNumber.TextChanged += OnTextChanged;
            ViewModel.SelectedPageNumber.DonePressed += OnOkClicked;
        }

        private void ReleaseBinding()
        {
            // _okButton is still null when the view was never created, and then nothing was
            // subscribed.
            if (_okButton == null)
            {
                return;
            }

            _leftArrowButton.Click -= OnArrowClicked;
            _rightArrowButton.Click -= OnArrowClicked;
            _openPdfButton.Click -= OnOpenPdfClicked;
            _okButton.Click -= OnOkClicked;
            ViewModel.SelectedPageNumber.TextChanged -= OnTextChanged;
            ViewModel.SelectedPageNumber.DonePressed -= OnOkClicked;
        }
    }
}
