namespace Zalvatia.Framework.StateMachine
{
    using System;
    using System.Collections.Generic;

    using Zalvatia.Framework.Logging;
    using Zalvatia.Framework.StateMachine.Exceptions;

    public abstract class State
    {
        public override string ToString()
        {
            var fullName = base.ToString();
            // Drops the namespace. Example: "A.B.Idle" becomes "Idle".
            return fullName.Substring(fullName.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// A "Virtual Method" invoked when entering this state.
        /// </summary>
        /// <param name="context">
        /// Reference to StateMachine calling this method.</param>
        public virtual void Enter(StateMachine context)
        {
        }

        /// <summary>
        /// A "Virtual Method" invoked while in this state.
        /// </summary>
        /// <param name="context">
        /// Reference to StateMachine calling this method.</param>
        /// <param name="parameters">
        /// Parameters passed to state with <b>ChangeState()</b> call.</param>
        public virtual void Do(StateMachine context, object[] parameters)
        {
        }

        /// <summary>
        /// A "Virtual Method" invoked when exiting this state.
        /// </summary>
        /// <param name="context">
        /// Reference to StateMachine calling this method.</param>
        public virtual void Exit(StateMachine context)
        {
        }

        /// <summary>
        /// A "Virtual Method" allowing state to save state for later transitions back to this state
        /// </summary>
        /// <param name="context">
        /// Reference to StateMachine calling this method.</param>
        /// <returns>None.</returns>
        /// <remarks>
        /// State classes are reused accross instances for better Global memeory consumption.
        /// So, this <b>States</b> holds just state by data.
        /// If memeory usage is not an Issue, <b>States</b> can hold Member variables specifict to instance.
        /// In such cases, <b>SaveHistory</b> and <b>RestoreHistory()</b> in StateMachine must be used
        /// to save the changes and Restore them when returning to this state.
        /// </remarks>
        public virtual State SaveHistory(StateMachine context)
        {
            // Null by default, so RestoreHistory after a state that keeps no history would change
            // to a null state.
            return null;
        }
    }

    /// <summary>
    /// Runs one command at a time against the current state and applies any state change it asks
    /// for; states and actions are pooled, with one instance of each type per machine.
    /// </summary>
    public abstract class StateMachine
    {
        private readonly InstancePool<State> _states;
        private readonly InstancePool<Action> _actions;

        private State _currentState;

        private SyncObject _clientSyncObj;

        private State _nextState;
        private object[] _parameters;

        protected StateMachine()
        {
            _states = new InstancePool<State>();
            // Each pooled action is bound to this machine when it is created.
            _actions = new InstancePool<Action>(InitializeAction);
        }

        /// <summary>
        /// Set-only; the setter locks, while the members that read the field do not.
        /// </summary>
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

        public State CurrentState
        {
            get { return _currentState; }
            private set { _currentState = value; }
        }

        public Command CurrentCommandContext { get; private set; }
                
        protected State HistoryState { get; set; }

        protected SyncObject StepSyncObj { get; set; }

        protected ILogger Logger { get; private set; }

        /// <summary>
        /// GetContextId
        /// </summary>
        /// <returns>Return GetContextId</returns>
        public abstract string GetContextId();

        /// <summary>
        /// A Virtual Method Invoked to initialize instance privae member variables
        /// </summary>
        public virtual void InitInstance()
        {
            // InitInstance must run before any state change, because ChangeState logs through
            // Logger.
            Logger = ContextMap.GetLogger(GetContextId());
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
        public T GetAction<T>() where T : Action, new()
        {
            return _actions.GetInsantce<T>();
        }

        public void DeleteActions()
        {
            _actions.DeleteInstances();
        }

        /// <summary>
        /// Get InitialState
        /// </summary>
        /// <returns>Return InitialState</returns>
        public abstract State GetInitialState();

        /// <summary>
        /// A method Invoked to retrieve Referece to State instance.
        /// Since States are globally available and can exist in multiple instance (of statemachine), this step creates an instance if needed
        /// </summary>
        /// <typeparam name="T">Type of State Class</typeparam>
        /// <returns>State class instance reference.</returns>
        public T GetState<T>() where T : State, new()
        {
            return _states.GetInsantce<T>();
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
            var newState = HistoryState;
            ChangeState(newState);
        }

        public void RetainClientSyncObj(Command command)
        {
            ClientSyncObj = command.GetClientSyncObj();
        }

        /// <summary>
        /// A Virtual Method allowing subclass to perform some functionality before next state's "Enter" and "Do" methods are invoked
        /// </summary>
        /// <param name="state">
        /// Next state instance</param>
        /// <param name="parameters">
        /// Parameters to be passed to state with <b>ChangeState()</b> call.</param>

        public virtual void OnStateChange(State state, object[] parameters)
        {
        }

        /// <summary>
        /// Abstract method Invoked to wait for a future invoked by the statemachine to be completed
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
        /// Abstract method Invoked to wait for an array of futures invoked by the statemachine to be completed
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
        /// Waits with the default wake mask and a timeout of 0; what 0 means is left to the
        /// override.
        /// </summary>
        public virtual EInterruptReason WaitOnActionDone(SyncObjectList syncArray)
        {
            int signalledIndex;
            return WaitOnActionDone(syncArray, EInterruptReasonMask.WakeMaskDefault, 0, out signalledIndex);
        }

        public virtual EInterruptReason WaitOnActionDone(SyncObject syncObj)
        {
            return WaitOnActionDone(syncObj, EInterruptReasonMask.WakeMaskDefault, 0);
        }

        /// <summary>
        /// Order: execute, run SignalExecution, then apply every queued state change, and only then
        /// signal completion. Waiters therefore see the final state, unless SignalExecution already
        /// released them.
        /// </summary>
        public virtual void Run(Command cmd)
        {
            bool signalComplete = false;
            try
            {
                CurrentCommandContext = cmd;
                if (cmd != null)
                {
                    signalComplete = cmd.Execute(CurrentState);
                    cmd.SignalExecution();
                }

                // Loops because Enter or Do of the new state may ask for a further change.
                while (_nextState != null)
                {
                    ProcessNextState();
                }

                if (signalComplete == true)
                {
                    cmd.SignalCompletion();
                }
            }
            finally
            {
                // Cleared even when Execute or a state method throws; in that case completion is
                // never signalled.
                CurrentCommandContext = null;
            }
        }

        private void ProcessNextState()
        {
            // The old state exits before CurrentState is switched, and the new state enters only
            // after OnStateChange has seen it.
            CurrentState.Exit(this);
            var parameters = EnterNextState();

            OnStateChange(CurrentState, parameters);

            CurrentState.Enter(this);
            CurrentState.Do(this, parameters);
        }

        private object[] EnterNextState()
        {
            // The parameters are taken and cleared together with the next state, so a later
            // transition does not reuse them.
            var parameters = _parameters;

            CurrentState = _nextState;
            _nextState = null;
            _parameters = null;

            return parameters;
        }

        public void SelfTransition()
        {
            // The state changes to itself, so Exit, Enter and Do all run again.
            ChangeState(CurrentState, new Action[0], null);
        }

        public void SelfTransition(Action singleAction)
        {
            ChangeState(CurrentState, new[] { singleAction }, null);
        }

        public void ChangeState<T>() where T : State, new()
        {
            ChangeState<T>(new Action[0], null);
        }

        public void ChangeState<T>(Action singleAction) where T : State, new()
        {
            ChangeState<T>(new[] { singleAction }, null);
        }

        public void ChangeState<T>(Action[] actionArray, object[] parameters) where T : State, new()
        {
            ChangeState(GetState<T>(), actionArray, parameters);
        }

        public void ChangeState<T>(object[] parameters) where T : State, new()
        {
            ChangeState<T>(new Action[0], parameters);
        }

        public void ChangeState<T>(Action[] actionArray) where T : State, new()
        {
            ChangeState<T>(actionArray, null);
        }

        public void ChangeState<T>(Action singleAction, object[] parameters) where T : State, new()
        {
            ChangeState<T>(new[] { singleAction }, parameters);
        }
        
        /// <summary>
        /// History is saved from the outgoing state before the change. The actions run right away
        /// on this thread, while the state switch waits until Run's loop.
        /// </summary>
        private void ChangeState(State nextState, IEnumerable<Action> actionArray, object[] parameters)
        {
            Logger.Debug($"Change state from {_currentState} to {nextState}");
            // Overwrites the earlier history, so only the most recent transition can be restored.
            HistoryState = CurrentState.SaveHistory(this);
            _nextState = nextState;
            _parameters = parameters;

            // A null array runs no actions; a null element inside the array throws.
            if (actionArray != null)
            {
                foreach (var action in actionArray)
                {
                    Logger.Debug("Execute action " + action);
                    action.Execute();
                }
            }
        }

        private void ChangeState(State nextState)
        {
            ChangeState(nextState, new Action[0], null);
        }

        /// <summary>
        /// Cleanup (Generic)
        /// </summary>
        /// <remarks>
        /// Cleanup (Generic)
        /// </remarks>
        public virtual void Cleanup()
        {
            Cleanup(new CleanupExceptionStop(GetContextId()));
        }

        /// <summary>
        /// Every action that was ever pooled is cancelled, not only the running ones; the retained
        /// client sync object then gets the exception and is cleared.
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
        /// The exception is attached and the reference cleared, so it is delivered at most once.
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

        protected bool IsClientSyncObjPending()
        {
            // True only while a client is still waiting on the retained sync object.
            return _clientSyncObj != null && !_clientSyncObj.IsSignalled;
        }

        public virtual string GetCurrentState()
        {
            var name = string.Empty;
            if (CurrentState != null)
            {
                name = CurrentState.ToString();
            }
            return name;
        }

        /// <summary>
        /// NextStep
        /// </summary>
        public virtual void NextStep()
        {
            // Throws NullReferenceException when StepSyncObj has not been set.
            StepSyncObj.SignalCompletion();
        }

        public void ClearClientSyncObject(SyncObjectList syncObjectList)
        {
            // The retained client sync object is dropped only when it is in the given list.
            if (syncObjectList.Contains(_clientSyncObj))
            {
                _clientSyncObj = null;
            }
        }

        private void InitializeAction(Action action)
        {
            action.Context = this;
        }

    }
}
