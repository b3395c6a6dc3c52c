/*
 * Page model for a 3D view of the active sketch. It rebuilds a drawing model from the sketch
 * service's 3D representation and moves a perspective camera between predefined views. On
 * activation it applies a sensor-measured room height to every polygon when the measurement refers
 * to a room-height request, then rebuilds the model. It also records whether the page came from
 * the organiser or opened an excavation, and GetActivationArgs passes those flags on to the next
 * page. SetCamera must be called before any of the view methods.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;
using System;
using System.Linq;


namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PageSketch3DModel : PageModel
    {
        private readonly DrawingSketchModel _drawingSketchModel;
        private readonly DrawingSketchLayer _sketchLayer;
        private readonly ISketchService _service;
        private readonly SketchStyleProvider _styleProvider;
        private PerspectiveCameraModel _camera;
        private bool _isExcavationOpenedForFirstTime;
        private bool _isSketchOpenedFromOrganiser;

        public event EventHandler ShowRoomHeightDialog;

        public PageSketch3DModel(ISketchService service)
        {
            _service = service;
            _drawingSketchModel = new DrawingSketchModel();
            // Sketch content is drawn on layer 10 of the drawing model, which SketchLayer exposes.
            _sketchLayer = _drawingSketchModel.GetLayer(10);
            _styleProvider = new SketchStyleProvider();
            // Registers a default line style with the provider (colour 0, thickness 0, no end
            // markers); the returned id is discarded.
            _styleProvider.GetLineStyleId(new DrawingSketchLineStyle()
            {
                LineColor = 0,
                LineThickness = 0,
                StartLineStyle = DataModel.Common.DistoFileModel.LineEndStyle.None,
                EndLineStyle = DataModel.Common.DistoFileModel.LineEndStyle.None
            });
        }

        public DrawingSketchLayer SketchLayer
        {
            get { return _sketchLayer; }
        }

        public ISketchService SketchService
        {
            get
            {
                return _service;
            }
        }

        public SketchStyleProvider StyleProvider
        {
            get { return _styleProvider; }
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Recomputed on each activation, so it reflects only the most recent one.
            _isSketchOpenedFromOrganiser = args is FromOrganiserActivationArgs;

            var measureArguments = args as MeasureDistoResponseArgs;
            // Only a measurement whose reference data is the room-height reference changes
            // heights. Any other measure response just rebuilds the model.
            var hashDistoSensed = measureArguments?.ReferenceData as SimpleSketchRoomHeightReference;
            
            if (hashDistoSensed != null)
            {
                // The measured distance becomes the room height of every polygon in the sketch.
                _service.SetAllPolygonsRoomHeight(measureArguments.Result.Distance);
            }

            Update3DModel();
            // Cleared only in GetActivationArgs, so the first excavation activation is remembered
            // until the next page asks for it.
            if (args is ActivateExcavationArgs)
                _isExcavationOpenedForFirstTime = true;
        }

        public ActivationArgs GetActivationArgs()
        {
            var activationArgs = ActivationArgs.Empty;
            // Excavation wins over the organiser flag. Because the excavation flag is consumed
            // here, a second call returns organiser args or Empty. ActiveSketch must be non-null.
            if (SketchService.ActiveSketch.SketchType == SketchType.Excavation && _isExcavationOpenedForFirstTime)
            {
                _isExcavationOpenedForFirstTime = false;
                activationArgs = new ActivateExcavationArgs();
            }
            else if (_isSketchOpenedFromOrganiser)
            {
                activationArgs = new FromOrganiserActivationArgs();
            }

            return activationArgs;
        }

        public void CheckRoomHeight()
        {
            // HasSketchNoRoomHeight reads ActiveDocument and runs before the ActiveSketch null
            // check. Excavation sketches never get the prompt.
            if (HasSketchNoRoomHeight && _service.ActiveSketch != null && _service.ActiveSketch.SketchType != SketchType.Excavation)
            {
                NotifyShowAddRoomHeight();
            }
        }

        private bool HasSketchNoRoomHeight
        {
            get
            {
                // True when no polygon has a usable height: heights NaN and 0 give true, while one
                // polygon at 2.5 gives false. All returns true on an empty list, so a sketch
                // without polygons also counts as lacking room height.
                return _service.ActiveDocument.Sketch.Polygons
                    .All(polygon => double.IsNaN(polygon.RoomHeight) || polygon.RoomHeight <= 0.0);
            }
        }

        public DrawingSketchModel DrawingModel
        {
            get { return _drawingSketchModel; }
        }

        private void NotifyShowAddRoomHeight()
        {
            ShowRoomHeightDialog?.Invoke(this, EventArgs.Empty);
        }

        public void SetCamera(PerspectiveCameraModel camera)
        {
            _camera = camera;
        }

        public void Update3DModel()
        {
            Sketch3D sketch3D = _service.GetSketch3D();
            // Rebuilds the whole drawing model from a fresh 3D snapshot each time, with both flags
            // passed as false.
            _drawingSketchModel.Update(sketch3D, false, false);
        }

        public void SetHomeView()
        {
            SetPerspective(EPredefinedPerspectives.Home);
        }

        public void SetFrontView()
        {
            SetPerspective(EPredefinedPerspectives.Front);
        }

        public void SetSideView()
        {
            SetPerspective(EPredefinedPerspectives.Side);
        }

        public void SetTopView()
        {
            SetPerspective(EPredefinedPerspectives.Top);
        }

        private void SetPerspective(EPredefinedPerspectives perspective)
        {
            // Requires SetCamera to have been called; otherwise _camera is null here. The
            // perspective is applied first and then the camera is updated to show it.
            _camera.SetPerspective(PerspectiveFactory.GetPerspective(perspective));
            _camera.UpdateCamera();
        }
    }
}
