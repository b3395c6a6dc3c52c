/*
 * Shows a message with a single OK button, with texts and action taken from its view model. The OK
 * handler is added when the view is built and removed on detach. The action runs before the dialog
 * is dismissed, the opposite of the done buttons in the edit dialogs.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog
{
    /// <summary>
    /// Message dialog: a title, a message and one OK button that runs the view model's action and
    /// closes the dialog. Touching outside does not cancel it.
    /// </summary>
    public class MessageDialog : CustomDialogFragment<MessageDialogViewModel>
    {
        public const string Name = "dialog.message";
        private Button _okButton;

        public MessageDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel, so OK is the only button that closes the dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_Message, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.MessageText;

            _okButton = view.FindViewById<Button>(Resource.Id.ButtonOk);
            _okButton.Text = ViewModel.OkBtnText;
            _okButton.Click += OnOkButtonClicked;
        }

        public override void OnDetach()
        {
            // _okButton is still null when the view was never created, and then no handler was
            // added.
            if (_okButton != null)
            {
                _okButton.Click -= OnOkButtonClicked;
            }

            base.OnDetach();
        }

        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            // OkBtnAction runs first, while the dialog is still showing, then the dialog is
            // dismissed.
            ViewModel?.OkBtnAction?.Invoke();
            Dismiss();
        }
    }
}
