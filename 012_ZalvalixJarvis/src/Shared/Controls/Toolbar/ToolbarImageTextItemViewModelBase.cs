using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    /// <summary>
    /// The text view model is built before the image one; both are fixed for the item's lifetime.
    /// </summary>
    public abstract class ToolbarImageTextItemViewModelBase<IVM, TVM> : ToolbarItemViewModelBase
        where IVM : ImageViewViewModelBase
        where TVM : LocalizedTextViewViewModelBase
    {
        private readonly TVM _text;
        private readonly IVM _image;

        protected abstract TVM CreateLocalizedTextViewViewModel(string textId);

        protected abstract IVM CreateImageViewViewModel(int resourceId);

        public IVM Image
        {
            get { return _image; }
        }

        public TVM Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Both factory methods are abstract and called from here, before derived constructors run,
        /// so they must not use derived state.
        /// </summary>
        public ToolbarImageTextItemViewModelBase(int position, string textId, int resourceId)
        {
            Position = position;
            _text = CreateLocalizedTextViewViewModel(textId);
            _image = CreateImageViewViewModel(resourceId);
        }
    }
}
