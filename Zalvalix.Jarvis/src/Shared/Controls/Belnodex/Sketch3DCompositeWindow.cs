using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;


namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    /// <summary>
    /// Composite window for a 3D sketch, built on a perspective camera and holding one edit layer
    /// plus a feature finder. The constructor adds the edit layer to Layers. Configure then runs
    /// the base setup, sets the clear color to 1,1,1, moves the camera to the home perspective and
    /// configures each layer. SetViewModel passes the sketch layer from a
    /// Sketch3DCompositeViewModel on to the edit layer. UpdateCompositeId forwards a new id to the
    /// edit layer, finder and camera. Callback JSON containing elementClicked is deserialized and
    /// given to the finder, and rotate and two-finger drag gestures go straight to the camera.
    /// </summary>
    public class Sketch3DCompositeWindow : MapCompositeWindow
    {

        #region Fields
        protected FeatureFinder FeatureFinder;

        private const int ContentLayerPriority = 3;
        private readonly Sketch3DEditLayer _sketch3DLayer;
        private Sketch3DCompositeViewModel _sketchCompositeViewModel;
        private const int EditLayerId = 31;
        private const int SelectionLayerId = 32;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Sketch3DCompositeWindow));

        #endregion Fields

        public Sketch3DCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor)
            : base(compositeId, position, width, height, executor, new PerspectiveCameraModel(executor, compositeId))
        {
            // Built with the executor and camera the base holds, so layer commands and camera
            // updates share them.
            _sketch3DLayer = new Sketch3DEditLayer(Executor,compositeId,EditLayerId, Camera, ContentLayerPriority);

            Layers.Add(_sketch3DLayer);

            FeatureFinder = new FeatureFinder(compositeId, Executor);
        }

        public override void Configure()
        {
            // Base setup runs first, then clear color and camera, and layers are configured last.
            base.Configure();
            SetClearColor(1f, 1f, 1f);
            SetCameraPosition();
            foreach (var mapLayer in Layers)
            {
                // For the edit layer this creates the feature layer and sets InitDone, after which
                // content changes trigger redraws.
                mapLayer.Configure();
            }
        }

        public override void UpdateCompositeId(int id)
        {
            base.UpdateCompositeId(id);
            _sketch3DLayer.UpdateCompositeId(id);
            FeatureFinder.UpdateCompositeId(id);
            // The window, edit layer, finder and camera each keep their own id, so all four must
            // be updated together.
            Camera.UpdateCompositeId(id);
        }

        public override void AddCallback(string json)
        {
            // A plain substring test, so any JSON containing that text is tried. Deserialization
            // or finder errors are logged and not rethrown.
            if(json.Contains("elementClicked"))
            {
                try
                {
                    var feature = SerializerHelper.DeserializeObject<BelnodexAction>(json);
                    FeatureFinder.ElementsFound(feature);
                }
                catch (System.Exception ex)
                {
                    Logger.Error($"Failed to deserialize {json}", ex);
                }
            }

        }

        public override void SetViewModel(CompositeViewModel viewModel)
        {
            base.SetViewModel(viewModel);
            // The as-cast yields null for any other view model type, leaving the edit layer's
            // sketch unchanged.
            _sketchCompositeViewModel = viewModel as Sketch3DCompositeViewModel;;
            if (_sketchCompositeViewModel != null)
            {
                // SetLayer also resets the camera's bounding box to the sketch's padded 3D box.
                _sketch3DLayer.SetLayer(_sketchCompositeViewModel.SketchLayer);
            }
        }

        #region State Methods

        public void OnSingleTap(World2DPoint screenPos)
        {
        }

        public void OnContact(World2DPoint screenPos)
        {
        }

        public void OnSingleMove(World2DPoint screenPos)
        {
        }

        public void OnNoContact(World2DPoint screenPos)
        {
        }

        private void SingleTapAction(string[] elements, World2DPoint position, World2DPoint screenPos)
        {
        }

        #endregion State Methods

        private void SetCameraPosition()
        {
            // Perspective is set before the size, and UpdateCamera comes last so it applies both.
            PerspectiveCamera.SetPerspective(PerspectiveFactory.GetPerspective(EPredefinedPerspectives.Home));
            Camera.OnSizeChanged(Width, Height);
            Camera.UpdateCamera();         
        }

        /// <summary>
        /// The cast holds because the constructor always passes a PerspectiveCameraModel to the
        /// base.
        /// </summary>
        public PerspectiveCameraModel PerspectiveCamera => (PerspectiveCameraModel)Camera;

        public void OnRotate(World2DPoint pos, double delta)
        {
            Camera.HandleRotate(delta);
        }

        public void OnTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
        {
            Camera.HandleTwoFingerDrag(deltaX, deltaY, pos);
        }
    }
}
