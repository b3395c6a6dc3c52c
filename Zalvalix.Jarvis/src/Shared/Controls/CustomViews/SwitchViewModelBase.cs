/*
 * Holds a boolean switch state and raises ValueChanged only when the new value differs, so setting
 * the same value twice notifies once.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public class SwitchViewModelBase : ViewModelBase
    {

        public event EventHandler<EventArgs> ValueChanged;
        private bool _value;

        public bool Value
        {
            get {
                return _value;
            }
            set {
                if (_value != value)
                {
                    _value = value;
                    NotifyValueChanged();
                }
            }
        }

        private void NotifyValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

    }
}
