/*
 * Accumulates the element ids hit at one screen and world position, limited to a given set of
 * layers. Each HandleResponse call walks hit records; the first record seen for a layer claims it,
 * and later records for that layer, in the same or later responses, are skipped.
 */
using System.Collections.Generic;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureRequest
    {
        private readonly World2DPoint _screenPosition;
        private readonly World2DPoint _worldPosition;
        private readonly IList<int> _layersToSearch;
        private readonly IList<string> _elementIds;
        private readonly IList<int> _handledLayers;

        public World2DPoint ScreenPosition => _screenPosition;

        public World2DPoint WorldPosition => _worldPosition;

        public IList<int> LayersToSearch => _layersToSearch;

        public IList<string> ElementIds => _elementIds;

        /// <summary>
        /// Always true; nothing here tracks completion.
        /// </summary>
        public bool IsComplete => true;

        public FeatureRequest(World2DPoint screenPosition, World2DPoint worldPosition, IList<int> layersToSearch)
        {
            _screenPosition = screenPosition;
            _worldPosition = worldPosition;
            _layersToSearch = layersToSearch;
            _elementIds = new List<string>();
            _handledLayers = new List<int>();
        }

        public void HandleResponse(BelnodexAction action)
        {
            if (action.Action == null || action.Records == null)
            {
                return;
            }
            foreach (var hitRecord in action.Records)
            {
                if (hitRecord == null)
                {
                    continue;
                }
                if (!_layersToSearch.Contains(hitRecord.LayerId))
                {
                    continue;
                }
                if (_handledLayers.Contains(hitRecord.LayerId))
                {
                    continue;
                }

                // The layer is claimed before the Hits check, so a record with null Hits still
                // blocks later records for that layer: records [layer 1, null hits] then [layer 1,
                // hits a] add nothing.
                _handledLayers.Add(hitRecord.LayerId);
                if (hitRecord.Hits == null)
                {
                    continue;
                }
                AddElements(hitRecord);
            }
        }

        private void AddElements(HitRecord hitRecord)
        {
            foreach (var hit in hitRecord.Hits)
            {
                // Skips null hits, empty ids and ids already collected, so an id hit on two layers
                // appears only once.
                if (hit == null || string.IsNullOrEmpty(hit.Id) || _elementIds.Contains(hit.Id))
                {
                    continue;
                }

                _elementIds.Add(hit.Id);
            }
        }
    }
}
