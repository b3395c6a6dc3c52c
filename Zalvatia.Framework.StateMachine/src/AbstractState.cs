using System;
using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Abstract class that implements the common methods for every state inside the state machine.
    /// </summary>
    /// <remarks> DO NOT CHANGE THIS CLASS IF POSSIBLE !!!
    /// This class is one of the base classes for all other states. To prevent problems with legacy code
    /// DO NOT CHANGE SIGNATURE or REMOVE functionality!!!</remarks>
    public abstract class AbstractState : State
    {
        #region State interface

        /// <summary>
        /// State transition problem in state machine
        /// </summary>
        public virtual void Startup(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Shutdown(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Initialize(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void UnInitialize(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Start(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        /// <summary>
        /// Unlike the other commands, Stop returns a bool, but the default implementation never
        /// returns because it throws.
        /// </summary>
        public virtual bool Stop(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Suspend(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Resume(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Cancel(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void Abort(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void ProcessTimer(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        /// <summary>
        /// Reached through the stop cleanup path after a CleanupExceptionStop. The exceptionContext
        /// parameter carries the exception that caused it.
        /// </summary>
        public virtual void CleanupStop(StateMachine context, Exception exceptionContext)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        public virtual void CleanupInitialize(StateMachine context, Exception exceptionContext)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        /// <summary>
        /// The default throws, so a state that does not expect a lost connection reports it as an
        /// invalid state.
        /// </summary>
        public virtual void DeviceConnectionLost(StateMachine context)
        {
            // DO NOT PUT THIS INTO IMPLEMLENTATION - See the class information above
            throw new InvalidStateException(context.GetContextId());
        }

        #endregion
    }
}
