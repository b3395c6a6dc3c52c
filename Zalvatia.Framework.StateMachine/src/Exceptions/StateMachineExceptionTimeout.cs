/*
 * Error exception for a timed-out wait; it carries only the context id.
 */
namespace Zalvatia.Framework.StateMachine.Exceptions
{
    public class StateMachineExceptionTimeout : StateMachineErrorException
    {
        public StateMachineExceptionTimeout(string contextId) : base(contextId)
        {
        }
    }
}
