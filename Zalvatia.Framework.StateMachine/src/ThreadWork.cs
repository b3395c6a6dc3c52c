/*
 * ThreadCore owns a named thread and a manual-reset TerminationEvent. Start runs ThreadMain on
 * that thread, and Terminate sets the event and then joins the thread. Subclasses must make
 * ThreadMain return once the event is set, or Terminate blocks forever.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Zalvatia.Framework.StateMachine
{
    abstract class ThreadCore
    {
        static private CultureInfo _systemCultureInfo = CultureInfo.InvariantCulture;

        protected ManualResetEvent TerminationEvent;
        protected Thread _Thread;
        const uint InfiniteTimeoutValue = 0xFFFFFFFF;

        public enum WaitExpired
        {
            MsgReceived,
            TimeoutExpired,
            HandleSignalled
        }

        public string Name => _Thread.Name;

        protected ThreadCore(string name)
        {
            TerminationEvent = new ManualResetEvent(false);
            _Thread = new Thread(Run);
            _Thread.Name = name;
        }

        private void Run()
        {
            // Any exception that leaves ThreadMain is caught here, so the thread ends quietly
            // instead of taking down the process.
            try
            {
                ThreadMain();
            }
            catch (Exception)
            {
            }
        }

        public virtual void Terminate()
        {
            TerminationEvent.Set();
            _Thread.Join();
        }

        protected abstract void ThreadMain();

        public virtual void Start()
        {
            _Thread.Start();
        }
    }

    abstract class ThreadWork : ThreadCore
    {
        protected ThreadWork(string name)
             : base(name)
        {
        }
    }
}
