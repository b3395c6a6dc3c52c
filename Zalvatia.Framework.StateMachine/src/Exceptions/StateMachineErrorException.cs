/*
 * Abstract base that separates error exceptions from other state machine exceptions. The
 * one-argument constructor chains to the two-argument one with a null inner exception.
 */
using System;

namespace Zalvatia.Framework.StateMachine.Exceptions
{
    public abstract class StateMachineErrorException : StateMachineException
    {
        protected StateMachineErrorException(string contextId) : this(contextId, null)
        {
        }

        protected StateMachineErrorException(string contextId, Exception innerException)
            : base(contextId, innerException)
        {
        }
    }
}
