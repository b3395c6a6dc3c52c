/*
 * Tests the state machine framework with a small model. Idle and Running log their enters and
 * exits to the machine. Idle.Startup signals InStartup and then blocks on Gate, which lets a test
 * hold the worker mid-command while it queues other commands, suspends the queue or disposes the
 * machine. A last test checks that an exception attached to a SyncObject reaches every waiter.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zalvatia.Framework.StateMachine;
using Zalvatia.Framework.StateMachine.Exceptions;
using StateMachineTestModel;

namespace StateMachineTestModel
{
    public class Machine : AbstractStateMachineInterface
    {
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Starts signalled, so Startup runs straight through unless a test resets it first.
        /// </summary>
        public readonly ManualResetEvent Gate = new ManualResetEvent(true);
        public readonly ManualResetEvent InStartup = new ManualResetEvent(false);
        /// <summary>
        /// Set from inside Startup after the gate opens; the dispose test uses it to check the
        /// states were still alive at that point.
        /// </summary>
        public State IdleAfterGate;
        public Machine(string id) : base(id) { Implementation = new Impl(this); }
        public AbstractStateMachineImplementation Impl => Implementation;
    }

    public class Impl : AbstractStateMachineImplementation
    {
        public Impl(Machine m) : base(m) { }
        public Machine M => (Machine)StateMachineInterface;
        public override State GetInitialState() => GetState<Idle>();
    }

    public class Idle : AbstractState
    {
        public override void Enter(StateMachine c) => ((Impl)c).M.Log.Add("enter Idle");
        public override void Exit(StateMachine c) => ((Impl)c).M.Log.Add("exit Idle");
        /// <summary>
        /// The order matters: InStartup is signalled before blocking on Gate, so tests know the
        /// worker is inside the command; Running is entered only after the gate opens.
        /// </summary>
        public override void Startup(StateMachine c) { ((Impl)c).M.InStartup.Set(); ((Impl)c).M.Gate.WaitOne(); ((Impl)c).M.IdleAfterGate = c.GetState<Idle>(); c.ChangeState<Running>(); }
        public override void Start(StateMachine c) => ((Impl)c).M.Log.Add("start");
    }

    public class Running : AbstractState
    {
        public override void Enter(StateMachine c) => ((Impl)c).M.Log.Add("enter Running");
        public override bool Stop(StateMachine c) { c.ChangeState<Idle>(); return true; }
    }
}

public class StateMachineTests
{
    [Fact]
    public void CommandChangesStateExitBeforeEnter_UnhandledCommandFailsAtCaller()
    {
        var m = new Machine("sm-transitions");
        m.InitInstance();
        m.Startup().Synchronize(5000);
        Assert.Equal("Running", m.GetCurrentState());
        // The expected log has no initial "enter Idle", so entering the initial state is not
        // expected to call Enter.
        Assert.Equal(new[] { "exit Idle", "enter Running" }, m.Log);

        // Running does not handle Start: the caller gets the exception and the state stays.
        Assert.Throws<InvalidStateException>(() => m.Start().Synchronize(5000));
        Assert.Equal("Running", m.GetCurrentState());
        m.Dispose();
    }

    [Fact]
    public void HighPriorityOvertakesQueuedNormal_SuspendedQueueWaitsForResume()
    {
        var m = new Machine("sm-queue");
        m.InitInstance();
        m.Gate.Reset();
        var startup = m.Startup();
        Assert.True(m.InStartup.WaitOne(5000));   // the worker now waits inside Idle.Startup
        var start = m.Start();       // Normal: would fail in Running
        var stop = m.Stop();         // High: runs first, back to Idle
        m.Gate.Set();
        // Startup finishes into Running. The high-priority Stop then returns to Idle before the
        // queued normal Start runs, which is why Start succeeds and logs "start" last.
        startup.Synchronize(5000);
        stop.Synchronize(5000);
        start.Synchronize(5000);
        Assert.Equal(new[] { "exit Idle", "enter Running", "enter Idle", "start" }, m.Log);

        // With the normal queue suspended, the new Start must not finish within 300 ms; it
        // completes only after the resume.
        m.Impl.SuspendCommandQueue(ECommandPriority.Normal);
        var again = m.Start();
        Assert.False(again.Synchronize(300, false));
        m.Impl.ResumeCommandQueue(ECommandPriority.Normal);
        again.Synchronize(5000);
        Assert.Equal("start", m.Log[^1]);
        m.Dispose();
    }

    [Fact]
    public void DisposeWaitsForTheRunningCommandBeforeDeletingStates()
    {
        var m = new Machine("sm-exit");
        m.InitInstance();
        var idle = m.Impl.CurrentState;
        m.Gate.Reset();
        m.Startup();
        Assert.True(m.InStartup.WaitOne(5000));
        // Dispose runs on another task while the worker is blocked. The sleep gives it time to
        // reach its wait before the gate opens.
        var dispose = Task.Run(m.Dispose);
        Thread.Sleep(200);
        m.Gate.Set();
        Assert.True(dispose.Wait(5000));
        // After the gate opens, Startup still gets back the same Idle instance, so the states were
        // not deleted before the running command ended.
        Assert.Same(idle, m.IdleAfterGate);
    }

    [Fact]
    public void AttachedExceptionReachesEveryWaiter()
    {
        var sync = new SyncObject();
        // Both tasks block on the same SyncObject. Attaching one exception must release each of
        // them, and each must rethrow it.
        var waiters = new[] { Task.Run(() => sync.Synchronize(5000)), Task.Run(() => sync.Synchronize(5000)) };
        sync.AttachException(new InvalidStateException("sm-waiters"));
        foreach (var waiter in waiters)
            Assert.Throws<InvalidStateException>(() => waiter.GetAwaiter().GetResult());
    }
}
