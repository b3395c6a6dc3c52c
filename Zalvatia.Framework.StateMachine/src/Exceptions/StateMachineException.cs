/*
 * Base of all state machine exceptions. The context id serves as both the message and the logger
 * name, and each instance logs itself at error level when constructed.
 */
using System;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.StateMachine.Exceptions
{
    public abstract class StateMachineException : Exception
    {
        /// <summary>
        /// preferred constructor
        /// makes a deep logging exception
        /// </summary>
        protected StateMachineException(string contextId) : this(contextId, null)
        {
        }

        protected StateMachineException(string contextId, Exception innerException) : base(contextId, innerException)
        {
            ContextId = contextId;
            // Must come after the ContextId assignment, because Logger looks up the logger by it.
            LogException();
        }

        private void LogException()
        {
            Logger.Error("Raised StateMachineException: " + GetInternalInfo(), this);
        }

        protected ILogger Logger
        {
            get { return LogManager.GetLogger(ContextId); }
        }

        private string _contextId;

        public string ContextId
        {
            get { return _contextId; }
            protected set { _contextId = value; }
        }

        /// <summary>
        /// Overrides run from the base constructor, before the derived constructor body.
        /// </summary>
        public virtual string GetInternalInfo()
        {
            return ContextId;
        }

        public override string ToString()
        {
            // For example, context id "Door" yields "Door.StateMachineExceptionTimeout".
            return string.Format("{0}.{1}", ContextId, GetType().Name);
        }
    }
}
