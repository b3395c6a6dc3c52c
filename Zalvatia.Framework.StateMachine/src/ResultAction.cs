/*
 * Action base whose Done takes a typed result and whose server sync object can be read as a
 * ResultSyncObject<T>.
 */
namespace Zalvatia.Framework.StateMachine
{
    public abstract class ResultAction<T> : Action
    {
        public void Done(T result)
        {
            base.Done(result);
        }

        public ResultSyncObject<T> GetResultServerSyncObj()
        {
            // The cast throws InvalidCastException if the server sync object is not a
            // ResultSyncObject<T>.
            return (ResultSyncObject<T>)GetServerSyncObj();
        }
    }
}
