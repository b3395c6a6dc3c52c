/*
 * Caches at most one instance per concrete type, created on first request with the parameterless
 * constructor. An optional initializer runs on each new instance before it is stored. The
 * non-generic StateMachine uses such pools so each state or action type is instantiated once per
 * machine. There is no locking around the dictionary.
 */
namespace Zalvatia.Framework.StateMachine
{
    using System;
    using System.Collections.Generic;

    public class InstancePool<T>
    {
        private readonly InstanceInitializer _initializeInstance;
        private readonly Dictionary<Type, T> _instances = new Dictionary<Type, T>();

        public InstancePool()
        {            
        }

        public InstancePool(InstanceInitializer instanceInitializer)
        {
            _initializeInstance = instanceInitializer;
        }

        public IEnumerable<T> Instances
        {
            get { return _instances.Values; }
        }

        public TS GetInsantce<TS>() where TS : class, T, new()
        {
            T instance;
            // On a hit the cached object is returned, and the initializer does not run again.
            if (!_instances.TryGetValue(typeof(TS), out instance))
            {
                instance = CreateInstance<TS>();
            }

            // Stored under typeof(TS), so the cast cannot fail for entries created here.
            return instance as TS;
        }

        /// <summary>
        /// After clearing, the next request builds and initializes a fresh instance.
        /// </summary>
        public void DeleteInstances()
        {
            _instances.Clear();
        }

        private TS CreateInstance<TS>() where TS : T, new()
        {
            var stateType = typeof(TS);

            var newState = new TS();

            if (_initializeInstance != null)
            {
                // If the initializer throws, the instance is never stored and the next request
                // retries creation.
                _initializeInstance(newState);
            }

            _instances.Add(stateType, newState);

            return newState;
        }

        public delegate void InstanceInitializer(T instance);
    }
}
