using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     An action supposed to be an atomic operation executed by the state machine.
    ///     Actions can be immediate or a long term asynchronous operation. (for the latter they should
    ///     provide Cancel() function as well). There can be different actions assosiated with the same
    ///     state machine and only one of them should be active at any time.
    ///     There can be an active action and active state at the same time and each action (long term)
    ///     should have a Cancel function in order to prevent the inconsistent state of this two.
    /// </summary>
    public abstract class Action<TContext, TState, TResult> : Action<TContext, TState>
        where TContext : StateMachine<TContext, TState> 
        where TState : AbstractState<TContext, TState> 
    {
        /// <summary>
        /// Signal the client the result of the actions.
        /// </summary>
        public void Done(TResult result)
        {
            // Uses the base path, so a null result ends in a plain completion, not a result.
            base.Done(result);
        }

        /// <summary>
        /// Retrieve the server sync object as a result sync object
        /// </summary>
        public ResultSyncObject<TResult> GetResultServerSyncObj()
        {
            // Throws InvalidCastException if the server sync object is not a
            // ResultSyncObject<TResult>. It returns null if there is none.
            return (ResultSyncObject<TResult>)(GetServerSyncObj());
        }
    }

    /// <summary>
    ///     An action supposed to be an atomic operation executed by the state machine.
    ///     Actions can be immediate or a long term asynchronous operation. (for the latter they should
    ///     provide Cancel() function as well). There can be different actions assosiated with the same
    ///     state machine and only one of them should be active at any time.
    ///     There can be an active action and active state at the same time and each action (long term)
    ///     should have a Cancel function in order to prevent the inconsistent state of this two.
    /// </summary>
    public abstract class Action<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState> 
    {
        private TContext _context;

        private SyncObject _serverSyncObj;

        private SyncObject _clientSyncObj;

        #region Public interface

        /// <summary>
        ///     Context in which action is effective.
        /// </summary>
        public TContext Context
        {
            get
            {
                return _context;
            }
            internal set
            {
                // Assigned only by this assembly. The setter is internal, so one action is bound
                // to a single machine's context.
                _context = value; // this action cannot be shared between two different state machine instances
            }
        }

        /// <summary>
        ///     Primary entry point of every derived class.
        ///     In this method you should start your action.
        ///     Signal is terminated when either the sync object provided from the ExecuteAction method is terminated or Done()
        ///     is called explicitly anywhere in your implementation
        /// </summary>
        public virtual void Execute()
        {
            // Stores the sync object of the asynchronous work, or null, so that Cancel can reach
            // it later.
            _serverSyncObj = ExecuteAction();
        }

        protected abstract SyncObject ExecuteAction();

        public virtual void Cancel()
        {
            // Context must be assigned before Cancel, otherwise NullReferenceException is thrown.
            // Without an explicit exception, a CleanupExceptionStop is used.
            Cancel(new CleanupExceptionStop(_context.ContextId));
        }

        public virtual void Cancel(CleanupException cleanupException)
        {
            // The exception is attached to each present sync object, which is then dropped, so a
            // later Done signals nothing.
            if (_clientSyncObj != null)
            {
                _clientSyncObj.AttachException(cleanupException);
                _clientSyncObj = null;
            }
            if (_serverSyncObj != null)
            {
                _serverSyncObj.AttachException(cleanupException);
                _serverSyncObj = null;
            }
        }

        /// <summary>
        /// Set the client sync object ownership.
        /// Actual signal is done at the #Done() function
        /// </summary>
        /// <param name="syncObj"> An opaque pointer identifying sync primitives </param>        
        public virtual void SetClientSyncObj(SyncObject syncObj)
        {
            _clientSyncObj = syncObj;
        }

        /// <summary>
        /// Get the sync object set by the client.
        /// </summary>
        public virtual SyncObject GetClientSyncObj()
        {
            return _clientSyncObj;
        }

        /// <summary>
        /// Get the server sync object. This one is used by the server for signalling internally or on cancel
        /// </summary>
        public virtual SyncObject GetServerSyncObj()
        {
            return _serverSyncObj;
        }        

        #endregion

        public void Done()
        {
            Done(null);
        }

        protected virtual void Done(object result)
        {
            // The server object is only dropped, never signalled here.
            _serverSyncObj = null;    // Server sync object should be deleted already by server itself!!! (Technically deleted on Done after signalling)
            if (_clientSyncObj != null)
            {
                // A result is signalled only when it is non-null and the client object can carry
                // one. Otherwise the client gets a plain completion.
                if (result != null && _clientSyncObj is ResultSyncObjectBase)
                {
                    ((ResultSyncObjectBase)(_clientSyncObj)).SignalCompletion(result);
                }
                else
                {
                    _clientSyncObj.SignalCompletion();
                }
                // Cleared after signalling, so repeated calls to Done do nothing.
                _clientSyncObj = null;
            }
        }
    }
}
