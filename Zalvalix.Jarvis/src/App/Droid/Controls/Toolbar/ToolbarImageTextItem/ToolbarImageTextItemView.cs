/*
 * Two toolbar items that show an image with a title and keep their selected state and visibility
 * in step with the view model. SetViewModel looks up the tvTitle and img children and binds them.
 * It copies the current Selected and Visibility onto the view, then subscribes to Click and to the
 * view model's SelectedChanged and VisibilityChanged events. Change events are applied through the
 * current activity's RunOnUiThread, so the handlers work whichever thread raises them. Detaching
 * from the window removes every subscription and releases both child bindings. The two classes
 * follow the same steps, but only the internal one also checks for a null view model in its click
 * handler.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;

using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Common.Droid.Helper;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem
{
    internal class ToolbarImageFullTextItemView : LinearLayout, IToolbarItem<ToolbarImageFullTextItemViewModel>
    {
        private ToolbarImageFullTextItemViewModel _viewModel;
        private CustomTextView _textView;
        private CustomImageView _imageView;

        public ToolbarImageFullTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarImageFullTextItemViewModel ViewModel => _viewModel;

        public void SetViewModel(ToolbarImageFullTextItemViewModel viewModel)
        {
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tvTitle);
            _imageView = FindViewById<CustomImageView>(Resource.Id.img);

            _textView.SetViewModel(viewModel.Text);
            _imageView.SetViewModel(viewModel.Image);
            
            // The current state is copied before subscribing, so the view matches the model even
            // if no change event ever fires.
            Selected = _viewModel.Selected;
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            
            SetupBinding();
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            _viewModel?.Action?.Invoke();
        }

        private void OnSelectedChanged(object sender, System.EventArgs e)
        {
            // If GetActivity returns null, the change is dropped. The lambda reads Selected when
            // it runs on the UI thread, not when the event was raised.
            ViewHelper.GetActivity()?.RunOnUiThread(() => Selected = _viewModel.Selected);
        }

        private void SetupBinding()
        {
            Click += OnClick;

            // These subscriptions keep the view reachable from the view model until ReleaseBinding
            // removes them.
            _viewModel.SelectedChanged += OnSelectedChanged;
            _viewModel.VisibilityChanged += OnVisibilityChanged;
        }

        private void OnVisibilityChanged(object sender, System.EventArgs e)
        {
            ViewHelper.GetActivity()?.RunOnUiThread(() => Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility));
        }

        private void ReleaseBinding()
        {
            Click -= OnClick;

            // _viewModel is still null if the view detaches before SetViewModel was ever called,
            // and this guard avoids a NullReferenceException in that case.
            if (_viewModel != null)
            {
                _viewModel.SelectedChanged -= OnSelectedChanged;
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
            }
            _textView?.ReleaseBinding();
            _imageView?.ReleaseBinding();
        }
    }
    public class ToolbarImageTextItemView : LinearLayout, IToolbarItem<ToolbarImageTextItemViewModel>
    {
        private ToolbarImageTextItemViewModel _viewModel;
        private CustomTextView _textView;
        private CustomImageView _imageView;

        public ToolbarImageTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarImageTextItemViewModel ViewModel => _viewModel;

        /// <summary>
        /// Each call subscribes again without removing earlier handlers, so it is meant to run once
        /// per attach, with OnDetachedFromWindow undoing it.
        /// </summary>
        public void SetViewModel(ToolbarImageTextItemViewModel viewModel)
        {
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tvTitle);
            _imageView = FindViewById<CustomImageView>(Resource.Id.img);

            _textView.SetViewModel(viewModel.Text);
            _imageView.SetViewModel(viewModel.Image);
            
            Selected = _viewModel.Selected;
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            
            SetupBinding();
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
            ViewHelper.GetActivity()?.RunOnUiThread(() => Selected = _viewModel.Selected);
        }

        private void SetupBinding()
        {
            Click += OnClick;

            _viewModel.SelectedChanged += OnSelectedChanged;
            _viewModel.VisibilityChanged += OnVisibilityChanged;
        }

        private void OnVisibilityChanged(object sender, System.EventArgs e)
        {
            // Visibility is evaluated again from the model on the UI thread; if no activity is
            // available, the update is skipped.
            ViewHelper.GetActivity()?.RunOnUiThread(() => Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility));
        }

        private void ReleaseBinding()
        {
            Click -= OnClick;

            if (_viewModel != null)
            {
                _viewModel.SelectedChanged -= OnSelectedChanged;
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
            }

            _textView?.ReleaseBinding();
            _imageView?.ReleaseBinding();
        }
    }
}
