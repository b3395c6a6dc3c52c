/*
 * Hosts the point-to-point sketch map: one sketch layer on an orthographic camera, plus snapshot
 * support and tap handling. The view-model must be set before Configure, because camera setup
 * reads its ViewArea. ViewArea carries the visible box across pause and resume: OnPause writes the
 * camera's world box into it, and the next Configure restores it or zooms to fit when
 * ZoomToFitRequired is set. A single tap finds features on the selection layer and hands the ids
 * to the view-model. A double tap toggles between zoom-to-fit and a 2× zoom centred on the touch.
 * Before a snapshot the view is fitted to all elements and afterwards restored from ViewArea.
 */
using System;
using System.Collections.Generic;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.Service.P2P;
using Math = System.Math;
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
 

    public class SketchP2PCompositeWindow : MapCompositeWindow, ISnapshotDimension
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SketchP2PCompositeWindow));

        protected FeatureFinder FeatureFinder;

        /// <summary>
        /// Priority given to the sketch layer when it is created.
        /// </summary>
        private const int ContentLayerPriority = 3;
        /// <summary>
        /// Halves the visible width and height, which is a 2× zoom.
        /// </summary>
        private const double ZoomFactor = 0.5;
        /// <summary>
        /// A view counts as already fitted when each edge lies within 1% of the fit box's width or
        /// height.
        /// </summary>
        private const double ZoomToFitToleranceFraction = 0.01;
        /// <summary>
        /// Used both as the sketch layer's id and as the only layer searched on tap.
        /// </summary>
        private const int SelectionLayerId = 32;
        /// <summary>
        /// Screen pixels, converted into a world distance through GetPixelDistance when searching.
        /// </summary>
        private const int TapPixelThreshold = 4;
        private readonly SketchP2PLayer _sketchLayer;
        private SketchP2PCompositeViewModel _sketchP2PCompositeViewModel;
        /// <summary>
        /// Set by a double tap and cleared once PerformZoom200 has centred on it.
        /// </summary>
        private World2DPoint _contactPosition;
        private readonly SnapshotHandler _snapshotHandler;

        /// <summary>
        /// The layer is added to Layers so that Configure configures it. The snapshot handler gets
        /// the pre- and post-capture hooks below.
        /// </summary>
        public SketchP2PCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor)
            : base (compositeId, position, width, height, executor)
        {
            _sketchLayer = new SketchP2PLayer(Executor, compositeId, SelectionLayerId, Camera, ContentLayerPriority);
            Layers.Add(_sketchLayer);
            _snapshotHandler = new SnapshotHandler(executor, this, compositeId, PreCaptureCallback, AfterCaptureCallback);
            FeatureFinder = new FeatureFinder(compositeId, Executor);
        }

        /// <summary>
        /// Every helper is keyed by the composite id, so all of them must be updated together or
        /// they would address the old composite.
        /// </summary>
        public override void UpdateCompositeId(int id)
        {
            base.UpdateCompositeId(id);
            _sketchLayer.UpdateCompositeId(id);
            _snapshotHandler.UpdateComposite(id);
            FeatureFinder.UpdateCompositeId(id);
            Camera.UpdateCompositeId(id);
        }

        public override void Configure()
        {
            base.Configure();
            // White background, then camera set-up, then each layer.
            SetClearColor(1, 1, 1);
            SetCameraPosition();
      
            foreach (MapLayer layer in Layers)
            {
                layer.Configure();
            }
        }

        /// <summary>
        /// Saves the current view into ViewArea before fitting all elements for the capture, so
        /// AfterCaptureCallback can restore it.
        /// </summary>
        private void PreCaptureCallback()
        {
            var box = OrthogonalCamera.GetWorldBoundingBox();
            var viewArea = _sketchP2PCompositeViewModel.ViewArea;
            viewArea.Left = box.Left;
            viewArea.Right = box.Right;
            viewArea.Bottom = box.Bottom;
            viewArea.Top = box.Top;

            PerformZoomFit();
        }

        private void AfterCaptureCallback()
        {
            var viewArea = _sketchP2PCompositeViewModel.ViewArea;
            OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);
            Camera.UpdateCamera();
            // The label length threshold follows the zoom, so it is refreshed after every camera
            // change.
            _sketchLayer.GetLayer().SetLabelLengthThreshold(OrthogonalCamera.Zoom);
        }
        
        /// <summary>
        /// Messages are dispatched by substring. The two checks are independent, so one JSON
        /// containing both markers is handled twice.
        /// </summary>
        public override void AddCallback(string json)
        {
            if (json.Contains("elementClicked"))
            {
                try
                {
                    var belnodexAction = SerializerHelper.DeserializeObject<BelnodexAction>(json);
                    FeatureFinder.ElementsFound(belnodexAction);
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Failed to deserialize {0}", json), e);
                }
            }

            if (json.Contains("screenShotAvailable"))
            {
                try
                {
                    var screenshotAvailable = SerializerHelper.DeserializeObject<ScreenshotAvailable>(json);
                    _snapshotHandler.HandleSnapshot(screenshotAvailable);
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Failed to deserialize {0}", json), e);
                    // The snapshot handler is still called, with null, so it is never left waiting
                    // on a capture that failed to parse.
                    _snapshotHandler.HandleSnapshot(null);
                }
            }
        }
        
        public override void SetViewModel(CompositeViewModel viewModel)
        {
            base.SetViewModel(viewModel);

            // Any other view-model type leaves this null and the layer unbound, and later calls
            // that dereference it will fail.
            _sketchP2PCompositeViewModel = viewModel as SketchP2PCompositeViewModel;
            
            if (_sketchP2PCompositeViewModel != null)
            {
                _sketchLayer.SetLayer(_sketchP2PCompositeViewModel.SketchLayer);
                _sketchLayer.SetController(_sketchP2PCompositeViewModel.P2PController);
            }
        }

        private void SetCameraPosition()
        {
            // The camera must know the window size before fitting or restoring a box.
            Camera.OnSizeChanged(Width, Height);

            var viewArea = _sketchP2PCompositeViewModel.ViewArea;
            // ZoomToFitRequired is a one-shot request: it is cleared after fitting, so later
            // configures restore the saved view instead.
            if (viewArea.ZoomToFitRequired)
            {
                PerformZoomFit();
                viewArea.ZoomToFitRequired = false;
            }
            else
            {
                OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);
                Camera.UpdateCamera();
                _sketchLayer.GetLayer().SetLabelLengthThreshold(OrthogonalCamera.Zoom);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribed here and removed in OnPause, so data changes re-fit only while the window
            // is visible.
            _sketchP2PCompositeViewModel.DataChanged += OnDataChanged;
            _sketchP2PCompositeViewModel.MapSnapshotHandler = _snapshotHandler;
        }

        public override void OnPause()
        {
            _sketchP2PCompositeViewModel.MapSnapshotHandler = null;
            _sketchP2PCompositeViewModel.DataChanged -= OnDataChanged;

            // Saves the visible world box so the next Configure, through SetCameraPosition, shows
            // the same area.
            var box = OrthogonalCamera.GetWorldBoundingBox();
            var viewArea = _sketchP2PCompositeViewModel.ViewArea;
            
            viewArea.Left = box.Left;
            viewArea.Right = box.Right;
            viewArea.Bottom = box.Bottom;
            viewArea.Top = box.Top;            
            base.OnPause();
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            PerformZoomFit();
        }
        
        /// <summary>
        /// Converts the tap to world space and searches only the selection layer within the 4-pixel
        /// tolerance. The result comes back through SingleTapAction.
        /// </summary>
        public void OnSingleTapConfirmed(World2DPoint screenPos)
        {
            var pixelThreshold = GetPixelDistance(TapPixelThreshold);
            var position = OrthogonalCamera.GetPositionAtScreenPosition(screenPos);
            FeatureFinder.FindFeaturesAt(screenPos, position, new List<int> {SelectionLayerId}, pixelThreshold, SingleTapAction);
        }

        private void SingleTapAction(string[] elements, World2DPoint position, World2DPoint screenPos)
        {
            _sketchP2PCompositeViewModel.OnSingleTap(elements, position);
        }

        public void OnDoubleTap(World2DPoint screenPos)
        {
            _contactPosition = OrthogonalCamera.GetPositionAtScreenPosition(screenPos);
            UpdateZoom();
        }

        public void OnNoContact(World2DPoint screenPos)
        {
            _sketchLayer.GetLayer().SetLabelLengthThreshold(OrthogonalCamera.Zoom);
        }

        /// <summary>
        /// Fits first and compares the result with the view from before. If the previous view
        /// already was the fit (a 100-unit-wide fit box allows edges up to 1 unit off), it zooms 2×
        /// instead. Otherwise it stays at the fit.
        /// </summary>
        private void UpdateZoom()
        {
            var initialBox = OrthogonalCamera.GetWorldBoundingBox();
            
            PerformZoomFit();
            var fitBox = OrthogonalCamera.GetWorldBoundingBox();

            var topDiff = Math.Abs(initialBox.Top - fitBox.Top);
            var leftDiff = Math.Abs(initialBox.Left - fitBox.Left);
            var rightDiff = Math.Abs(initialBox.Right - fitBox.Right);
            var bottomDiff = Math.Abs(initialBox.Bottom - fitBox.Bottom);
            
            var hTol = fitBox.Width * ZoomToFitToleranceFraction;
            var vTol = fitBox.Height * ZoomToFitToleranceFraction;

            if (topDiff < vTol && leftDiff < hTol && rightDiff < hTol && bottomDiff < vTol)
            {
                PerformZoom200();
            }
        }

        private void PerformZoomFit()
        {
            // In secure-point or relocation mode the layer pads its bounding box differently.
            bool unusableScreenSpace = _sketchP2PCompositeViewModel.P2PController.SecurePointFunctionSelected
                                       || _sketchP2PCompositeViewModel.P2PController.RelocationFunctionSelected;
            
            var elementsBox = _sketchLayer.GetLayer().GetPaddedBoundingBox2D(unusableScreenSpace);
    
            double unusableScreenWidth = _sketchP2PCompositeViewModel.GetUnusableScreenWidth();
            double unusableScreenHeight = _sketchP2PCompositeViewModel.GetUnusableScreenHeight();
            double screenWidth = Width;
            double screenHeight = Height;

            // The share of the screen hidden by overlays. It stretches the box right and down so
            // the elements land in the visible part.
            double widthFraction = unusableScreenWidth / screenWidth;
            double heightFraction = unusableScreenHeight / screenHeight;

            // For a 1000-pixel window with 250 unusable pixels the fraction is 0.25, so a
            // 40-unit-wide box gets 10 units added on its right.
            double w = elementsBox.Width * widthFraction;
            double h = elementsBox.Height * heightFraction;

            OrthogonalCamera.SetDisplayBoundingBox(
                new ViewArea(elementsBox.MinX, elementsBox.MaxX + w, elementsBox.MinY - h, elementsBox.MaxY),
                EViewAreaFitMode.ShowEntireArea);

            Camera.UpdateCamera();
            _sketchLayer.GetLayer().SetLabelLengthThreshold(OrthogonalCamera.Zoom);
        }

        /// <summary>
        /// Shows an area half the current width and height, then centres on the double-tap point if
        /// one was stored.
        /// </summary>
        private void PerformZoom200()
        {
            var viewArea = OrthogonalCamera.GetWorldBoundingBox();
            var elementsBox = Box2D.Create(viewArea.Width * ZoomFactor, viewArea.Height * ZoomFactor);
      
            var elementsViewArea = new ViewArea(elementsBox.MinX, elementsBox.MaxX, elementsBox.MinY, elementsBox.MaxY);
            
            OrthogonalCamera.SetDisplayBoundingBox(elementsViewArea, EViewAreaFitMode.ShowEntireArea);

            if (null != _contactPosition)
            {
                Camera.SetPosition(_contactPosition.X, _contactPosition.Y);
                _contactPosition = null;
            }

            Camera.UpdateCamera();
            _sketchLayer.GetLayer().SetLabelLengthThreshold(OrthogonalCamera.Zoom);
        }

        /// <summary>
        /// Assumes the base camera is an OrthogonalCameraModel; any other camera type throws an
        /// InvalidCastException.
        /// </summary>
        private OrthogonalCameraModel OrthogonalCamera
        {
            get { return (OrthogonalCameraModel) Camera; }
        }
        
        public SnapshotDimension GetScreenshotDimension()
        {
            return this.GetWindowDimensions();
        }

        public SnapshotDimension GetJpgExportDimensions()
        {
            return this.GetWindowDimensions();
        }
        
        /// <summary>
        /// Screenshots and JPG exports both cover the whole window from its top-left corner.
        /// </summary>
        private SnapshotDimension GetWindowDimensions()
        {
            var dimension = new SnapshotDimension();
            dimension.Width = Width;
            dimension.Height = Height;
            dimension.StartY = 0;
            dimension.StartX = 0;
            return dimension;
        }


    }
}
