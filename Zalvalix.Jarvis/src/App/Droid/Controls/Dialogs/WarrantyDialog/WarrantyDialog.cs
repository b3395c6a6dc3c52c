/*
 * Shows a modal warranty dialog with title, description and two buttons whose texts come from
 * WarrantyDialogViewModel. The buttons are wired when the view is created and unwired in OnDetach;
 * OK runs the view model's OkAction and Cancel runs its CancelAction, and both then dismiss the
 * dialog.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.WarrantyDialog
{
    public class WarrantyDialog : CustomDialogFragment<WarrantyDialogViewModel>
    {
        public const string Name = "dialog.warranty";

        private Button _cancelBtn;
        private Button _okBtn;

        public Action CancelAction { get; set; }

        public WarrantyDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Tapping outside does not cancel the dialog, so it closes only through the two
            // buttons or behavior of the base dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_Warranty, container, false);
        }

        /// <summary>
        /// Fragment's view is already created at this point.
        /// Use this to find the buttons after the view has been inflated
        /// </summary>
        /// <param name="view">The dialog view from which operations are done</param>
        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.DescriptionText;

            _cancelBtn = view.FindViewById<Button>(Resource.Id.ButtonCancel);
            // Subscribed here and removed in OnDetach.
            _cancelBtn.Click += OnCancelButtonClicked;
            _cancelBtn.Text = ViewModel.CancelBtnText;

            _okBtn = view.FindViewById<Button>(Resource.Id.ButtonOk);
            _okBtn.Click += OnOkButtonClick;
            _okBtn.Text = ViewModel.OkBtnText;
        }

        public override void OnDetach()
        {
            // The null checks cover a detach before the view was ever created, when the buttons
            // were never looked up.
            base.OnDetach();

            if (_cancelBtn != null)
            {
                _cancelBtn.Click -= OnCancelButtonClicked;
            }

            if (_okBtn != null)
            {
                _okBtn.Click -= OnOkButtonClick;
            }
        }

        /// <summary>
        /// The action runs before Dismiss, and the dialog is dismissed even when no action is set.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            ViewModel.OkAction?.Invoke();
            Dismiss();
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            ViewModel.CancelAction?.Invoke();
            Dismiss();
        }
    }

}
