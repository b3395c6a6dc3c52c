/*
 * Dialog fragment with three buttons; each click calls one of the view model's actions and then
 * dismisses. The postpone button is hidden when there is no postpone action. Back maps onto
 * postpone or, failing that, onto the negative action. Touches outside the dialog do not close it.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AppReviewDialog
{
    /// <summary>
    /// Asks the user to review the app: rate now, later (when the view model has a postpone
    /// action) or never. Each button runs its action, then the dialog closes.
    /// </summary>
    public class AppReviewDialog : CustomDialogFragment<AppReviewDialogViewModel>
    {
        public const string Name = "dialog.app_review";
        private Button _positiveButton;
        private Button _postponeButton;
        private Button _negativeButton;

        public AppReviewDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_AppReview, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.TitleText;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.DescriptionText;

            _positiveButton = view.FindViewById<Button>(Resource.Id.ButtonYes);
            _positiveButton.Text = ViewModel.PositiveButtonText;
            _positiveButton.Click += OnPositiveClicked;

            _postponeButton = view.FindViewById<Button>(Resource.Id.ButtonPostpone);
            _postponeButton.Text = ViewModel.PostponeButtonText;
            // Gone, unlike Invisible, leaves the button no space in the layout.
            _postponeButton.Visibility = ViewModel.PostponeAction != null ? ViewStates.Visible : ViewStates.Gone;
            _postponeButton.Click += OnPostponeClicked;

            _negativeButton = view.FindViewById<Button>(Resource.Id.ButtonNo);
            _negativeButton.Text = ViewModel.NegativeButtonText;
            _negativeButton.Click += OnNegativeClicked;
        }

        public override void OnDetach()
        {
            // The three buttons are assigned together in OnViewCreatedHook, so a non-null first
            // button means all three handlers were attached. A dialog dismissed before its view
            // was filled skips this step.
            if (_positiveButton != null)
            {
                _positiveButton.Click -= OnPositiveClicked;
                _postponeButton.Click -= OnPostponeClicked;
                _negativeButton.Click -= OnNegativeClicked;
            }

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Leaving with back asks again later when that is possible, else counts as "no".
            (ViewModel?.PostponeAction ?? ViewModel?.NegativeAction)?.Invoke();
            // Dismiss follows even when neither action exists, so back always closes the dialog.
            Dismiss();
        }

        private void OnPositiveClicked(object sender, EventArgs e)
        {
            // Each click handler accepts a null view model or a null action and still closes the
            // dialog.
            ViewModel?.PositiveAction?.Invoke();
            Dismiss();
        }

        private void OnPostponeClicked(object sender, EventArgs e)
        {
            ViewModel?.PostponeAction?.Invoke();
            Dismiss();
        }

        private void OnNegativeClicked(object sender, EventArgs e)
        {
            ViewModel?.NegativeAction?.Invoke();
            Dismiss();
        }
    }
}
