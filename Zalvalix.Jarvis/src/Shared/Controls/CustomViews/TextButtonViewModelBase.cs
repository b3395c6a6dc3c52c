/*
 * Adds a text label to the button view model. Text raises TextChanged only on a real change, and
 * it is virtual so subclasses can replace how the label is stored or produced.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public class TextButtonViewModelBase : ButtonViewModelBase
    {

        public event EventHandler TextChanged;

        private string _text;

        public virtual string Text
        {
            get {
                return _text;
            }
            set {
                if (_text != value)
                {
                    _text = value;
                    NotifyTextChanged();
                }
            }
        }

        private void NotifyTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

    }
}
