using System;
using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Same as AbstractStateMachine but forces users to angage in proper synchronization
    ///     by diferentiating commands that can be sent to the stateMachine via the "public" interfece
    ///     and commands that are part of the implementation.
    /// </summary>
    public abstract class AbstractStateMachineImplementation : StateMachine
    {
        /// <summary>
        /// Set once by the constructor; it supplies the id used for the worker thread name
        /// argument, logging context and error exceptions.
        /// </summary>
        protected AbstractStateMachineInterface StateMachineInterface;
        private ThreadWorkImplementation _thread;

        protected AbstractStateMachineImplementation(AbstractStateMachineInterface stateMachineInterface)
        {
            StateMachineInterface = stateMachineInterface;
        }

        #region Public Members

        public int TimerInterval
        {
            get
            {
                return _thread.TimerInterval;
            }
        }

        /// <summary>
        /// Order matters: the base setup runs first, then the worker thread is created, then the
        /// states and actions are created, and only then is the thread started. This means no
        /// command can run before the states exist.
        /// </summary>
        public override void InitInstance()
        {
            base.InitInstance();
            _thread = new ThreadWorkImplementation(this, StateMachineInterface.StateMachineId);
            Create();
            _thread.Start();
        }

        /// <summary>
        /// The thread is terminated before states and actions are deleted, so a command still
        /// running at this point finishes with them in place. After this call _thread is null, and
        /// any further queue, timer or wait call throws NullReferenceException.
        /// </summary>
        public virtual void ExitInstance()
        {
            _thread.Terminate();
            DeleteStates();
            DeleteActions();
            _thread = null;
        }

        /// <summary>
        /// Runs one command on the worker thread. Cleanup exceptions first run Cleanup, then
        /// synchronously dispatch a matching cleanup command to the current state, wait for it, and
        /// rethrow the original exception. Any other failure is turned into
        /// CleanupExceptionInitialize.
        /// </summary>
        public virtual void DispatchCommand(Command command)
        {
            try
            {
                Run(command);
            }
            catch (CleanupExceptionStop ex)
            {
                Cleanup(ex);
                // State machine ignored the stop command so we need to call some method that will clear the command.
                var commandStop = new CommandCleanupStop(this, ex);
                // This is a recursive dispatch on the same thread. If the cleanup command throws
                // again, it goes through this same handler.
                DispatchCommand(commandStop);
                commandStop.GetClientSyncObj().Synchronize();
                throw;
            }
            catch (CleanupExceptionInitialize ex)
            {
                Cleanup(ex);
                // State machine ignored the stop command so we need to call some method that will clear the command.
                var commandCleanupInitialize = new CommandCleanupInitialize(this, ex);
                DispatchCommand(commandCleanupInitialize);
                commandCleanupInitialize.GetClientSyncObj().Synchronize();
                throw;
            }
            catch (InvalidStateException)
            {
                // Client who initiate the command has already been informed.
                // Continue running the same command without any modification.
                throw;
            }
            catch (StateMachineErrorException ex)
            {
                // An unhandled error gets the same treatment as an unknown exception: a full
                // cleanup-initialize and a CleanupExceptionInitialize for the caller. A handled
                // error is rethrown as it is, with no cleanup.
                if (HandleErrorException(ex) == false)
                {
                    Cleanup();
                    // State machine ignored the stop command so we need to call some method that will clear the command.
                    var commandCleanupInitialize = new CommandCleanupInitialize(this, ex);
                    DispatchCommand(commandCleanupInitialize);
                    commandCleanupInitialize.GetClientSyncObj().Synchronize();
                    throw new CleanupExceptionInitialize(StateMachineInterface.StateMachineId);
                }
                else // Error Exception was successfully handled by user.
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                Cleanup();
                // State machine ignored the stop command so we need to call some method that will clear the command.
                var commandCleanupInitialize = new CommandCleanupInitialize(this, ex);
                DispatchCommand(commandCleanupInitialize);
                commandCleanupInitialize.GetClientSyncObj().Synchronize();
                throw new CleanupExceptionInitialize(StateMachineInterface.StateMachineId);
            }
        }

        /// <summary>
        /// The false argument tells the thread not to enforce uniqueness, so duplicate commands of
        /// the same type may queue.
        /// </summary>
        public virtual void AddCommand(Command command, ECommandPriority priority)
        {
            _thread.AddCommand(command, priority, false);
        }

        /// <summary>
        ///     Get the Context Id also used for LoggingContext
        /// </summary>
        public override string GetContextId()
        {
            return StateMachineInterface.StateMachineId;
        }

        /// <summary>
        /// Uses the default wake mask and a timeout of 0. The index of the signalled object is
        /// discarded.
        /// </summary>
        public override EInterruptReason WaitOnActionDone(SyncObjectList syncArray)
        {
            int signalledIndex;
            var waitReason = WaitOnActionDone(syncArray, EInterruptReasonMask.WakeMaskDefault, 0, out signalledIndex);
            return waitReason;
        }

        public override EInterruptReason WaitOnActionDone(SyncObjectList syncArray, EInterruptReasonMask wakeUpMask,
            int timeout, out int signalledIndex)
        {
            // The wait-reason flags are reset before every wait so that a reason left from an
            // earlier wait cannot be reported again.
            ResetWaitReasonFlags();
            var waitReason = _thread.WaitOnActionDone(syncArray, wakeUpMask, timeout, out signalledIndex);
            return waitReason;
        }

        public override EInterruptReason WaitOnActionDone(SyncObject syncObj)
        {
            var waitReason = WaitOnActionDone(syncObj, EInterruptReasonMask.WakeMaskDefault, 0);
            return waitReason;
        }

        public override EInterruptReason WaitOnActionDone(SyncObject syncObj, EInterruptReasonMask wakeUpMask,
            int timeout)
        {
            int signalledIndex;
            // A single object is wrapped in a one-element list, so the signalled index can only be
            // 0.
            var syncArray = new SyncObjectList();
            syncArray.Add(syncObj);
            var waitReason = WaitOnActionDone(syncArray, wakeUpMask, timeout, out signalledIndex);
            return waitReason;
        }

        public virtual AbstractStateMachineInterface GetInterface()
        {
            return StateMachineInterface;
        }

        public virtual void SuspendCommandQueue(ECommandPriority priority)
        {
            _thread.SuspendCommandQueue(priority);
        }

        public virtual void ResumeCommandQueue(ECommandPriority priority)
        {
            _thread.ResumeCommandQueue(priority);
        }

        public virtual void FlushCommandQueue(ECommandPriority priority)
        {
            _thread.FlushCommandQueue(priority);
        }

        public virtual void StartTimer(double period)
        {
            _thread.StartTimer(period);
        }

        public virtual void StopTimer()
        {
            _thread.StopTimer();
        }

        /// <summary>
        /// Handle internal error. That is, if state machine has internally started a thread
        /// and it fails to finish successfully.
        /// </summary>
        /// <param name="ex">The internal exception that occurred</param>
        /// <returns> True if exception was Handled, else false</returns>
        protected virtual bool HandleErrorException(StateMachineErrorException ex)
        {
            // By default no error is treated as handled, so every StateMachineErrorException leads
            // to cleanup-initialize.
            return false;
        }

        protected virtual void ResetWaitReasonFlags()
        {
        }

        #endregion
    }
}
