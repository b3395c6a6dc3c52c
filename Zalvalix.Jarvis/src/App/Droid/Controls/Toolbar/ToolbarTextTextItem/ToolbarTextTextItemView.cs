/*
 * Toolbar item with a main text (tv1) and a secondary text (tv0), whose selected state follows the
 * view model. SetViewModel binds both texts, copies Selected, then subscribes to Click and
 * SelectedChanged. Selection changes are applied on the UI thread through the current activity.
 * Detaching removes the subscriptions and releases both text bindings. Unlike the image-text
 * items, this item does not track visibility.
 */
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

using Android.Content;
using Android.Widget;
using Android.Util;


namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarTextTextItem
{
    public class ToolbarTextTextItemView : LinearLayout, IToolbarItem<ToolbarTextTextViewModelBase>
    {

        private ToolbarTextTextViewModelBase _viewModel;
        private CustomTextView _tvText;
        private CustomTextView _tvSubText;

        public ToolbarTextTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarTextTextViewModelBase ViewModel => _viewModel;
        public void SetViewModel(ToolbarTextTextViewModelBase viewModel)
        {
            _viewModel = viewModel;

            _tvText = FindViewById<CustomTextView>(Resource.Id.tv1);
            _tvText.SetViewModel(viewModel.Text);

            _tvSubText = FindViewById<CustomTextView>(Resource.Id.tv0);
            _tvSubText.SetViewModel(viewModel.SubText);
                       
            Selected = _viewModel.Selected;

            SetupBinding();
            // Cleared after SetupBinding, since attaching the Click handler makes the view
            // clickable again.
            Clickable = false;
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            _viewModel.Action?.Invoke();
        }

        private void OnSelectedChanged(object sender, System.EventArgs e)
        {
            // Runs through RunOnUiThread, so the handler works whichever thread raises
            // SelectedChanged. Nothing happens when no activity is found.
            ViewHelper.GetActivity()?.RunOnUiThread(() => Selected = _viewModel.Selected);
        }

        private void SetupBinding()
        {
            Click += OnClick;
            _viewModel.SelectedChanged += OnSelectedChanged;
        }

        private void ReleaseBinding()
        {
            Click -= OnClick;

            // Guards the case where the view detaches before any view model was set.
            if (_viewModel != null)
            {
                _viewModel.SelectedChanged -= OnSelectedChanged;
            }
            _tvText?.ReleaseBinding();
            _tvSubText?.ReleaseBinding();
        }
    }
}
