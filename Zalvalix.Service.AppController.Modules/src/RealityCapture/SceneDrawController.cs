/*
 * Routes touch input and toolbar commands on a captured scene image to one active drawing builder
 * (line, area or enhance area) that works on a single model layer. After each step, Update saves a
 * finished line or area through the scene service and commits the builder's pending state, which
 * raises this controller's change events. Once the builder is idle or complete, Update swaps in
 * the empty builder. Before most builder changes, a snapshot of the scene and the builder goes
 * onto an undo history, which Undo restores from. Snapping converts world positions to picture
 * points, asks the stereo service for a snap inside the visible image area, and converts back.
 * SetupBinding subscribes to data, stereo state and image-size changes, and ReleaseBinding removes
 * those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
  public class SceneDrawController
  {
    private readonly DataContext _dataContext;
    /// <summary>
    /// The layer that the constructor fetches from the model by a fixed index; tap lookups and
    /// selection clearing all go through it.
    /// </summary>
    private readonly DrawingSceneLayer _activeLayer;
    private readonly DrawingSceneModel _model;
    private readonly IStereoService _stereoService;
    private readonly ISceneService _sceneService;
    private readonly ISettingsService _settingsService;
    private readonly IPageModel _pageModel;
    /// <summary>
    /// Snapshots of scene plus builder: StoreMemento and StoreMementoEmptyBuilder push them, Undo
    /// pops them and ResetUndoStack clears them.
    /// </summary>
    private readonly MementoHistory<SceneMemento> _undoStack;
    private readonly ScenePointCalculationService _scenePointCalculationService;

    private DrawingSceneBuilder _activeBuilder;
    /// <summary>
    /// Holds only the last value passed to the HasValidMoveSelection setter, so
    /// MoveSelectionChanged fires once per change; the getter reads the builder instead.
    /// </summary>
    private bool _hasValidMoveSelection;
    /// <summary>
    /// Optional; while null, snapping searches the whole image.
    /// </summary>
    private IViewDimensionInfo _viewDimensionInfo;

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(SceneDrawController));

    public event EventHandler BuilderStateChanged;
    public event EventHandler ElementChanged;
    public event EventHandler MoveSelectionChanged;
    public event EventHandler PositionChanged;

    /// <summary>
    /// Toggled by Snap; when false, GetSnappedPosition returns the input position with
    /// SnappingType.No.
    /// </summary>
    private bool _snappingEnabled = true;
    /// <summary>
    /// Passed to each new line builder and to builders rebuilt by Undo; UpdateZoom keeps it
    /// current.
    /// </summary>
    private double _zoom = 1;

    public SceneDrawController(DataContext dataContext, DrawingSceneModel model, IStereoService stereoService,
                               ISceneService sceneService, ISettingsService settingsService, IPageModel pageModel)
    {
      _dataContext = dataContext;
      _model = model;
      _stereoService = stereoService;
      _sceneService = sceneService;
      _settingsService = settingsService;
      _pageModel = pageModel;
      // Goes through the property so the empty builder gets its binding and BuilderChanged
      // subscription; the field is still null here, so nothing is released.
      ActiveBuilder = DrawingSceneBuilder.Empty;

      _activeLayer = model.GetLayer(10);
      _undoStack = new MementoHistory<SceneMemento>();
      _scenePointCalculationService = new ScenePointCalculationService(_sceneService);
    }

    public DrawingSceneLayer ActiveLayer => _activeLayer;

    public DrawingSceneBuilder ActiveBuilder
    {
      get => _activeBuilder;
      // Unbinds the outgoing builder before binding the incoming one, so only the current builder
      // can raise ElementChanged through OnBuilderChanged. The value must not be null, because
      // SetupBinding is called on it unconditionally.
      private set
      {
        if (_activeBuilder != null)
        {
          _activeBuilder.ReleaseBinding();
          _activeBuilder.BuilderChanged -= OnBuilderChanged;
        }

        _activeBuilder = value;
        _activeBuilder.SetupBinding();
        _activeBuilder.BuilderChanged += OnBuilderChanged;
      }
    }

    private void OnBuilderChanged(object sender, EventArgs e)
    {
      NotifyElementChanged();
    }

    /// <summary>
    /// This and IsDistoEnabled read the same IsSelected flag of a line builder, so at most one of
    /// them is true, and both are false when no line builder is active.
    /// </summary>
    public bool IsDistanceSelected => IsLineBuilderActive && !((SceneLineBuilder)ActiveBuilder).IsSelected;

    public bool IsDistoEnabled => IsLineBuilderActive && ((SceneLineBuilder)ActiveBuilder).IsSelected;

    public bool IsAreaSelected => IsAreaBuilderActive && !((SceneAreaBuilder)ActiveBuilder).IsSelected;

    public bool IsSnappingEnabled => _snappingEnabled;

    public bool IsAnyBuilderActive => ActiveBuilder != DrawingSceneBuilder.Empty;

    /// <summary>
    /// The exact-type comparison means a subclass of SceneLineBuilder would not count as active
    /// here.
    /// </summary>
    public bool IsLineBuilderActive => ActiveBuilder?.GetType() == typeof(SceneLineBuilder);

    public bool IsAreaBuilderActive => ActiveBuilder?.GetType() == typeof(SceneAreaBuilder);

    public bool IsEnhanceBuilderActive => ActiveBuilder?.GetType() == typeof(SceneEnhanceBuilder);

    /// <summary>
    /// Equivalent to: no builder active, or the builder sets NoCustomToolbar, or the builder is
    /// idle.
    /// </summary>
    public bool ShowMeasureToolbar => !(IsAnyBuilderActive && !ActiveBuilder.NoCustomToolbar) || ActiveBuilder.IsIdle;

    public bool IsCrosshairEnabled => IsAnyBuilderActive && ActiveBuilder.HasValidMoveSelection;

    public bool HasValidMoveSelection
    {
      get => ActiveBuilder.HasValidMoveSelection;
      private set
      {
        if (_hasValidMoveSelection != value)
        {
          _hasValidMoveSelection = value;
          NotifyMoveSelectionChanged();
        }
      }
    }

    public bool IsValidSceneArea => IsAreaBuilderActive && ((SceneAreaBuilder)ActiveBuilder).HasValidPolygon;

    public double EdmDistance => _dataContext.ActiveScene.Scene.EdmDistance;

    public bool IsPrecisePointSelection => ActiveBuilder.HasPointSelected;

    /// <summary>
    /// First starts a calculation for every vertex that is not measurable and waits for all of
    /// them. It then sorts each vertex that is still not measurable by its calculator state into
    /// the ambiguous, unmeasurable-area or unresolved list, recording its index in Vertices.
    /// Measurable vertices produce no entry. Example: vertices [measurable, ambiguous, failed] give
    /// an AmbiguousConflict with index 1 and an UnresolvedConflict with index 2.
    /// </summary>
    public void GetPointConflicts(out IList<UnresolvedConflict> unresolvedConflicts, out IList<AmbiguousConflict> ambiguousConflicts, out IList<PointInUnmeasurableAreaConflict> pointInUnmeasurableAreaConflicts)
    {
      unresolvedConflicts = new List<UnresolvedConflict>();
      ambiguousConflicts = new List<AmbiguousConflict>();
      pointInUnmeasurableAreaConflicts = new List<PointInUnmeasurableAreaConflict>();

      var vertices = ActiveBuilder.Vertices;

      foreach(var vertex in vertices)
      {
        if(!vertex.IsMeasureable)
        {
          vertex.StartCalculation();
        }
      }

      // Calculator states are read only after this wait, so they reflect finished calculations
      // rather than ones still running.
      ActiveBuilder.WaitForCalculationsComplete();

      for (int i = 0; i < vertices.Count; i++)
      {
        var vertex = vertices[i];
        if (!vertex.IsMeasureable)
        {
          if (vertices[i].Calculator.State == EPointCalculation.AmbiguousSolution)
          {
            ambiguousConflicts.Add(new AmbiguousConflict(i, ConvertToPicturePoint(vertex), vertex.ScenePoint, vertex.AmbiguousSolutions));
          }
          else if (vertices[i].Calculator.State == EPointCalculation.PointInUnmeasurableArea)
          {
            pointInUnmeasurableAreaConflicts.Add(new PointInUnmeasurableAreaConflict(i, ConvertToPicturePoint(vertex), vertex.ScenePoint, vertex.PointInUnmeasurableAreaSolution));
          }
          else
          {
            unresolvedConflicts.Add(new UnresolvedConflict(i, ConvertToPicturePoint(vertex), vertex.ScenePoint));
          }
        }
      }
    }

    /// <summary>
    /// Wraps every vertex, measurable or not, as an UnresolvedConflict after waiting for
    /// calculations to finish.
    /// </summary>
    public IList<UnresolvedConflict> SelectedVertices
    {
      get
      {
        IList<UnresolvedConflict> unresolvedConflicts = new List<UnresolvedConflict>();

        ActiveBuilder.WaitForCalculationsComplete();

        var vertices = ActiveBuilder.Vertices;

        if (ActiveBuilder.SelectedElement is DrawingScenePoint selectedPoint)
        {
          // Descending order on a bool key puts true first, and LINQ ordering is stable. Example:
          // [A, B, C] with C selected becomes [C, A, B], and the indices handed out below are
          // positions in this reordered list.
          vertices = vertices.OrderByDescending(p => p == selectedPoint).ToList(); // reorder vertices to place selected point at first position
        }

        for (int i = 0; i < vertices.Count; i++)
        {
          unresolvedConflicts.Add(new UnresolvedConflict(i, ConvertToPicturePoint(vertices[i]), vertices[i].ScenePoint));
        }
        return unresolvedConflicts;
      }
    }

    public IViewDimensionInfo ViewDimensionInfoInfo
    {
      set => _viewDimensionInfo = value;
    }

    /// <summary>
    /// Only an incomplete line or area builder can enable delete. A line qualifies when it is
    /// selected or its start point is placed; an area qualifies only when its start point is
    /// placed.
    /// </summary>
    public bool IsDeleteEnabled
    {
      get
      {
        if (ActiveBuilder is SceneLineBuilder lineBuilder && lineBuilder.IsComplete == false)
        {
          return lineBuilder.IsSelected || lineBuilder.IsStartPointPlaced;
        }
        else if (ActiveBuilder is SceneAreaBuilder areaBuilder && areaBuilder.IsComplete == false)
        {
          return areaBuilder.IsStartPointPlaced;
        }

        return false;
      }
    }

    public bool IsPerspectiveGridEnabled => _settingsService.GetSettingBoolValue("reality_capture.enable_perspective_grid");

    public bool IsLaserMeasurementAvailable => _activeBuilder.IsLaserMeasurementAvailabel;

    /// <summary>
    /// Drops any active builder and clears the layer selection, returning the controller to its
    /// resting state.
    /// </summary>
    public void Initialize()
    {
      if (IsAnyBuilderActive)
      {
        ActiveBuilder = DrawingSceneBuilder.Empty;
      }

      _activeLayer.ClearSelection();
      if (IsAnyBuilderActive)
      {
        Update();
      }
    }

    /// <summary>
    /// Cancelling is the same as one undo step.
    /// </summary>
    public void Cancel()
    {
      Undo();
    }

    public void Next()
    {
      if (IsAnyBuilderActive)
      {
        try
        {
          // Advances only while a point is the move selection; Update still runs otherwise, so a
          // builder that has become complete is still finished.
          if (ActiveBuilder.HasValidMoveSelection && ActiveBuilder.SelectedElement is DrawingScenePoint)
          {
            ActiveBuilder.Next();
          }
          Update();
        }
        catch (Exception e)
        {
          Logger.Error("Failed to set controller done", e);
          _pageModel.NotifyLocalizedUserInfo("reality_capture.scene.unable_to_snap");
        }
      }
    }

    public void Done()
    {
      if (IsAnyBuilderActive)
      {
        try
        {
          ActiveBuilder.Done();
          Update();
        }
        catch (Exception e)
        {
          Logger.Error("Failed to set controller done", e);
          _pageModel.NotifyLocalizedUserInfo("reality_capture.scene.unable_to_snap");
        }
      }
    }

    /// <summary>
    /// Pushes a snapshot with the empty builder before removing, so undo restores the scene with
    /// nothing being edited. After the builder's own removal, the scene element behind the
    /// builder's root element is removed from the scene service according to its type.
    /// </summary>
    public void Remove()
    {
      if (IsAnyBuilderActive)
      {
        StoreMementoEmptyBuilder();
        ActiveBuilder.Remove();
        if (ActiveBuilder.RootElement is DrawingSceneLine drawnLine && drawnLine.SceneLine != null)
        {
          _sceneService.RemoveLine(drawnLine.SceneLine);
          _activeLayer.ClearSelection();
        }
        // While a point is selected in an area builder, the area itself stays in the scene
        // service.
        if (ActiveBuilder.RootElement is DrawingSceneArea drawnArea && drawnArea.SceneArea != null && ActiveBuilder is SceneAreaBuilder areaBuilder && !areaBuilder.HasPointSelected)
        {
          _sceneService.RemoveArea(drawnArea.SceneArea);
          _activeLayer.ClearSelection();
        }
        if (ActiveBuilder.RootElement is DrawingSceneEnhanceArea enhanceArea && enhanceArea.SceneArea != null)
        {
          _sceneService.RemoveEnhancedArea(enhanceArea.SceneArea);
          _activeLayer.ClearSelection();
        }

        Update();
      }
    }

    public void Snap()
    {
      _snappingEnabled = !_snappingEnabled;
      NotifyActiveBuilderStateChanged();
    }

    /// <summary>
    /// Dragging moves the selected element without snapping; OnNoContact applies snapping to a
    /// selected point.
    /// </summary>
    public void OnSelectionUpdate(World2DPoint position)
    {
      if (IsAnyBuilderActive && ActiveBuilder.HasValidMoveSelection)
      {
        try
        {
          ActiveBuilder.Move(position, SnappingType.No);
          Update();
        }
        catch (Exception ex)
        {
          Logger.Error("Not able to update line builder", ex);
        }
      }
    }

    /// <summary>
    /// Three cases apply. If a line or area is selected, it is finished and persisted first, then
    /// snapshotted, and a new line builder starts. If no builder is active, the state is
    /// snapshotted and a new line builder starts. If a builder is mid-drawing, Done finishes it and
    /// no new builder is started.
    /// </summary>
    public void DrawLine()
    {
      if (ActiveBuilder is SceneAreaBuilder areaBuilder && areaBuilder.IsSelected || 
          ActiveBuilder is SceneLineBuilder lineBuilder && lineBuilder.IsSelected)
      {
        ActiveBuilder.Done();
        // This Update persists the finished element before StoreMemento runs, so the snapshot is
        // taken after the save.
        Update();
        StoreMemento();
        ActiveBuilder = new SceneLineBuilder(_scenePointCalculationService, _zoom, IsPerspectiveGridEnabled);
      }
      else if (!IsAnyBuilderActive)
      {
        StoreMemento();
        ActiveBuilder = new SceneLineBuilder(_scenePointCalculationService, _zoom, IsPerspectiveGridEnabled);
      }
      else
      {
        ActiveBuilder.Done();
      }
      Update();
    }

    /// <summary>
    /// Follows the same three cases as DrawLine; the area builder takes neither zoom nor the
    /// perspective-grid setting.
    /// </summary>
    public void DrawArea()
    {
      if (ActiveBuilder is SceneAreaBuilder areaBuilder && areaBuilder.IsSelected ||
          ActiveBuilder is SceneLineBuilder lineBuilder && lineBuilder.IsSelected)
      {
        ActiveBuilder.Done();
        Update();
        StoreMemento();
        ActiveBuilder = new SceneAreaBuilder(_scenePointCalculationService);
      }
      else if (!IsAnyBuilderActive)
      {
        StoreMemento();
        ActiveBuilder = new SceneAreaBuilder(_scenePointCalculationService);
      }
      else
      {
        ActiveBuilder.Done();
      }
      Update();
    }

    /// <summary>
    /// Opens an enhance area as a rectangle half the image size, centred in the image. Example: an
    /// 800x600 image gives distWidth 400 and distHeight 300, with corners (200,150), (600,150),
    /// (600,450) and (200,450). Integer division drops the remainder, so a width of 801 also gives
    /// 400. An empty image does nothing, not even a snapshot.
    /// </summary>
    public void DrawEnhanceArea()
    {
      int width = _model.ImageLayer.Width;
      int height = _model.ImageLayer.Height;

      if (width > 0 && height > 0)
      {
        int distWidth = width / 2;
        int distHeight = height / 2;

        // top left corner
        World2DPoint upperLeft = new World2DPoint(distWidth / 2.0, distHeight / 2.0);

        // upper right
        World2DPoint upperRight = new World2DPoint(distWidth / 2.0 + distWidth, distHeight / 2.0);

        // lower right
        World2DPoint lowerRight = new World2DPoint(distWidth / 2.0 + distWidth, distHeight / 2.0 + distHeight);

        // lower left
        World2DPoint lowerLeft = new World2DPoint(distWidth / 2.0, distHeight / 2.0 + distHeight);

        StoreMemento();
        ActiveBuilder = new SceneEnhanceBuilder(upperLeft, upperRight, lowerRight, lowerLeft);
        Update();
      }
    }

    /// <summary>
    /// Acts only while a selected point is being moved. If snapping fails, the user is told, but
    /// NoContact still runs so the move still ends.
    /// </summary>
    public void OnNoContact(World2DPoint position)
    {
      if (ActiveBuilder != null && ActiveBuilder.HasValidMoveSelection && ActiveBuilder.SelectedElement is DrawingScenePoint && ActiveBuilder.InMove)
      {
        try
        {
          MoveSnappedPoint();
        }
        catch (Exception)
        {
          _pageModel.NotifyLocalizedUserInfo("reality_capture.scene.unable_to_snap");
        }
        ActiveBuilder.NoContact(position);
        NotifyElementChanged();
      }
    }
    
    /// <summary>
    /// Tapped element ids are first resolved to elements on the active layer. A non-idle builder
    /// receives the tap, after optional snapping and undo snapshots. With no builder, or an idle
    /// one, the tap instead opens a builder on a tapped element. The zoom argument is used here
    /// instead of the stored _zoom.
    /// </summary>
    public void OnSingleTap(string[] elements, World2DPoint position, World2DPoint screenPos, double zoom)
    {
      IList<DrawingElement> drawingElements = _activeLayer.Elements.GetElements(elements);
      var contactedElements = new ElementCollection(drawingElements);

      if (IsAnyBuilderActive && !ActiveBuilder.IsIdle)
      {
        try
        {
          World2DPoint currentPosition = position;
          SnappingType snappingTypeToPersist = SnappingType.No;
          if (ActiveBuilder.RequestsSnappedPoint)
          {
            // The snapping type found here travels with the tap, so the placed point remembers how
            // it was snapped.
            currentPosition = GetSnappedPosition(position, out snappingTypeToPersist); 
          }

          if (ActiveBuilder is SceneLineBuilder builder)
          {
            // A snapshot before the end point is placed lets undo return to the half-drawn line.
            if(builder.IsEndPoint)
            {
              StoreMemento();
            }
            // A tap on an endpoint of the selected line also pushes an empty-builder snapshot, so
            // one tap can push two snapshots.
            if (builder.IsSelected == true && (elements.Contains(builder.Line.StartPoint.Id) || elements.Contains(builder.Line.EndPoint.Id)))
            {
              StoreMementoEmptyBuilder();
            }
          }

          if (ActiveBuilder is SceneAreaBuilder areaBuilder)
          {
            if(areaBuilder.IsNPoint || areaBuilder.IsNPointValidPolygon)
            {
              StoreMemento();
            }
            if (areaBuilder.IsSelected == true && areaBuilder.Area.NestedElements.GetElements<DrawingScenePoint>(elements).Any())
            {
              StoreMementoEmptyBuilder();
            }
          }

          ActiveBuilder.SingleTap(elements, contactedElements, currentPosition, snappingTypeToPersist);

          // When the tap will move the builder into its selected state, the unmeasurable-point
          // check starts in the background.
          if (ActiveBuilder.NextStateIsSelected)
          {
            DisplayNotificationForUnmeasureablePoints();
          }

          Update();
          UpdateModel();
        }
        catch (Exception ex)
        {
          Logger.Error("Not able to update line builder", ex);
          _pageModel.NotifyLocalizedUserInfo("reality_capture.scene.unable_to_snap");
        }
      }
      else
      {
        // Lines win over areas, and areas over enhance areas; within a type, the first contacted
        // element is taken.
        var lines = contactedElements.GetElements<DrawingSceneLine>();
        var areas = contactedElements.GetElements<DrawingSceneArea>();
        var enhanceAreas = contactedElements.GetElements<DrawingSceneEnhanceArea>();
        if (lines.Any())
        {
          ActiveBuilder = new SceneLineBuilder(_scenePointCalculationService, lines.First(), zoom, IsPerspectiveGridEnabled);
          DisplayNotificationForUnmeasureablePoints();
          Update();
        }
        else if (areas.Any())
        {
          ActiveBuilder = new SceneAreaBuilder(_scenePointCalculationService, areas.First());
          DisplayNotificationForUnmeasureablePoints();
          Update();
        }
        else if (enhanceAreas.Any())
        {
          ActiveBuilder = new SceneEnhanceBuilder(enhanceAreas.First().SceneArea);
          Update();
        }
      }
    }

    public void DisplayUserNotification(string textId)
    {
      _pageModel.NotifyLocalizedUserInfo(textId);
    }

    /// <summary>
    /// Does nothing for an empty list. Otherwise each conflict is applied at its own Index, which
    /// must match the vertex positions reported by GetPointConflicts or SelectedVertices. The
    /// method then waits for recalculation and finishes the builder.
    /// </summary>
    public void HandleResolvedConflicts(IList<HandledConflict> resolvedConflicts)
    {
      if (resolvedConflicts.Any())
      {
        foreach (HandledConflict handledConflict in resolvedConflicts)
        {
          _activeBuilder.HandleResolvedConflict(handledConflict.Index, handledConflict);
        }

        ActiveBuilder.WaitForCalculationsComplete();

        ActiveBuilder.Done();
        Update();
      }
    }

    private void NotifyMoveSelectionChanged()
    {
      MoveSelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The cast assumes the selected element is a point; OnNoContact checks this before calling.
    /// </summary>
    private void MoveSnappedPoint()
    {
      var point = (DrawingScenePoint)ActiveBuilder.SelectedElement;
      SnappingType snappingType;
      var snappedPosition = GetSnappedPosition(point.Position, out snappingType);
      ActiveBuilder.Move(snappedPosition, snappingType);
    }

    /// <summary>
    /// Runs on a task so the calculation wait does not block the caller. Points already flagged as
    /// lying in an unmeasurable area do not trigger this message.
    /// </summary>
    private void DisplayNotificationForUnmeasureablePoints()
    {
      Task.Factory.StartNew(() =>
      {
        ActiveBuilder.WaitForCalculationsComplete();

        if (ActiveBuilder.Vertices.Any(v => !v.IsMeasureable && !v.IsPointInUnmeasurableArea))
        {
          DisplayUserNotification("reality_capture.scene.points_cannot_be_measured");
        }
      });
    }

    private World2DPoint GetSnappedPosition(World2DPoint position, out SnappingType snappingType)
    {
      if (_snappingEnabled)
      {
        var currentPosition = ConvertToPicturePoint(position);
        var snapViewDimension = CalulatePictureViewDimension();
        // Snapping is limited to the visible picture area computed below.
        var snappedPosition = _stereoService.TryGetSnappedPoint(currentPosition, snapViewDimension);

        snappingType = snappedPosition.SnappingType;
        return CoordinateConverter.Convert(snappedPosition).Position;
      }
      else
      {
        snappingType = SnappingType.No;
        return position;
      }
    }

    /// <summary>
    /// Clamps the visible area to the image and turns its Y values into height minus Y. Example:
    /// for a 1500x1000 image, a visible area of StartX -50, StartY 1200, EndX 1600 and EndY -20
    /// gives sx 0, sy 1000, ex 1500 and ey 0, so the result is (0, 0, 1500, 1000).
    /// </summary>
    private SnapViewDimension CalulatePictureViewDimension()
    {
      int width = _stereoService.Info.ImageWidth;
      int height = _stereoService.Info.ImageHeight;

      if (_viewDimensionInfo == null)
      {
        return new SnapViewDimension(0, 0, width, height);
      }

      var dimension = _viewDimensionInfo.VisibileArea;
      int sx = Math.Max(0, dimension.StartX);
      int sy = Math.Min(height, dimension.StartY);
      int ex = Math.Min(width, dimension.EndX);
      int ey = Math.Max(0, dimension.EndY);
      return new SnapViewDimension(sx, height - sy, ex, height - ey);
    }

    /// <summary>
    /// Converts a raw position, so no snapping type is attached.
    /// </summary>
    private PicturePoint ConvertToPicturePoint(World2DPoint position)
    {
      return CoordinateConverter.Convert(position, _dataContext.ActiveScene.Frame, _dataContext.ActiveScene.ViewPoint, SnappingType.No);
    }

    /// <summary>
    /// Keeps the point's own snapping type in the picture point.
    /// </summary>
    private PicturePoint ConvertToPicturePoint(DrawingScenePoint point)
    {
      return CoordinateConverter.Convert(point.Position, _dataContext.ActiveScene.Frame, _dataContext.ActiveScene.ViewPoint, point.SnappingType);
    }

    /// <summary>
    /// Central step after every builder action. A complete builder is finished and waited on, and
    /// its line or area is saved to the scene service; enhance areas are not saved here. The
    /// pending state is then committed with the notification callbacks. An idle or complete builder
    /// is finally replaced by the empty one. Saving must come before the reset, because the reset
    /// discards the builder.
    /// </summary>
    private void Update()
    {
      if (ActiveBuilder.IsComplete)
      {
        ActiveBuilder.Done();

        _activeBuilder.WaitForCalculationsComplete();

        if (IsLineBuilderActive)
        {
          var line = ((SceneLineBuilder)ActiveBuilder).Line;
          UpdateLine(line);
        }
        else if (IsAreaBuilderActive)
        {
          var area = ((SceneAreaBuilder)ActiveBuilder).Area;
          UpdateArea(area);
        }
      }

      if (IsAnyBuilderActive)
      {
        HasValidMoveSelection = ActiveBuilder.HasValidMoveSelection;
        // The state manager decides which of the four callbacks to invoke for the committed state.
        ActiveBuilder.StateManager.CommitNextState(NotifyActiveBuilderStateChanged, NotifyPositionChanged, NotifyElementChanged, () => _activeLayer.NotifyLayerChanged());
      }
      else
      {
        NotifyActiveBuilderStateChanged();
      }

      if (ActiveBuilder.IsIdle || ActiveBuilder.IsComplete)
      {
        ActiveBuilder = DrawingSceneBuilder.Empty;
        _activeLayer.ClearSelection();
        NotifyElementChanged();
        NotifyActiveBuilderStateChanged();
      }
    }

    private void NotifyElementChanged()
    {
      ElementChanged?.Invoke(this, EventArgs.Empty);
    }
    private void NotifyPositionChanged()
    {
      PositionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void NotifyActiveBuilderStateChanged()
    {
      BuilderStateChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The converter height is updated first because the model rebuild below converts coordinates
    /// through it; the active element id is passed so it stays marked.
    /// </summary>
    private void OnStereoInfoChanged(object sender, EventArgs e)
    {
      Logger.Info("OnStereoInfoChanged (image size)");
      CoordinateConverter.Update(_stereoService.Info.ImageHeight);
      _model.Update(_stereoService.Info.ImageWidth, _stereoService.Info.ImageHeight);
      _model.Update(_dataContext.ActiveScene.Scene, _stereoService.DatasetReady, _activeBuilder.SceneElementId);
    }

    private void OnStateChanged(object sender, EventArgs e)
    {
      Logger.Info("state changed -> update image layer");
      _model.UpdateImageLayer(_stereoService.DatasetReady, _stereoService.Info.ImageWidth, _stereoService.Info.ImageHeight,0);
      UpdateModel();
    }

    private void OnDataChanged(object sender, DataChangeEventArgs e)
    {
      UpdateModel();
    }

    /// <summary>
    /// Runs the full refresh in one call: converter height, model size, scene elements, image
    /// layer, and a reset of the measurable-area corner point.
    /// </summary>
    internal void UpdateAll()
    {
      CoordinateConverter.Update(_stereoService.Info.ImageHeight);
      _model.Update(_stereoService.Info.ImageWidth, _stereoService.Info.ImageHeight);
      UpdateModel();
      _model.UpdateImageLayer(_stereoService.DatasetReady, _stereoService.Info.ImageWidth, _stereoService.Info.ImageHeight, 0);
      _model.ResetMeasurableAreaCornerPoint();
    }

    /// <summary>
    /// Skipped while no scene is loaded.
    /// </summary>
    public void UpdateModel()
    {
      if (_dataContext.ActiveScene.Scene != null)
      {
        _model.Update(_dataContext.ActiveScene.Scene, _stereoService.DatasetReady, _activeBuilder.SceneElementId);
      }
    }

    /// <summary>
    /// Converts each point in list order, keeping each point's own snapping type.
    /// </summary>
    private IList<PicturePoint> ConvertToPicturePoints(IList<DrawingScenePoint> drawingScenePoints)
    {
      IList<PicturePoint> pictrePoints = new List<PicturePoint>();
      foreach (DrawingScenePoint point in drawingScenePoints)
      {
        var picturePoint = CoordinateConverter.Convert(point.Position, _dataContext.ActiveScene.Frame, _dataContext.ActiveScene.ViewPoint, point.SnappingType);
        pictrePoints.Add(picturePoint);
      }
      return pictrePoints;
    }

    private void UpdateLine(DrawingSceneLine line)
    {
      var sceneLine = line.SceneLine;
      _sceneService.UpdateSceneLine(sceneLine);
    }

    private void UpdateArea(DrawingSceneArea area)
    {
      var sceneArea = area.SceneArea;
      _sceneService.UpdateSceneArea(sceneArea);
    }

    /// <summary>
    /// With an empty history this only refreshes. Otherwise it restores the snapshot's scene
    /// through the scene service and rebuilds the builder with the current zoom and
    /// perspective-grid setting.
    /// </summary>
    public void Undo()
    {
      if (_undoStack.GetHistoryCount() > 0)
      {
        var memento = _undoStack.UndoMemento();

        _sceneService.Undo(memento.Scene);
        ActiveBuilder = memento.GetBuilder(_scenePointCalculationService, _zoom, IsPerspectiveGridEnabled);
      } 

      Update();
      RefreshEditLayer();
      UpdateModel();
    }

    public void StoreMemento()
    {
      // Waits so that the captured builder state includes finished point calculations.
      _activeBuilder.WaitForCalculationsComplete();

      var memento = new SceneMemento();
      memento.Scene = _dataContext.ActiveScene.Scene;
      memento.SetBuilder(ActiveBuilder);
      _undoStack.StoreMemento(memento);
    }

    /// <summary>
    /// Takes no wait, because no builder state is captured.
    /// </summary>
    public void StoreMementoEmptyBuilder()
    {
      var memento = new SceneMemento();
      memento.Scene = _dataContext.ActiveScene.Scene;
      memento.SetBuilder(DrawingSceneBuilder.Empty);
      _undoStack.StoreMemento(memento);
    }

    public void ResetUndoStack()
    {
      _undoStack.ClearHistory();
    }

    public void RefreshEditLayer()
    {
      NotifyElementChanged();
    }

    /// <summary>
    /// Pairs with ReleaseBinding; both also bind or unbind the current builder.
    /// </summary>
    public void SetupBinding()
    {
      _dataContext.DataChanged += OnDataChanged;
      _stereoService.StateChanged += OnStateChanged;
      _stereoService.StereoInformationChanged += OnStereoInfoChanged;

      if (_activeBuilder != null)
      {
        _activeBuilder.SetupBinding();
        _activeBuilder.BuilderChanged += OnBuilderChanged;
      }
    }

    public void ReleaseBinding()
    {
      _dataContext.DataChanged -= OnDataChanged;
      _stereoService.StateChanged -= OnStateChanged;
      _stereoService.StereoInformationChanged -= OnStereoInfoChanged;

      if (_activeBuilder != null)
      {
        _activeBuilder.ReleaseBinding();
        _activeBuilder.BuilderChanged -= OnBuilderChanged;
      }
    }

    public void HandleStart()
    {
      Initialize();
    }

    public void UpdateBuilders(SceneComputationStates computationState)
    {
      var pointComputationState = GetPointComputationState(computationState);
      _activeBuilder.RecomputeIfRequired(pointComputationState);
    }

    /// <summary>
    /// Select, idle and undo-spline toolbar steps need no computation. Area and point measuring
    /// steps need area computation, and the conflict-resolution toolbar needs all of it. Any other
    /// value throws.
    /// </summary>
    private PointComputationStates GetPointComputationState(SceneComputationStates computationState)
    {
      switch (computationState)
      {
        case SceneComputationStates.StepSelect:
          return PointComputationStates.NoComputation;
        case SceneComputationStates.StepIdle:
          return PointComputationStates.NoComputation;
        case SceneComputationStates.StepMeasureArea:
          return PointComputationStates.AreaComputationRequired;
        case SceneComputationStates.StepMeasurePoints:
            return PointComputationStates.AreaComputationRequired;
        case SceneComputationStates.StepResolveConflictToolbar:
            return PointComputationStates.AllComputationRequired;
        case SceneComputationStates.StepUndoSplineToolbar:
            return PointComputationStates.NoComputation;
        case SceneComputationStates.StepMeasureAreaToolbar:
            return PointComputationStates.AreaComputationRequired;
        default:
          throw new ArgumentOutOfRangeException(nameof(computationState), computationState, null);
      }
    }

    /// <summary>
    /// Returns true when the back press was used to undo a selected point; false leaves the back
    /// press to the caller.
    /// </summary>
    public bool HandleBackPress()
    {
      if (ActiveBuilder is SceneLineBuilder builder)
      {
        if (builder.IsPointSelected == true)
        {
          Cancel();
          return true;
        }
      }
      if (ActiveBuilder is SceneAreaBuilder areaBuilder)
      {
        if (areaBuilder.IsNPointSelected == true)
        {
          Cancel();
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Stored for builders created later and forwarded to the current one.
    /// </summary>
    public void UpdateZoom(double zoom)
    {
      _zoom = zoom;
      _activeBuilder.UpdateZoom(zoom);
    }

    public void RemoveLaserMeasurement()
    {
      _activeBuilder.RemoveLaserMeasurement();
      // Update runs so that a builder that becomes complete after the removal is saved and reset.
      Update();
    }

    public void SetMeasurableAreaCornerPoint(PicturePoint measurableAreaCornerPoint)
    {
      _model.SetMeasurableAreaCornerPoint(measurableAreaCornerPoint);
    }
  }
}
