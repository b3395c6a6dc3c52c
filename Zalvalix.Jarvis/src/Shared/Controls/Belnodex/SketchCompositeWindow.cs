/*
 * Connects touch gestures, layer setup and camera control for a sketch drawing window, for both
 * plain sketches and sketches drawn over a photo. Gestures are turned from screen points into
 * world points through the camera. Some are first sent through FeatureFinder to collect the
 * elements under the finger, and all are then passed to the SketchCompositeViewModel. The view
 * model must be set before Configure or any gesture, since nearly every method reads it. The
 * camera view is saved into the view model's ViewArea on pause and before a snapshot, and is
 * restored from it afterwards.
 */
namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
	using System;
	using System.Collections.Generic;
	using Android.Graphics;
	using Zalvalix.Core.DistoMath.Spatial;
	using Zalvalix.DataModel.ApplicationManagement.Module.SketchOnPhoto;
	using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
	using Zalvalix.Utilities.Geometry;
	using Zalvatia.Framework.Logging;
	using Telrenex.Api.Service;
	using Telrenex.Api.Service.DataModel;
	using Telrenex.Api.Service.DataModel.Camera;
	using Telrenex.Api.Service.DataModel.Query;

	/// <summary>
	/// Window that draws an image layer, an edit layer and a selection layer, and provides snapshot
	/// sizes through ISnapshotDimension.
	/// </summary>
	public class SketchCompositeWindow : MapCompositeWindow, ISnapshotDimension
	{
		private const int EditLayerPriority = 2;
		private const int ContentLayerPriority = 3;

		/// <summary>
		/// Fixed layer ids. The edit and selection ids also make up the list of layers searched for
		/// elements under a tap.
		/// </summary>
		private const int ImageLayerId = 34;

		/// <summary>
		/// The pan bounds inset the window by 100 pixels on each side. Dragging outside that inner
		/// rectangle pans by 10 units per move event.
		/// </summary>
		private const int PanRectBoundsSize = 100;
		private const int PanStepSize = 10;

		private const int PanRadiusInMm = 1;

		private const int SnappingRadiusInMm = 5;

		private const int LongPressMoveRadiusInMm = 5;

		/// <summary>
		/// Halves the visible width and height, so each zoom step doubles the scale.
		/// </summary>
		private const double ZoomFactor = 0.5;

		/// <summary>
		/// A fit counts as unchanged when every edge moved less than 1% of the new view's width or
		/// height.
		/// </summary>
		private const double ZoomToFitToleranceFraction = 0.01;

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchCompositeWindow));

		private readonly SketchEditLayer _sketchEditLayer;
		private readonly SketchLayer _sketchLayer;

		private SketchCompositeViewModel _sketchCompositeViewModel;

		private readonly IList<int> _featureLayerIds;

		protected FeatureFinder FeatureFinder;

		private const int EditLayerId = 31;
		private const int SelectionLayerId = 32;
		private readonly RectF _boundRect;
		private readonly double _searchRadius;
		private readonly SnapshotHandler _snapshotHandler;
		
		/// <summary>
		/// Set when a fast tap is already handled on tap-up, so the following confirmed tap is
		/// skipped once.
		/// </summary>
		private bool _singleTapConsumed;
		/// <summary>
		/// World point of the last double tap. It is used once to re-center the zoom and then
		/// cleared.
		/// </summary>
		private World2DPoint _contactPosition;
		private MapImageLayer _mapImageLayer;

		public delegate void SetPositionDelegate(double x, double y);
		
		public SketchCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor) : base(compositeId, position, width, height, executor)
		{
			// The image layer and the selection layer share priority 3, and the edit layer uses
			// priority 2.
			_mapImageLayer = new MapImageLayer(ContentLayerPriority, executor, compositeId, ImageLayerId, Camera);
			Layers.Add(_mapImageLayer);
			
			_sketchEditLayer = new SketchEditLayer(Executor, compositeId, EditLayerId, Camera, EditLayerPriority);
			Layers.Add(_sketchEditLayer);
			
			_sketchLayer = new SketchLayer(Executor, compositeId, SelectionLayerId, Camera, false, true, ContentLayerPriority);
			Layers.Add(_sketchLayer);
			
			FeatureFinder = new FeatureFinder(compositeId, Executor);
			_searchRadius = GetPixelDistance(4);
			
			_featureLayerIds = new List<int> {EditLayerId, SelectionLayerId};
			// Inner screen rectangle used for edge panning. For an 800x600 window it spans
			// (100,100) to (700,500).
			_boundRect = new RectF(PanRectBoundsSize,PanRectBoundsSize,width - PanRectBoundsSize, height - PanRectBoundsSize);
			// The snapshot handler calls back into this window before and after a capture, so the
			// view can be fitted for the image and then put back.
			_snapshotHandler = new SnapshotHandler(executor, this, compositeId, PreCaptureCallback, AfterCaptureCallback);
		}

		public void IgonerAreaMeasurments(bool ignore)
		{
			_sketchLayer.IgnoreAreaMeasurements = ignore;
		}

		public bool IsSketchOnPhoto
		{
			get
			{
				return _sketchCompositeViewModel.SketchService.ActiveSketch.SketchType == DataModel.Common.DistoFileModel.SketchType.SketchOnPhoto
					|| _sketchCompositeViewModel.SketchService.ActiveSketch.SketchType == DataModel.Common.DistoFileModel.SketchType.Photo;
			}
		}

		public bool IsPolygonBuilderActive
		{
			get
			{
				return _sketchCompositeViewModel.Controller.SketchDrawController.IsPolygonBuilderActive
					|| _sketchCompositeViewModel.Controller.SketchDrawController.IsPolygonLineBuilderActive
					|| _sketchCompositeViewModel.Controller.SketchDrawController.IsPolygonPointBuilderActive;
			}
		}

		public bool IsLabelBuilderActive
		{
			get { return _sketchCompositeViewModel.Controller.SketchDrawController.IsSketchLabelBuilderActive; }
		}

		public bool IsMarkerBuilderActive
		{
			get { return _sketchCompositeViewModel.Controller.SketchDrawController.IsSketchMarkerBuilderActive; }
		}

		/// <summary>
		/// Passes the new id to each part that holds its own copy: the three layers, the snapshot
		/// handler, the feature finder and the camera.
		/// </summary>
		public override void UpdateCompositeId(int id)
		{
			base.UpdateCompositeId(id);
			_sketchLayer.UpdateCompositeId(id);
			_sketchEditLayer.UpdateCompositeId(id);
			_mapImageLayer.UpdateCompositeId(id);
			_snapshotHandler.UpdateCompositeId(id);
			FeatureFinder.UpdateCompositeId(id);
			Camera.UpdateCompositeId(id);
		}

		/// <summary>
		/// Needs a SketchCompositeViewModel set first, because SetCameraPosition reads its
		/// ViewArea. For a photo sketch the camera is then reset to show the whole image before the
		/// layers configure.
		/// </summary>
		public override void Configure()
		{
			base.Configure();
			SetClearColor(1, 1, 1);
			SetCameraPosition();

			if (IsSketchOnPhoto)
			{
				ImageZoomOut();
			}

			foreach (var layer in Layers)
			{
				layer.Configure();
			}
		}

		public override void AddCallback(string json)
		{
			// The checks look for substrings rather than message types, so a message holding both
			// markers is handled by both branches.
			if(json.Contains("elementClicked"))
			{
				try
				{
					var result = SerializerHelper.DeserializeObject<BelnodexAction>(json);
					FeatureFinder.ElementsFound(result);
				}
				catch(Exception ex)
				{
					Logger.Error(string.Format("Failed to deserialize {0}",json),ex);
				}
			}

			if(json.Contains("screenShotAvailable"))
			{
				try
				{
					var result =
						SerializerHelper.DeserializeObject<ScreenshotAvailable>(json);

					_snapshotHandler.HandleSnapshot(result);
				}
				catch(Exception ex)
				{
					Logger.Error(string.Format("Failed to deserialize {0}", json), ex);
					// On a parse failure the handler is still called, with null, so a waiting
					// capture is not left unfinished.
					_snapshotHandler.HandleSnapshot(null);
				}
			}
		}

		public override void SetViewModel(CompositeViewModel viewModel)
		{
			base.SetViewModel(viewModel);

			// A view model of any other type leaves the field null, and later gesture handlers
			// would then fail on it.
			_sketchCompositeViewModel = viewModel as SketchCompositeViewModel;

			if (_sketchCompositeViewModel != null)
			{
				if((_sketchCompositeViewModel.ImageLayer != null) && (_sketchCompositeViewModel.Service != null))
				{
					_mapImageLayer.SetImageLayer(_sketchCompositeViewModel.ImageLayer,
					                             _sketchCompositeViewModel.Service);
				}
				
				_sketchLayer.SetLayer(_sketchCompositeViewModel.LineLayer);
				_sketchEditLayer.SetBuilder(_sketchCompositeViewModel.EditViewModel);
			}
		}

		public void OnDropEvent(World2DPoint screenPos)
		{
			var position = Camera.GetPositionAtScreenPosition(screenPos);
			FeatureFinder.FindFeaturesAt(screenPos, position, _featureLayerIds, _searchRadius, DropEventAction);
		}
		
		/// <summary>
		/// Normal path: search for elements near the tap and let SingleTapAction forward them. When
		/// fast taps are requested, the tap is forwarded at once with no elements, unless
		/// OnSingleTapUp has already handled it.
		/// </summary>
		public void OnSingleTapConfirmed(World2DPoint screenPos)
		{
			if (_singleTapConsumed)
			{
				_singleTapConsumed = false;
				return;
			}

			var position = Camera.GetPositionAtScreenPosition(screenPos);

			if (!_sketchCompositeViewModel.Controller.SketchDrawController.FastTapRequested)
			{
				FeatureFinder.FindFeaturesAt(screenPos, position, _featureLayerIds, _searchRadius, SingleTapAction);
			}
			else
			{
				SingleTapAction(new string [0], position, screenPos);
			}
		}

		public void OnSingleTapUp(World2DPoint screenPos)
		{
			var position = Camera.GetPositionAtScreenPosition(screenPos);

			if (_sketchCompositeViewModel.Controller.SketchDrawController.FastTapRequested)
			{
				SingleTapAction(new string[0], position, screenPos);
				// Marks the tap as handled so the matching OnSingleTapConfirmed returns early and
				// clears the flag.
				_singleTapConsumed = true;
			}
		}

		/// <summary>
		/// Saves the tap point for the zoom steps to re-center on. Ignored while fast taps are
		/// requested.
		/// </summary>
		public void OnDoubleTap(World2DPoint screenPos)
		{
			if (!_sketchCompositeViewModel.Controller.SketchDrawController.FastTapRequested)
			{
				_contactPosition = Camera.GetPositionAtScreenPosition(screenPos);
				UpdateZoom();
			}
		}

		public void OnLongPressAction(World2DPoint screenPos)
		{
			// The radius is set before the search, so the controller has it by the time
			// LongPressAction runs.
			_sketchCompositeViewModel.Controller.SketchDrawController.LongPressMoveRadius = GetInWorldDistance(LongPressMoveRadiusInMm);
			var position = Camera.GetPositionAtScreenPosition(screenPos);
			FeatureFinder.FindFeaturesAt(screenPos, position, _featureLayerIds, _searchRadius, LongPressAction);
		}

		private void LongPressAction(string[] elements, World2DPoint position, World2DPoint screenPos)
		{
			_sketchCompositeViewModel.OnLongPress(elements, position);
		}

		public void OnContact(World2DPoint screenPos)
		{
			var position = Camera.GetPositionAtScreenPosition(screenPos);
			CorrectPositionOnImage(position);
			// The snapping radius is set from 5 mm in world units each time a contact starts.
			_sketchCompositeViewModel.Controller.SketchDrawController.SnappingRadius = GetInWorldDistance(SnappingRadiusInMm);
			_sketchCompositeViewModel.OnContact(position);
		}

		public void OnSingleMove(World2DPoint screenPos)
		{
			var position = Camera.GetPositionAtScreenPosition(screenPos);
			CorrectPositionOnImage(position);
			_sketchCompositeViewModel.OnSingleMove(position);

			// Pans only while the finger is outside the inner rectangle. Holding still there gives
			// no further pan, since panning happens per move event.
			if (!_boundRect.Contains((float) screenPos.X, (float) screenPos.Y))
			{
				PerformPan(screenPos);
			}
		}

		/// <summary>
		/// Moves the view a step toward each window edge the drag point is near, so the drawing can
		/// go on past the visible area.
		/// </summary>
		private void PerformPan(World2DPoint screenPos)
		{
			// Each axis moves independently by one step. With bounds (100,100)-(700,500), a point
			// at (50,550) gives deltaX -10 and deltaY +10, and a point inside on X gives deltaX 0.
			double deltaX = 0.0;
			double deltaY = 0.0;
			if (screenPos.X < _boundRect.Left)
			{
				deltaX = -PanStepSize;
			}
			else if (screenPos.X > _boundRect.Right)
			{
				deltaX = PanStepSize;
			}

			if (screenPos.Y < _boundRect.Top)
			{
				deltaY = -PanStepSize;
			}
			else if (screenPos.Y > _boundRect.Bottom)
			{
				deltaY = PanStepSize;
			}

			Camera.HandleMoveEvent(deltaX, deltaY);
			Camera.UpdateCamera();
		}

		public void OnNoContact(World2DPoint screenPos)
		{
			var position = Camera.GetPositionAtScreenPosition(screenPos);
			CorrectPositionOnImage(position);
			// Refreshes the label length threshold from the current zoom before the contact ends.
			_sketchCompositeViewModel.Controller.SketchDrawController.ActiveLayer.SetLabelLengthThreshold(OrthogonalCamera.Zoom);
			_sketchCompositeViewModel.OnNoContact(position);
		}

		private void DropEventAction(string[] elements, World2DPoint position, World2DPoint screenPos)
		{
			_sketchCompositeViewModel.OnDropEvent(elements, position);
		}

		private void SingleTapAction(string[] elements, World2DPoint position, World2DPoint screenPos)
		{
			// The world point is worked out again from screenPos, and the position argument is not
			// used.
			var p = Camera.GetPositionAtScreenPosition(screenPos);
			_sketchCompositeViewModel.Controller.SketchDrawController.LongPressMoveRadius = GetInWorldDistance(LongPressMoveRadiusInMm);
			CorrectPositionOnImage(p);
			_sketchCompositeViewModel.OnSingleTap(elements, p);
		}

		/// <summary>
		/// Changes the point in place. It acts only for photo sketches while a polygon, label or
		/// marker builder is active. In that case it clamps X to 0..image width and Y to 0..image
		/// height, and only when the point lies outside _boundRect.
		/// </summary>
		private void CorrectPositionOnImage(World2DPoint worldPosition)
		{
			if ((worldPosition == null) || (_boundRect == null) || (_sketchCompositeViewModel.ImageLayer == null))
			{
				return;
			}

			if (IsSketchOnPhoto)
			{
				if (IsPolygonBuilderActive || IsLabelBuilderActive || IsMarkerBuilderActive)
				{
					if (!_boundRect.Contains((float) worldPosition.X, (float) worldPosition.Y))
					{
						worldPosition.X = Math.Min(worldPosition.X, _sketchCompositeViewModel.ImageLayer.Width);
						worldPosition.Y = Math.Min(worldPosition.Y, _sketchCompositeViewModel.ImageLayer.Height);
						worldPosition.X = Math.Max(worldPosition.X, 0);
						worldPosition.Y = Math.Max(worldPosition.Y, 0);
					}
				}
			}
		}

		/// <summary>
		/// Camera.OnSizeChanged runs first so the fit uses the current window size.
		/// ZoomToFitRequired is a one-time request that is cleared after fitting. Otherwise the
		/// saved ViewArea is restored.
		/// </summary>
		private void SetCameraPosition()
		{
			Camera.OnSizeChanged(Width, Height);
			var viewArea = _sketchCompositeViewModel.ViewArea;

			if (viewArea.ZoomToFitRequired)
			{
				PerformZoomFit();
				viewArea.ZoomToFitRequired = false;
			}
			else
			{
				OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);
				Camera.UpdateCamera();
				_sketchCompositeViewModel.Controller.SketchDrawController.ActiveLayer.SetLabelLengthThreshold(
					OrthogonalCamera.Zoom);
			}
		}

		/// <summary>
		/// Fits the controller's view bounds and widens them on the right by the share of the
		/// screen the right menu covers. Example: bounds 20 wide, unusable width 200 of an
		/// 800-pixel window gives ratio 0.25 and 5 extra units. NaN means no padding.
		/// </summary>
		private void PerformZoomFit()
		{
			var viewBounds = _sketchCompositeViewModel.Controller.CalculateViewBounds();

			/* Add view area to the right for the right menu. */
			var unusableScreenWidth = _sketchCompositeViewModel.GetUnusableScreenWidth();

			if (!double.IsNaN(unusableScreenWidth))
			{
				var screenWidth = (double) Width;
				var ratio = unusableScreenWidth/screenWidth;
				var padding = viewBounds.Width*ratio;
				viewBounds.Right = viewBounds.Right + padding;
			}

			OrthogonalCamera.SetDisplayBoundingBox(viewBounds, EViewAreaFitMode.ShowEntireArea);
			Camera.UpdateCamera();
			_sketchCompositeViewModel.Controller.SketchDrawController.ActiveLayer.SetLabelLengthThreshold(
				OrthogonalCamera.Zoom);
		}

		/// <summary>
		/// Double tap on a plain sketch: zoom to fit, and if the view was already fitted within
		/// tolerance, zoom in 2x instead. Example: a new view 50 wide gives an X tolerance of 0.5.
		/// </summary>
		private void UpdateZoom()
		{
			// sketch on photos should behave a bit differently when double tapped
			
			if (!IsSketchOnPhoto)
			{
				var currentViewArea = OrthogonalCamera.GetWorldBoundingBox();
				PerformZoomFit();
				var newViewArea = OrthogonalCamera.GetWorldBoundingBox();

				// either zoom out or zoom in
				var topDifference = Math.Abs(currentViewArea.Top - newViewArea.Top);
				var leftDifference = Math.Abs(currentViewArea.Left - newViewArea.Left);
				var rightDifference = Math.Abs(currentViewArea.Right - newViewArea.Right);
				var bottomDifference = Math.Abs(currentViewArea.Bottom - newViewArea.Bottom);
				var xTolerance = newViewArea.Width * ZoomToFitToleranceFraction;
				var yTolerance = newViewArea.Height * ZoomToFitToleranceFraction;

				if (topDifference < yTolerance && leftDifference < xTolerance && rightDifference < xTolerance && bottomDifference < yTolerance)
				{
					PerformZoom200();
				}
			}
			else
			{ // Sketch on Photo changes between the image fitted to the sketch layer or the map layer fitted to the view area

				// The image counts as fitted when the camera center sits within 0.0001 of the
				// image center. For a 4000x3000 image that center is (2000,1500).
				var imageIsFitted = Math.Abs(_sketchCompositeViewModel.ImageLayer.Width / 2d - OrthogonalCamera.CenterPosition.X) < 0.0001 &&
				                    Math.Abs(_sketchCompositeViewModel.ImageLayer.Height / 2d - OrthogonalCamera.CenterPosition.Y) < 0.0001;

				if (!imageIsFitted)
				{
					ImageZoomOut();
					return;
				}

				// Already fitted, so zoom in to half the image's width and height, then move
				// toward the tapped point within the camera's limits.
				var newBox = Box2D.Create(_sketchCompositeViewModel.ImageLayer.Width * ZoomFactor, _sketchCompositeViewModel.ImageLayer.Height * ZoomFactor);
				var viewArea = new ViewArea(newBox.MinX, newBox.MaxX, newBox.MinY, newBox.MaxY);
				OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);

				if (_contactPosition != null)
				{
					OrthogonalCamera.LimitPosition(_contactPosition.X, _contactPosition.Y);
					_contactPosition = null;
				}
				
				Camera.UpdateCamera();
			}
		}

		/// <summary>
		/// Sets the camera world to the image bounds and shows the whole image. World limits are
		/// turned off first. Nothing happens when there is no image layer.
		/// </summary>
		private void ImageZoomOut()
		{
			if (_sketchCompositeViewModel.ImageLayer == null) return;

			OrthogonalCamera.LimitWorld = false;
			
			var viewArea = new ViewArea(0, _sketchCompositeViewModel.ImageLayer.Width, 0, _sketchCompositeViewModel.ImageLayer.Height);
			OrthogonalCamera.SetWorldDimension(viewArea);
			OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);
			Camera.UpdateCamera();
		}

		/// <summary>
		/// Shows half the current visible width and height, for example 40x30 to 20x15, then
		/// centers on the double-tap point if there is one.
		/// </summary>
		private void PerformZoom200()
		{
			var worldBoundingBox = OrthogonalCamera.GetWorldBoundingBox();
			var newBox = Box2D.Create(worldBoundingBox.Width * ZoomFactor, worldBoundingBox.Height * ZoomFactor);
			var viewArea = new ViewArea(newBox.MinX, newBox.MaxX, newBox.MinY, newBox.MaxY);
			OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);

			if(_contactPosition != null)
			{
				Camera.SetPosition(_contactPosition.X, _contactPosition.Y);
				_contactPosition = null;
			}
			
			Camera.UpdateCamera();
			_sketchCompositeViewModel.Controller.SketchDrawController.ActiveLayer.SetLabelLengthThreshold(
				OrthogonalCamera.Zoom);
		}

		private OrthogonalCameraModel OrthogonalCamera
		{
			// Throws InvalidCastException if the base camera is not an OrthogonalCameraModel.
			get { return (OrthogonalCameraModel)Camera; }
		}
		
		/// <summary>
		/// Subscriptions made here are removed in OnPause, so each resume must be paired with a
		/// pause to avoid duplicate handlers.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			SetupBinding();
			_sketchCompositeViewModel.MapSnapshotHandler = _snapshotHandler;
			_sketchCompositeViewModel.RestrictImageLayerEvent += OnRestrictImageLayerEvent;
		}

		private void OnRestrictImageLayerEvent(object sender, RestrictImageLayerArgs restrictArgs)
		{
			// Applies the restriction from the view model: movement rule, world size set to the
			// image bounds, then whether the camera is limited to that world.
			OrthogonalCamera.DisableMovementOnSmallerWorld = restrictArgs.DisableMovementOnSmallerBounds;
			OrthogonalCamera.SetWorldDimension(new ViewArea(0, restrictArgs.ImageWidth, 0, restrictArgs.ImageHeight));
			OrthogonalCamera.LimitWorld = restrictArgs.LimitWorldToImageBounds;
		}

		private void OnViewBoundsChanged(object sender, EventArgs e)
		{
			PerformZoomFit();
		}

		/// <summary>
		/// Copies the visible world box into the view model's ViewArea before the base pause, so
		/// the next Configure can restore the same view.
		/// </summary>
		public override void OnPause()
		{
			_sketchCompositeViewModel.RestrictImageLayerEvent -= OnRestrictImageLayerEvent;
			_sketchCompositeViewModel.MapSnapshotHandler = null;
			ReleaseBinding();
			var worldBoundingBox = OrthogonalCamera.GetWorldBoundingBox();
			var viewArea = _sketchCompositeViewModel.ViewArea;
			viewArea.Left = worldBoundingBox.Left;
			viewArea.Right = worldBoundingBox.Right;
			viewArea.Bottom = worldBoundingBox.Bottom;
			viewArea.Top = worldBoundingBox.Top;
			base.OnPause();
		}
		
		/// <summary>
		/// Saves the current view into ViewArea, then fits either the whole image or the whole
		/// sketch for the capture.
		/// </summary>
		private void PreCaptureCallback()
		{
			var worldBoundingBox = OrthogonalCamera.GetWorldBoundingBox();
			var viewArea = _sketchCompositeViewModel.ViewArea;
			viewArea.Left = worldBoundingBox.Left;
			viewArea.Right = worldBoundingBox.Right;
			viewArea.Bottom = worldBoundingBox.Bottom;
			viewArea.Top = worldBoundingBox.Top;

			if(IsSketchOnPhoto)
			{
				ImageZoomOut();
			}
			else
			{
				PerformZoomFit();
				Camera.UpdateCamera();
			}
		}

		/// <summary>
		/// Restores the view saved by PreCaptureCallback and refreshes the label length threshold
		/// for that zoom.
		/// </summary>
		private void AfterCaptureCallback()
		{
			var viewArea = _sketchCompositeViewModel.ViewArea;
			OrthogonalCamera.SetDisplayBoundingBox(viewArea, EViewAreaFitMode.ShowEntireArea);
			Camera.UpdateCamera();
			_sketchCompositeViewModel.Controller.SketchDrawController.ActiveLayer.SetLabelLengthThreshold(
				OrthogonalCamera.Zoom);
		}
		
		private void SetupBinding()
		{
			if (_sketchCompositeViewModel != null)
			{
				_sketchCompositeViewModel.Controller.ViewBoundsChanged += OnViewBoundsChanged;
			}
		}

		private void ReleaseBinding()
		{
			if (_sketchCompositeViewModel != null)
			{
				_sketchCompositeViewModel.Controller.ViewBoundsChanged -= OnViewBoundsChanged;
			}
		}

		/// <summary>
		/// Photo sketches use the letterboxed image area and other sketches use the full window.
		/// GetJpgExportDimensions follows the same rule.
		/// </summary>
		public SnapshotDimension GetScreenshotDimension()
		{
			if(IsSketchOnPhoto)
			{
				return GetImageLayerDimensions();
			}
			return GetWindowDimensions();
		}

		public SnapshotDimension GetJpgExportDimensions()
		{
			if(IsSketchOnPhoto)
			{
				return GetImageLayerDimensions();
			}
			return GetWindowDimensions();
		}
		
		/// <summary>
		/// Scales the image by the smaller window/image ratio and centers it. Example: a 1000x800
		/// window and a 4000x3000 image give ratios 0.25 and 0.267. Using 0.25 yields 1000x750 at
		/// StartX 0, StartY 25.
		/// </summary>
		private SnapshotDimension GetImageLayerDimensions()
		{
			var imageWidth = (double) _sketchCompositeViewModel.ImageLayer.Width;
			var imageHeight = (double) _sketchCompositeViewModel.ImageLayer.Height;
			// Framework camera constraints. The camera is referenced at the top left corner so scaling the image would cause the shapes to not align right
			var xRatio = Width/imageWidth;
			var yRatio = Height/imageHeight;
			var minRatio = Math.Min(xRatio, yRatio);
			var width = imageWidth*minRatio;
			var height = imageHeight*minRatio;

			return new SnapshotDimension
			{
				Width = (int) width,
				Height = (int) height,
				StartX = (int) ((Width - width)/2),
				StartY = (int) ((Height - height)/2)
			};
		}

		/// <summary>
		/// Full window with its origin at the top-left corner.
		/// </summary>
		private SnapshotDimension GetWindowDimensions()
		{
			return new SnapshotDimension
			{
				Width = Width,
				Height = Height,
				StartY = 0,
				StartX = 0
			};
		}
	}
}
