/*
 * Android image view bound to an ImageViewViewModel. SetViewModel subscribes to the model's image
 * and visibility events, applies the current visibility and loads the image. SetImage picks its
 * source in this order: a non-zero ResourceId, then a drawable looked up by the name in ImageId,
 * and otherwise raw bytes from the model's loader. The bytes are decoded to a bitmap on a
 * background task and shown on the UI thread. The view recycles the bitmap it decoded before each
 * new image and when bindings are released on detach.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView
{
    public class CustomImageView : ImageView, ICustomImageView<ImageViewViewModel>
    {
        ImageViewViewModel _viewModel;
        /// <summary>
        /// Holds only bitmaps decoded by this view. Resource images are not stored here, so
        /// RecycleBitmap leaves them alone.
        /// </summary>
        private Bitmap _bitmap;

        public ImageViewViewModel ViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        public CustomImageView(Context context) : base(context) { }
        public CustomImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public CustomImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        
        public void SetViewModel(ImageViewViewModel viewModel)
        {
            _viewModel = viewModel;
            SetupBinding();
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            SetImage();
        }

        public void SetupBinding()
        {
            _viewModel.ImageChanged += OnImageChanged;
            _viewModel.VisibilityChanged += OnVisibilityChanged;
        }

        public void ReleaseBinding()
        {
            if (_viewModel != null)
            {
                // The decoded bitmap is recycled together with the unsubscription, so a detached
                // view keeps no decoded pixels.
                RecycleBitmap();
                _viewModel.ImageChanged -= OnImageChanged;
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// The reload is posted to the UI thread through the view's Context, which must be an
        /// Activity for this cast to succeed.
        /// </summary>
        private void OnImageChanged(object sender, EventArgs e)
        {
            ((Activity)Context).RunOnUiThread(SetImage);
        }

        private void SetImage()
        {
            // Dropping the previous decoded bitmap first means that switching to a resource image
            // also frees it.
            RecycleBitmap();

            if (_viewModel.ResourceId != 0)
            {
                SetImageResource(_viewModel.ResourceId);
            }
            else if (!string.IsNullOrEmpty(_viewModel.ImageId))
            {
                // Reflection reads the static field of Resource.Drawable whose name equals
                // ImageId. A name with no matching field makes GetField return null, and GetValue
                // then throws.
                var resourceId = (int)typeof(Resource.Drawable).GetField(_viewModel.ImageId).GetValue(null);
                SetImageResource(resourceId);
            }
            else
            {
                // Loading and decoding run off the UI thread. Only SetImageBitmap is posted back
                // to it.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    var data = _viewModel.LoadImageData();
                    // Null or empty data leaves the view without a new image. This is the result
                    // when the model has no loader, because LoadImageData then returns an empty
                    // array.
                    if (data != null && data.Length > 0 )
                    {
                        _bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                        ViewHelper.GetActivity().RunOnUiThread(() => { SetImageBitmap(_bitmap); });
                    }
                });
            }
        }

        /// <summary>
        /// The update runs through the application object's active activity rather than through the
        /// view's own Context.
        /// </summary>
        private void OnVisibilityChanged(object sender, EventArgs e)
        {
            ((DistoApplication)Application.Context).ActiveActivity.RunOnUiThread(() =>
            {
                Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            });
        }
        
        private void RecycleBitmap()
        {
            if (_bitmap != null)
            {
                // The view is cleared before Recycle so it never draws a recycled bitmap.
                SetImageBitmap(null);
                _bitmap.Recycle();
                _bitmap = null;
            }
        }
    }
}
