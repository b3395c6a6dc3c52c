/*
 * Tracks an enum-valued builder state as a committed current value plus a pending next value, with
 * three change flags for position, elements and layers. Callers set NextState and call the Set
 * methods as changes happen, then call CommitNextState. That call adopts the pending state and
 * runs the matching callbacks. The non-generic base lets code commit without knowing the enum
 * type.
 */
using System;
using System.Reflection;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public abstract class BuilderStateManager
    {
        /// <summary>
        /// Protected so the generic subclass can clear each flag after running its callback.
        /// </summary>
        protected bool PositionChanged;
        protected bool ElementChanged;
        protected bool LayerChanged;
        
        public bool HasPositionChange
        {
            get
            {
                return PositionChanged;
            }
        }

        public bool HasElementChange
        {
            get
            {
                return ElementChanged;
            }
        }

        public bool HasLayerChange
        {
            get
            {
                return LayerChanged;
            }
        }

        public void SetPositionChanged()
        {
            PositionChanged = true;
        }

        public void SetElementChanged()
        {
            ElementChanged = true;
        }

        public void SetLayerChanged()
        {
            LayerChanged = true;
        }

        public abstract bool HasStateChange { get; }

        public abstract void CommitNextState(Action onStateChanged, Action onPositionChanged, Action onElementsChanged, Action onLayerChanged);
    }

    public class BuilderStateManager<TState> : BuilderStateManager
    {
        private TState _currentState;
        private TState _nextState;

        public BuilderStateManager(TState initState)
        {
            // Only enum types are accepted; any other TState throws at construction.
            if (typeof(TState).GetTypeInfo().IsEnum == false)
            {
                throw new TypeInitializationException(typeof(TState).FullName, null);
            }

            _currentState = initState;
            _nextState = initState;
        }

        public TState NextState
        {
            get { return _nextState; }
            set
            {
                _nextState = value;
            }
        }

        public TState CurrentState
        {
            get { return _currentState; }
        }

        public override bool HasStateChange
        {
            get
            {
                return (_currentState.Equals(_nextState) == false);
            }
        }

        public override void CommitNextState(Action onStateChanged, Action onPositionChanged, Action onElementsChanged, Action onLayerChanged)
        {
            // Measured before the assignment below, which would otherwise make the two values
            // always equal.
            bool stateChanged = (_currentState.Equals(_nextState) == false);

            _currentState = _nextState;

            // Callbacks run in the order state, layer, position, elements. Example: with current
            // A, next B and only SetPositionChanged called, onStateChanged then onPositionChanged
            // run and CurrentState becomes B.
            if (stateChanged)
            {
                onStateChanged.Invoke();
            }

            if (HasLayerChange)
            {
                onLayerChanged.Invoke();
                // Each flag is cleared after its callback returns. A matching Set call made inside
                // that callback is therefore lost, and a callback that throws leaves its flag set.
                LayerChanged = false;
            }

            if (PositionChanged)
            {
                onPositionChanged.Invoke();
                PositionChanged = false;
            }

            if (HasElementChange)
            {
                onElementsChanged.Invoke();
                ElementChanged = false;
            }
        }
    }
}
