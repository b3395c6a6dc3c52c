/*
 * Error-type state machine exception that always requires a context id and an inner exception to
 * wrap.
 */
using System;

namespace Zalvatia.Framework.StateMachine.Exceptions
{
    public class ContainerException : StateMachineErrorException
    {
        public ContainerException(string contextId, Exception innerException) : base(contextId, innerException)
        {
        }
    }
}
