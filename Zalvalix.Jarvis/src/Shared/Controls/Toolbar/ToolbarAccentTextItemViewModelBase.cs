/*
 * Toolbar item carrying one text view model, chosen once by the constructor used. The
 * position-only form gives a plain TextViewViewModelBase whose text is set later, and the text-id
 * form gives a LocalizedTextViewViewModelBase. Either one is exposed as CustomTextViewModelBase
 * and cannot be replaced afterwards.
 */
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public class ToolbarAccentTextItemViewModelBase : ToolbarItemViewModelBase
    {
        private readonly CustomTextViewModelBase _text;

        public CustomTextViewModelBase Text
        {
            get { return _text; }
        }

        public ToolbarAccentTextItemViewModelBase(int position)
        {
            Position = position;
            _text = CreateTextViewModel();
        }

        public ToolbarAccentTextItemViewModelBase(int position, string textId)
        {
            Position = position;
            _text = CreateLocalizedTextViewModel(textId);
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
