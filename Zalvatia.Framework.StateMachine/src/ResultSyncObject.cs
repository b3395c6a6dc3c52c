/*
 * A sync object that also carries a typed result. Setting it flips _hasResult, and completing it
 * copies the value into any attached client sync object that can take a result. Result access, and
 * the set-then-signal sequences, lock the instance itself. The object-typed members let code that
 * only knows ResultSyncObjectBase set and complete it without knowing T.
 */
namespace Zalvatia.Framework.StateMachine
{
    public class ResultSyncObject<T> : ResultSyncObjectBase
    {

        private T _result;
        /// <summary>
        /// Distinguishes "never set" from "set to default(T)", because both leave _result equal to
        /// default(T).
        /// </summary>
        private bool _hasResult;

        public T Result
        {
            get
            {
                lock (this)
                {
                    return _result;
                }
            }
            set
            {
                lock (this)
                {
                    _result = value;
                    _hasResult = true;
                }
            }
        }

        public virtual void SignalCompletion(T result)
        {
            lock (this)
            {
                // The setter takes the same lock again; Monitor locks are re-entrant, so the value
                // is stored before signalling without another thread slipping in.
                Result = result;
                SignalCompletion();
            }
        }

        /// <summary>
        /// Yields an object that is already completed, letting callers return a finished result
        /// through the same waiting API.
        /// </summary>
        public static ResultSyncObject<TResult> GetSignalledSyncObject<TResult>(TResult result)
        {
            var resultSyncObject = new ResultSyncObject<TResult>();
            resultSyncObject.SignalCompletion(result);
            return resultSyncObject;
        }

        /// <summary>
        /// Returns Result only after the base wait finishes, so the value read is the one stored
        /// before signalling.
        /// </summary>
        public T Synchronize()
        {
            base.Synchronize();
            return Result;
        }

        internal override bool HasResult()
        {
            lock (this)
            {
                return _hasResult;
            }
        }

        /// <summary>
        /// Reads the field without the lock, unlike the Result getter.
        /// </summary>
        internal override object GetResult()
        {
            return _result;
        }

        /// <summary>
        /// Throws InvalidCastException for an object of another type, and NullReferenceException
        /// when null is given for a value-type T.
        /// </summary>
        internal override void SetResult(object result)
        {
            Result = (T)result;
        }

        internal override void SignalCompletion(object result)
        {
            lock (this)
            {
                Result = (T)result;
                SignalCompletion();
            }
        }

        protected override void SignalAttachedSyncObject(SyncObject clientSyncObject)
        {
            var resultSyncObject = clientSyncObject as ResultSyncObjectBase;
            // Copies the result only into clients that accept one; plain sync objects just get the
            // base signalling.
            resultSyncObject?.SetResult(_result);

            base.SignalAttachedSyncObject(clientSyncObject);
        }

    }

    /// <summary>
    /// Untyped view of a result-carrying sync object, used where T is unknown, as in
    /// SignalAttachedSyncObject.
    /// </summary>
    public abstract class ResultSyncObjectBase : SyncObject
    {
        internal abstract bool HasResult();

        internal abstract void SetResult(object result);

        internal abstract void SignalCompletion(object result);
    }
}
