/*
 * Builds one row of the toolbar's popup menu from an image-and-text view model; a tap closes the
 * owning popup dialog and then runs the item's action. SetViewModel must be called after
 * construction to fill the row and attach the click handler, and detaching from the window undoes
 * both.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar
{
    /// <summary>
    /// One entry of the popup menu: image and text of a toolbar item; a tap closes the menu and
    /// runs the item's action.
    /// </summary>
    public class PopupMenuItem : LinearLayout
    {
        private readonly PopupMenuDialog _dialog;
        private ToolbarImageTextItemViewModel _viewModel;
        private CustomTextView _textView;
        private CustomImageView _imageView;

        public PopupMenuItem(PopupMenuDialog dialog, Context context) : base(context)
        {
            _dialog = dialog;
            // With attachToRoot true the layout's views become children of this LinearLayout,
            // which is why SetViewModel finds them with its own FindViewById.
            LayoutInflater.From(context).Inflate(Resource.Layout.popup_menu_item, this, true);
        }

        public void SetViewModel(ToolbarImageTextItemViewModel viewModel)
        {
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tvTitle);
            _imageView = FindViewById<CustomImageView>(Resource.Id.img);

            _textView.SetViewModel(viewModel.Text);
            _imageView.SetViewModel(viewModel.Image);

            Click += OnClick;
        }

        protected override void OnDetachedFromWindow()
        {
            Click -= OnClick;
            _textView?.ReleaseBinding();
            _imageView?.ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The menu is closed first; with no view model or no action, the tap only closes it.
            _dialog.Dismiss();
            _viewModel?.Action?.Invoke();
        }
    }
}
