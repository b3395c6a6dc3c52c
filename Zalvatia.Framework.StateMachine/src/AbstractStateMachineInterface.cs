using System;
using Zalvatia.Framework.Logging;
using Zalvatia.Framework.Logging.Extension;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Same as IStateMachineInterface but for simplified derivation purposes
    /// </summary>
    public abstract class AbstractStateMachineInterface : IStateMachineInterface
    {
        /// <summary>
        /// Becomes true only through Dispose and is never reset.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Set by the derived class. Until it is set, InitInstance and every command method throw
        /// NullReferenceException.
        /// </summary>
        protected AbstractStateMachineImplementation Implementation;

        /// <summary>
        ///     Initializes a new instance of the AbstractStateMachineInterface class.
        /// </summary>
        /// <param name="stateMachineId"> The name used to log context and uniquely identify the state machine </param>
        protected AbstractStateMachineInterface(string stateMachineId) : this(stateMachineId, String.Empty)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the AbstractStateMachineInterface class.
        /// </summary>
        /// <param name="stateMachineId"> The name used to log context and uniquely identify the state machine </param>
        /// <param name="instanceInfo"> Information used in order to make stateMachine instance unique </param>
        protected AbstractStateMachineInterface(string stateMachineId, string instanceInfo)
        {
            StateMachineId = stateMachineId;
            InstanceInfo = instanceInfo;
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
                // string it gives "Motor". A null instance info is not equal to String.Empty, so
                // it gives "Motor.".
                return StateMachineId + (InstanceInfo == String.Empty ? "" : "." + InstanceInfo);
            }
        }

        public string StateMachineId
        {
            get;
            private set;
        }

        public string InstanceInfo
        {
            get;
            private set;
        }

        /// <summary>
        ///  Shutdowns and disposes interface and objects safely without losing any Exception.
        /// </summary>
        /// <param name="intf">Interface to safely shutdown</param>
        public static void SafelyShutdownStateMachineInterface(IStateMachineInterface intf)
        {
            // A null or already disposed interface is ignored, so calling this twice is harmless.
            if (intf != null && !intf.IsDisposed)
            {
                var logger = LogManager.GetLogger(intf.UniqueId);
                try
                {
                    // This waits at most 20000 ms (20 s) for the shutdown command. On timeout the
                    // method only logs and goes on to dispose.
                    if (!intf.Shutdown().Synchronize(20000, false))
                    {
                        logger.Info("State machine did not respond to 'Shutdown' event after 20s!");
                    }
                    intf.Dispose();
                }
                catch (Exception e)
                {
                    // Exceptions are logged, not rethrown, so callers never see shutdown failures.
                    logger.Error("State machine threw exception in shutdown", e);
                }
                finally
                {
                    // This runs if Shutdown or the first Dispose threw, so that disposal is still
                    // attempted once more.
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
        ///     Should be Called when states "go" live
        /// </summary>
        public virtual void InitInstance()
        {
            Implementation.InitInstance();
        }

        /// <summary>
        /// Should be called to destroy state machine instance.
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose may be called with no implementation. The disposed flag is still set, but
            // the command methods here do not check it.
            if (Implementation != null)
            {
                Implementation.ExitInstance();
            }
            _isDisposed = true;
            Implementation = null;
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
        /// Return the name of the current state.  Used for formatting purposes like logging.
        /// </summary>
        /// <return> The name of the current state</return>
        public virtual String GetCurrentState()
        {
            if (Implementation == null)
            {
                return String.Empty;
            }
            return Implementation.GetCurrentState();
        }

        /// <summary>
        ///     Initiate a Startup with normal priority
        /// </summary>
        public virtual SyncObject Startup()
        {
            // Stop, Suspend and Abort use High priority, so they can overtake Normal commands that
            // are still queued. All other lifecycle commands use Normal priority.
            return Execute(new CommandStartup(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Shutdown()
        {
            return Execute(new CommandShutdown(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Initialize()
        {
            return Execute(new CommandInitialize(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject UnInitialize()
        {
            return Execute(new CommandUnInitialize(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Start()
        {
            return Execute(new CommandStart(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Stop()
        {
            return Execute(new CommandStop(Implementation), ECommandPriority.High);
        }

        public virtual SyncObject Suspend()
        {
            return Execute(new CommandSuspend(Implementation), ECommandPriority.High);
        }

        public virtual SyncObject Resume()
        {
            return Execute(new CommandResume(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Cancel()
        {
            return Execute(new CommandCancel(Implementation), ECommandPriority.Normal);
        }

        public virtual SyncObject Abort()
        {
            return Execute(new CommandAbort(Implementation), ECommandPriority.High);
        }

        public virtual void SafelyShutdownStateMachineInterface()
        {
            SafelyShutdownStateMachineInterface(this);
        }

        #endregion

        protected SyncObject Execute(Command command)
        {
            return Execute(command, ECommandPriority.Normal);
        }

        protected ResultSyncObject<T> Execute<T>(ResultCommand<T> command)
        {
            return Execute(command, ECommandPriority.Normal);
        }

        protected SyncObject Execute(Command command, ECommandPriority priority)
        {
            // The client sync object is read before the command is handed to the worker thread,
            // and that same object is returned to the caller.
            var isObj = command.GetClientSyncObj();
            Implementation.AddCommand(command, priority);
            return isObj;
        }

        protected ResultSyncObject<T> Execute<T>(ResultCommand<T> command, ECommandPriority priority)
        {
            // Throws InvalidCastException if the command's client sync object is not a
            // ResultSyncObject<T>.
            var isObj = (ResultSyncObject<T>)command.GetClientSyncObj();
            Implementation.AddCommand(command, priority);
            return isObj;
        }
    }
}
