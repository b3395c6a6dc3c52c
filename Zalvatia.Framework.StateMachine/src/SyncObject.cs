using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    /// Completion signal backed by a manual reset event: once signalled it stays signalled,
    /// releasing every waiter, until ResetCompletion.
    /// </summary>
    public class SyncObject
    {
        public delegate void SignalledHandler(SyncObject sender, object result, Exception exception);

        private IList<SyncObject> _attachedClientSyncObjects;

        private Exception _exception;

        private ManualResetEvent _manualResetEvent;

        protected SignalledHandler OnSignalled;

        private bool _signalled;

        public SyncObject()
            : this(false)
        {
        }

        public SyncObject(bool signalled)
        {
            _signalled = signalled;
            _manualResetEvent = new ManualResetEvent(false);
            _attachedClientSyncObjects = new List<SyncObject>();
            if (_signalled)
            {
                _manualResetEvent.Set();
            }
        }

        /// <summary>
        /// Copies the signalled state and any pending exception, but not listeners or attached
        /// clients.
        /// </summary>
        public SyncObject(SyncObject toBeCopied)
        {
            _manualResetEvent = new ManualResetEvent(false);

            //copy isSignalled and exception from toBeCopied
            _exception = toBeCopied._exception;
            _signalled = toBeCopied._signalled;
            if (_signalled)
            {
                _manualResetEvent.Set();
            }

            // the list of clients will not be copied
            _attachedClientSyncObjects = new List<SyncObject>();
        }

        ~SyncObject()
        {
        }

        public bool IsSignalled
        {
            get { return _signalled; }
            // Setting this does not set or reset the wait handle.
            protected set { _signalled = value; }
        }

        public event SignalledHandler Signalled
        {
            add { OnSignalled += value; }
            remove
            {
                if (OnSignalled != null) OnSignalled -= value;
            }
        }

        /// <summary>
        /// Send a signal that this object is completed
        /// </summary>
        public virtual void SignalCompletion()
        {
            Exception exception;
            object result;
            // Exception and result are captured under the lock; listeners run after it is
            // released, with those captured values.
            lock (this)
            {
                exception = _exception;
                result = GetResult();
                _signalled = true;
                _manualResetEvent.Set();
                // Clients are signalled while this lock is still held.
                SignalAttachedSyncObjects();
            }
            if (OnSignalled != null)
                OnSignalled(this, result, exception);
        }

        private void SignalAttachedSyncObjects()
        {
            foreach (var so in _attachedClientSyncObjects)
            {
                SignalAttachedSyncObject(so);
            }
        }

        protected virtual void SignalAttachedSyncObject(SyncObject clientSyncObject)
        {
            // The client gets the exception through AttachException, which signals it. A client
            // already holding an exception keeps its own and is not signalled again.
            if (_exception != null)
            {
                clientSyncObject.AttachException(_exception);
                return;
            }

            clientSyncObject.SignalCompletion();
        }

        /// <summary>
        /// reset the completion
        /// </summary>
        public virtual void ResetCompletion()
        {
            lock (this)
            {
                _signalled = false;
                _manualResetEvent.Reset();
                // Runs after the reset, so a pending exception is thrown and cleared while the
                // object is already unsignalled.
                try
                {
                    HasException();
                }
                finally
                {
                    _exception = null;
                }
            }
        }

        internal virtual void HasException()
        {
            lock (this)
            {
                // The field stays set until ResetCompletion, so every waiter sees the exception.
                if (_exception != null)
                {
                    Exception exception = _exception;
                    throw exception;
                }
            }
        }

        public void AttachClientSyncObject(SyncObject clientSyncObject)
        {
            // Clients added after completion are not signalled until the next SignalCompletion.
            lock (this)
            {
                _attachedClientSyncObjects.Add(clientSyncObject);
            }
        }

        /// <summary>
        /// wait for the object to be completed
        /// if there was an exception e.g. StateMachineExceptionTimeout
        /// this exception will be thrown
        /// </summary>
        public virtual void Synchronize()
        {
            _manualResetEvent.WaitOne();
            HasException();
        }

        /// <summary>
        /// wait for the object to be completed
        /// if there was an exception e.g. StateMachineExceptionTimeout
        /// this exception will be thrown
        /// or a StateMachineExceptionTimeout if the timeout is reached
        /// </summary>
        public virtual void Synchronize(int timeoutMs)
        {
            Synchronize(timeoutMs, true);
        }

        /// <summary>
        /// wait for the object to be completed
        /// if there was an exception e.g. StateMachineExceptionTimeout
        /// this exception will be thrown
        /// or a StateMachineExceptionTimeout if the timeout is reached
        /// </summary>
        public virtual bool Synchronize(int timeoutMs, bool throwException)
        {
            // A timeout of -1 waits without limit. When throwException is false, a timeout returns
            // false instead of throwing.
            if (_manualResetEvent.WaitOne(timeoutMs))
            {
                HasException();
            }
            else if (throwException)
            {
                throw new StateMachineExceptionTimeout(ContextMap.Tag);
            }

            return _signalled;
        }

        /// <summary>
        /// attach the exception to the synchronization object
        /// </summary>
        public virtual void AttachException(Exception exception)
        {
            lock (this)
            {
                // The first exception wins and later ones are ignored. The lock is re-entrant, so
                // SignalCompletion can take it again; on this path listeners run while it is still
                // held.
                if (_exception == null)
                {
                    _exception = exception;
                    SignalCompletion();
                }
            }
        }

        /// <summary>
        /// Override to supply the result passed to listeners.
        /// </summary>
        internal virtual object GetResult()
        {
            return null;
        }

        /// <summary>
        /// implicitly convert the object to a WaitHandle
        /// </summary>
        public static implicit operator WaitHandle(SyncObject right)
        {
            // Waiting through this handle does not raise the pending exception.
            return right._manualResetEvent;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(base.ToString());
            stringBuilder.Append(string.Format(" signalled={0}", _signalled));
            return stringBuilder.ToString();
        }
    }
}
