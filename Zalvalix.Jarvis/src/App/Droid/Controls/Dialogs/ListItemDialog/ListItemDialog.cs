/*
 * Builds a choice list dialog from its view model, with one inflated row per item and a cancel
 * button. Each row gets its own click handler that dismisses the dialog and then calls that item's
 * Click. Cancel and back dismiss and run AbortAction. OnDetach removes the cancel button's
 * handler.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog
{
    /// <summary>
    /// A list of choices, each with an icon and a text: tapping one closes the dialog and runs it;
    /// cancel (or back) closes it and runs the abort action.
    /// </summary>
    public class ListItemDialog : CustomDialogFragment<DialogListViewModel>
    {
        public const string Name = "dialog.list";
        private Button _cancelButton;

        public ListItemDialog() : base(Name)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Touching outside does not cancel, so a row, cancel or back must close the dialog.
            Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.Dialog_ListItem, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.TextViewTitle).Text = ViewModel.Title;
            view.FindViewById<TextView>(Resource.Id.TextViewDescription).Text = ViewModel.Description;

            // Rows are appended in the order of Items; with no items, only the title, the
            // description and cancel remain.
            var itemContainer = view.FindViewById<LinearLayout>(Resource.Id.ItemListView);
            var inflater = LayoutInflater.From(view.Context);
            foreach (var item in ViewModel.Items)
            {
                // Inflating with the container but without attaching gives the row the container's
                // layout parameters; AddView below adds it.
                var itemView = inflater.Inflate(Resource.Layout.Dialog_ListItem_Item, itemContainer, false);
                itemView.FindViewById<TextView>(Resource.Id.ItemText).Text = item.Text;
                // Without a positive resource id the row's image view keeps whatever the row
                // layout sets.
                if (item.ResourceId > 0)
                {
                    itemView.FindViewById<ImageView>(Resource.Id.ItemImage).SetImageResource(item.ResourceId);
                }

                // Each row's handler captures its own item.
                var listItem = item;
                itemView.Click += (sender, args) =>
                {
                    // The dialog is dismissed before the item's Click runs.
                    Dismiss();
                    listItem.Click();
                };
                itemContainer.AddView(itemView);
            }

            _cancelButton = view.FindViewById<Button>(Resource.Id.CancelButton);
            _cancelButton.Text = ViewModel.CancelText;
            _cancelButton.Click += OnCancelClicked;
        }

        public override void OnDetach()
        {
            // _cancelButton is still null when the view was never created.
            if (_cancelButton != null)
            {
                _cancelButton.Click -= OnCancelClicked;
            }

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Back behaves exactly like cancel.
            OnCancelClicked(this, EventArgs.Empty);
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            Dismiss();
            ViewModel?.AbortAction?.Invoke();
        }
    }
}
