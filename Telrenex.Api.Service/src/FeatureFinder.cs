using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Class to support the querying of features in layers.
    /// </summary>
    public class FeatureFinder
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(FeatureFinder));
        /// <summary>
        /// Only one query is active at a time; further calls are ignored until the current one
        /// completes or fails.
        /// </summary>
        private bool _inProgress;
        private int _compositeId;
        private readonly ICommandExecutor _commandExecutor;
        private FeatureRequest _request;
        private Action<string[], World2DPoint, World2DPoint> _callbackAction;

        /// <summary>
        /// Creates a FeatureFinder object
        /// </summary>
        /// <param name="compositeId">ID of the display we should execute commands on.</param>
        /// <param name="commandExecutor">The object that sends commands to the viewer.</param>
        public FeatureFinder(int compositeId, ICommandExecutor commandExecutor)
        {
            _compositeId = compositeId;
            _commandExecutor = commandExecutor;
        }

        /// <summary>
        /// Indicates whether the object is in the process of getting the features at a certain location
        /// </summary>
        public bool InProgress { get { return _inProgress; } }

        /// <summary>
        /// Will send a command to the viewer requesting the features at the screenpoint specified.
        /// </summary>
        /// <param name="screenPos">Location of the window to query at.</param>
        /// <param name="worldPos">Correspoding location of the world.</param>
        /// <param name="layersToSearch">The list of layers to search.</param>
        /// <param name="searchRadius">The radius to search for down from the screen (pixels).</param>
        /// <param name="callback">The callback to call when found.</param>
        public void FindFeaturesAt(World2DPoint screenPos, World2DPoint worldPos, IList<int> layersToSearch, double searchRadius, Action<string[], World2DPoint, World2DPoint> callback)
        {
            // Requests arriving while a query is active are dropped, and their callbacks are never
            // called.
            if (!_inProgress)
            {
                _inProgress = true;
                _callbackAction = callback;
                try
                {
                    // Compose the new request object and add to the current list of requests
                    _request = new FeatureRequest(screenPos, worldPos, layersToSearch);
                    // The screen coordinates are truncated to whole pixels, so 10.9 becomes 10.
                    var cmd = GetFeaturesQuery((int)_request.ScreenPosition.X, (int)_request.ScreenPosition.Y, searchRadius);
                    // The command is sent only to the first layer in the list, and an empty list
                    // throws, which clears the busy flag through the catch. Because the query is
                    // asynchronous, the result comes back through ElementsFound.
                    _commandExecutor.ExecuteLayerCommand(new LayerCommand(cmd, layersToSearch.First(), false, true), _compositeId, false);
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to get position", e);
                    _inProgress = false;
                }
            }
        }

        /// <summary>
        /// Callback method used by the main API to notify that the infomation request was found.
        /// </summary>
        public void ElementsFound(BelnodexAction action)
        {
            // Responses that arrive when no query is active are ignored.
            if (!_inProgress)
            {
                return;
            }
            try
            {
                // A response may be partial; the callback is invoked only once the request reports
                // that it is complete.
                _request.HandleResponse(action);

                if (_request.IsComplete)
                {
                    if (_callbackAction != null)
                    {
                        _callbackAction.Invoke(_request.ElementIds.ToArray(), _request.WorldPosition, _request.ScreenPosition);
                        _callbackAction = null;
                    }
                    _inProgress = false;
                }

            }
            catch (Exception e)
            {
                // If a response fails, the finder is no longer busy, so later FindFeaturesAt calls
                // can start a new query.
                Logger.Error("Failed to execute click action", e);
                _inProgress = false;
            }
        }

        /// <summary>
        /// A query already in progress keeps the composite it was sent to; only later queries use
        /// the new id.
        /// </summary>
        public void UpdateCompositeId(int id)
        {
            _compositeId = id;
        }

        private QueryBase GetFeaturesQuery(int x, int y, double searchRadius)
        {
            // The query asks for occluded features and their distances too, within the given
            // radius in pixels.
            var cmd = new GetFeatureAtScreenPosition
            {
                FeatureObject = new FeatureAtScreenPosition
                {
                    X = x,
                    Y = y,
                    Radius = searchRadius,
                    Asynchronous = true,
                    ReturnOccludedFeatures = true,
                    ReturnDistance = true
                }
            };

            return cmd;
        }
    }
}
