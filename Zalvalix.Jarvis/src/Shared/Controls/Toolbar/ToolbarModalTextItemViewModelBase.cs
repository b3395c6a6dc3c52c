/*
 * Toolbar text item with a start padding. The position-only constructor gives a plain text view
 * model and the text-id constructors give a localized one. Only the three-argument form changes
 * the padding.
 */
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public class ToolbarModalTextItemViewModelBase : ToolbarItemViewModelBase
    {
        private readonly CustomTextViewModelBase _text;

        public CustomTextViewModelBase Text
        {
            get { return _text; }
        }
        
        public int PaddingStart
        {
            get { return _paddingStart; }
        }
        /// <summary>
        /// The initializer runs before any constructor body, so 20 holds for the first two
        /// constructors and the third overwrites it; because the field is readonly, it cannot
        /// change after construction.
        /// </summary>
        private readonly int _paddingStart = 20;

        public ToolbarModalTextItemViewModelBase(int position)
        {
            Position = position;
            _text = CreateTextViewModel();
        }

        public ToolbarModalTextItemViewModelBase(int position, string textId)
        {
            Position = position;
            _text = CreateLocalizedTextViewModel(textId);
        }

        public ToolbarModalTextItemViewModelBase(int position, string textId, int paddingStart)
        {
            Position = position;
            _text = CreateLocalizedTextViewModel(textId);
            _paddingStart = paddingStart;
        }

        private LocalizedTextViewViewModelBase CreateLocalizedTextViewModel(string textId)
        {
            return new LocalizedTextViewViewModelBase(textId);
        }

        private TextViewViewModelBase CreateTextViewModel()
        {
            return new TextViewViewModelBase();
        }
    }
}
