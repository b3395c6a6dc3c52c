using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    public abstract class Action
    {
        /// <summary>
        /// A reference to the state machine instance
        /// </summary>
        protected StateMachine StateMachine;

        /// <summary>
        /// Sync object of the underlying async operation (if exist at all)
        /// </summary>
        protected SyncObject ServerSyncObj;

        /// <summary>
        /// Sync object of the client
        /// </summary>
        protected SyncObject ClientSyncObj;

        /// <summary>
        /// Object literal identification used for logging
        /// </summary>
        protected int ActionId;

        /// <summary>
        /// Returns or sets the context in which action operates
        /// </summary>
        public StateMachine Context { get; set; }

        /// <summary>
        /// Public entry point to execute an action
        /// </summary>
        public virtual void Execute()
        {
            // Stores the sync object of the asynchronous work so that Cancel can attach an
            // exception to it. A null value means there is no such work.
            ServerSyncObj = ExecuteAction();
        }

        /// <summary>
        /// Derived class should do its implementation & clenup by implementing this method
        /// </summary>
        /// <returns>Sync object associated with the async operation. Or NULL if there isn't any</returns>
        protected abstract SyncObject ExecuteAction();

        /// <summary>
        /// Cancel the current operation
        /// </summary>
        public virtual void Cancel()
        {
            // Without an explicit exception, a CleanupExceptionStop is used. Context must be set
            // first, otherwise NullReferenceException is thrown.
            Cancel(new CleanupExceptionStop(Context.GetContextId()));
        }

        /// <summary>
        /// Cancel the current operation with given exception context
        /// </summary>
        public virtual void Cancel(CleanupException cleanupException)
        {
            // Each sync object is nulled after the exception is attached, so a later Done or
            // Cancel call does not signal it a second time.
            if (ClientSyncObj != null)
            {
                ClientSyncObj.AttachException(cleanupException);
                ClientSyncObj = null;
            }
            if (ServerSyncObj != null)
            {
                ServerSyncObj.AttachException(cleanupException);
                ServerSyncObj = null;
            }
        }

        /// <summary>
        /// Signal done only. No result is signalled
        /// </summary>
        public void Done()
        {
            Done(null);
        }

        /// <summary>
        /// Signaling underlying server operation is completed
        /// </summary>
        /// <param name="result">Result of the operation. Has to be set</param>
        protected virtual void Done(object result)
        {
            // The server object is dropped without being signalled. Only the client object is
            // completed here.
            ServerSyncObj = null;    // Server sync object should be deleted already by server itself!!! (Technically deleted on #done after signalling)
            if (ClientSyncObj != null)
            {
                // A result is delivered only for a non-null result and a result-capable client
                // object. Otherwise the client gets a plain completion, and the result is lost.
                if (result != null && ClientSyncObj is ResultSyncObjectBase)
                {
                    ((ResultSyncObjectBase)ClientSyncObj).SignalCompletion(result);
                }
                else
                {
                    ClientSyncObj.SignalCompletion();
                }
                // Cleared after signalling, so repeated calls to Done do nothing.
                ClientSyncObj = null;
            }
        }

        

        /// <summary>
        /// Sets the client sync object
        /// </summary>        
        public virtual void SetClientSyncObj(SyncObject syncObj)
        {
            ClientSyncObj = null;
            ClientSyncObj = syncObj;
        }

        /// <summary>
        /// Retrieves the identity of the action.
        /// </summary>
        public virtual int GetId()
        {
            return ActionId;
        }

        /// <summary>
        /// Retrieves client sync object
        /// </summary>
        public virtual SyncObject GetClientSyncObj()
        {
            return ClientSyncObj;
        }

        /// <summary>
        /// Retrieves server sync object
        /// </summary>
        public virtual SyncObject GetServerSyncObj()
        {
            return ServerSyncObj;
        }
    }
}
