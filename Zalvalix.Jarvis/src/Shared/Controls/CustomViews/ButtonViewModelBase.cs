/*
 * Base view model for buttons that stores two callbacks taking an object, one for a normal press
 * and one for a long press. It never invokes either; views or subclasses read and call them.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{

    public abstract class ButtonViewModelBase : ViewModelBase
    {
        private Action<object> _action;
        private Action<object> _longPressAction;

        public Action<object> Action
        {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        public Action<object> LongPressAction
        {
            get {
                return this._longPressAction;
            }
            set {
                this._longPressAction = value;
            }
        }
    }
}
