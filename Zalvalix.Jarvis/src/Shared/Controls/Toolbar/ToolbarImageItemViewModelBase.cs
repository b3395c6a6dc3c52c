/*
 * Toolbar item holding one image view model that a subclass builds from a resource id.
 */
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public abstract class ToolbarImageItemViewModelBase<T> : ToolbarItemViewModelBase where T : ImageViewViewModelBase
    {
        private readonly T _image;

        protected abstract T CreateImageViewModel(int resourceId);

        public T Image
        {
            get { return _image; }
        }

        /// <summary>
        /// CreateImageViewModel is a virtual call from this constructor, so the override runs
        /// before the derived constructor's body and must not rely on fields set there.
        /// </summary>
        public ToolbarImageItemViewModelBase(int position, int resourceId)
        {
            Position = position;
            _image = CreateImageViewModel(resourceId);
        }
    }
}
