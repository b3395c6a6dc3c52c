using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Same as AbstractStateMachine but forces users to angage in proper synchronization
    ///     by diferentiating commands that can be sent to the stateMachine via the "public" interfece
    ///     and commands that are part of the implementation.
    /// </summary>
    /// <typeparam name="TIntf">The type of the midlayer interface</typeparam>
    /// <typeparam name="TImpl">The type of the state machine implementation (internal)</typeparam>
    /// <typeparam name="TState">The type of the base abstract state of TImpl</typeparam>
    public abstract class AbstractStateMachineImplementation<TIntf, TImpl, TState> :
        StateMachine<TImpl, TState>
        where TIntf : IStateMachineInterface
        where TImpl : StateMachine<TImpl, TState>
        where TState : AbstractState<TImpl, TState>
    {
        private readonly TIntf _interface;
        private ThreadWorkImplementation<TIntf, TImpl, TState> _thread;

        protected AbstractStateMachineImplementation(TIntf stateMachineInterface)
        {
            _interface = stateMachineInterface;
        }

        #region StateMachine impl

        /// <summary>
        ///     Get the Context Id. Most commonly also used for LoggingContext.
        /// </summary>
        public override string ContextId
        {
            get
            {
                return _interface.StateMachineId;
            }
        }

        /// <summary>
        ///     Get the Unique Id.
        /// </summary>
        public override string UniqueId
        {
            get
            {
                return _interface.UniqueId;
            }
        }

        /// <summary>
        ///     Interface of the state machine.
        /// </summary>
        public TIntf Interface
        {
            get
            {
                return _interface;
            }
        }

        public int TimerInterval
        {
            get
            {
                return _thread.TimerInterval;
            }
        }

        public override void InitInstance()
        {
            base.InitInstance();
            // Order matters: the base setup runs first, then the thread is created, then the
            // states are created, and the thread is started last. This means commands only run
            // against fully created states.
            _thread = new ThreadWorkImplementation<TIntf, TImpl, TState>(this, _interface.StateMachineId);
            Create();
            _thread.Start();
        }

        public virtual void ExitInstance()
        {
            // The thread is terminated before states and actions are removed. After this call
            // _thread is null, and any queue, timer or wait call throws NullReferenceException.
            _thread.Terminate();
            DeleteStates();
            DeleteActions();
            _thread = null;
        }

        /// <summary>
        /// Only the two cleanup exceptions are caught here. Every other exception propagates to the
        /// caller unchanged.
        /// </summary>
        public override void DispatchCommand(Command<TImpl, TState> command)
        {
            try
            {
                Run(command);
            }
            catch (CleanupExceptionStop ex)
            {
                Cleanup(ex);
                // State machine ignored the stop command so we need to call some method that will clear the command.
                var commandStop = new Command<TImpl, TState>(s => s.CleanupStopInternal(ex));
                commandStop.CreateCommandSyncObjects();
                DispatchCommand(commandStop);
                // This blocks until the cleanup command's client sync object is signalled. The
                // call runs on the same thread as the dispatch.
                commandStop.GetClientSyncObj().Synchronize();

                // Rethrow it so the thread does not catch it and create cleanup exception initialize
                throw;
            }
            catch (CleanupExceptionInitialize ex)
            {
                Cleanup(ex);
                // State machine ignored the stop command so we need to call some method that will clear the command.
                var commandCleanupInitialize = new Command<TImpl, TState>(s => s.CleanupInitializeInternal(ex));
                commandCleanupInitialize.CreateCommandSyncObjects();
                DispatchCommand(commandCleanupInitialize);
                commandCleanupInitialize.GetClientSyncObj().Synchronize();
                // Rethrow it so we technically keep the semantics of original code where
                // underlying exception cleanupexceptioninitialize was thrown
                throw;
            }
        }

        public virtual SyncObject AddCommand(Command<TImpl, TState> command, ECommandPriority priority)
        {
            // Returns the sync object that the thread associates with the command. Callers wait on
            // it for completion or a result. The false argument allows duplicates.
            var syncObject = _thread.AddCommand(command, priority, false);
            return syncObject;
        }

        public override EInterruptReason WaitOnActionDone(SyncObjectList syncArray)
        {
            int signalledIndex;
            // Uses the default wake mask and a timeout of 0. The signalled index is discarded.
            var waitReason = WaitOnActionDone(syncArray, EInterruptReasonMask.WakeMaskDefault, 0, out signalledIndex);
            return waitReason;
        }

        public override EInterruptReason WaitOnActionDone(SyncObjectList syncArray, EInterruptReasonMask wakeUpMask,
            int timeout, out int signalledIndex)
        {
            // Clears the wait-reason flags left from an earlier wait before blocking.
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
            var syncArray = new SyncObjectList();
            syncArray.Add(syncObj);
            var waitReason = WaitOnActionDone(syncArray, wakeUpMask, timeout, out signalledIndex);
            return waitReason;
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

        public virtual void StartTimer(int period)
        {
            // Uses Normal priority and does not enqueue timer events.
            StartTimer(period, ECommandPriority.Normal, false);
        }

        public virtual void StartTimer(int period, ECommandPriority priority, bool enqueueTimerEvents)
        {
            _thread.StartTimer(period, priority, enqueueTimerEvents);
        }

        public virtual void StopTimer()
        {
            _thread.StopTimer();
        }

        #endregion

        protected virtual void ResetWaitReasonFlags()
        {
        }
    }
}
