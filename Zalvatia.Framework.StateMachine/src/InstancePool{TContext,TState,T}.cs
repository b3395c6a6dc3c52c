/*
 * Same per-type lazy cache as the plain pool, constrained to one generic state machine family. The
 * generic StateMachine passes initializers that set each new state's or action's Context to the
 * owning machine. Because DeleteInstances empties the cache, later requests recreate objects and
 * the initializer runs on them again.
 */
namespace Zalvatia.Framework.StateMachine
{
    using System.Collections.Generic;

    public class InstancePool<TContext, TState, T>
        where TContext : StateMachine<TContext, TState> where TState : AbstractState<TContext, TState>
    {
        private readonly InstanceInitializer _initializeInstance;
        private readonly Dictionary<System.Type, T> _instances = new Dictionary<System.Type, T>();

        public InstancePool()
        {
        }

        public InstancePool(InstanceInitializer instanceInitializer)
        {
            _initializeInstance = instanceInitializer;
        }

        public IEnumerable<T> Instances => _instances.Values;

        public TS GetInstance<TS>() where TS : class, T, new()
        {
            T instance;
            // A cached instance is returned as is, so its Context is the one set when it was first
            // created.
            if (!_instances.TryGetValue(typeof(TS), out instance))
            {
                instance = CreateInstance<TS>();
            }

            return instance as TS;
        }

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
                // Runs before the instance is added, so callers never see an uninitialized cached
                // object unless this throws.
                _initializeInstance(newState);
            }

            _instances.Add(stateType, newState);

            return newState;
        }

        public delegate void InstanceInitializer(T instance);
    }
}
