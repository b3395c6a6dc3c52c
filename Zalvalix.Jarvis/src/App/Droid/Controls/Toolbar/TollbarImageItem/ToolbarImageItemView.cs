/*
 * Android toolbar item that shows a single image and runs its view model's Action when tapped.
 * SetViewModel finds the img child, hands it the image view model and subscribes the click
 * handler. Detaching from the window removes that handler and releases the image view's binding. A
 * small view model subclass builds the image view model from a drawable resource id.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.TollbarImageItem
{
    public class ToolbarImageItemView : LinearLayout, IToolbarItem<ToolbarImageItemViewModel>
    {
        private ToolbarImageItemViewModel _viewModel;
        private CustomImageView _imageView;

        public ToolbarImageItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ToolbarImageItemViewModel ViewModel => _viewModel;

        public void SetViewModel(ToolbarImageItemViewModel viewModel)
        {           
            _viewModel = viewModel;

            // The layout must already contain a child with the img id; if it is missing,
            // _imageView is null and the next line throws.
            _imageView = FindViewById<CustomImageView>(Resource.Id.img);
            _imageView.SetViewModel(viewModel.Image);

            SetupBinding();
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

      
        private void ReleaseBinding()
        {
            Click -= OnClick;
          
            _imageView?.ReleaseBinding();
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
    public class ToolbarImageItemViewModel : ToolbarImageItemViewModelBase<ImageViewViewModel>
    {
        public ToolbarImageItemViewModel(int position, int resourceId) : base(position, resourceId)
        {
        }

        /// <summary>
        /// Gives the base class an ImageViewViewModel that carries only the resource id; the base
        /// class decides when this is called.
        /// </summary>
        protected override ImageViewViewModel CreateImageViewModel(int resourceId) => new ImageViewViewModel
        {
            ResourceId = resourceId
        };
    }
}
