using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Process-wide wrapper around ITelrenex. It also records the ids of the composites it created so
    /// they can be destroyed together.
    /// </summary>
    public class TelrenexService : ITelrenexService
    {
        private static TelrenexService _instance;
        private readonly IList<int> _compositeIds;
        private readonly ITelrenex _telrenex;

        public static TelrenexService Instance => _instance;

        private TelrenexService(ITelrenex telrenex)
        {
            _telrenex = telrenex;
            _instance = this;

            _compositeIds = new List<int>();
        }

        /// <summary>
        /// Calling this again replaces the previous instance without destroying that instance's
        /// telrenex.
        /// </summary>
        public static void CreateInstance(ITelrenex telrenex)
        {
            _instance = new TelrenexService(telrenex);
        }

        public void RegisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            _telrenex.RegisterCustomSourceCallback(customDataCallback);
        }

        public void UnregisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            _telrenex.UnRegisterCustomSourceCallback(customDataCallback);
        }

        public void PrepareRenderThreadChange()
        {
            _telrenex.PrepareRenderThreadChange();
        }

        public void HandleRenderTreadChanged()
        {
            _telrenex.HandleRenderTreadChanged();
        }

        public void RegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            _telrenex.RegisterCallbackReceiver(callbackExecutor);
        }

        public void UnRegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            _telrenex.UnRegisterCallbackReceiver(callbackExecutor);
        }

        /// <summary>
        /// Destroy the instance of the telrenex
        /// </summary>
        public static void DestroyInstance()
        {
            // Does nothing when there is no instance, so repeated calls are harmless.
            if (_instance == null)
                return;

            _instance._telrenex.Destroy();
            _instance = null;
        }

        /// <summary>
        /// Register your custom source
        /// </summary>
        /// <param name="name">the name of the source</param>
        /// <param name="protocol">the protocol of the source, i.e. http, or whatever your special protocol is</param>
        public void RegisterCustomSource(string name, string protocol)
        {
            _telrenex.RegisterCustomSource(name, protocol);
        }

        /// <summary>
        /// Initialize the Telrenex
        /// </summary>
        /// <param name="config">the configuration for the telrenex</param>
        public void Initialize(Configuration config)
        {
            var json = SerializerHelper.Serialize(config);
            _telrenex.Initialize(json);
        }

        /// <summary>
        /// Get the world position for the screen
        /// </summary>
        /// <param name="compositeId">the composite to do the projection on</param>
        /// <param name="layerId">the id of the layer to do the projection on</param>
        /// <param name="screenX">the screen point x coordinate</param>
        /// <param name="screenY">the screen point y coordinate</param>
        public World2DPoint GetPosition(int compositeId, int layerId, double screenX, double screenY)
        {
            // Screen coordinates are truncated to int, and the request is made synchronous so the
            // result comes back in jsonOut.
            var cmd = new CmdGetPositionForScreenCoordinateQuery
            {
                GetPosition = new GetPositionForScreenCoordinate
                {
                    Asynchronous = false,
                    X = (int)screenX,
                    Y = (int)screenY
                }
            };

            var json = SerializerHelper.Serialize(cmd);
            _telrenex.Execute(compositeId, json, true, out var jsonOut);

            try
            {
                // Single throws if the layer id is absent or appears more than once. Any failure,
                // including empty or unparseable output, yields a NaN point, which IsValid
                // rejects, so callers can tell it apart from a real hit.
                var result = SerializerHelper.DeserializeObject<DepthClick>(jsonOut);

                var layerInfo = result.LayerClickInfo.Single(p => p.LayerId == layerId);
                // World coordinates are truncated to int, e.g. 10.7 becomes 10.
                return new World2DPoint((int)layerInfo.X, (int)layerInfo.Y);
            }
            catch (Exception)
            {
                return new World2DPoint(double.NaN, double.NaN);
            }
        }

        /// <summary>
        /// Get the version of the Telrenex
        /// </summary>
        /// <returns>the version of the telrenex</returns>
        public int GetVersion()
        {
            return _telrenex.GetVersion();
        }

        /// <summary>
        /// Set the log level of the Telrenex
        /// </summary>
        public void SetLogLevel(ETelrenexLogLevel level)
        {
            _telrenex.SetLogLevel(level);
        }

        /// <summary>
        /// Destroy the telrenex instance
        /// </summary>
        public bool Destroy()
        {
            return _telrenex.Destroy();
        }

        /// <summary>
        /// Render the composite
        /// </summary>
        /// <param name="compositeId">the composite to render</param>
        public bool Render(int compositeId)
        {
            return _telrenex.Render(compositeId);
        }

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TelrenexService));
        
        /// <summary>
        /// Pass an input event to the telrenex
        /// </summary>
        public void InputEvent(int id, EInputType type, float screenX, float screenY, float x, float y, float value)
        {
            // Errors are logged and swallowed, so a failing input event never reaches the caller.
            try
            {
                _telrenex.InputEvent(id, type, screenX, screenY, x, y, value);
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to pass input event={type}", e);
            }
        }

        /// <summary>
        /// Set the window of the given composite
        /// </summary>
        /// <param name="compositeId">the id of the composite</param>
        /// <param name="x">starting x point of the composite</param>
        /// <param name="y">starting y point of the composite</param>
        /// <param name="width">the width of the composite</param>
        /// <param name="height">the height of the composite</param>
        public bool SetCompositeWindow(int compositeId, int x, int y, int width, int height)
        {
            return _telrenex.SetCompositeWindow(compositeId, x, y, width, height);
        }

        /// <summary>
        /// Set the window of the given composite, rendered camera content is clipped to what is outside the window
        /// </summary>
        /// <param name="compositeId">the id of the composite</param>
        /// <param name="x">starting x point of the composite</param>
        /// <param name="y">starting y point of the composite</param>
        /// <param name="width">the width of the composite</param>
        /// <param name="height">the height of the composite</param>
        public bool SetCompositeClipWindow(int compositeId, int x, int y, int width, int height)
        {
            return _telrenex.SetCompositeClipWindow(compositeId, x, y, width, height);
        }

        /// <summary>
        /// Create a composite
        /// </summary>
        /// <returns>the id of the newly created composite</returns>
        public int CreateComposite()
        {
            // The id is recorded only once, even if the library hands back an id already in the
            // list.
            var compositeId = _telrenex.CreateComposite();

            if (!_compositeIds.Contains(compositeId))
            {
                _compositeIds.Add(compositeId);
            }

            return compositeId;
        }

        /// <summary>
        /// Destroy all registered composites
        /// </summary>
        public void DestroyAllComposites()
        {
            // Iterates over a copy, because DestroyComposite removes ids from _compositeIds during
            // the loop.
            var ids = _compositeIds.ToList();
            foreach (var compositeId in ids)
            {
                DestroyComposite(compositeId);
            }
        }

        /// <summary>
        /// destroy the given composite
        /// </summary>
        /// <param name="compositeId">the id of the composite to destroy</param>
        public bool DestroyComposite(int compositeId)
        {
            var value = _telrenex.DestroyComposite(compositeId);
            // An id leaves the list only when the library reports success. An id of -1 is never
            // removed.
            if (value && compositeId != -1 && _compositeIds.Contains(compositeId))
                _compositeIds.Remove(compositeId);

            return value;
        }

        /// <summary>
        /// Execute a command on the library
        /// </summary>
        /// <param name="compositeId">the id of the composite to execute the command on</param>
        /// <param name="json">the command</param>
        /// <param name="stopAtFirstSuccess">stop command execution at first successful command</param>
        /// <param name="jsonOut">the output of the execution, if it has some</param>
        public bool Execute(int compositeId, string json, bool stopAtFirstSuccess, out string jsonOut)
        {
            return _telrenex.Execute(compositeId, json, stopAtFirstSuccess, out jsonOut);
        }

        /// <summary>
        /// Execute a command
        /// </summary>
        /// <param name="compositeId">the composite to execute the command on</param>
        /// <param name="json">the command</param>
        public bool Execute(int compositeId, string json)
        {
            // stopAtFirstSuccess is always true here, and any output is discarded.
            return _telrenex.Execute(compositeId, json, true, out var _);
        }

        /// <summary>
        /// Execute the create layer command
        /// </summary>
        /// <param name="compositeId">the composite to execute the command on</param>
        /// <param name="layer">the command body, new layer</param>
        public bool Execute(int compositeId, Layer layer)
        {
            // The layer goes out wrapped in a CreateLayerCommand.
            var json = SerializerHelper.Serialize(new CreateLayerCommand(layer));
            return Execute(compositeId, json);
        }

        /// <summary>
        /// Execute a query on a layer
        /// </summary>
        /// <param name="compositeId">the composite to execute the command on</param>
        /// <param name="command">new query on layer</param>
        public bool Execute(int compositeId, LayerCommand command)
        {
            // Uses the command's own hand-written JSON.
            var json = command.ToJson();
            return Execute(compositeId, json);
        }

        /// <summary>
        /// Returns the initialization status
        /// </summary>
        public bool IsInitialized => _telrenex.IsInitialized;
    }
}
