/*
 * First-in-first-out buffer of feature objects that raises an event once its count reaches a set
 * capacity. It never drains itself: the owner reads ToArray and calls ClearQueue.
 */
using System;
using System.Collections.Generic;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureObjectQueue
    {
        private readonly Queue<FeatureObject> _commandQueue;
        private readonly int _capacity;

        public event EventHandler CommandCapicityReached;

        public FeatureObjectQueue(int objectCapacity)
        {
            _capacity = objectCapacity;
            _commandQueue = new Queue<FeatureObject>();
        }

        public int Count => _commandQueue.Count;

        public FeatureObject[] ToArray => _commandQueue.ToArray();

        public void EnqueueObject(FeatureObject featureObject)
        {
            if (featureObject != null)
            {
                _commandQueue.Enqueue(featureObject);
                // Fires on every enqueue while the count is at or above capacity, e.g. capacity 3
                // fires on the third and fourth adds; null input adds nothing and fires nothing.
                if (_commandQueue.Count >= _capacity)
                {
                    NotifyCapacityReached();
                }
            }
        }

        private void NotifyCapacityReached()
        {
            var handler = CommandCapicityReached;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void ClearQueue()
        {
            _commandQueue.Clear();
        }
    }
}
