/*
 * Backs the sketch editing page: it loads an existing sketch or prepares a new one when the page
 * is activated, feeds distance results from the measuring device back into the drawing, and on
 * leaving stores a thumbnail preview, updates the recents list and deletes the file of an empty
 * sketch. Activation takes one of three paths, chosen by the argument type: an existing file is
 * loaded on a background task, a device response applies a measurement, and anything else prepares
 * a new or continuing sketch. Every path sets SketchLoadedEvent, which WaitForSketchLoaded waits
 * on and OnDeactivate resets. SetupBinding on activation and ReleaseBinding on deactivation add
 * and remove the same event handlers, so each activation must be matched by a deactivation or the
 * handlers get added twice.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SketchType = Zalvalix.DataModel.Common.DistoFileModel.SketchType;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
  public class PageSketchModel : PageModel, IExportPageModel
  {
    #region Fields

    /// <summary>
    /// Timeout handed to the snapshot handler when StorePreview requests the map image.
    /// </summary>
    protected const int TimeoutSnapshot = 10000;
    /// <summary>
    /// Passed to WaitOne, which takes milliseconds, so WaitForSketchLoaded gives up after three
    /// seconds.
    /// </summary>
    protected const int TimeoutWaitForSketchLoaded = 3000;

    protected readonly ISketchService _sketchService;
    protected readonly ISketchController _sketchController;
    protected readonly DataContext _dataContext;
    protected readonly ICmiPersistence _cmiPersistence;
    protected readonly IRecentsPersistence _recentsPersistence;
    protected readonly ISettingsService _settingsService;
    protected readonly IBitmapUtility _bitmapUtility;
    /// <summary>
    /// Shared progress display: shown while a preview is stored or the tag store is awaited, and
    /// hidden after a sketch activation finishes.
    /// </summary>
    protected readonly ProgressContainerModel ProgressModel;

    protected readonly DrawingSketchModel _drawingSketchModel;
    protected readonly ISystemIo _systemIo;
    protected readonly IExportManager ExportManager;
    protected readonly ViewArea _viewArea;

    protected readonly MapHandler _mapHandler;
    /// <summary>
    /// Page the user returns to; starts as the home page and is replaced in OnActivate,
    /// CheckAddToBackStack and by smart-room arguments.
    /// </summary>
    protected ModulePage _backModulePage;

    private readonly DistoFileService _distoFileService;
    private readonly IWorkManagerContext _wmContext;
    private readonly IRelocation _relocation;
    private readonly SketchModel _sketchModel;
    /// <summary>
    /// Filled from settings-modal arguments or a deferred wall-opening measurement and exposed
    /// through StartupAction; this class never invokes it.
    /// </summary>
    private Action _startupAction;
    private bool _shouldShowOnboardings;
    /// <summary>
    /// Manual-reset, so once set it stays signalled until OnDeactivate resets it, and later waiters
    /// return at once.
    /// </summary>
    protected readonly ManualResetEvent SketchLoadedEvent;

    #endregion Fields

    public event EventHandler SketchLoaded;

    public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

    public PageSketchModel(ISketchService sketchService, DataContext dataContext,
      ProgressContainerModel progressModel, ISettingsService settingsService,
      IExportManager exportManager, ICmiPersistence cmiPersistence, IBitmapUtility bitmapUtility,
      ViewArea viewArea, ISystemIo systemIo, IRecentsPersistence recentsPersistence, DistoFileService distoFileService,
      IWorkManagerContext wmContext, IRelocation relocation)
    {
      _relocation = relocation;
      _wmContext = wmContext;
      _distoFileService = distoFileService;
      _sketchService = sketchService;
      _cmiPersistence = cmiPersistence;
      _recentsPersistence = recentsPersistence;
      _settingsService = settingsService;
      this.ExportManager = exportManager;
      _bitmapUtility = bitmapUtility;
      _dataContext = dataContext;
      this.ProgressModel = progressModel;
      _viewArea = viewArea;

      _sketchModel = new SketchModel();
      _drawingSketchModel = new DrawingSketchModel();
      // The controller shares the data context, drawing model, sketch service and relocation with
      // this page, so its edits land in the same active document.
      _sketchController = new SketchController(dataContext, _drawingSketchModel, _sketchService, _relocation);
      // Snapping starts from the stored setting; OnSnappingChanged reads the same setting again
      // whenever it changes.
      _sketchController.SketchDrawController.IsSnappingEnabled = _settingsService.GetSettingBoolValue("sketch.snapping");
      _mapHandler = new MapHandler();

      _systemIo = systemIo;
      _backModulePage = new ModulePage(typeof(ModuleHomeModel), typeof(PageHomeModel));
      SketchLoadedEvent = new ManualResetEvent(false);
      // Only the new-sketch activation path turns onboardings on.
      ShouldShowOnboardings = false;
    }

    public bool IsStoringPreview { get; protected set; }

    public ISketchService SketchService => _sketchService;

    public bool IsNewSketch { get; protected set; }

    public ISettingsService SettingsService => _settingsService;

    public bool AreSketchPlanOnboardingsOn => _settingsService.GetSettingBoolValue("onboarding.sketch_plan");

    /// <summary>
    /// Reads the same setting as AreSketchPlanOnboardingsOn, but can also write it.
    /// </summary>
    public bool AreOnboardingsEnabled
    {
      get => _settingsService.GetSettingBoolValue("onboarding.sketch_plan");
      set => _settingsService.SetSettingValue("onboarding.sketch_plan", value);
    }

    public bool ShouldShowOnboardings
    {
      get => _shouldShowOnboardings;
      set => _shouldShowOnboardings = value;
    }

    public bool IsUserSettingsAvailable => _settingsService.UserInfoAvailable;

    public DrawingSketchModel DrawingSketchModel => _drawingSketchModel;

    public ISketchController SketchController => _sketchController;

    public virtual void SaveRecents()
    {
      // Only non-empty sketches enter the recents list; empty ones are deleted instead by
      // RemoveCmiFileOnEmptySketch.
      if (!_sketchService.IsSketchEmpty)
      {
        _recentsPersistence.AddDistoFileToRecent(_dataContext.File);
        _recentsPersistence.SaveRecents();
      }
    }

    public bool IsUserInfoAvailable(DistoFile file) => _distoFileService.IsUserInfoAvailable(file);

    public SketchModel SketchModel => _sketchModel;

    public ViewArea ViewArea => _viewArea;

    public DistoFile DistoFile => _dataContext.File;

    public DistoFile CurrentProjectFile => _distoFileService.GetProject(this.DistoFile);

    public bool IsInProject => _distoFileService.IsInProject(this.DistoFile);

    public string CurrentUserName => _wmContext.CurrentUserName;

    public Document Document => _dataContext.ActiveDocument.Document;

    public Action StartupAction { get => _startupAction; set => _startupAction = value; }

    /// <summary>
    /// Editing is blocked only for a reopened sketch whose sensor position is undefined and whose
    /// relocation function is not selected, and a selected secure-point function lifts even that
    /// block. Example: reopened, no position, no relocation, no secure point gives false; the same
    /// case with secure point selected gives true. Any exception gives false.
    /// </summary>
    public bool CanEditP2pSketch
    {
      get
      {
        try
        {
          return
            !(SketchService.ActiveSketch.IsReopened && !_relocation.IsSensorPositionDefined && !_relocation.RelocationFunctionSelected) ||
            _relocation.SecurePointFunctionSelected;
        }
        catch { }
        return false;
      }
    }

    /// <summary>
    /// Any exception while asking relocation is treated as not possible.
    /// </summary>
    public bool RelocationPossible
    {
      get
      {
        try
        {
          return _relocation.CanDoRelocation;
        }
        catch { }
        return false;
      }
    }

    public List<string> GetGlobalTags() => _distoFileService.GetGlobalTags();

    public void SaveDistoFile() => _distoFileService.SaveDistoFile(this.DistoFile);

    public void CopyUserDataToFile() => _distoFileService.CopyUserDataToFile(this.DistoFile);

    /// <summary>
    /// Each tag change saves the whole document file right away.
    /// </summary>
    public void AddTagToCurrentDocument(string tag)
    {
      _wmContext.AddDocumentTag(Document, tag);
      this.SaveDistoFile();
    }

    public void RemoveTagFromCurrentDocument(string tag)
    {
      _wmContext.RemoveDocumentTag(Document, tag);
      this.SaveDistoFile();
    }

    public List<TagItem> GetTagsForDocument(Document document) => _wmContext.GetTagsForDocument(document);

    /// <summary>
    /// The project file is looked up again on every call; the tag goes onto its Project and then
    /// the project file, not the document file, is saved.
    /// </summary>
    public void AddTagToCurrentProject(string tag)
    {
      var projectDistoFile = this.CurrentProjectFile;
      _wmContext.AddProjectTag(projectDistoFile?.Project, tag);
      _distoFileService.SaveDistoFile(projectDistoFile);
    }

    public void RemoveTagFromCurrentProject(string tag)
    {
      var projectDistoFile = this.CurrentProjectFile;
      _wmContext.RemoveProjectTag(projectDistoFile?.Project, tag);
      _distoFileService.SaveDistoFile(projectDistoFile);
    }

    public List<TagItem> GetTagsForProject() => _wmContext.GetTagsForProject(this.CurrentProjectFile?.Project);

    /// <summary>
    /// Display options are refreshed before the controller is initialized; initialization is
    /// skipped when returning with DevicesOverviewMeasureSketchArgs.
    /// </summary>
    public override void OnActivate(ActivationArgs args)
    {
      base.OnActivate(args);

      _sketchController.SketchDrawController.ActiveLayer.UpdateDisplayOptions(this.SettingsService);

      if (!(args is DevicesOverviewMeasureSketchArgs))
      {
        _sketchController.Initialize();
      }
      // Handlers are added on every activation and removed again in OnDeactivate through
      // ReleaseBinding.
      SetupBinding();

      this.CheckSettingsUserModalAction(args);

      var sketchArgs = args as ActivateSketchArgs;
      var distoResponseArgs = args as MeasureDistoResponseArgs;
      var newSketchArgs = args as ActivateNewSketchArgs;

      if (sketchArgs != null && sketchArgs.File != null)
      {
        // A move keeps the earlier return target instead of pointing back at the sender.
        if (!sketchArgs.ComingFromMove)
        {
          _backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
        }
        this.IsNewSketch = false;
        _viewArea.ZoomToFitRequired = true;

        // Loading runs on a background task, so OnActivate returns before the sketch is ready;
        // callers rely on the SketchLoaded event or WaitForSketchLoaded. The reopened flag is the
        // inverse of P2PVisible.
        Task.Factory.StartNew(() =>
        {
          ActivateSketch(sketchArgs.File, sketchArgs.SketchId, !sketchArgs.P2PVisible);
          _sketchController.SketchDrawController.UpdateAll();
          // Undo stack and modified flag are cleared after loading, so the load itself is neither
          // undoable nor counted as a change by StorePreview.
          _sketchController.SketchDrawController.ResetUndoStack();
          _sketchService.ResetSketchModified();

          // Only the observation sketch types refresh relocation from the active sketch.
          if (SketchService.ActiveSketch.SketchType == SketchType.Observation ||
              SketchService.ActiveSketch.SketchType == SketchType.ObservationJarvis ||
              SketchService.ActiveSketch.SketchType == SketchType.ObservationPia)
          {
            _relocation.UpdateWithActiveSketch(true);
          }
          _sketchController.NotifyViewBoundsChanged();
          // The wait handle is set before SketchLoaded is raised, so handlers that call
          // WaitForSketchLoaded do not block.
          SetSketchLoaded();
          NotifySketchLoaded();
        });
      }
      else if (distoResponseArgs != null)
      {
        // The sketch is already in memory, so it is signalled first; HandleDistoResponse raises
        // SketchLoaded after applying the value.
        SetSketchLoaded();
        this.HandleDistoResponse(distoResponseArgs);
      }
      else
      {
        this.CheckAddToBackStack(args);
        this.IsNewSketch = true;
        _sketchController.SketchDrawController.UpdateAll();

        // The undo stack survives a return from the device overview, and the modified flag
        // survives smart-room and excavation activations, so StorePreview still treats those
        // sketches as changed.
        if (_sketchService.SketchModified)
        {
          if (!(args is DevicesOverviewMeasureSketchArgs))
          {
            _sketchController.SketchDrawController.ResetUndoStack();
          }

          if (!(args is ActivateSmartRoomArgs) && !(args is ActivateExcavationArgs))
          {
            _sketchService.ResetSketchModified();
          }
        }

        // A brand-new sketch starts straight in polygon drawing.
        if (newSketchArgs != null)
        {
          _sketchController.SketchDrawController.DrawPolygon();
          this.ShouldShowOnboardings = true;
        }

        SetSketchLoaded();
        this.SketchController.NotifyViewBoundsChanged();
        this.NotifySketchLoaded();
      }
      // Runs after all three branches, so a back page supplied by smart-room arguments overrides
      // whatever CheckAddToBackStack chose.
      var smartRoomArgs = args as ActivateSmartRoomArgs;
      if (smartRoomArgs != null)
      {
        if (smartRoomArgs.BackModulePage != null)
        {
          _backModulePage = smartRoomArgs.BackModulePage;
        }
      }
    }

    private void SetSketchLoaded()
    {
      SketchLoadedEvent.Set();
    }

    protected void CheckSettingsUserModalAction(ActivationArgs args)
    {
      // Other argument types leave any earlier startup action in place.
      var settingsArgs = args as SettingsUserModalArgs;
      if (settingsArgs != null)
      {
        _startupAction = settingsArgs.ActionAfterReturn;
      }
    }

    /// <summary>
    /// The type of ReferenceData, set when the measurement was requested, decides how the distance
    /// is applied; every path ends by raising SketchLoaded.
    /// </summary>
    protected void HandleDistoResponse(MeasureDistoResponseArgs distoResponseArgs)
    {
      if (distoResponseArgs.ReferenceData is SketchPolygonLineReference)
      {
        var reference = (SketchPolygonLineReference)distoResponseArgs.ReferenceData;

        // Indices come from MeasureLineMeasurementWithDisto and find the polygon and line again in
        // the active document.
        int polynr = reference.PolygonIndex;
        int linenr = reference.PolygonLineIndex;
        var poly = _dataContext.ActiveDocument.Sketch.Polygons[polynr];
        var line = poly.PolyLines[linenr];

        // Zoom to fit is requested only when no line of the polygon was measured before this one.
        if (!poly.PolyLines.Any(polyLine => polyLine.IsMeasured))
        {
          _viewArea.ZoomToFitRequired = true;
        }
        _sketchController.HandleMeasurement(poly, line, distoResponseArgs.Result.Distance);
      }
      else if (distoResponseArgs.ReferenceData is SketchWallOpeningReference)
      {
        var reference = (SketchWallOpeningReference)distoResponseArgs.ReferenceData;

        var type = reference.MeasurementType;
        var memento = reference.Memento;
        // The wall-opening value is not applied now but stored as the startup action, together
        // with the builder memento taken when it was requested.
        _startupAction = () => { _sketchController.HandleWallOpeningMeasurement(memento, type, distoResponseArgs.Result.Distance); };
      }
      else if (distoResponseArgs.ReferenceData is SketchRoomHeightReference)
      {
        var reference = (SketchRoomHeightReference)distoResponseArgs.ReferenceData;

        // MeasureRoomHeightWithDisto yields -1 when no polygon matched; such responses are
        // skipped.
        if (reference.PolygonIndex >= 0)
        {
          var polygon = _dataContext.ActiveDocument.Sketch.Polygons[reference.PolygonIndex];
          _sketchController.HandleRoomHeightMeasurement(polygon, distoResponseArgs.Result.Distance);
        }
      }

      NotifySketchLoaded();
    }

    /// <summary>
    /// A new sketch opened from the work manager or home module first points back to that module
    /// and page. The sender rule then overrides it unless the sender module is the sketch module or
    /// the sender page is the project list or device page, which keep the earlier target. Example:
    /// sender on the device page leaves the previous value unchanged.
    /// </summary>
    protected void CheckAddToBackStack(ActivationArgs args)
    {
      if (args != null)
      {
        var newSketchArgs = args as ActivateNewSketchArgs;
        if (newSketchArgs != null)
        {
          if (newSketchArgs.ComingFromModule is ModuleWorkManagerModel)
          {
            _backModulePage = new ModulePage(newSketchArgs.ComingFromModule.GetType(), newSketchArgs.ComingFromPage.GetType());
          }
          if (newSketchArgs.ComingFromModule is ModuleHomeModel)
          {
            _backModulePage = new ModulePage(newSketchArgs.ComingFromModule.GetType(), newSketchArgs.ComingFromPage.GetType());
          }
        }
        if (args.Sender?.Module?.GetType() != typeof(ModuleSketchAndDocModel) &&
            args.Sender?.Page?.GetType() != typeof(PageWorkManagerProjectListModel) &&
            args.Sender?.Page?.GetType() != typeof(PageDistoModel))
        {
          _backModulePage = new ModulePage(args.Sender?.Module?.GetType(), args.Sender?.Page?.GetType());
        }
      }
    }

    protected void NotifySketchLoaded() => SketchLoaded?.Invoke(this, EventArgs.Empty);

    public MapHandler MapHandler { get => _mapHandler; }

    /// <summary>
    /// A missing active document counts as not initialized too.
    /// </summary>
    public bool IsSketchInitialized => (_dataContext.ActiveDocument?.Document != null);

    public ModulePage BackModulePage
    {
      get => _backModulePage;
    }

    public bool IsSketchEmpty => _sketchService.IsSketchEmpty;

    public void UpdateSketchWithCurrentController() => _sketchController.SketchDrawController.Done();

    public bool IsSketchTypeExavation => _sketchService.ActiveSketch.SketchType == SketchType.Excavation;

    /// <summary>
    /// Without arguments a standalone document is created; with arguments the new document is set
    /// up for the given file's project.
    /// </summary>
    public virtual void LoadNewSketchAndDoc(ActivateSketchArgs sketchArgs = null)
    {
      _viewArea.SetToDefaultValues();

      if (sketchArgs == null)
      {
        _sketchService.SetupNewSingleDocument();
      }
      else
      {
        _sketchService.SetupNewProjectDocument(sketchArgs.File);
      }

      // A new sketch is never reopened, which affects CanEditP2pSketch, StorePreview and the
      // empty-file deletion.
      _sketchService.ActiveSketch.IsReopened = false;

      Logger.Info("Update draw controller");
      _sketchController.Initialize();

      _sketchController.SketchDrawController.ResetUndoStack();
      _sketchController.SketchDrawController.UpdateAll();
      _sketchController.SketchDrawController.RefreshEditLayer();
      _sketchController.NotifyViewBoundsChanged();
    }

    /// <summary>
    /// Order matters: Done commits pending builder edits before the preview is taken, and the
    /// modified flag is cleared only after StorePreview has read it. Resetting the event makes the
    /// next activation's waiters block until that sketch is loaded.
    /// </summary>
    public override void OnDeactivate(Type newModule, Type newPage)
    {
      base.OnDeactivate(newModule, newPage);
      _sketchController.SketchDrawController.Done();
      this.StorePreview();
      this.SaveRecents();
      this.RemoveCmiFileOnEmptySketch();
      _sketchService.ResetSketchModified();
      this.ReleaseBinding();

      SketchLoadedEvent.Reset();
    }

    public virtual void RemoveCmiFileOnEmptySketch()
    {
      // The file is deleted only when the sketch is empty, has no scenes, has a local path and was
      // not reopened; a reopened empty sketch keeps its file.
      if (_sketchService.IsSketchEmpty && _dataContext.ActiveDocument.Document.NumberOfScenes <= 0 &&
          _dataContext.File?.LocalPath != null && !_sketchService.ActiveSketch.IsReopened)
      {
        _cmiPersistence.DeleteDistoFile(_dataContext.File);
        _recentsPersistence.RemovePlanFromRecents(this._dataContext.ActiveDocument.Document);
      }
    }

    /// <summary>
    /// Snapshot callback: a non-empty image is squared and stored as the document's Thumbnail
    /// metadata. Empty data and conversion failures are only logged, and IsStoringPreview is
    /// cleared in every case.
    /// </summary>
    private void OnSnapShotComplete(string base64Data)
    {
      if (!string.IsNullOrEmpty(base64Data))
      {
        try
        {
          string thumbnail = GetSquareBase64Data(base64Data);

          _dataContext.ActiveDocument.SetMetataData("Thumbnail", thumbnail, true);
        }
        catch(Exception e)
        {
          Logger.Error("Failed to convert image", e);
        }
        finally
        {
          IsStoringPreview = false;
        }
      }
      else
      {
        Logger.Error("Recieved empty snapshot");
      }
      IsStoringPreview = false;
    }

    /// <summary>
    /// Decodes the image, squares it at 512 with a border and encodes it again; invalid base64
    /// throws, which OnSnapShotComplete catches.
    /// </summary>
    protected virtual string GetSquareBase64Data(string originalBase64)
    {
      var data = Convert.FromBase64String(originalBase64);
      var converted = _bitmapUtility.CreateSquaredImageWithBorder(data, 512);
      return Convert.ToBase64String(converted);
    }

    public MeasureDistoQueryArgs MeasureRoomHeightWithDisto()
    {
      // If the builder's root is not a polygon, the lookup gets null and IndexOf gives -1, which
      // HandleDistoResponse ignores.
      var polygon = _sketchController.SketchDrawController.ActiveBuilder.RootElement as DrawingSketchPolygon;
      var data = polygon?.SketchPolygon;
      var polynr = _dataContext.ActiveDocument.Sketch.Polygons.IndexOf(data);

      return new MeasureDistoQueryArgs(Guid.NewGuid(), string.Empty, new SketchRoomHeightReference(polynr));
    }

    /// <summary>
    /// Carries the drawing elements themselves rather than indices; either may be null when the
    /// root or the selection is of another type.
    /// </summary>
    public MeasureDistoQueryArgs JarvisMeasureRoomHeightWithDisto()
    {
      var root = _sketchController.SketchDrawController.ActiveBuilder.RootElement;
      var polygon = root as DrawingSketchPolygon;
      var line = _sketchController.SketchDrawController.ActiveBuilder.SelectedElement as DrawingSketchLine;

      return new MeasureDistoQueryArgs(Guid.NewGuid(), string.Empty, new JarvisSketchRoomHeightReference(polygon, line));
    }

    /// <summary>
    /// Returns null unless a polygon-line builder is active with a selected line that has a sketch
    /// line; callers must check for null.
    /// </summary>
    public MeasureDistoQueryArgs MeasureLineMeasurementWithDisto()
    {
      if (!_sketchController.SketchDrawController.IsAnyBuilderActive)
      {
        return null;
      }
      var root = _sketchController.SketchDrawController.ActiveBuilder.RootElement;

      if (_sketchController.SketchDrawController.IsPolygonLineBuilderActive)
      {
        var polygon = root as DrawingSketchPolygon;
        var builder = (SketchPolygonLineBuilder)_sketchController.SketchDrawController.ActiveBuilder;
        if (polygon != null && builder != null && builder.SelectedLine != null && builder.SelectedLine.SketchLine != null)
        {
          var line = builder.SelectedLine;

          int polynr = _dataContext.ActiveDocument.Sketch.Polygons.IndexOf(polygon.SketchPolygon);
          int linenr = polygon.SketchPolygon.PolyLines.IndexOf(line.SketchLine);

          return new MeasureDistoQueryArgs(Guid.NewGuid(), "sketch.draw.polygon_disto", new SketchPolygonLineReference(polynr, linenr));
        }
      }
      return null;
    }

    public MeasureDistoQueryArgs MeasureWallOpeningWithDisto(DrawingSketchWallOpening opening, EMeasurementType type)
    {
      if (!_sketchController.SketchDrawController.IsAnyBuilderActive)
      {
        return null;
      }
      // The builder's memento captures its state so the measurement can be applied after the page
      // comes back.
      var builder = _sketchController.SketchDrawController.ActiveBuilder as WallOpeningBuilder;

      if (builder != null)
      {
        return new MeasureDistoQueryArgs(Guid.NewGuid(), "sketch.draw.line_disto", new SketchWallOpeningReference((WallOpeningBuilderMemento)builder.GetMemento(), type));
      }

      return null;
    }

    /// <summary>
    /// Returns either on the signal or after the timeout, without saying which.
    /// </summary>
    public void WaitForSketchLoaded()
    {
      SketchLoadedEvent.WaitOne(TimeoutWaitForSketchLoaded);
    }

    /// <summary>
    /// Load errors are logged and not rethrown; the progress display is hidden either way.
    /// </summary>
    private void ActivateSketch(DistoFile file, IdType sketchId, bool isReopened = true)
    {
      try
      {
        _sketchService.ActivateDocument(file, sketchId);
        _sketchService.ActiveSketch.IsReopened = isReopened;
      }
      catch (Exception e)
      {
        Logger.Error("Failed to deploy and load sketch", e);
      }
      finally
      {
        ProgressModel.HideAll();
      }
    }

    /// <summary>
    /// Only a polygon-line builder accepts the length; Done then commits the edit and the view
    /// bounds are refreshed.
    /// </summary>
    public virtual void HandleMeasurement(double measuredLength)
    {
      if (this.SketchController.SketchDrawController.IsPolygonLineBuilderActive)
      {
        this.SketchController.HandleMeasurement(measuredLength);
        this.SketchController.SketchDrawController.Done();
        this.SketchController.NotifyViewBoundsChanged();
      }
    }

    public virtual void Export(ExportType type)
    {
      // JPG goes through ExportToJpg so CanExportToJpg is checked first; every other type goes
      // straight to the export manager.
      if (type == ExportType.Jpg)
      {
        ExportToJpg();
      }
      else
      {
        ExportManager.Export(this.DistoFile, type);
      }
    }

    public void Undo()
    {
      _sketchController.Undo();
    }

    /// <summary>
    /// Wraps the current file as a work-manager list item and leaves the move itself to the caller.
    /// </summary>
    public virtual void MoveActiveDocumentToProject(Action<WorkManagerListItem> action)
    {
      var item = new WorkManagerDocumentListItem(_dataContext.File, _systemIo, WorkManagerListType.Sketch);
      action.Invoke(item);
    }

    public virtual void StorePreview()
    {
      if (_mapHandler.SnapshotHandler != null)
      {
        // A preview is taken only for a modified sketch that is non-empty or reopened, so a
        // reopened sketch emptied by the user still gets a new thumbnail.
        if (_sketchService.SketchModified && (!_sketchService.IsSketchEmpty || _sketchService.ActiveSketch.IsReopened))
        {
          try
          {
            // Stays true until OnSnapShotComplete runs or the request throws.
            this.IsStoringPreview = true;
            this.ProgressModel.ShowProgressCircle("sketch.preview.store_sketch");

            if (!_mapHandler.SnapshotHandler.TakeMapSnapShot(this.OnSnapShotComplete, TimeoutSnapshot))
            {
              Logger.Error("Not able to take snapshot");
            }
          }
          catch (Exception e)
          {
            IsStoringPreview = false;
            Logger.Error("Failed to capture preview", e);
          }
          finally
          {
            // Runs as soon as the snapshot request returns, whether or not the callback has fired
            // yet.
            ProgressModel.HideAll();
          }
        }
      }
    }

    public virtual bool CanExportToJpg() => !_sketchService.IsSketchEmpty && _mapHandler.SnapshotHandler != null;

    /// <summary>
    /// Runs on a background task; the progress circle appears only if the tag store is not yet
    /// ready and is hidden after afterLoadAction has run.
    /// </summary>
    public void WaitForTagStore(Action afterLoadAction)
    {
      Task.Factory.StartNew(() =>
      {
        if (!_distoFileService.IsTagStoreInitialized)
        {
          this.ProgressModel.ShowProgressCircle("sketch_and_document.wait_for_tag_store");
        }
        _wmContext.WaitForTagStore(() =>
        {
          afterLoadAction.Invoke();
          this.ProgressModel.HideAll();
        });
      });
    }

    /// <summary>
    /// Must stay the exact mirror of ReleaseBinding so every handler added here is removed again.
    /// </summary>
    protected void SetupBinding()
    {
      _sketchController.SketchDrawController.SetupBinding();
      _sketchController.SketchDrawController.SnappingChanged += this.OnSnappingChanged;

      this.ExportManager.DisplayExportInfo += this.OnDisplayExportInfo;
      this.ExportManager.UserInfoOccured += this.OnUserInfoOccured;
      this.ExportManager.ExportProgress += this.OnExportProgressChanged;
    }

    protected void ReleaseBinding()
    {
      _sketchController.SketchDrawController.ReleaseBinding();
      _sketchController.SketchDrawController.SnappingChanged -= this.OnSnappingChanged;

      this.ExportManager.DisplayExportInfo -= this.OnDisplayExportInfo;
      this.ExportManager.UserInfoOccured -= this.OnUserInfoOccured;
      this.ExportManager.ExportProgress -= this.OnExportProgressChanged;
    }

    /// <summary>
    /// The event carries no value, so the setting is read again.
    /// </summary>
    protected virtual void OnSnappingChanged(object sender, EventArgs e)
    {
      _sketchController.SketchDrawController.IsSnappingEnabled = _settingsService.GetSettingBoolValue("sketch.snapping");
    }

    protected void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e)
    {
      this.DisplayExportInfoDialog?.Invoke(sender, e);
    }

    protected void OnUserInfoOccured(object sender, UserInfoEventArgs e)
    {
      base.NotifyUserInfo(e);
    }

    /// <summary>
    /// True only when the file has content and belongs to a project.
    /// </summary>
    public bool ShowProjectTagEntry()
    {
      if (this.DistoFile.Content != DistoFileContents.None)
      {
        if (_distoFileService.BelongsToProject(this.DistoFile))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Stamps the project file with the user name from settings and saves it; does nothing outside
    /// a project.
    /// </summary>
    public void UpdateLastModifiedForProject()
    {
      var projectFile = this.GetProjectFile();
      if (projectFile != null)
      {
        projectFile.LastModifiedBy = _settingsService.GetSettingValue("user.user_name");
        _distoFileService.SaveDistoFile(projectFile);
      }
    }

    public DistoFile GetProjectFile() => _distoFileService.GetProject(_dataContext.File);

    public bool CurrentPolygonContainsP2PPoints()
    {
      // P2P lines are looked for only while a polygon-line builder is active; otherwise the answer
      // is false.
      if (_sketchController.SketchDrawController.IsPolygonLineBuilderActive)
      {
        if (_sketchController.SketchDrawController.ActiveBuilder.RootElement is DrawingSketchPolygon root)
        {
          var lines = root.NestedElements.GetElements<DrawingSketchLine>().ToList();
          return lines.Any(line => line.IsP2PLine);
        }
      }
      return false;
    }

    private void OnExportProgressChanged(object sender, ExportProgressArgs e)
    {
      // The exporter reports the finished step, and the page answers by asking it to write the
      // file.
      if (e.Step == ExportProgressSteps.Finished)
      {
        ExportManager.ExportFile();
      }
    }

    private void ExportToJpg()
    {
      // When nothing can be exported, the call does nothing and reports nothing.
      if (CanExportToJpg())
      {
        ExportManager.Export(DistoFile, ExportType.Jpg);
      }
    }
  }
}
