/*
 * Abstract base for text view models that leaves text retrieval to subclasses and tracks an
 * optional color, raising TextChanged or ColorChanged so views can refresh.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public abstract class CustomTextViewModelBase : ViewModelBase
    {
        public event EventHandler TextChanged;
        public event EventHandler ColorChanged;

        private int _color;
        /// <summary>
        /// Lets views tell an explicitly assigned color apart from the default 0; once any value is
        /// assigned it stays true.
        /// </summary>
        private bool _isColorSet;

        private Action<string> _action;
        public Action<string> Action
        {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        public abstract string GetText();

        public int Color
        {
            get {
                return _color;
            }
            // Unlike the text setters, assigning the same color again still raises ColorChanged.
            set {
                _color = value;
                _isColorSet = true;
                NotifyColorChanged();
            }
        }

        public bool IsColorSet => _isColorSet;

        protected void NotifyTextSourceChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyColorChanged()
        {
            ColorChanged?.Invoke(this, EventArgs.Empty);
        }
    }

}
