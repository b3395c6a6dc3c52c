/*
 * Base view model for image views whose source is given either as a string id or as an integer
 * resource id. Changing either one raises ImageChanged so the view reloads. An Action taking an
 * object is stored for the view to call.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public abstract class ImageViewViewModelBase : ViewModelBase
    {
        public event EventHandler ImageChanged;

        private int _resourceId;

        private string _imageId;

        private Action<object> _action;

        public Action<object> Action
        {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        public string ImageId
        {
            get {
                return _imageId;
            }
            set {
                if (value != _imageId)
                {
                    _imageId = value;
                    NotifySourceChanged();
                }
            }
        }

        public int ResourceId
        {
            get {
                return _resourceId;
            }
            set {
                if (_resourceId != value)
                {
                    _resourceId = value;
                    NotifySourceChanged();
                }
            }
        }

        /// <summary>
        /// Public so that callers can force a reload without changing either id; the setters call
        /// it only when a value differs.
        /// </summary>
        public void NotifySourceChanged()
        {
            ImageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
