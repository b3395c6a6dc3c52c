/*
 * View model that supplies raw image bytes to CustomImageView through an optional callback given
 * at construction. Without a callback, LoadImageData returns an empty array, which the view treats
 * as no image.
 */
using System;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView
{
    public class ImageViewViewModel : ImageViewViewModelBase
    {
        public delegate byte[] GetImageData();

        private readonly GetImageData _getDataDelegate;

        public ImageViewViewModel(GetImageData loadImageDataCallback)
        {
            _getDataDelegate = loadImageDataCallback;
        }

        public ImageViewViewModel()
        {
        }

        /// <summary>
        /// Runs the callback on the caller's thread. For CustomImageView's byte path, that is a
        /// background task.
        /// </summary>
        public byte[] LoadImageData()
        {
            if (_getDataDelegate != null)
            {
                return _getDataDelegate.Invoke();
            }
            
            return new Byte[] { };
        }

        public GetImageData GetDataDelegate
        {
            get { return _getDataDelegate; }
        }
    }
}
