/*
 * Default handlers for every event of the generic state machine. Each default throws
 * InvalidStateException carrying the context id, so a concrete state overrides only the events it
 * accepts, and any other event that reaches it fails. The timer and cleanup events go through
 * public Internal wrappers that call a protected virtual hook and return true. This gives command
 * lambdas a bool-returning method to call, as DispatchCommand does with the two cleanup wrappers.
 */
using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Abstract class that implements the common methods for every state inside the state machine.
    /// </summary>
    /// <typeparam name="TContext">The type of the underlying context</typeparam>
    /// <typeparam name="TState">The type of the state itself</typeparam>
    public abstract class AbstractState<TContext, TState> : State<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        #region State interface

        public virtual bool Startup()
        {
            // The generic DispatchCommand catches only the two cleanup exceptions, so this one
            // leaves DispatchCommand unchanged.
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Shutdown()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Initialize()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool UnInitialize()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Start()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Stop()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Suspend()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Resume()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Cancel()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool Abort()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        /// <summary>
        /// Returns true only once ProcessTimer returns; if the hook throws, the exception
        /// propagates instead.
        /// </summary>
        public bool ProcessTimerInternal()
        {
            ProcessTimer();
            return true;
        }

        protected virtual void ProcessTimer()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        public virtual bool DeviceConnectionLost()
        {
            throw new InvalidStateException(Context.ContextId);
        }

        #endregion

        #region Cleanup Handling

        /// <summary>
        /// DispatchCommand calls this through a nested command after catching CleanupExceptionStop,
        /// then rethrows that exception.
        /// </summary>
        public bool CleanupStopInternal(System.Exception exceptionContext)
        {
            CleanupStop(exceptionContext);
            return true;
        }

        /// <summary>
        /// A state without an override throws here, inside that nested cleanup dispatch.
        /// </summary>
        protected virtual void CleanupStop(System.Exception exceptionContext)
        {
            throw new InvalidStateException(Context.ContextId);
        }

        /// <summary>
        /// DispatchCommand calls this through a nested command after catching
        /// CleanupExceptionInitialize.
        /// </summary>
        public bool CleanupInitializeInternal(System.Exception exceptionContext)
        {
            CleanupInitialize(exceptionContext);
            return true;
        }

        protected virtual void CleanupInitialize(System.Exception exceptionContext)
        {
            throw new InvalidStateException(Context.ContextId);
        }        

        #endregion
    }
}
