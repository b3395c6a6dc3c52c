/*
 * Toolbar item pairing a localized text view model with an image view model. Both are built once
 * by subclass factories during construction and exposed read-only, and the generic parameters let
 * a subclass fix their concrete types.
 */
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public abstract class ToolbarImageTextItemViewModelBase<IVM, TVM> : ToolbarItemViewModelBase
        where IVM : ImageViewViewModelBase
        where TVM : LocalizedTextViewViewModelBase
    {
        /// <summary>
        /// Positions of the edit toolbars' items: cancel on the left, then edit, delete and undo.
        /// </summary>
        public static class TechId
        {
            public const int ButtonCancel = 0;
            public const int ButtonEdit = 1;
            public const int ButtonDelete = 2;
            public const int ButtonUndo = 3;
        }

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
        /// The text is created before the image. Both factories are virtual calls made from this
        /// constructor, so they run before any derived constructor body.
        /// </summary>
        public ToolbarImageTextItemViewModelBase(int position, string textId, int resourceId)
        {
            Position = position;
            _text = CreateLocalizedTextViewViewModel(textId);
            _image = CreateImageViewViewModel(resourceId);
        }
    }
}
