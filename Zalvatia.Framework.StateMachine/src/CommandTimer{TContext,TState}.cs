/*
 * Generic timer command whose Execute result comes from the state's ProcessTimerInternal, letting
 * the state decide whether the generic Run signals completion.
 */
namespace Zalvatia.Framework.StateMachine
{
    public class CommandTimer<TContext, TState> : Command<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        public override bool Execute(TState currentState)
        {
            return currentState.ProcessTimerInternal();
        }
    }
}
