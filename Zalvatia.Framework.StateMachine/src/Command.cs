using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     This is a basic implementation of a command message. Every command when executed is given
    ///     the currentState value and it can perform what the developers wants with it, including executing a NewState
    ///     function.
    ///     Commands are very important part of the state machine that provide a mechanism for interthread
    ///     synchronization and maintains the steady single-threaded behaviour. When a public method of the state machine
    ///     is called it will put a new command message in the inner command queue and return immediately. The thread,
    ///     that
    ///     is a part of the state machine will process the inner command queue and call the Execute function of the Command
    ///     that was put in first, waiting synchronously unitl the function returns. During the execution of the Execute
    ///     method
    ///     only the same thread can execute the underlying code. For example the NewState method of the state machine
    ///     can be called.
    ///     Command supports perriodical ExecuteContinue messages. These mean the command is in the progress and it is not
    ///     finished yet. In such cases the HaveMoreWork function returns true and the command is called again later.
    ///     When it returns a false, it means the command has been finished and the command will be destroyed
    ///     and a sync object associated with the command (see above) will be terminated. The State Machine can provide other
    ///     mechanism for async operation. For each Do within the state we enter the call to the AquireOwnership function.
    ///     This function makes it possible for the Do function to obtain ownership of the sync mechanism (command) so it does
    ///     not
    ///     terminated while the state is still active and thus making it possible to be canceled in any synchronous way. Each
    ///     state also
    ///     remembers the sync object and be called for Do it again when the work is done. Then it can check if it is canceled
    ///     and
    ///     should abort or if it can continue. Once it finishes its work it should call the Done function that release the
    ///     ownership
    ///     of the command and it can terminate. The command has the reference counting mechanism. Once it has no more owners
    ///     it self deletes.
    /// </summary>
    public abstract class Command
    {
        protected SyncObjectList SyncObjectList;

        protected StateMachine Context;

        /// <summary>
        ///     This method will be called internally when a command message is about to be executed.
        ///     If returned value is false this method will be called later again until it returns TRUE.
        ///     Basically it returns true if the class (command) need more time to finish its processing.
        ///     This method should not be explicitly called by external users.
        /// </summary>
        public abstract bool Execute(AbstractState currentState);

        private Command(StateMachine context, SyncObjectList syncObjList)
        {
            Context = context;
            SyncObjectList = syncObjList;
        }

        protected Command(StateMachine context)
            : this(context, new SyncObjectList())
        {
            // Every command is created with exactly one sync object, which becomes the client sync
            // object.
            CreateCommandSyncObjects();
        }

        protected virtual void CreateCommandSyncObjects()
        {
            SyncObjectList.Add(new SyncObject());
        }

        public virtual SyncObject GetClientSyncObj()
        {
            // The last list entry is the client object. With an empty list this throws
            // ArgumentOutOfRangeException.
            return SyncObjectList[SyncObjectList.Count - 1];
        }

        /// <summary>
        ///     Not Virtual but final - do not override this!
        /// </summary>
        public bool Execute(State currentState)
        {
            // Throws InvalidCastException if the current state does not derive from AbstractState.
            var currentAbstractState = (AbstractState)currentState;
            return Execute(currentAbstractState);
        }

        public virtual void SignalCompletion()
        {
            // Completes every object in the list, not just the client one.
            SyncObjectList.SignalCompletion();
        }

        public virtual void SignalExecution()
        {
        }

        public virtual void AttachException(StateMachineException ex)
        {
            SyncObjectList.AttachException(ex);
        }

        public virtual SyncObjectList GetSyncObjects()
        {
            return SyncObjectList;
        }
    }
}
