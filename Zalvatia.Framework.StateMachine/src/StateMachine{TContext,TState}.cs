namespace Zalvatia.Framework.StateMachine
{
    using System.Collections.Generic;

    using Zalvatia.Framework.Logging;
    using Zalvatia.Framework.StateMachine.Exceptions;

    /// <summary>
    /// Generic state machine: one command at a time against the current state, with states and
    /// actions pooled per machine and bound to it when created.
    /// </summary>
    public abstract class StateMachine<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        private readonly InstancePool<TContext, TState, State<TContext, TState>> _states;
        private readonly InstancePool<TContext, TState, Action<TContext, TState>> _actions;

        private State<TContext, TState> _currentState;
        private State<TContext, TState> _historyState;

        private State<TContext, TState> _nextState;
        private Command<TContext, TState> _currentCommandContext;

        private SyncObject _stepSyncObj;
        private ILogger _logger;

        private SyncObject _clientSyncObj;
        private object[] _parameters;

        protected StateMachine()
        {
            // The cast assumes this instance is a TContext; it is checked only when the first
            // state is created.
            _states = new InstancePool<TContext, TState, State<TContext, TState>>(s => s.Context = (TContext)this);
            _actions = new InstancePool<TContext, TState, Action<TContext, TState>>(a => a.Context = (TContext)this);
        }

        public SyncObject ClientSyncObj
        {
            set
            {
                lock (this)
                {
                    _clientSyncObj = value;
                }
            }
        }

        /// <summary>
        /// Null until InitInstance has run, and ChangeState logs through it.
        /// </summary>
        public ILogger Logger => _logger;

        public State<TContext, TState> CurrentState => _currentState;

        public Command<TContext, TState> CurrentCommandContext
        {
            get { return _currentCommandContext; }
            set { _currentCommandContext = value; }
        }

        protected State<TContext, TState> HistoryState
        {
            get { return _historyState; }
            set { _historyState = value; }
        }

        protected SyncObject StepSyncObj
        {
            get { return _stepSyncObj; }
            set { _stepSyncObj = value; }
        }

        protected bool IsClientSyncObjPending => _clientSyncObj != null && !_clientSyncObj.IsSignalled;

        /// <summary>
        /// GetContextId
        /// </summary>
        /// <returns>Return GetContextId</returns>
        public abstract string ContextId { get; }

        public abstract string UniqueId { get; }

        /// <summary>
        /// GetInitialState
        /// </summary>
        /// <returns>Return InitialState</returns>
        public abstract State<TContext, TState> GetInitialState();

        public abstract void DispatchCommand(Command<TContext, TState> command);

        /// <summary>
        /// A Virtual Method Invoked to initialize instance privae member variables
        /// </summary>
        public virtual void InitInstance()
        {
            // The logger is named by UniqueId, not ContextId.
            _logger = LogManager.GetLogger(UniqueId);
        }

        /// <summary>
        /// A Virtual Method Invoked to create initial state and allow custom initialization
        /// </summary>
        public virtual void Create()
        {
            _currentState = GetInitialState();
        }

        /// <summary>
        /// A method Invoked to retrieve Referece to Action instance.
        /// Since Actions are globally available and can exist in multiple instance (of statemachine), this step creates an instance if needed
        /// </summary>
        /// <typeparam name="T">Type of Action Class</typeparam>
        /// <returns>Action class instance reference.</returns>
        public T GetAction<T>() where T : Action<TContext, TState>, new()
        {
            return _actions.GetInstance<T>();
        }

        public void DeleteActions()
        {
            _actions.DeleteInstances();
        }

        /// <summary>
        /// A method Invoked to retrieve Referece to State instance.
        /// Since States are globally available and can exist in multiple instance (of statemachine), this step creates an instance if needed
        /// </summary>
        /// <typeparam name="T">Type of State Class</typeparam>
        /// <returns>State class instance reference.</returns>
        public T GetState<T>() where T : State<TContext, TState>, new()
        {
            return _states.GetInstance<T>();
        }

        public void DeleteStates()
        {
            _states.DeleteInstances();
        }

        /// <summary>
        /// A method Invoked to restore last state Saved (from previous transition).
        /// </summary>
        public virtual void RestoreHistory()
        {
            // A null history, the default of SaveHistory, makes the next state null, so Run's loop
            // does not change state.
            var newState = _historyState;
            ChangeState(newState);
        }

        /// <summary>
        /// RetainClientSyncObj
        /// </summary>
        /// <param name="command">Command whose client sync object is retained</param>
        public void RetainClientSyncObj(Command command)
        {
            // Takes the last sync object of a non-generic command.
            ClientSyncObj = command.GetClientSyncObj();
        }

        /// <summary>
        /// A Virtual Method allowing subclass to perform some functionality before next state's "Enter" and "Do" methods are invoked
        /// </summary>
        /// <param name="state">
        /// Next state instance</param>
        /// <param name="parameters">
        /// Parameters to be passed to state with <b>ChangeState()</b> call.</param>

        public virtual void OnStateChange(State<TContext, TState> state, object[] parameters)
        {
        }

        /// <summary>
        /// Abstract method Invoked to wait for an array of futures invoked by the statemachine to be completed
        /// </summary>
        /// <param name="syncObj">
        /// Client SyncObject when invoking waiting near end of "execution".</param>
        /// <param name="wakeUpMask">
        /// WakeUp Mask</param>
        /// <param name="timeout">
        /// <p><b>Active wait</b>: If different then <b> -1 </b> specifies how long to wait for.</p>
        /// <p><b>Asynch wait</b>: If different then <b> -1 </b> specifies how long to wait for until timeout exception invoked.</p>
        /// </param>
        /// <returns>
        /// Returns is the wait operation was successful.</returns>
        public abstract EInterruptReason WaitOnActionDone(SyncObject syncObj, EInterruptReasonMask wakeUpMask, int timeout);

        /// <summary>
        /// Virtual Wait method Invoked to wait for an array of futures invoked by the statemachine to be completed
        /// </summary>
        /// <param name="syncArray">
        /// Array of Client SyncObject when invoking waiting near end of "execution".</param>
        /// <param name="wakeUpMask">
        /// WakeUp Mask</param>
        /// <param name="timeout">
        /// <p><b>Active wait</b>: If different then <b> -1 </b> specifies how long to wait for.</p>
        /// <p><b>Asynch wait</b>: If different then <b> -1 </b> specifies how long to wait for until timeout exception invoked.</p>
        /// </param>
        /// <param name="signalledIndex">
        /// Signalled index from wait operation
        /// </param>
        /// <returns>
        /// Returns is the wait operation was successful.</returns>
        public abstract EInterruptReason WaitOnActionDone(SyncObjectList syncArray, EInterruptReasonMask wakeUpMask, int timeout, out int signalledIndex);

        /// <summary>
        /// WaitOnActionDone
        /// </summary>
        /// <param name="syncArray">Parameter of type SyncObjectList</param>
        /// <returns>Return type as EInterruptReason</returns>
        public virtual EInterruptReason WaitOnActionDone(SyncObjectList syncArray)
        {
            // Waits with the default wake mask and a timeout of 0; how 0 is treated is left to the
            // override.
            int signalledIndex;
            return WaitOnActionDone(syncArray, EInterruptReasonMask.WakeMaskDefault, 0, out signalledIndex);
        }

        /// <summary>
        /// WaitOnActionDone
        /// </summary>
        /// <param name="syncObj">Parameter of type SyncObject</param>
        /// <returns>Return type as EInterruptReason</returns>
        public virtual EInterruptReason WaitOnActionDone(SyncObject syncObj)
        {
            return WaitOnActionDone(syncObj, EInterruptReasonMask.WakeMaskDefault, 0);
        }

        /// <summary>
        /// Run
        /// </summary>
        /// <param name="cmd">Command to execute</param>
        public virtual void Run(Command<TContext, TState> cmd)
        {
            var signalComplete = false;

            try
            {
                _currentCommandContext = cmd;
                if (cmd != null)
                {
                    // The double cast through object compiles, but throws at run time when the
                    // current state is not a TState.
                    signalComplete = cmd.Execute((TState)(object)_currentState);
                    cmd.SignalExecution();
                }

                // Loops because Enter or Do may ask for a further transition.
                while (_nextState != null)
                {
                    ProcessNextState();
                }

                if (signalComplete)
                {
                    cmd.SignalCompletion();
                }
            }
            finally
            {
                // Cleared even when a step throws; completion is then never signalled.
                _currentCommandContext = null;
            }
        }

        /// <summary>
        /// SelfTransition
        /// </summary>
        public void SelfTransition()
        {
            ChangeState(_currentState, new Action<TContext, TState>[0], null);
        }

        /// <summary>
        /// SelfTransition
        /// </summary>
        /// <param name="singleAction">Parameter as single Action</param>
        public void SelfTransition(Action<TContext, TState> singleAction)
        {
            ChangeState(_currentState, new[] { singleAction }, null);
        }

        /// <summary>
        /// SelfTransition
        /// </summary>
        /// <param name="parameters">Parameter as Array of Objects</param>
        public void SelfTransition(object[] parameters)
        {
            // Passes null actions, so the same state is re-entered with only the new parameters.
            ChangeState(_currentState, null, parameters);
        }

        /// <summary>
        /// Cleanup (Generic)
        /// </summary>
        /// <remarks>
        /// Cleanup (Generic)
        /// </remarks>
        public virtual void Cleanup()
        {
            Cleanup(new CleanupExceptionStop(ContextId));
        }

        /// <summary>
        /// Cancels every pooled action, then attaches the exception to the retained client sync
        /// object and clears the reference.
        /// </summary>
        public virtual void Cleanup(CleanupException cleanupException)
        {
            foreach (var action in _actions.Instances)
            {
                action.Cancel(cleanupException);
            }

            AttachException(ref _clientSyncObj, cleanupException);
        }

        /// <summary>
        /// Statemachine method to get the Current State.
        /// </summary>
        /// <returns>returns the current state.</returns>
        public virtual string GetCurrentState()
        {
            var name = string.Empty;
            if (_currentState != null)
            {
                name = _currentState.ToString();
            }
            return name;
        }

        /// <summary>
        /// NextStep
        /// </summary>
        public virtual void NextStep()
        {
            // Throws NullReferenceException when no step sync object has been set.
            _stepSyncObj.SignalCompletion();
        }

        /// <summary>
        /// ClearClientSyncObject
        /// </summary>
        /// <param name="syncObjectList">List of sync objects</param>
        public void ClearClientSyncObject(SyncObjectList syncObjectList)
        {
            // Drops the retained client sync object only when the list holds it.
            if (syncObjectList.Contains(_clientSyncObj))
            {
                _clientSyncObj = null;
            }
        }

        public void ChangeState<T>() where T : State<TContext, TState>, new()
        {
            ChangeState<T>(new Action<TContext, TState>[0], null);
        }

        public void ChangeState<T>(Action<TContext, TState> singleAction) where T : State<TContext, TState>, new()
        {
            ChangeState<T>(new[] {singleAction}, null);
        }

        public void ChangeState<T>(Action<TContext, TState>[] actionArray, object[] parameters)
            where T : State<TContext, TState>, new()
        {
            ChangeState(GetState<T>(), actionArray, parameters);
        }

        public void ChangeState<T>(object[] parameters) where T : State<TContext, TState>, new()
        {
            ChangeState<T>(new Action<TContext, TState>[0], parameters);
        }

        public void ChangeState<T>(Action<TContext, TState>[] actionArray) where T : State<TContext, TState>, new()
        {
            ChangeState<T>(actionArray, null);
        }

        public void ChangeState<T>(Action<TContext, TState> singleAction, object[] parameters)
            where T : State<TContext, TState>, new()
        {
            ChangeState<T>(new[] {singleAction}, parameters);
        }

        /// <summary>
        /// The sync object gets the exception at most once, because the reference is cleared right
        /// after.
        /// </summary>
        protected void AttachException(ref SyncObject syncObject, CleanupException cleanupException)
        {
            if (syncObject != null)
            {
                syncObject.AttachException(cleanupException);
                syncObject = null;
            }
        }

        protected void AddClientSyncObjToSignal(SyncObjectList syncObjectList)
        {
            if (_clientSyncObj != null)
            {
                syncObjectList.Add(_clientSyncObj);
            }
        }

        private void ChangeState(State<TContext, TState> nextState)
        {
            ChangeState(nextState, new Action<TContext, TState>[0], null);
        }

        /// <summary>
        /// The actions run right away on the calling thread; the state switch itself waits until
        /// Run processes it.
        /// </summary>
        private void ChangeState(State<TContext, TState> nextState,
            IEnumerable<Action<TContext, TState>> actionArray, object[] parameters)
        {
            _logger.Debug($"Change state from {_currentState} to {nextState}");

            // Throws NullReferenceException before Create has set the current state; each call
            // replaces the history saved before.
            _historyState = _currentState.SaveHistory();
            _nextState = nextState;
            _parameters = parameters;

            // Null runs no actions; a null element in the array throws.
            if (actionArray != null)
            {
                foreach (var action in actionArray)
                {
                    _logger.Debug("Execute action " + action);
                    action.Execute();
                }
            }
        }

        private void ProcessNextState()
        {
            // The old state exits before the switch, and OnStateChange sees the new state before
            // its Enter and Do.
            _currentState.Exit();
            var parameters = EnterNextState();

            OnStateChange(_currentState, parameters);

            _currentState.Enter();
            _currentState.Do(parameters);
        }

        private object[] EnterNextState()
        {
            // The parameters are cleared together with the next state, so each transition delivers
            // them once.
            var parameters = _parameters;

            _currentState = _nextState;
            _nextState = null;
            _parameters = null;

            return parameters;
        }
    }
}
