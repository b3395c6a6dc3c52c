/*
 * Delegate type for a callback that takes a state and returns bool.
 */
namespace Zalvatia.Framework.StateMachine
{
    public delegate bool CommandExecutionHandler<TState>(TState state);
}
