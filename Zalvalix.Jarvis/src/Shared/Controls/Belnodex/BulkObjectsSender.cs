/*
 * Buffers a layer's feature objects in a fixed-capacity queue. The queue's capacity event triggers
 * a send of everything buffered as one add-objects layer command for the given composite, after
 * which the queue is cleared. Dispose sends what remains and then detaches from the queue.
 */
using System;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Query;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    /// <summary>
    /// Collects a layer's feature objects and sends them in one add-objects command each time the
    /// capacity is reached; disposing sends what is left.
    /// </summary>
    public class BulkObjectsSender : IDisposable
    {
        private readonly int _layerId;
        private readonly int _compositeId;
        private readonly ICommandExecutor _executor;
        private readonly FeatureObjectQueue _queue;

        public BulkObjectsSender(int layerId, int compositeId, ICommandExecutor executor, int capacity)
        {
            _layerId = layerId;
            _compositeId = compositeId;
            _executor = executor;
            _queue = new FeatureObjectQueue(capacity);
            // The handler is removed again in Dispose.
            _queue.CommandCapicityReached += OnCapacityReached;
        }

        public void AddObject(FeatureObject featureObject)
        {
            _queue.EnqueueObject(featureObject);
        }

        private void OnCapacityReached(object sender, EventArgs e)
        {
            Send();
        }

        private void Send()
        {
            // With an empty queue no command is sent, so Dispose after an exact flush sends
            // nothing.
            if (_queue.Count == 0)
            {
                return;
            }

            // The objects are read into the command before ClearQueue runs.
            var cmd = new LayerCommand(new CmdAddObjects { FeatureObjects = _queue.ToArray }, _layerId);
            _queue.ClearQueue();
            _executor.ExecuteLayerCommand(cmd, _compositeId, false);
        }

        public void Dispose()
        {
            // The send runs before unsubscribing, so the remainder goes out. For example, with
            // capacity 100 and 250 objects added, if the queue raises its event at each 100th
            // object, Dispose sends the last 50.
            Send();
            _queue.CommandCapicityReached -= OnCapacityReached;
        }
    }
}
