/*
 * Concrete text view model holding plain text. GetText returns the stored field, and every real
 * change raises the base TextChanged event.
 */
namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public class TextViewViewModelBase : CustomTextViewModelBase
    {
        private string _text;

        public virtual string Text 
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    NotifyTextSourceChanged();
                }
            }
        }

        public void AppendLine(string text)
        {
            // Joins with a newline unless the current text is null or empty: "a" plus "b" gives a,
            // a newline, then b, while empty text plus "b" gives "b". Assigning through Text
            // raises the event only if the result differs.
            Text = string.IsNullOrEmpty(Text) ? text : string.Format("{0}\n{1}", Text, text);
        }

        public override string GetText()
        {
            return _text;
        }
    }
}
