/*
 * Joins a 2D sketch view to its controller, layers and services, and forwards touch and drop input
 * to the controller's SketchDrawController. One constructor has no image. The other also takes an
 * image layer and a tiles service. Both constructors build a SketchEditViewModel on the same
 * controller and line layer. RestrictImageLayerBounds only raises an event with the given size and
 * flags. OnNoContact first copies the image size into static IntersectLineHelper fields, then
 * forwards the call.
 */
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;
using System;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchOnPhoto;
using Zalvalix.Utilities.Geometry;
namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchCompositeViewModel : CompositeViewModel
    {
        
        /// <summary>
        /// Raised only by RestrictImageLayerBounds. Subscribers get the image size and both flags.
        /// </summary>
        public event EventHandler<RestrictImageLayerArgs> RestrictImageLayerEvent;
        private readonly ISketchService _sketchService;
        
       
		private readonly DrawingSketchLayer _lineLayer;
        private readonly ISketchController _controller;
        private readonly SketchEditViewModel _sketchEditViewModel;
        private readonly ViewArea _viewArea;
        private readonly MapHandler _mapHandler;
        private readonly SketchViewModel _parent;
        /// <summary>
        /// Set only by the image constructor. With the first constructor it stays null, and
        /// OnNoContact allows for that with the null-conditional reads.
        /// </summary>
        private readonly DrawingImageLayer _imageLayer;
        /// <summary>
        /// Set only by the image constructor, so it is null when the first constructor is used.
        /// </summary>
        private IDistoTilesService _service;

        public DrawingImageLayer ImageLayer
        {
            get { return _imageLayer; }
        }

        public IDistoTilesService Service
        {
            get { return _service; }
        }
        public SketchCompositeViewModel(
            MapHandler mapHandler,
            DrawingSketchLayer lineLayer,
            ISketchService sketchService,
            ISketchController controller,
            ViewArea viewArea,
            SketchViewModel parent = null)
        {
         
            _mapHandler = mapHandler;
			_lineLayer = lineLayer;
            _sketchService = sketchService;
            _controller = controller;
            _viewArea = viewArea;
            // The edit view model shares the controller and line layer passed in, so edits go
            // through the same objects this class exposes.
            _sketchEditViewModel = new SketchEditViewModel(_controller, _lineLayer);
            _parent = parent;
        }


        #region new Methods for Sketch on Image
        /// <summary>
        /// Same wiring as the first constructor, plus the image layer and tiles service.
        /// </summary>
        public SketchCompositeViewModel(
            DrawingImageLayer imageLayer,
            IDistoTilesService service,           
            MapHandler mapHandler,
            DrawingSketchLayer lineLayer,
            ISketchService sketchService,
            ISketchController controller,
            ViewArea viewArea ,
            SketchViewModel parent = null)
        {
            _imageLayer = imageLayer;
            _service = service;
            _mapHandler = mapHandler;
            _lineLayer = lineLayer;
            _sketchService = sketchService;
            _controller = controller;
            _viewArea = viewArea;
            _sketchEditViewModel = new SketchEditViewModel(_controller, _lineLayer);
            _parent = parent;
        }
        #endregion


        #region public Methods
       
        

        public ISketchService SketchService
        {
            get
            {
                return _sketchService;
            }
        }

        /// <summary>
        /// Write-only. The value is stored on the MapHandler, not in this class.
        /// </summary>
        public IMapSnapshotHandler MapSnapshotHandler
        {
            set
            {
                _mapHandler.SnapshotHandler = value;
            }
        }

        public DrawingSketchLayer LineLayer
        {
            get { return _lineLayer; }
        }

        public SketchEditViewModel EditViewModel 
        { 
            get
            {
                return _sketchEditViewModel;
            }
        }

        public ISketchController Controller
        {
            get { return _controller; }
        }

        public ViewArea ViewArea
        {
            get { return _viewArea; }
        }
        #endregion

        #region new Methods
        
        public void RestrictImageLayerBounds( int imageWidth, int imageHeight, bool limitWorldToImageBounds, bool disableMovementOnSmallerBounds)
        {
            // With no subscribers, the null-conditional call does nothing.
            this.RestrictImageLayerEvent?.Invoke(this,
                new RestrictImageLayerArgs(imageWidth, imageHeight , limitWorldToImageBounds, disableMovementOnSmallerBounds));
        }     

        public void OnDropEvent(string[] elements, World2DPoint position)
        {
            // This method and the input handlers below pass their arguments unchanged to the
            // controller's SketchDrawController.
            _controller.SketchDrawController.OnDropEvent(elements, position);
		}
		
        public void OnSingleTap(string[] elements, World2DPoint position)
        {
             _controller.SketchDrawController.OnSingleTap(elements, position);
        }

        public void OnSingleMove(World2DPoint position)
        {
             _controller.SketchDrawController.OnSingleMove(position);
        }

        public void OnContact(World2DPoint position)
        {
            _controller.SketchDrawController.OnContact(position);
        }

        public void OnLongPress(string[] elements, World2DPoint position)
        {
             _controller.SketchDrawController.OnLongPress(elements, position);
        }

        public void OnNoContact(World2DPoint position)
        {
            // These are static fields, so the bounds set here are shared by every user of
            // IntersectLineHelper. Without an image layer, both become null. They are set before
            // forwarding, so the handler sees the current image size.
            IntersectLineHelper.WidthBounds = ImageLayer?.Width;
            IntersectLineHelper.HeightBounds = ImageLayer?.Height;
            _controller.SketchDrawController.OnNoContact(position);
        }

        public double GetUnusableScreenWidth()
        {
            // Returns NaN when no parent was given. Callers have to test with double.IsNaN,
            // because NaN is not equal to itself.
            if (_parent == null)
                return double.NaN;
            return _parent.GetUnuseableScreenWidth();
        }
        #endregion

    }
}
