/*
 * Hosts a 3D perspective map view for point-to-point measurement sketches and connects it to a
 * view model, an element finder and a snapshot handler. The constructor builds one content layer,
 * adds it to Layers, and creates the finder and snapshot handler that share the composite id.
 * UpdateCompositeId later pushes a new id to all of these and to the camera. SetViewModel must run
 * before Configure or OnResume, because both read the view model it stores. Taps go through the
 * camera to the finder. JSON messages arriving at AddCallback are routed to the finder or the
 * snapshot handler, and view model data changes refit the camera to the drawing.
 */
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using System;
using System.Collections.Generic;
using Zalvalix.Service.JarvisPersistence;
using Zalvalix.Utilities.Geometry;
using Zalvalix.GarnoRix.Wrapper;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex;

#region SketchP2PCompositeWindow
public class SketchP2PMeasure3DCompositeWindow : MapCompositeWindow, ISnapshotDimension
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchP2PMeasure3DCompositeWindow));

    /// <summary>
    /// Serves both as the content layer's id and as the only layer id searched on a single tap, so
    /// taps find only elements of this window's layer.
    /// </summary>
    private const int SelectionLayerId = 32;

    private const int ContentLayerPriority = 3;

    /// <summary>
    /// Computed once in the constructor by GetPixelDistance(4) and kept for the window's lifetime;
    /// OnSingleTap uses it as the search radius around the tapped point.
    /// </summary>
    private readonly double _searchRadius;
    private readonly FeatureFinder _featureFinder;
    private readonly SketchP2PMeasure3DLayer _sketchP2PMeasure3DLayer;
    private readonly SnapshotHandler _snapshotHandler;

    /// <summary>
    /// Set by SetViewModel, and null if the view model passed there is of another type; OnResume,
    /// OnPause, taps and zoom fits all dereference it.
    /// </summary>
    private SketchP2PMeasure3DCompositeViewModel _sketchCompositeViewModel;

    public SketchP2PMeasure3DCompositeWindow(int compositeId, World2DPoint position, int width, int height, ICommandExecutor executor)
        : base(compositeId, position, width, height, executor, new PerspectiveCameraModel(executor, compositeId))
    {
        _sketchP2PMeasure3DLayer = new SketchP2PMeasure3DLayer(Executor, compositeId,
            SelectionLayerId, Camera, ContentLayerPriority);

        // Both capture callbacks given here are empty, so a capture has no extra steps before or
        // after it.
        _snapshotHandler = new SnapshotHandler(executor, this, compositeId, PreCaptureCallback, AfterCaptureCallback);

        // Being in Layers is what makes Configure call this layer's Configure.
        Layers.Add(_sketchP2PMeasure3DLayer);

        _searchRadius = GetPixelDistance(4);
        _featureFinder = new FeatureFinder(compositeId, Executor);
    }

    public PerspectiveCameraModel PerspectiveCamera => (PerspectiveCameraModel)Camera;

    public SnapshotDimension GetScreenshotDimension()
    {
        return GetWindowDimensions();
    }

    public SnapshotDimension GetJpgExportDimensions()
    {
        return GetWindowDimensions();
    }

    public override void AddCallback(string json)
    {
        // Messages are told apart by substring only, and the two checks are independent, so a
        // message containing both markers is handled by both branches.
        if (json.Contains("elementClicked"))
        {
            try
            {
                var selectAction = SerializerHelper.DeserializeObject<BelnodexAction>(json);
                // Any exception, whether from deserialization or from the finder, is caught below
                // and logged, and the click result is then dropped.
                _featureFinder.ElementsFound(selectAction);
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to deserialize {json}", e);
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
                Logger.Error($"Failed to deserialize {json}", e);
                // Unlike the click branch, a failed screenshot message still reaches the snapshot
                // handler, with null in place of the result.
                _snapshotHandler.HandleSnapshot(null);
            }
        }
    }

    // Overrides
    public override void OnResume()
    {
        base.OnResume();

        // While resumed, every DataChanged from the view model refits the camera; OnPause removes
        // the same handler, so resume and pause must stay paired to avoid double subscriptions.
        _sketchCompositeViewModel.DataChanged += OnDataChanged;

        // The view model holds the snapshot handler only between OnResume and OnPause.
        _sketchCompositeViewModel.MapSnapshotHandler = _snapshotHandler;
    }
    public override void OnPause()
    {
        // Undoes OnResume in reverse order before the base pause runs.
        _sketchCompositeViewModel.MapSnapshotHandler = null;

        _sketchCompositeViewModel.DataChanged -= OnDataChanged;

        base.OnPause();
    }
    public override void Configure()
    {
        base.Configure();

        SetClearColor(1, 1, 1);
        // The camera is positioned and fitted before the layers are configured; SetCameraPosition
        // reads the view model and the layer's DrawingLayer, so SetViewModel must have run first.
        SetCameraPosition();
        

        foreach (var layer in Layers)
        {
            layer.Configure();
        }
    }

    public override void UpdateCompositeId(int id)
    {
        base.UpdateCompositeId(id);

        // Every component created with the composite id gets the new id, plus the camera; leaving
        // one out would keep it addressing the old composite.
        _sketchP2PMeasure3DLayer.UpdateCompositeId(id);
        _snapshotHandler.UpdateComposite(id);
        _featureFinder.UpdateCompositeId(id);

        Camera.UpdateCompositeId(id);
    }

    public override void SetViewModel(CompositeViewModel viewModel)
    {
        base.SetViewModel(viewModel);
        // The as-cast leaves the field null for any other view model type, and the layer is then
        // not wired.
        _sketchCompositeViewModel = viewModel as SketchP2PMeasure3DCompositeViewModel;

        if (_sketchCompositeViewModel != null)
        {
            // The controller must be set before SetLayer, because SetLayer reads the controller's
            // secure point and relocation flags to size the camera's bounding box.
            _sketchP2PMeasure3DLayer.SetController(_sketchCompositeViewModel.P2PController);
            _sketchP2PMeasure3DLayer.SetLayer(_sketchCompositeViewModel.SketchLayer);
        }
    }

    public void OnSingleTap(World2DPoint screenPos)
    {
        // The perspective camera converts the screen point to a world point, and both go to the
        // finder; its result is delivered to SingleTapAction.
        var worldPos = PerspectiveCamera.GetPositionAtScreenPosition(screenPos);
        _featureFinder.FindFeaturesAt(
            screenPos,
            worldPos,
            new List<int> { SelectionLayerId },
            _searchRadius, 
            SingleTapAction);
    }

    /// <summary>
    /// Contact, single-finger move and release do nothing here; only taps, rotation and two-finger
    /// drag affect this view.
    /// </summary>
    public void OnContact(World2DPoint screenPos)
    {
    }

    public void OnSingleMove(World2DPoint screenPos)
    {
    }
 
    public void OnNoContact(World2DPoint screenPos)
    {
    }
    public void OnRotate(World2DPoint pos, double delta)
    {
        // Rotation and two-finger drag go straight to the camera with their raw deltas.
        Camera.HandleRotate(delta);
    }

    public void OnTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
    {
        Camera.HandleTwoFingerDrag(deltaX, deltaY, pos);
    }


    //region Private methods

    private void SingleTapAction(string[] elements, World2DPoint position, World2DPoint screenPos)
    {
        // Forwards the found element ids and the world position to the draw controller; the screen
        // position is not used.
        _sketchCompositeViewModel.P2PController.DrawController.OnSingleTap(elements, position);
    }

    private void OnDataChanged(object sender, EventArgs e)
    {
        PerformZoomFit();
    }

    private void PerformZoomFit()
    {
        // Same test the layer uses in SetLayer and to decide whether secure points and their
        // labels are drawn, so the fitted box follows that mode.
        var expand = _sketchCompositeViewModel.P2PController.SecurePointFunctionSelected ||
                     _sketchCompositeViewModel.P2PController.RelocationFunctionSelected;
        var boundingBox = _sketchP2PMeasure3DLayer.DrawingLayer.GetPaddedBoundingBox3D(expand);
        PerspectiveCamera.SetBoundingBox(boundingBox);
    }

    /// <summary>
    /// Sets camera position to one of the predefined perspectives and zooms to fit all contents
    /// </summary>
    private void SetCameraPosition()
    {
        // The Home perspective is applied first, then the current width and height, and only then
        // UpdateCamera, so the update has both in place before the zoom fit.
        PerspectiveCamera.SetPerspective(PerspectiveFactory.GetPerspective(EPredefinedPerspectives.Home));

        Camera.OnSizeChanged(Width, Height);
        Camera.UpdateCamera();

        // Make sure to perform zoom fit after layer has been initialized
        PerformZoomFit();
    }

    private void PreCaptureCallback()
    {
    }

    private void AfterCaptureCallback()
    {
    }
    /// <summary>
    /// Get current window dimensions
    /// </summary>
    /// <returns>current window dimension</returns>
    private SnapshotDimension GetWindowDimensions()
    {
        // Screenshots and JPG export both use this full-window rectangle starting at 0,0.
        return new SnapshotDimension
        {
            Width = Width,
            Height = Height,
            StartY = 0,
            StartX = 0
        };
    }
}
#endregion
