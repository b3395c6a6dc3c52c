using System;
using Zalvatia.Framework.Logging;
using Zalvatia.Framework.Logging.Extension;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    /// Same as IStateMachineInterface but for simplified derivation purposes
    /// </summary>
    public abstract class AbstractStateMachineInterface<TIntf, TImpl, TState> : IStateMachineInterface
        where TIntf : AbstractStateMachineInterface<TIntf, TImpl, TState>
        where TImpl : AbstractStateMachineImplementation<TIntf, TImpl, TState>
        where TState : AbstractState<TImpl, TState>
    {
        private bool _isDisposed;
        private string _stateMachineId;
        private string _instanceInfo;
        /// <summary>
        /// Created lazily by InitInstance if a derived class has not assigned it. It is cleared by
        /// Dispose.
        /// </summary>
        private TImpl _impl;

        /// <summary>
        /// Initializes a new instance of the AbstractStateMachineInterface class.
        /// </summary>
        /// <param name="stateMachineId"> The name used to log context and uniquely identify the state machine </param>
        protected AbstractStateMachineInterface(string stateMachineId) : this(stateMachineId, String.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AbstractStateMachineInterface class.
        /// </summary>
        /// <param name="stateMachineId"> The name used to log context and uniquely identify the state machine </param>
        /// <param name="instanceInfo"> Information used in order to make stateMachine instance unique </param>
        protected AbstractStateMachineInterface(string stateMachineId, string instanceInfo)
        {
            _stateMachineId = stateMachineId;
            _instanceInfo = instanceInfo;
        }

        #region IStateMachineInterface Members

        /// <summary>
        /// Indicates whether the state machine is already disposed and shutdown.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _isDisposed;
            }
        }

        /// <summary>
        /// Property used to make the state machine id unique
        /// </summary>
        public string UniqueId
        {
            get
            {
                // For example, "Motor" with instance info "A" gives "Motor.A", and with an empty
                // string it gives "Motor". A null instance info gives "Motor.".
                return _stateMachineId + (_instanceInfo == String.Empty ? String.Empty : "." + _instanceInfo);
            }
        }

        /// <summary>
        /// The state machine id
        /// </summary>
        public string StateMachineId
        {
            get
            {
                return _stateMachineId;
            }
        }

        /// <summary>
        /// Information used in order to make stateMachine instance unique
        /// </summary>
        public string InstanceInfo
        {
            get
            {
                return _instanceInfo;
            }
        }

        /// <summary>
        /// The implementation of the state machine
        /// </summary>
        protected TImpl Implementation
        {
            get
            {
                return _impl;
            }
            set
            {
                _impl = value;
            }
        }

        /// <summary>
        /// Shutdowns and disposes interface and objects safely without losing any Exception.
        /// </summary>
        /// <param name="intf">Interface to safely shutdown</param>
        public static void SafelyShutdownStateMachineInterface(IStateMachineInterface intf)
        {
            // A null or already disposed interface is skipped, so repeated calls do nothing.
            if (intf != null && !intf.IsDisposed)
            {
                var logger = LogManager.GetLogger(intf.UniqueId);
                try
                {
                    // This waits at most 20000 ms (20 s) for the shutdown command. On timeout the
                    // method only logs, then disposes anyway.
                    if (!intf.Shutdown().Synchronize(20000, false))
                    {
                        logger.Info("State machine did not respond to 'Shutdown' event after 20s!");
                    }
                    intf.Dispose();
                }
                catch (Exception e)
                {
                    // Errors are only logged. This method never lets an exception escape from
                    // shutdown or from the first Dispose.
                    logger.Error("State machine threw exception in shutdown", e);
                }
                finally
                {
                    // This is reached when Shutdown or Dispose threw before disposal completed,
                    // and gives disposal a second attempt.
                    if (!intf.IsDisposed)
                    {
                        try
                        {
                            intf.Dispose(); // Shutdown will leave it to user to dispose
                        }
                        catch (Exception e)
                        {
                            logger.Info("State machine threw exception is Dispose!", e);
                        }
                    }
                    
                }
            }            
        }

        /// <summary>
        /// Should be Called when states "go" live
        /// </summary>
        public virtual void InitInstance()
        {
            if (_impl == null)
            {
                // TImpl must have a constructor that accepts this interface instance. Otherwise
                // Activator throws MissingMethodException. The implementation is created only once
                // and reused on later calls.
                _impl = (TImpl)Activator.CreateInstance(typeof(TImpl), this);
            }
            _impl.InitInstance();
        }

        /// <summary>
        /// Should be called to destroy state machine instance.
        /// </summary>
        public virtual void Dispose()
        {
            if (_impl != null)
            {
                // Sets the disposed flag even without an implementation. From then on, Execute
                // throws ObjectDisposedException.
                _impl.ExitInstance();
            }
            _isDisposed = true;
            _impl = null;
        }

        /// <summary>
        /// Should be called to destroy state machine instance
        /// </summary>
        [Obsolete("ExitInstance has been marked as obsolete! Consider using Dispose instead")]
        public virtual void ExitInstance()
        {
            Dispose();
        }

        /// <summary>
        ///     Return the name of the current state.  Used for formatting purposes like logging.
        /// </summary>
        /// <return> The name of the current state </return>
        public virtual string GetCurrentState()
        {
            if (_impl == null)
            {
                return String.Empty;
            }
            return _impl.GetCurrentState();
        }

        /// <summary>
        ///     Initiate a Startup with normal priority
        /// </summary>
        public virtual SyncObject Startup()
        {
            // Commands without an explicit priority are queued at Normal priority. Stop, Suspend
            // and Abort use High priority.
            return Execute(new Command<TImpl, TState>(s => s.Startup()));
        }

        public virtual SyncObject Shutdown()
        {
            return Execute(new Command<TImpl, TState>(s => s.Shutdown()));
        }

        public virtual SyncObject Initialize()
        {
            return Execute(new Command<TImpl, TState>(s => s.Initialize()));
        }

        public virtual SyncObject UnInitialize()
        {
            return Execute(new Command<TImpl, TState>(s => s.UnInitialize()));
        }

        public virtual SyncObject Start()
        {
            return Execute(new Command<TImpl, TState>(s => s.Start()));
        }

        public virtual SyncObject Stop()
        {
            return Execute(new Command<TImpl, TState>(s => s.Stop()), // Execute function
                ECommandPriority.High); // Command priority
        }

        public virtual SyncObject Suspend()
        {
            return Execute(new Command<TImpl, TState>(s => s.Suspend()), // Execute function
                ECommandPriority.High); // command priority
        }

        public virtual SyncObject Resume()
        {
            return Execute(new Command<TImpl, TState>(s => s.Resume()));
        }

        public virtual SyncObject Cancel()
        {
            return Execute(new Command<TImpl, TState>(s => s.Cancel()));
        }

        public virtual SyncObject Abort()
        {
            return Execute(new Command<TImpl, TState>(s => s.Abort()), // Execute function
                ECommandPriority.High); // Command priority
        }

        public virtual void SafelyShutdownStateMachineInterface()
        {
            AbstractStateMachineInterface<TIntf, TImpl, TState>.SafelyShutdownStateMachineInterface(this);
        }

        #endregion

        protected SyncObject Execute(Command<TImpl, TState> command)
        {
            return Execute(command, ECommandPriority.Normal);
        }

        protected ResultSyncObject<T> Execute<T>(Command<TImpl, TState, T> command)
        {
            return Execute(command, ECommandPriority.Normal);
        }

        protected SyncObject Execute(Command<TImpl, TState> command, ECommandPriority priority)
        {
            // Checked before the implementation is touched, so a disposed machine gives
            // ObjectDisposedException instead of NullReferenceException. Before InitInstance,
            // _impl is still null.
            if (_isDisposed)
            {
                throw new ObjectDisposedException("State machine '" + _stateMachineId + "' is disposed and cannot be used any more!");
            }
            return _impl.AddCommand(command, priority);
            
        }

        protected ResultSyncObject<T> Execute<T>(Command<TImpl, TState, T> command, ECommandPriority priority)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("State machine '" + _stateMachineId + "' is disposed and cannot be used any more!");
            }
            // Throws InvalidCastException if the thread's sync object for this command is not a
            // ResultSyncObject<T>.
            return (ResultSyncObject<T>)_impl.AddCommand(command, priority);
        }
    }
}
