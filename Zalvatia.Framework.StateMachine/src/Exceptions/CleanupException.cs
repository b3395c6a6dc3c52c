/*
 * Defines an abstract cleanup branch of StateMachineException with two concrete kinds, one for
 * initialize and one for stop. Each constructor only passes the context id and an optional nested
 * exception to the base, which stores and logs them.
 */
using System;

namespace Zalvatia.Framework.StateMachine.Exceptions
{
    /// <summary>
    /// Derives directly from StateMachineException rather than StateMachineErrorException, so
    /// handlers that catch the error type do not catch these.
    /// </summary>
    public abstract class CleanupException : StateMachineException
    {
        protected CleanupException(string contextId) : base(contextId)
        {
        }

        protected CleanupException(string contextId, Exception nestedException) : base(contextId, nestedException)
        {
        }
    }

    public class CleanupExceptionInitialize : CleanupException
    {
        public CleanupExceptionInitialize(string contextId) : base(contextId)
        {
        }

        public CleanupExceptionInitialize(string contextId, Exception nestedException) : base(contextId, nestedException)
        {
        }
    }

    public class CleanupExceptionStop : CleanupException
    {
        public CleanupExceptionStop(string contextId) : base(contextId)
        {
        }

        public CleanupExceptionStop(string contextId, Exception nestedException) : base(contextId, nestedException)
        {
        }
    }
}
