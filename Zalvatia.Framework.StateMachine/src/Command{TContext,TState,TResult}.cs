/*
 * Command variant whose created sync object is a ResultSyncObject<TResult>, so a client can wait
 * for a typed result instead of a bare completion signal.
 */
namespace Zalvatia.Framework.StateMachine
{
    public class Command<TContext, TState, TResult> : Command<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        public Command(CommandExecutionHandler<TState> command)
            : base(command)
        {
        }

        public Command()
        {
        }

        /// <summary>
        /// Returns element 0, which is the object just added only when the list was empty
        /// beforehand.
        /// </summary>
        internal override SyncObject CreateCommandSyncObjects()
        {
            SyncObjectList.Add(new ResultSyncObject<TResult>());
            return SyncObjectList[0];
        }
    }
}
