/*
 * Binds the tv1 child to the view model's Text and connects the view's Click event to the view
 * model's Action. Both are removed when the view leaves the window.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Android.Content;
using Android.Widget;
using Android.Util;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarTextItem
{
    public class ToolbarTextItemView : LinearLayout, IToolbarItem<ToolbarTextItemViewModelBase>
    {
        private ToolbarTextItemViewModelBase _viewModel;
        private CustomTextView _textView;

        public ToolbarTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarTextItemViewModelBase ViewModel => _viewModel;

        public void SetViewModel(ToolbarTextItemViewModelBase viewModel)
        {           
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tv1);
            _textView.SetViewModel(viewModel.Text);

            SetupBinding();
            // Clickable is cleared after the Click subscription, which would otherwise leave the
            // view clickable, so touches do not reach OnClick.
            Clickable = false;
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

      
        private void ReleaseBinding()
        {
            Click -= OnClick;
          
            // The null check covers a view that detaches before SetViewModel has run.
            _textView?.ReleaseBinding();
        }

        private void SetupBinding()
        {
            Click += OnClick;
        }
        private void OnClick(object sender, System.EventArgs e)
        {
            _viewModel.Action?.Invoke();
        }
    }
}
