/*
 * Runs a state machine's command loop on a dedicated worker thread, in a plain form and a generic
 * form built the same way. Each priority has its own command queue. ThreadMain waits on the
 * termination event plus the three queue events and passes the head command of whichever queue
 * signals to the context's DispatchCommand. WaitOnActionDone lets a caller wait on its own
 * SyncObjects while High and AboveNormal commands are still dispatched on the calling thread. A
 * System.Threading.Timer posts timer commands from a thread-pool thread, so the timer fields are
 * guarded by lock(this).
 */
using System;
using System.Threading;

using Zalvatia.Framework.Logging;
using Zalvatia.Framework.StateMachine.Exceptions;
using System.Collections.Concurrent;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    /// The timer always posts at AboveNormal, and DispatchCommand hands only a
    /// StateMachineException to the command.
    /// </summary>
    class ThreadWorkImplementation : ThreadWork
    {
        /// <summary>
        /// Starts true so that the first StartTimer arms the timer; OnTimedEvent reads it under the
        /// same lock so that a tick already in flight when StopTimer runs posts nothing.
        /// </summary>
        private bool _timerStopped = true;
        private int _timerInterval;
        private readonly Timer _timer;
        private readonly AbstractStateMachineImplementation _context;
        private readonly CommandQueue[] _commandQueues;
        /// <summary>
        /// Fills slot 3 of the WaitOnActionDone array. Nothing in this class sets it, so caller
        /// handles begin at position 4, the offset that WaitForEvent subtracts.
        /// </summary>
        private readonly ManualResetEvent _dummyEvent;
        
        public int TimerInterval
        {
            get
            {
                // Locked because StartTimer, StopTimer and the thread-pool timer callback change
                // the interval from different threads.
                lock (this)
                {
                    return _timerInterval;
                }
            }
        }

        public ThreadWorkImplementation(AbstractStateMachineImplementation context, string name)
            : base(name)
        {
            _context = context;
            _dummyEvent = new ManualResetEvent(false);
            // The queue index equals the priority's integer value (High 0, AboveNormal 1, Normal
            // 2); BuildStandardSyncArray and WaitForEvent depend on this mapping.
            _commandQueues = new CommandQueue[Enum.GetValues(typeof (ECommandPriority)).Length];
            for (var loop = 0; loop < Enum.GetValues(typeof (ECommandPriority)).Length; loop++)
            {
                _commandQueues[loop] = new CommandQueue((ECommandPriority)loop);
            }
            // A due time and period of int.MaxValue ms, about 24.8 days, keep the timer
            // effectively idle until StartTimer calls Change.
            _timer = new System.Threading.Timer(OnTimedEvent, null, int.MaxValue, int.MaxValue);         
        }

        public void AddCommand(Command command,
                               ECommandPriority priority,
                               bool uniqCommand)
        {
            // The priority cast to int indexes the queue array directly, so a value outside the
            // enum throws IndexOutOfRangeException.
            _commandQueues[(int)priority].AddTail(command, uniqCommand);
        }

        public void SuspendCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Suspend();
        }

        public void ResumeCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Resume();
        }

        public void FlushCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Flush();
        }

        /// <summary>
        /// This will wait for one or all 'operation done' events or wait for the command priority threads to get commands from their queue.
        /// </summary>
        /// <returns>An event that shall wake up the client</returns>
        public EInterruptReason WaitOnActionDone(SyncObjectList syncArray, EInterruptReasonMask wakeUpMask, int timeout, out int signalledIndex)
        {
            var interruptReason = EInterruptReason.ActionsDone;
            var syncObjList = new System.Collections.Generic.List<WaitHandle>();
            bool result;

            signalledIndex = 0;
            // With an empty caller list the method returns ActionsDone at once, with
            // signalledIndex -1, without waiting or dispatching anything.
            if (syncArray.Count == 0)
            {
                signalledIndex = -1;
                return EInterruptReason.ActionsDone;
            }

            //add structual objects
            syncObjList.Add(TerminationEvent);           //Dispose object
            syncObjList.Add(_commandQueues[0].GetEvent());    //CommandQueue High + Timer High
            syncObjList.Add(_commandQueues[1].GetEvent());    //CommandQueue AboveNormal + Timer AboveNormal
            syncObjList.Add(_dummyEvent);
            // structObjCount is 4. The Normal queue's event is not in this array, so Normal
            // commands stay queued until the wait ends.
            var structObjCount = syncObjList.Count;

            //create a new sync-array (merging static objects with the dynamic ones assigned in syncArray object)
            for (var loop = 0; loop < syncArray.Count; loop++)
            {
                syncObjList.Add(syncArray[loop]);
            }

            result = true;
            // Each pass copies the list into a new array, because WaitAny needs an array and the
            // list shrinks as caller handles complete.
            while (result)
            {
                EAsyncThreadWakeUpReason reason;
                //windows limit: max allowed for WaitForMultipleObjects == 64
                var syncArray2 = new WaitHandle[syncObjList.Count];
                syncObjList.CopyTo(syncArray2);
                // Example with the default mask and two caller objects: the list holds six
                // handles. Object 1 signals, so WaitAny returns 5 and WaitForEvent reports index
                // 1. Position 5 is removed. Object 0 then signals at 4 and is removed, only the
                // four structural handles remain, and ActionsDone is returned.
                reason = WaitForEvent(syncArray2, timeout, out var index);

                switch (reason)
                {
                    // The High command has already been dispatched inside WaitForEvent. The wait
                    // ends only if the mask contains WakeMaskCommandHigh; otherwise it resumes.
                    case EAsyncThreadWakeUpReason.WakeUpCommandHigh:
                        interruptReason = EInterruptReason.CommandHigh;
                        result = (wakeUpMask & EInterruptReasonMask.WakeMaskCommandHigh) == 0;
                        break;

                    // Termination ends the wait and is reported as CommandHigh, because
                    // EInterruptReason has no separate value for it.
                    case EAsyncThreadWakeUpReason.WakeUpTerminateThread:
                        interruptReason = EInterruptReason.CommandHigh;
                        result = false;
                        break;

                    case EAsyncThreadWakeUpReason.WakeUpCommandAboveNormal:
                        interruptReason = EInterruptReason.CommandAboveNormal;
                        result = (wakeUpMask & EInterruptReasonMask.WakeMaskCommandAboveNormal) == 0;
                        break;

                    // Without WakeMaskActionsAll, the first caller object to signal ends the wait
                    // and its index is returned. With it, the loop continues and the handle is
                    // removed below.
                    case EAsyncThreadWakeUpReason.WakeUpImplEvent:
                        interruptReason = EInterruptReason.ActionsDone;
                        if ((wakeUpMask & EInterruptReasonMask.WakeMaskActionsAll) == 0)
                        {
                            result = false;
                            signalledIndex = index;
                        }
                        break;

                    // Reachable only when timeout > 0. The same timeout restarts on every pass, so
                    // the total wait can be longer than it.
                    case EAsyncThreadWakeUpReason.WakeUpTimeout:
                        interruptReason = EInterruptReason.Timeout;
                        result = false;
                        break;

                    // Position 3 here is _dummyEvent; the case is only logged and the wait
                    // continues.
                    case EAsyncThreadWakeUpReason.WakeUpCommandNormal:
                        ContextMap.GetDefaultLogger().Warn($"unhandeled WakeUp event: reason={reason.ToString()}");
                        break;

                    default:
                        ContextMap.GetDefaultLogger().Warn($"unknown WakeUp event: reason={reason.ToString()}");
                        break;
                }

                // HasException runs over the caller's objects after every wake, whatever the
                // reason, including timeout and termination.
                syncArray.HasException();

                // interruptReason is tested as well, so a High or AboveNormal wake that the mask
                // ignores does not remove a caller handle.
                if (result && interruptReason == EInterruptReason.ActionsDone)
                {
                    //all events dedected as signalled events can be NOT-signalled, so remove it
                    syncObjList.RemoveAt(index + structObjCount);
                    if (syncObjList.Count == structObjCount) result = false;
                }
            }

            // Returns the reason of the last wake; in ActionsAll mode that is ActionsDone once
            // every caller object has signalled.
            return interruptReason;
        }
        /// <summary>
        /// Arms the timer only when it is stopped, so a second call while running keeps the old
        /// interval; StopTimer must come first. The period is truncated, for example 99.7 becomes
        /// 99 ms, and a period of 0 fires once immediately and then never again.
        /// </summary>
        public void StartTimer(double period)
        {
            lock (this)
            {
                if (_timerStopped)
                {
                    _timerInterval = (int)period;
                    _timer.Change(_timerInterval, _timerInterval);
                    _timerStopped = false;
                }
            }
        }

        /// <summary>
        /// Restores the idle interval and the stopped flag under the lock. It then calls
        /// SkipCommand for CommandTimer on the AboveNormal queue, which is where OnTimedEvent posts
        /// timer commands.
        /// </summary>
        public void StopTimer()
        {
            lock (this)
            {
                _timerInterval = int.MaxValue;
                _timer.Change(_timerInterval, _timerInterval);
                _timerStopped = true;
                _commandQueues[1].SkipCommand(typeof(CommandTimer));
            }
        }

        /// <summary>
        /// Four handles: termination at 0, then the queue of priority p at p+1. WaitAny reports the
        /// lowest signalled index, so termination wins over High, High over AboveNormal, and
        /// AboveNormal over Normal.
        /// </summary>
        protected WaitHandle[] BuildStandardSyncArray()
        {
            var len = Enum.GetValues(typeof (ECommandPriority)).Length;
            var syncArray = new WaitHandle[len + 1];
            syncArray[0] = TerminationEvent;
            for (var loop = 0; loop < len; loop++)
            {
                syncArray[loop + 1] = _commandQueues[loop].GetEvent();
            }
            return syncArray;
        }

        /// <summary>
        /// A timeout of 0 selects the untimed WaitAny, so this overload blocks until a handle
        /// signals.
        /// </summary>
        protected EAsyncThreadWakeUpReason WaitForEvent(WaitHandle[] syncArray)
        {
            return WaitForEvent(syncArray, 0, out var signalledIndex);
        }

        protected EAsyncThreadWakeUpReason WaitForEvent(WaitHandle[] syncArray, int timeout, out int signalledIndex)
        {
            signalledIndex = 0;
            EAsyncThreadWakeUpReason result;
            // A timeout of zero or less waits without limit.
            var index = timeout > 0 ? WaitHandle.WaitAny(syncArray, timeout) : WaitHandle.WaitAny(syncArray);
            switch (index)
            {
                // Command cases dispatch right here on the waiting thread, so every caller of
                // WaitForEvent, WaitOnActionDone included, runs commands inline.
                case (int)EAsyncThreadWakeUpReason.WakeUpTerminateThread:
                    result = EAsyncThreadWakeUpReason.WakeUpTerminateThread;
                    break;
                case (int)ECommandPriority.Normal + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandNormal;
                    DispatchCommand(ECommandPriority.Normal);
                    break;
                case (int)ECommandPriority.AboveNormal + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandAboveNormal;
                    DispatchCommand(ECommandPriority.AboveNormal);
                    break;
                case (int)ECommandPriority.High + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandHigh;
                    DispatchCommand(ECommandPriority.High);
                    break;
                case WaitHandle.WaitTimeout:
                    result = EAsyncThreadWakeUpReason.WakeUpTimeout;
                    break;
                default:
                    result = EAsyncThreadWakeUpReason.WakeUpImplEvent;
                    // Turns a position in the WaitOnActionDone array into a caller-list index:
                    // with four structural slots, position 6 becomes caller index 2.
                    index -= 4;    //subtract standard event index
                    if (index > syncArray.GetLength(0) - 1)
                        ContextMap.GetDefaultLogger().Warn($"unknown sync object index signaled: index={index}");
                    else
                        signalledIndex = index;

                    break;
            }
            return result;
        }

        /// <summary>
        /// Handles one event per wait and rebuilds the standard array on each pass.
        /// TerminationEvent is manual-reset and sits at index 0, so once Terminate sets it, the
        /// next wait returns WakeUpTerminateThread and the loop ends.
        /// </summary>
        protected override void ThreadMain()
        {
            var loop = true;

            while (loop)
            {
                var syncArray = BuildStandardSyncArray();
                if (WaitForEvent(syncArray) == EAsyncThreadWakeUpReason.WakeUpTerminateThread)
                    loop = false;
            }
        }

        /// <summary>
        /// A null head from RemoveHead is skipped, and nothing is dispatched for that signal.
        /// </summary>
        protected void DispatchCommand(ECommandPriority commandPriority)
        {
            var command = _commandQueues[(int)commandPriority].RemoveHead();
            if (command != null)
            {
                DispatchCommand(command);
            }
        }

        /// <summary>
        /// A StateMachineException is attached to the command, and any other exception is only
        /// logged. In both cases the worker loop keeps running instead of unwinding into
        /// ThreadCore.Run, which would end the thread.
        /// </summary>
        protected void DispatchCommand(Command command)
        {
            try
            {
                _context.DispatchCommand(command);
            }
            catch (StateMachineException stateMachineException)
            {
                command.AttachException(stateMachineException);
            }
            catch (Exception exc)
            {
                ContextMap.GetDefaultLogger().Warn("unhandled exception!", exc);
            }
        }

        // Specify what you want to happen when the Elapsed event is raised.
        private void OnTimedEvent(object source)
        {
            // Each tick that passes the stopped check posts a new CommandTimer at AboveNormal with
            // the uniqueness flag set.
            lock (this)
            {
                if (_timerStopped)
                    return;

                //trigger Timer elapsed event
                AddCommand(new CommandTimer(_context), ECommandPriority.AboveNormal, true);
            }
        }

    }

    /// <summary>
    /// In this generic variant, StartTimer chooses the timer's priority and mode, AddCommand
    /// returns the command's SyncObject, and DispatchCommand attaches every exception to the
    /// command.
    /// </summary>
    class ThreadWorkImplementation<TIntf, TContext, TState> : ThreadWork where TIntf : IStateMachineInterface
                                                               where TContext : StateMachine<TContext, TState>
                                                               where TState : AbstractState<TContext, TState>
    {
        private readonly Timer _timer;
        private readonly AbstractStateMachineImplementation<TIntf, TContext, TState> _context;
        private readonly CommandQueue<TContext,TState>[] _commandQueues;
        private readonly ManualResetEvent _dummyEvent;
        private bool _timerStopped;
        private int _timerInterval;
        /// <summary>
        /// True posts a timer command on every tick; false allows only one timer command
        /// outstanding at a time.
        /// </summary>
        private bool _timerEnqueueEvents;
        private ECommandPriority _timerCommandPriority;
        /// <summary>
        /// The timer SyncObject that the completion thread is waiting on right now, or null;
        /// OnTimedEvent reads it to decide whether a tick may post.
        /// </summary>
        private SyncObject _waitingTimerSyncObject;
        /// <summary>
        /// Hands timer SyncObjects from OnTimedEvent to TimerCompletionWait; a null entry tells
        /// that thread to exit.
        /// </summary>
        private readonly BlockingCollection<SyncObject> _waitingTimerSyncObjects;
        private readonly Thread _timerCompletionThread;


        public ThreadWorkImplementation(AbstractStateMachineImplementation<TIntf, TContext, TState> context, string name)
            : base(name)
        {
            _context = context;
            _dummyEvent = new ManualResetEvent(false);
            _commandQueues = new CommandQueue<TContext, TState>[Enum.GetValues(typeof(ECommandPriority)).Length];
            for (var loop = 0; loop < Enum.GetValues(typeof(ECommandPriority)).Length; loop++)
            {
                _commandQueues[loop] = new CommandQueue<TContext, TState>((ECommandPriority)loop);
            }
            // Starting at the int.MaxValue sentinel makes TimerStopped true, so the first
            // StartTimer arms the timer.
            _timerInterval = int.MaxValue;
            _timer = new Timer(OnTimedEvent, null, _timerInterval, _timerInterval);
            _waitingTimerSyncObjects = new BlockingCollection<SyncObject>();
            // The completion thread starts here, before Start runs the worker, and blocks in Take
            // until a timer SyncObject or the null sentinel arrives. It is a foreground thread, so
            // it keeps the process alive until ThreadMain posts that sentinel.
            _timerCompletionThread = new Thread(TimerCompletionWait);
            _timerCompletionThread.Start();

        }

        public int TimerInterval
        {
            get
            {
                lock (this)
                {
                    return _timerInterval;
                }
            }
        }

        /// <summary>
        /// The stopped state is encoded as the int.MaxValue interval; StopTimer restores it and
        /// StartTimer tests it.
        /// </summary>
        private bool TimerStopped => _timerInterval == int.MaxValue;

        public SyncObject AddCommand(Command<TContext, TState> command,
                                     ECommandPriority priority,
                                     bool uniqCommand)
        {
            // The sync object is created before AddTail, so the command already carries it by the
            // time the worker thread can first dequeue it.
            var commandSyncObject = command.CreateCommandSyncObjects();
            _commandQueues[(int)priority].AddTail(command, uniqCommand);
            return commandSyncObject;
        }

        public void SuspendCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Suspend();
        }

        public void ResumeCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Resume();
        }

        public void FlushCommandQueue(ECommandPriority priority)
        {
            _commandQueues[(int)priority].Flush();
        }

        /// <summary>
        /// This will wait for one or all 'operation done' events or wait for the command priority threads to get commands from their queue.
        /// </summary>
        /// <returns>An event that shall wake up the client</returns>
        public EInterruptReason WaitOnActionDone(SyncObjectList syncArray, EInterruptReasonMask wakeUpMask, int timeout, out int signalledIndex)
        {
            var interruptReason = EInterruptReason.ActionsDone;
            var syncObjList = new System.Collections.Generic.List<WaitHandle>();
            bool result;

            signalledIndex = 0;
            // An empty list returns ActionsDone at once with signalledIndex -1. Otherwise the same
            // scheme applies as in the non-generic form: caller handles follow four structural
            // slots and are removed one by one in ActionsAll mode.
            if (syncArray.Count == 0)
            {
                signalledIndex = -1;
                return EInterruptReason.ActionsDone;
            }

            //add structual objects
            syncObjList.Add(TerminationEvent);           //Dispose object
            syncObjList.Add(_commandQueues[0].GetEvent());    //CommandQueue High + Timer High
            syncObjList.Add(_commandQueues[1].GetEvent());    //CommandQueue AboveNormal + Timer AboveNormal
            syncObjList.Add(_dummyEvent);
            var structObjCount = syncObjList.Count;

            //create a new sync-array (merging static objects with the dynamic ones assigned in syncArray object)
            for (var loop = 0; loop < syncArray.Count; loop++)
            {
                // More than 60 caller objects would push the array past WaitAny's 64-handle limit,
                // and WaitAny then throws NotSupportedException.
                syncObjList.Add(syncArray[loop]);
            }

            result = true;
            while (result)
            {
                EAsyncThreadWakeUpReason reason;
                //windows limit: max allowed for WaitForMultipleObjects == 64
                var syncArray2 = new WaitHandle[syncObjList.Count];
                syncObjList.CopyTo(syncArray2);
                // Each call may dispatch one High or AboveNormal command inline before it returns.
                reason = WaitForEvent(syncArray2, timeout, out var index);

                switch (reason)
                {
                    case EAsyncThreadWakeUpReason.WakeUpCommandHigh:
                        interruptReason = EInterruptReason.CommandHigh;
                        result = (wakeUpMask & EInterruptReasonMask.WakeMaskCommandHigh) == 0;
                        break;

                    // Termination is reported as CommandHigh and always ends the wait.
                    case EAsyncThreadWakeUpReason.WakeUpTerminateThread:
                        interruptReason = EInterruptReason.CommandHigh;
                        result = false;
                        break;

                    case EAsyncThreadWakeUpReason.WakeUpCommandAboveNormal:
                        interruptReason = EInterruptReason.CommandAboveNormal;
                        result = (wakeUpMask & EInterruptReasonMask.WakeMaskCommandAboveNormal) == 0;
                        break;

                    // Removals happen only in ActionsAll mode, so the signalledIndex returned here
                    // is still the caller's original list index.
                    case EAsyncThreadWakeUpReason.WakeUpImplEvent:
                        interruptReason = EInterruptReason.ActionsDone;
                        if ((wakeUpMask & EInterruptReasonMask.WakeMaskActionsAll) == 0)
                        {
                            result = false;
                            signalledIndex = index;
                        }
                        break;

                    // The timeout applies afresh to each pass, not to the whole call.
                    case EAsyncThreadWakeUpReason.WakeUpTimeout:
                        interruptReason = EInterruptReason.Timeout;
                        result = false;
                        break;

                    case EAsyncThreadWakeUpReason.WakeUpCommandNormal:
                        _context.Logger.Warn($"unhandeled WakeUp event: reason={reason}");
                        break;

                    default:
                        _context.Logger.Warn($"unknown WakeUp event: reason={reason}");
                        break;
                }

                syncArray.HasException();

                // A wake from a command the mask ignores leaves the caller handles in place.
                if (result && interruptReason == EInterruptReason.ActionsDone)
                {
                    //all events dedected as signalled events can be NOT-signalled, so remove it
                    syncObjList.RemoveAt(index + structObjCount);
                    if (syncObjList.Count == structObjCount) result = false;
                }
            }

            return interruptReason;
        }
        
        /// <summary>
        /// Ignored while the timer is running, so mode, priority and interval stay fixed until
        /// StopTimer restores the sentinel. Passing int.MaxValue as the period leaves TimerStopped
        /// true, so a later call reconfigures the timer. It also clears _timerStopped, which
        /// OnTimedEvent checks.
        /// </summary>
        public void StartTimer(int period, ECommandPriority priority, bool enqueueTimerEvents)
        {
            lock (this)
            {
                if (TimerStopped)
                {
                    _timerEnqueueEvents = enqueueTimerEvents;
                    _timerCommandPriority = priority;
                    _timerInterval = period;
                    _timer.Change(_timerInterval, _timerInterval);
                    _timerStopped = false;
                }
            }
        }

        /// <summary>
        /// Restores the sentinel so that TimerStopped is true again, and calls SkipCommand for the
        /// generic CommandTimer type on the AboveNormal queue.
        /// </summary>
        public void StopTimer()
        {
            lock (this)
            {
                _timerInterval = int.MaxValue;
                _timer.Change(_timerInterval, _timerInterval);
                _commandQueues[1].SkipCommand(typeof(CommandTimer<TContext, TState>));
            }
        }

        /// <summary>
        /// Same layout as the non-generic form: termination at 0, priority p at p+1.
        /// </summary>
        protected WaitHandle[] BuildStandardSyncArray()
        {
            var len = Enum.GetValues(typeof(ECommandPriority)).Length;
            var syncArray = new WaitHandle[len + 1];
            syncArray[0] = TerminationEvent;
            for (var loop = 0; loop < len; loop++)
            {
                syncArray[loop + 1] = _commandQueues[loop].GetEvent();
            }
            return syncArray;
        }

        protected EAsyncThreadWakeUpReason WaitForEvent(WaitHandle[] syncArray)
        {
            return WaitForEvent(syncArray, 0, out var signalledIndex);
        }

        protected EAsyncThreadWakeUpReason WaitForEvent(WaitHandle[] syncArray, int timeout, out int signalledIndex)
        {
            signalledIndex = 0;
            EAsyncThreadWakeUpReason result;
            // A timeout of zero or less means an untimed wait.
            var index = timeout > 0 ? WaitHandle.WaitAny(syncArray, timeout) : WaitHandle.WaitAny(syncArray);
            switch (index)
            {
                case (int)EAsyncThreadWakeUpReason.WakeUpTerminateThread:
                    result = EAsyncThreadWakeUpReason.WakeUpTerminateThread;
                    break;
                case (int)ECommandPriority.Normal + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandNormal;
                    DispatchCommand(ECommandPriority.Normal);
                    break;
                case (int)ECommandPriority.AboveNormal + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandAboveNormal;
                    DispatchCommand(ECommandPriority.AboveNormal);
                    break;
                case (int)ECommandPriority.High + 1:
                    result = EAsyncThreadWakeUpReason.WakeUpCommandHigh;
                    DispatchCommand(ECommandPriority.High);
                    break;
                case WaitHandle.WaitTimeout:
                    result = EAsyncThreadWakeUpReason.WakeUpTimeout;
                    break;
                default:
                    result = EAsyncThreadWakeUpReason.WakeUpImplEvent;
                    // Position 5 in a WaitOnActionDone array becomes caller index 1.
                    index -= 4;    //subtract standard event index
                    if (index > syncArray.GetLength(0) - 1)
                        _context.Logger.Warn($"unknown sync object index signaled: index={index}");
                    else
                        signalledIndex = index;

                    break;
            }
            return result;
        }

        /// <summary>
        /// On termination it posts the null sentinel and joins the completion thread, so Terminate,
        /// which joins this thread, returns only after both threads have exited.
        /// </summary>
        protected override void ThreadMain()
        {
            var loop = true;

            while (loop)
            {
                var syncArray = BuildStandardSyncArray();
                if (WaitForEvent(syncArray) == EAsyncThreadWakeUpReason.WakeUpTerminateThread)
                {
                    loop = false;
                    _waitingTimerSyncObjects.Add(null);
                    _timerCompletionThread.Join();
                }
            }
        }

        protected void DispatchCommand(ECommandPriority commandPriority)
        {
            var command = _commandQueues[(int)commandPriority].RemoveHead();
            if (command != null)
            {
                DispatchCommand(command);
            }
        }

        /// <summary>
        /// Every exception, not only StateMachineException, is attached to the command, which keeps
        /// the worker loop alive.
        /// </summary>
        protected void DispatchCommand(Command<TContext, TState> command)
        {
            try
            {
                _context.DispatchCommand(command);
            }
            catch (Exception exception)
            {
                command.AttachException(exception);
            }
        }

        // Specify what you want to happen when the Elapsed event is raised.
        private void OnTimedEvent(object state)
        {
            // Runs on a thread-pool thread. The lock keeps it from overlapping StartTimer and
            // StopTimer.
            lock (this)
            {
                if (_timerStopped)
                    return;

                // In queuing mode every tick posts. Otherwise a tick posts only when no timer
                // SyncObject is queued or held by the completion thread. Example: with a 100 ms
                // period and a 250 ms handler dispatched at once at 100 ms, the ticks at 200 and
                // 300 are dropped and the tick at 400 posts again.
                if (_timerEnqueueEvents)
                {
                    AddCommand(new CommandTimer<TContext, TState>(), _timerCommandPriority, true);
                }
                else if (_waitingTimerSyncObjects.Count == 0 && _waitingTimerSyncObject == null)
                {
                    var commandSyncObject = AddCommand(new CommandTimer<TContext, TState>(), _timerCommandPriority, true);
                    _waitingTimerSyncObjects.Add(commandSyncObject);
                }
            }
        }
        
        /// <summary>
        /// Takes timer SyncObjects in order and blocks in Synchronize until each command finishes,
        /// so the thread-pool timer callback never waits for a command.
        /// </summary>
        private void TimerCompletionWait()
        {
            var result = true;
            while (result)
            {
                _waitingTimerSyncObject = _waitingTimerSyncObjects.Take();
                if (_waitingTimerSyncObject == null)
                {
                    result = false;
                    continue;
                }
                try
                {
                    _waitingTimerSyncObject.Synchronize();
                }
                catch(Exception exception)
                {
                    // Failures are logged under the worker thread's name, and the loop carries on
                    // with the next timer object.
                    var logger = LogManager.GetLogger(Name);
                    logger.Warn("Timer command execution failed!", exception);
                    if (exception.InnerException != null)
                        logger.Warn("... InnerException:", exception.InnerException);
                }
                finally
                {
                    // Clearing this in finally, even after a failure, lets OnTimedEvent post the
                    // next timer command.
                    _waitingTimerSyncObject = null;
                }
            }
        }
    }
}
