using System;
using System.Collections.Generic;
using System.Threading;
using Zalvatia.Framework.StateMachine.Exceptions;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    /// Holds SyncObjects so a caller can wait on, signal or fail a group of them together; the list
    /// is not locked, so it must not be changed while another thread iterates it.
    /// </summary>
    public class SyncObjectList
    {
        public int Count => _syncObjects.Count;

        private readonly List<SyncObject> _syncObjects = new List<SyncObject>();

        public SyncObjectList()
        {
        }

        public bool Contains(SyncObject element)
        {
            return _syncObjects.Contains(element);
        }

        /// <summary>
        /// The copy is shallow: both lists share the same SyncObject instances, so signalling one
        /// list signals the items of the other.
        /// </summary>
        public SyncObjectList(SyncObjectList toBeCopied)
        {
            foreach (var s in toBeCopied._syncObjects)
                _syncObjects.Add(s);
        }

        /// <summary>
        ///     This triggers the SyncObject with an OK result.
        ///     If a blocking context item is attached, the context shall unblock from waiting operation
        /// </summary>
        public virtual void SignalCompletion()
        {
            foreach (var s in _syncObjects)
            {
                s.SignalCompletion();
            }
        }

        /// <summary>
        ///     This checks if some SyncObject in this list has an exception
        /// </summary>
        internal virtual void HasException()
        {
            foreach (var s in _syncObjects)
            {
                s.HasException();
            }
        }

        /// <summary>
        ///     This sets the SyncObject with an exception.
        ///     If a blocking context item is attached, the context shall unblock from waitingq operation
        ///     The user shall call "HasException"
        /// </summary>
        /// <param name="exception"></param>
        public virtual void AttachException(Exception exception)
        {
            foreach (var s in _syncObjects)
            {
                s.AttachException(exception);
            }
        }

        public void Add(SyncObject syncObject)
        {
            _syncObjects.Add(syncObject);
        }

        public void Clear()
        {
            _syncObjects.Clear();
        }

        /// <summary>
        ///     This synchronizes all the SyncObjects in the List (fully block)
        /// </summary>
        public virtual void Synchronize()
        {
            WaitHandle.WaitAll(GetWaitHandles());
            // Runs only after every handle is signalled, so any attached exception surfaces after
            // the wait and never interrupts it.
            HasException();
        }

        /// <summary>
        /// Each SyncObject is stored directly as a WaitHandle, so the returned array keeps the list
        /// order and index i maps to this[i].
        /// </summary>
        public WaitHandle[] GetWaitHandles()
        {
            var syncArray = new WaitHandle[_syncObjects.Count];
            for (var loop = 0; loop < syncArray.Length; loop++)
                syncArray[loop] = _syncObjects[loop];
            return syncArray;
        }

        /// <summary>
        ///     This synchronizes all the SyncObjects in the List (fully block or throws an exception on timeout)
        /// </summary>
        /// <param name="timeoutMs"></param>
        public virtual void Synchronize(int timeoutMs)
        {
            // A timeout throws instead of returning false, so callers never see a partial result;
            // HasException runs only when all handles were signalled.
            if (WaitHandle.WaitAll(GetWaitHandles(), timeoutMs))
            {
                HasException();
            }
            else
            {
                throw new StateMachineExceptionTimeout(ContextMap.Tag);
            }
        }

        /// <summary>
        ///     This synchronizes all the SyncObjects in the List (unlimited blocking time).
        ///     Unblocking can be triggered by terminationEvent.
        ///     This method can be executed in a an operation performed from the state machine context
        /// </summary>
        /// <param name="terminateEvent"></param>
        public virtual void Synchronize(ManualResetEvent terminateEvent)
        {
            Synchronize(terminateEvent, -1);
        }

        /// <summary>
        ///     This synchronizes all the SyncObjects in the List (blocking until timeout).
        ///     Unblocking can be triggered by terminationEvent or when all SyncObjects are signalled.
        ///     This method can be executed in a an operation performed from the state machine context
        /// </summary>
        /// <param name="terminateEvent"></param>
        /// <param name="timeoutMs"></param>
        public virtual void Synchronize(ManualResetEvent terminateEvent, int timeoutMs)
        {
            var waitHandles = GetWaitHandles();
            // The termination event is appended last, so its index equals the number of
            // SyncObjects, for example index 3 with three SyncObjects.
            var waitHandlesPlus = new WaitHandle[_syncObjects.Count + 1];

            var lenToBeCopied = waitHandles.Length;
            Array.Copy(waitHandles, waitHandlesPlus, waitHandles.Length);
            waitHandlesPlus[lenToBeCopied] = terminateEvent;

            do
            {
                var signalled = WaitHandle.WaitAny(waitHandlesPlus, timeoutMs);
                // Any signal, including termination, first checks for exceptions; only a full
                // timeout throws StateMachineExceptionTimeout.
                if (signalled != WaitHandle.WaitTimeout)
                {
                    HasException();
                }
                else
                {
                    throw new StateMachineExceptionTimeout(ContextMap.Tag);
                }
                // A signalled handle is dropped so it cannot satisfy WaitAny again and spin the
                // loop; the timeout restarts on every pass, so the total wait can exceed
                // timeoutMs.
                waitHandlesPlus = RemoveOne(waitHandlesPlus, signalled);
            } while ((!terminateEvent.WaitOne(0)) && (!WaitHandle.WaitAll(waitHandles, 0)));
        }

        /// <summary>
        /// Returns a new array one shorter without the entry at index; index must lie within the
        /// array, and the tail shifts down by one.
        /// </summary>
        private WaitHandle[] RemoveOne(WaitHandle[] waitHandles, int index)
        {
            var removedOne = new WaitHandle[waitHandles.Length - 1];
            Array.Copy(waitHandles, removedOne, index);
            if (index < removedOne.Length)
            {
                Array.Copy(waitHandles, index + 1, removedOne, index, removedOne.Length - index);

            }
            return removedOne;
        }

        /// <summary>
        ///     This gets a SyncObject by index.
        ///     The user shall use Count attribute to get the number of SyncObjects contained in this list
        /// </summary>
        public SyncObject this[int index]
        {
            get => _syncObjects[index];
            set => _syncObjects[index] = value;
        }
    }
}
