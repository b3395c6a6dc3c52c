/*
 * Abstract base for a rendering window that owns an ordered list of map layers and a camera, and
 * passes lifecycle calls on to each layer. Subclasses fill Layers and implement configuration,
 * input handling and rendering. Initialize, OnResume and OnPause loop over Layers in insertion
 * order, calling Initialize, SetupBinding and ReleaseBinding on each. Data requests go to the
 * first layer whose exact type is MapImageLayer. Id, size and screen position are stored values
 * that this class never reacts to itself.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class CompositeWindow
    {
        #region Fields

        /// <summary>
        /// Subclasses pass this same executor to the layers they create, so window and layer
        /// commands share one channel.
        /// </summary>
        protected readonly ICommandExecutor Executor;
        protected World2DPoint Position;
        /// <summary>
        /// Filled by subclass constructors; every lifecycle loop below visits layers in the order
        /// they were added.
        /// </summary>
        protected readonly IList<MapLayer> Layers;

        #endregion Fields

        protected CompositeViewModel ViewModel;

        private int _id;
        private int _width;
        private int _height;
        private CameraModel _camera;

        public abstract void Configure();
        public abstract void OnScroll(World2DPoint screenPos, World2DPoint toPosition);
        public abstract World2DPoint GetWorldCenter(World2DPoint screenPos);
        public abstract void OnZoomEvent(World2DPoint screenPos, float delta);
        public abstract void Render();
        public abstract void OnSizeChanged(int width, int height);

        public CameraModel Camera
        {
            get { return _camera; }
            set { _camera = value; }
        }     

        public int Id => _id;

        public World2DPoint ScreenPosition
        {
            get { return Position; }
            set { Position = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        protected CompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor)
        {
            _id = compositeId;
            _width = width;
            _height = height;
            Position = position;
            Executor = executor;

            Layers = new List<MapLayer>();
        }

        /// <summary>
        /// Only the window's own id changes here; each layer keeps its own CompositeId copy, so
        /// overrides must forward the new id to layers and camera.
        /// </summary>
        public virtual void UpdateCompositeId(int id)
        {
            _id = id;            
        }

        public virtual void Initialize()
        {
            foreach (var mapLayer in Layers)
            {
                mapLayer.Initialize();
            }
        }

        public bool RequestData(DataRequest request)
        {
            // GetType equality matches the exact runtime type, so a subclass of MapImageLayer is
            // not found; with no match the method returns false without calling any layer.
            var layerProvider = Layers.FirstOrDefault(l => l.GetType() == typeof(MapImageLayer));
            var success = layerProvider != null && ((MapLocalServiceLayer)layerProvider).RequestData(request);

            return success;
        }

        /// <summary>
        /// Pairs with OnPause: each call subscribes layer handlers again, so two OnResume calls
        /// without an OnPause between them subscribe twice.
        /// </summary>
        public virtual void OnResume()
        {
            foreach (var mapLayer in Layers)
            {
                mapLayer.SetupBinding();
            }
        }

        public virtual void OnPause()
        {
            foreach (var mapLayer in Layers)
            {
                mapLayer.ReleaseBinding();
            }
        }

        public virtual void SetViewModel(CompositeViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// The base ignores callback JSON; overrides such as Sketch3DCompositeWindow parse it.
        /// </summary>
        public virtual void AddCallback(string json)
        {
        }
    }
}
