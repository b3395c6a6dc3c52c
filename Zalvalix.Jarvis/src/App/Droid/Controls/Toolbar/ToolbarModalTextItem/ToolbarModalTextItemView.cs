/*
 * Toolbar text item like the plain text item, but it also indents its text by the view model's
 * PaddingStart. That value is given in dp and converted to pixels for the current display. The
 * click handler is bound in SetViewModel and removed when the view detaches.
 */
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Android.Content;
using Android.Widget;
using Android.Util;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarModalTextItem
{
    public class ToolbarModalTextItemView : LinearLayout, IToolbarItem<ToolbarModalTextItemViewModelBase>
    {
        private ToolbarModalTextItemViewModelBase _viewModel;
        private CustomTextView _textView;

        public ToolbarModalTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarModalTextItemViewModelBase ViewModel => _viewModel;

        public void SetViewModel(ToolbarModalTextItemViewModelBase viewModel)
        {           
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tv1);
            _textView.SetViewModel(viewModel.Text);

            var numInPx = PixelHelper.DpToPixel(viewModel.PaddingStart, Context);
            // SetPadding takes left, top, right and bottom in pixels, so any top, right or bottom
            // padding from the layout is replaced with 0.
            _textView.SetPadding(numInPx, 0, 0, 0);

            SetupBinding();
            // Set after SetupBinding because adding the Click handler makes the view clickable.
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
