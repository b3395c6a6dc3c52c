/*
 * Command base whose sync object list receives a ResultSyncObject<T>, so callers can read a typed
 * result.
 */
namespace Zalvatia.Framework.StateMachine
{
    public abstract class ResultCommand<T> : Command
    {
        protected ResultCommand(StateMachine context) : base(context)
        {
        }

        protected override void CreateCommandSyncObjects()
        {
            SyncObjectList.Add(new ResultSyncObject<T>());
        }
    }
}
