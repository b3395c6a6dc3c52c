/*
 * Base generic command: it pairs an optional execution delegate with a SyncObjectList used to
 * report completion or failure to whoever issued it. The generic Run calls Execute, then
 * SignalExecution, processes pending transitions, and calls SignalCompletion only if Execute
 * returned true. Clients obtain the object to wait on through GetClientSyncObj after
 * CreateCommandSyncObjects has populated the list.
 */
namespace Zalvatia.Framework.StateMachine
{
    public class Command<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        private readonly SyncObjectList _syncObjectList;
        /// <summary>
        /// Stays null when built through the protected constructor, so such subclasses must
        /// override Execute.
        /// </summary>
        private CommandExecutionHandler<TState> _command;
        public Command(CommandExecutionHandler<TState> command)
            : this(new SyncObjectList())
        {
            _command = command;
        }

        protected Command()
            : this(new SyncObjectList())
        {
        }

        private Command(SyncObjectList syncObjList)
        {
            _syncObjectList = syncObjList;
        }

        protected SyncObjectList SyncObjectList => _syncObjectList;

        /// <summary>
        /// Picks the last list element; when CreateCommandSyncObjects added the only entry, this is
        /// the same object it returned.
        /// </summary>
        public virtual SyncObject GetClientSyncObj()
        {
            return _syncObjectList[_syncObjectList.Count - 1];
        }

        public virtual bool Execute(TState currentState)
        {
            return _command.Invoke(currentState);
        }

        public virtual void SignalCompletion()
        {
            _syncObjectList.SignalCompletion();
        }

        /// <summary>
        /// Runs right after Execute in Run, before pending transitions. It is empty here; overrides
        /// can signal early.
        /// </summary>
        public virtual void SignalExecution()
        {
        }

        public virtual void AttachException(System.Exception ex)
        {
            _syncObjectList.AttachException(ex);
        }

        /// <summary>
        /// GetSyncObjects
        /// </summary>
        /// <returns>Return SyncObjectList</returns>
        public virtual SyncObjectList GetSyncObjects()
        {
            return _syncObjectList;
        }

        internal virtual SyncObject CreateCommandSyncObjects()
        {
            _syncObjectList.Add(new SyncObject());
            return _syncObjectList[0];
        }
    }
}
