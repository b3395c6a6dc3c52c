/*
 * Toolbar item that shows one line of text bound to the view model's Text and links the view's
 * Click event to the view model's Action. SetViewModel binds the tv1 child and subscribes the
 * handler, and detaching from the window undoes both.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Android.Content;
using Android.Widget;
using Android.Util;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarAccentTextItem
{
    public class ToolbarAccentTextItemView : LinearLayout, IToolbarItem<ToolbarAccentTextItemViewModelBase>
    {
        private ToolbarAccentTextItemViewModelBase _viewModel;
        private CustomTextView _textView;

        public ToolbarAccentTextItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarAccentTextItemViewModelBase ViewModel => _viewModel;

        public void SetViewModel(ToolbarAccentTextItemViewModelBase viewModel)
        {           
            _viewModel = viewModel;

            _textView = FindViewById<CustomTextView>(Resource.Id.tv1);
            _textView.SetViewModel(viewModel.Text);

            SetupBinding();
            // Subscribing to Click registers an Android click listener, which makes the view
            // clickable. This line must run after SetupBinding to leave the item non-clickable
            // while the handler stays attached.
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
