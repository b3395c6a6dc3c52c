/*
 * Runs the reality-capture scene page. On activation it reads the activation args and sender page
 * to choose one path: load a saved scene, compute a fresh capture, apply a distance measurement,
 * apply resolved point conflicts, re-cache a preview, or just redraw. Scene computation runs on
 * background tasks as a single-shot pass, then a multishot pass when the dataset has more than one
 * frame. A cancellation token is checked between steps, and every exit goes through
 * HandleComputationCompletion, which sets the event that CancelComputation waits on. Work that
 * needs the view is stored in _viewReadyAction and started by ViewReady. Leaving for a page
 * outside the matching, ambiguous-point and review pages finishes drawing, may take a map snapshot
 * for the thumbnail and preview, and invalidates the dataset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zalvalix.DataModel;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.RealityCapture.Drawing;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using System.Drawing;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.SketchAndDoc.Helper;


namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
	public class PageSceneModel : PageModel
	{
		private readonly StereoService _stereoService;
		private readonly ISceneService _sceneService;
		private readonly DistoFileService _distoFileService;
		private readonly ProgressContainerModel _progressModel;
		private readonly DrawingSceneModel _drawingModel;
		private readonly SceneDrawController _drawController;
        private readonly IExportManager _exportManager;
        private readonly DataContext _dataContext;
        private readonly ISettingsService _settingsService;
        private readonly ISystemIo _systemIo;
        private readonly IBitmapUtility _bitmapUtility;

		/// <summary>
		/// Supplied from outside through SnapshotHandler. When it is null, OnDeactivate takes no
		/// snapshot but still raises SnapshotComplete.
		/// </summary>
		private IMapSnapshotHandler _snapshotHandler;
		/// <summary>
		/// Set to true at the end of every OnActivate and cleared by AvoidSnapshot. OnDeactivate
		/// checks it before taking a snapshot.
		/// </summary>
		private bool _snapshotRequired;
		/// <summary>
		/// Deferred work that ViewReady runs on a background task. OnDeactivate clears it, and so
		/// does ViewReady once the work has run, so it runs at most once per activation unless
		/// OnActivate sets it again.
		/// </summary>
		private Action _viewReadyAction;
	    /// <summary>
	    /// True from construction. DeleteScene sets it to false so that snapshot data arriving
	    /// later is not written into a deleted scene, and nothing here sets it back to true.
	    /// </summary>
	    private bool _takeSnapshot;
        private ActivationSender _senderPage;
        private readonly DeviceInfo _deviceInfo;
        private readonly ViewArea _preciseViewArea = new ViewArea();
        private readonly ViewArea _sceneViewArea = new ViewArea();
        private bool _comingFromDocumentScenePreview;
        private ModulePage _backModulePage;
        private SceneComputationStates _computationState;
        private Action _startupAction;
        /// <summary>
        /// Created just before each computation and set to null by HandleComputationCompletion. A
        /// non-null value tells CancelComputation that a computation may still be running. Compute
        /// and MultishotComputation read its Token without a null check, so it must exist before
        /// they start.
        /// </summary>
        private CancellationTokenSource _computationCancellationSource;
        /// <summary>
        /// Set while the task started by ViewReady is running, so a second ViewReady call during
        /// that time starts nothing.
        /// </summary>
        private readonly ManualResetEvent _actionInProgress = new ManualResetEvent(false);
        /// <summary>
        /// Set by HandleComputationCompletion. It is reset whenever a new token source is created,
        /// so CancelComputation's wait lasts until the running computation completes.
        /// </summary>
        private readonly ManualResetEvent _computationCompleted = new ManualResetEvent(false);
        /// <summary>
        /// Becomes true only after the single-shot pass and the point recalculation both succeed
        /// without being cancelled. It is exposed as PoseInfoAvailable.
        /// </summary>
        private bool _initialComputationDone;
        private bool _shouldShowOnboardings;

        /// <summary>
        /// Passed as the timeout argument to TakeMapSnapShot.
        /// </summary>
        private const int TimeoutSnapshot = 2000;

	    public event EventHandler SnapshotComplete;
		public event EventHandler ComputationStateChanged;
        public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

        public StereoService StereoService
		{
			get { return _stereoService; }
		}

		public DrawingSceneModel DrawingModel
		{
			get { return _drawingModel; }
		}

		public SceneDrawController Controller
		{
			get { return _drawController; }
		}

		public bool IsTagStoreInitialized
		{
			get { return _distoFileService.IsTagStoreInitialized; }
		}

		public DistoFile CurrentProjectFile
		{
			get { return _distoFileService.GetProject(_dataContext.File); }
		}

		public string SceneTitle
		{
			get { return _sceneService.SceneTitle; }
		}

		public string SceneDate
		{
			get { return _sceneService.SceneDate; }
		}

		public IMapSnapshotHandler SnapshotHandler
		{
			get { return _snapshotHandler; }
			set { _snapshotHandler = value; }
		}

		public IViewDimensionInfo ViewDimensionInfoInfo
		{
			set { this._drawController.ViewDimensionInfoInfo = value; }
		}

		public string RelativePathExportDirectory
		{
			get { return _systemIo.RelativeAlrinorExportDirectory; }
		}

		public Action StartupAction
		{
			get { return _startupAction; }
			set { _startupAction = value; }
		}

		public bool AreOnboardingsEnabled
		{
			// Both the getter and the setter use the same settings key, so this flag is stored in
			// the settings service and not in this object.
			get { return _settingsService.GetSettingBoolValue("onboarding.reality_capture.measure"); }
			set { _settingsService.SetSettingValue("onboarding.reality_capture.measure", value); }
		}

	    public bool ShouldShowOnboardings
	    {
	        get { return _shouldShowOnboardings; }
            set { _shouldShowOnboardings = value; }
	    }

	    public PageSceneModel(ISceneService sceneService,
			StereoService stereoService, 
			IExportManager exportManager, 
			DataContext dataContext,
			DistoFileService distoFileService, 
			ProgressContainerModel progressModel,
	        ISettingsService settingsService,
	        ISystemIo systemIo,
            IBitmapUtility bitmapUtility,
			DeviceInfo deviceInfo)
		{
		    _deviceInfo = deviceInfo;
			_stereoService = stereoService;
			_sceneService = sceneService;
			_dataContext = dataContext;
			_distoFileService = distoFileService;
			_progressModel = progressModel;
            _systemIo = systemIo;
            _bitmapUtility = bitmapUtility;
            _settingsService = settingsService;
            _exportManager = exportManager;

			_drawingModel = new DrawingSceneModel();
			_drawController = new SceneDrawController(dataContext, _drawingModel, _stereoService, _sceneService, _settingsService, this);
		    _takeSnapshot = true;
		    _shouldShowOnboardings = false;
		}

		/// <summary>
		/// Activation initializes the draw controller after the base call, and deactivation does so
		/// before the base call, so the controller starts clean in both directions.
		/// </summary>
		public override void OnModuleActivate()
		{
			base.OnModuleActivate();
			_drawController.Initialize();
		}

		public override void OnModuleDeactivate()
		{
			_drawController.Initialize();
			base.OnModuleDeactivate();
		}

		/// <summary>
		/// Runs SetupBinding on every activation. OnDeactivate runs the matching ReleaseBinding, so
		/// the two must stay paired or the handlers would be attached twice. The branches are
		/// checked in order, and only the first one that matches runs.
		/// </summary>
		public override void OnActivate(ActivationArgs args)
		{
			base.OnActivate(args);

			SetupBinding();
            
            // The action is only stored here for callers to read through StartupAction. Nothing in
            // this class invokes it.
            if (args is SettingsUserModalArgs)
		    {
		        _startupAction = ((SettingsUserModalArgs) args).ActionAfterReturn;
		    }

			var sceneArgs = args as ActivateSceneArgs.ActivateSceneArgs;
		    var distoResponse = args as MeasureDistoResponseArgs;
		    var resolveConflicts = args as MatchingPointResponseArgs;

			Logger.Info("Activate+++++++++++++++++++++++++++++");

			if (sceneArgs != null)
			{
				Logger.Info("Activate++++++++++++ with SceneArgs");

				// Signals any computation still running on the previous dataset to stop, and waits
				// for it, before the dataset and undo stack are reset below.
				CancelComputation();
				
				// Both DocumentScenePreview and the default case return to the sender's module and
				// page. MoveToProject returns to the home page instead.
				switch (sceneArgs.ComingFrom)
				{
					case SceneArgComingFrom.DocumentScenePreview:
						_comingFromDocumentScenePreview = true;
						_backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
						break;
					case SceneArgComingFrom.MoveToProject:
						_comingFromDocumentScenePreview = false;
						_backModulePage = new ModulePage(typeof (ModuleHomeModel), typeof (PageHomeModel));
						break;
					default:
						_comingFromDocumentScenePreview = false;
						_backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
						break;
				}
				
				_sceneViewArea.Invaliate();
				_computationState = SceneComputationStates.Uncomputed;
				_preciseViewArea.Invaliate();
				_senderPage = sceneArgs.Sender;

				_stereoService.InvalidateDataset();
				_drawController.ResetUndoStack();

				_initialComputationDone = false;
				// The scene is loaded later, when the view reports ready. The lambda captures
				// sceneArgs, so the file and scene id are kept until then.
				_viewReadyAction = () => ActivateScene(sceneArgs.File, sceneArgs.SceneId);

				_drawController.UpdateAll();
			}
			else if (args.Sender.Page.GetType() == typeof(PageCaptureModel) || args.Sender.Page.GetType() == typeof(PageCaptureReviewModel))
			{
				CancelComputation();
				_backModulePage = new ModulePage(typeof(ModuleHomeModel), typeof(PageHomeModel)); ;
				_sceneViewArea.Invaliate();
				_computationState = SceneComputationStates.Uncomputed;
				_preciseViewArea.Invaliate();
				_senderPage = args.Sender;

				_drawController.HandleStart();
				_drawController.ResetUndoStack();
				_initialComputationDone = false;

				_computationCancellationSource = new CancellationTokenSource();
				_computationCompleted.Reset();
				_viewReadyAction = Compute;

				_drawController.UpdateAll();

			    // Onboardings are offered for every imaging mode except Snapshot.
			    _shouldShowOnboardings = _stereoService.ImagingOperationMode != DistoImagingMode.Snapshot;
				_comingFromDocumentScenePreview = false;
			}
            else if (distoResponse != null && distoResponse.ReferenceData is SceneLineReference)
			{	// handle result of measurement query
                var lineIndex = ((SceneLineReference)distoResponse.ReferenceData).LineIndex;
				var line = _dataContext.ActiveScene.Scene.Lines[lineIndex];
				line.MeasuredLength = distoResponse.Result.Distance;
				_dataContext.ActiveScene.Scene.UpdateLine(line);

				_drawController.UpdateAll();
				UpdateMeasurableArea();
			}
            else if (resolveConflicts != null)
            {
                // The preview is re-cached only when returning from the ambiguous-point page.
                // Other matching replies only apply the resolved conflicts.
                if (resolveConflicts.Sender.Page.GetType() == typeof(PageAmbiguousPointModel))
                {
                    TryCachePreview();
                }
                _drawController.HandleResolvedConflicts(resolveConflicts.ResolvedConflicts);
                UpdateMeasurableArea();
            }
            else if (args.Sender.Page.GetType() == typeof(PageSceneReviewModel))
			{
				// When the primary cache already holds frame 0, nothing is re-cached. For any
				// other frame index, frame 0's left view is cached again.
				if (_stereoService.PrimaryCachedFrameIndex != 0)
				{
					TryCachePreview();
				}
			}
			else
			{            
				Logger.Info("Update drawing controller");
				_comingFromDocumentScenePreview = false;
				_drawController.UpdateAll();
				UpdateMeasurableArea();
			}

			// Every activation path, including the measurement and conflict replies, re-arms the
			// snapshot and starts initializing the tag store.
			_snapshotRequired = true;
		    _distoFileService.InitializeTagStore();
		}

        /// <summary>
        /// Caches the left view of frame 0 into the primary tile cache. A failure is logged and
        /// swallowed, so activation continues without the preview.
        /// </summary>
        private void TryCachePreview()
        {
            try
            {
                _stereoService.CachePreviewImage(0, StereoViewPoint.Left, EDistoImageTileCache.Primary);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to cache preview", ex);
            }
        }

		/// <summary>
		/// Runs on the task started by ViewReady. The order matters: invalidate the dataset,
		/// activate the scene, load the stereo data, then prepare the controller. The new token
		/// source and the completion reset come before Compute starts on another task, so
		/// CancelComputation can see and wait for it. The progress circle is hidden once Compute
		/// has been started, not when it finishes. On failure the user is notified and no
		/// computation starts.
		/// </summary>
		private void ActivateScene(DistoFile file, IdType sceneId)
		{
			try
			{
				_progressModel.ShowProgressCircle("reality_capture.scene.preparing_scene");

				_stereoService.InvalidateDataset();
				_sceneService.ActivateScene(file, sceneId);

				_stereoService.LoadStereo();

				_drawController.HandleStart(); // initialize dataset controller etc.

			    _computationCancellationSource = new CancellationTokenSource();
			    _computationCompleted.Reset();

			    Task.Factory.StartNew(Compute);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to deploy and load stereo", ex);
			    NotifyLocalizedUserInfo("reality_capture.scene.loading_dataset_failed");
			}
			finally
			{
				_progressModel.HideAll();
			}
		}

	    /// <summary>
	    /// Does nothing when no token source exists, for example after a computation has finished.
	    /// Otherwise it waits at most 3000 for the completion event and then returns, whether or
	    /// not the computation has stopped.
	    /// </summary>
	    private void CancelComputation()
	    {
            if (_computationCancellationSource != null)
            {
                Logger.Info("Cancel the running computation!");
                _computationCancellationSource.Cancel();

                _computationCompleted.WaitOne(3000);
            }
	    }

		/// <summary>
		/// Checks for cancellation or a dataset that is no longer ready before and after each long
		/// step, and reports Uncomputed when it exits early. For example, with FrameCount 3 the
		/// state goes ComputingSingleShot, SingleShotComputed, ComputingMultishot and then
		/// MultishotComputed. With FrameCount 1 it ends at SingleShotComputed.
		/// </summary>
		private void Compute()
		{
			try
			{
                if (_computationCancellationSource.Token.IsCancellationRequested
                    || !_sceneService.DatasetReady)
                {
                    HandleComputationCompletion(SceneComputationStates.Uncomputed);
                    return;
                }

				_drawController.HandleStart(); // initialize dataset controller etc.

				SetComputationState(SceneComputationStates.ComputingSingleShot);

				_stereoService.SingleShotComputation();

				if (_computationCancellationSource.Token.IsCancellationRequested
                    || !_sceneService.DatasetReady)
				{
				    HandleComputationCompletion(SceneComputationStates.Uncomputed);
				    return;
				}

				// every Dataset is saved when it opened the first time
				_distoFileService.SaveAsRecent(_dataContext.File);

				if (_computationCancellationSource.Token.IsCancellationRequested
                    || !_sceneService.DatasetReady)
				{
                    HandleComputationCompletion(SceneComputationStates.Uncomputed);
                    return;
				}

				TryRecalculatePicturePoints();

				if (_computationCancellationSource.Token.IsCancellationRequested
                    || !_sceneService.DatasetReady)
				{
                    HandleComputationCompletion(SceneComputationStates.Uncomputed);
                    return;
				}
					
                _initialComputationDone = true;
			    UpdateMeasurableArea();

				// Here SetComputationState is used instead of HandleComputationCompletion. The
				// token source stays alive and the completion event stays unset until
				// MultishotComputation finishes, so a cancel during the multishot pass still waits
				// for it.
				if (_stereoService.Info.FrameCount > 1)
				{
					SetComputationState(SceneComputationStates.SingleShotComputed);
					_drawController.UpdateBuilders(_computationState);

                    MultishotComputation();
				}
				else
				{
                    // Completion is signalled before the builders are updated, so they receive
                    // SingleShotComputed. A waiting CancelComputation may already have returned by
                    // then.
                    HandleComputationCompletion(SceneComputationStates.SingleShotComputed);
                    _drawController.UpdateBuilders(_computationState);
                }

			}
			catch (Exception ex)
			{
                Logger.Error("Failed to do the initial computation", ex);
                HandleComputationCompletion(SceneComputationStates.SingleShotFailed);
			}
		}

	    /// <summary>
	    /// Asks the stereo service for the corner point of the area that can be measured and passes
	    /// it to the draw controller for display.
	    /// </summary>
	    private void UpdateMeasurableArea()
	    {
	        var measurableCornerPicturePoint = _stereoService.GetMeasurableAreaCornerPoint();
            _drawController.SetMeasurableAreaCornerPoint(measurableCornerPicturePoint);
	    }

	    /// <summary>
	    /// Raises ComputationStateChanged on the calling thread. During a computation that is a
	    /// background task, so handlers must not assume the UI thread.
	    /// </summary>
	    private void SetComputationState(SceneComputationStates state)
	    {
            _computationState = state;
	        if (ComputationStateChanged != null)
	        {
	            ComputationStateChanged(this, EventArgs.Empty);
	        }
	    }

	    /// <summary>
	    /// The order is: publish the final state, drop the token source, then release anyone
	    /// waiting in CancelComputation.
	    /// </summary>
	    public void HandleComputationCompletion(SceneComputationStates state)
        {
            SetComputationState(state);
            _computationCancellationSource = null;
            _computationCompleted.Set();
        }

		/// <summary>
		/// Unlike Compute, it checks only the cancellation token and not DatasetReady between
		/// steps. Any exception ends it with MultishotFailed.
		/// </summary>
		private void MultishotComputation()
		{
			try
			{
				SetComputationState(SceneComputationStates.ComputingMultishot);
				_stereoService.MultiShotComputation();
				
				if (_computationCancellationSource.Token.IsCancellationRequested)
				{
				    HandleComputationCompletion(SceneComputationStates.Uncomputed);
                    return;
				}

				TryRecalculatePicturePoints();

				if (_computationCancellationSource.Token.IsCancellationRequested)
				{
				    HandleComputationCompletion(SceneComputationStates.Uncomputed);
                    return;
				}

                UpdateMeasurableArea();

                HandleComputationCompletion(SceneComputationStates.MultishotComputed);
				_drawController.UpdateBuilders(_computationState);
			}
			catch (Exception ex)
			{
				Logger.Error("Multishot computation failed", ex);
				HandleComputationCompletion(SceneComputationStates.MultishotFailed);
			}
		}

		/// <summary>
		/// Recalculates the scene points and tells listeners that the data model changed, logging
		/// how long this took. A failure is shown to the user but does not stop the calling
		/// computation.
		/// </summary>
		private void TryRecalculatePicturePoints()
		{
            try
            {
                var start = DateTime.Now;
                _sceneService.RecalculateScenePoints();
                _sceneService.NotifyDataModelChanged();
                var stop = DateTime.Now.Subtract(start);
                Logger.Info("__--__ Recalculating __--__ duration = " + stop.TotalMilliseconds);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to recompute sene points", ex);
                NotifyLocalizedUserInfo("reality_capture.scene.point_recomputation_failed");
            }
		}

		public override void OnDeactivate(Type newModule, Type newPage)
		{
			base.OnDeactivate(newModule, newPage);
			Logger.Info("_--_ Scene New _--_ Page Scene on deactivate " + DateTime.Now.TimeOfDay.TotalMilliseconds);
			// Clears the deferred action so that a ViewReady call after leaving this page runs
			// nothing.
			_viewReadyAction = null;

			// The matching-point, ambiguous-point and review pages return here with the dataset
			// still needed, so the drawing is not finished, no snapshot is taken and the dataset
			// stays valid.
			if (newPage != typeof(PageMatchingPointModel)
                && newPage != typeof(PageAmbiguousPointModel)
                && newPage != typeof(PageSceneReviewModel) )
			{
			    _drawController.Done();

				// A snapshot is taken only if no one has called AvoidSnapshot since the last
				// activation and the image layer has a ready dataset.
				if (_snapshotRequired && _drawingModel.ImageLayer.DatasetReady)
				{
					_progressModel.ShowProgressCircle();

					if (_snapshotHandler != null)
					{
					    Logger.Info("_--_ Scene New _--_ start snapshot" + DateTime.Now.TimeOfDay.TotalMilliseconds);
						// The snapshot result arrives through OnSnapShotComplete. SnapshotComplete
						// is raised right after the request, whether or not a snapshot was taken.
						if (!_snapshotHandler.TakeMapSnapShot(OnSnapShotComplete, TimeoutSnapshot))
						{
							Logger.Error("Not able to take snapshot");
						}
					}

					Logger.Info("_--_ Scene New _--_ Page Scene snapshot complete " + DateTime.Now.TimeOfDay.TotalMilliseconds);
                    NotifySnapshotComplete();

				    // The progress circle stays visible when the next page is the capture page.
				    if (newPage != typeof (PageCaptureModel))
				    {
						_progressModel.HideAll();
					}

				}

				_sceneService.InvalidateDataset();
			}
			ReleaseBinding();

			Logger.Info("_--_ Scene New _--_ Page Scene end deactivate " + DateTime.Now.TimeOfDay.TotalMilliseconds);
		}

        private void NotifySnapshotComplete()
        {
            if (SnapshotComplete != null)
            {
                SnapshotComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ignores empty data, and ignores all data after DeleteScene. Otherwise the base64 JPEG is
        /// decoded, and a square cut-out made with size argument 512 is stored as the scene's
        /// "Thumbnail" metadata. The full decoded JPEG is stored as the preview.
        /// </summary>
        private void OnSnapShotComplete(string base64Data)
        {
	        if (!string.IsNullOrEmpty(base64Data) && _takeSnapshot)
	        {
		        Logger.Info("_--_ Scene New _--_ snapshot received" + DateTime.Now.TimeOfDay.TotalMilliseconds);

		        var jpegData = Convert.FromBase64String(base64Data);
		        Logger.Info("_--_ Scene New _--_ jpeg read" + DateTime.Now.TimeOfDay.TotalMilliseconds);

		        var squaredJpeg = _bitmapUtility.CutoutSquaredImage(jpegData, 512);
		        Logger.Info("_--_ Scene New _--_ image squared" + DateTime.Now.TimeOfDay.TotalMilliseconds);

		        var squaredJpegString = Convert.ToBase64String(squaredJpeg);
		        Logger.Info("_--_ Scene New _--_ converted to string" + DateTime.Now.TimeOfDay.TotalMilliseconds);

		        _dataContext.ActiveScene.SetMetataDataItem("Thumbnail", squaredJpegString, true);
		        Logger.Info("_--_ Scene New _--_ meta data set" + DateTime.Now.TimeOfDay.TotalMilliseconds);

		        _sceneService.StorePreview(jpegData);
		        Logger.Info("_--_ Scene New _--_ preview saved" + DateTime.Now.TimeOfDay.TotalMilliseconds);
	        }
        }

        /// <summary>
        /// Returns null when no builder is active or when the builder's root element is not a drawn
        /// scene line. Otherwise it finishes drawing and returns a query that carries the line's
        /// index in the active scene. OnActivate's measurement branch later uses that index to
        /// write the result back.
        /// </summary>
        public MeasureDistoQueryArgs MeasureWithDisto()
        {
            if (!_drawController.IsAnyBuilderActive)
            {
                return null;
            }

            var element = _drawController.ActiveBuilder.RootElement;
            var line = element as DrawingSceneLine;

            if (line != null && line.SceneLine != null)
            {
                _drawController.Done();
                var index = _dataContext.ActiveScene.Scene.Lines.IndexOf(line.SceneLine);
                return new MeasureDistoQueryArgs(Guid.NewGuid(),
                                                               "reality_capture.scene.measure_scene_line_query",
                                                               new SceneLineReference(index));
            }

            return null;
        }

        public void Remove()
        {
            _drawController.Remove();
        }

		/// <summary>
		/// Hides the progress display as soon as the stereo service reports that the dataset is
		/// ready.
		/// </summary>
		private void OnStateChanged(object sender, EventArgs e)
		{
			if (_stereoService.DatasetReady)
			{
				_progressModel.HideAll();
			}				
		}
        private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e)
        {
            if (DisplayExportInfoDialog != null)
            {
                DisplayExportInfoDialog(sender, e);
            }
        }

        private void OnUserInfoOccured(object sender, UserInfoEventArgs e)
        {
            NotifyUserInfo(e);
        }

        /// <summary>
        /// Attached on every OnActivate and detached by ReleaseBinding on every OnDeactivate.
        /// </summary>
        private void SetupBinding()
        {
            _stereoService.StateChanged += OnStateChanged;
            _drawController.SetupBinding();
            _exportManager.DisplayExportInfo += OnDisplayExportInfo;
            _exportManager.UserInfoOccured += OnUserInfoOccured;
        }

        private void ReleaseBinding()
        {
            _stereoService.StateChanged -= OnStateChanged;
            _drawController.ReleaseBinding();
            _exportManager.DisplayExportInfo -= OnDisplayExportInfo;
            _exportManager.UserInfoOccured -= OnUserInfoOccured;
        }

	    public List<TagItem> GetTagsForCurrentProject()
	    {
	        // When the file has no project, CurrentProjectFile is null and a null project is
	        // passed on. What happens then is up to the file service.
	        return _distoFileService.GetTagsForProject(CurrentProjectFile?.Project);
	    }

        public List<TagItem> GetTagsForActiveScene()
        {
            return _distoFileService.GetTagsForScene(_dataContext.ActiveScene.Scene);
        }

	    /// <summary>
	    /// Each tag change below is saved right away: project tags to the project file, scene tags
	    /// to the active file.
	    /// </summary>
	    public void AddTagToCurrentProject(string tag)
	    {
	        var projectFile = CurrentProjectFile;
            _distoFileService.AddProjectTag(projectFile?.Project, tag);
            SaveDistoFile(projectFile);
	    }

        public void AddTagToActiveScene(string tag)
        {
            _distoFileService.AddSceneTag(_dataContext.ActiveScene.Scene, tag);
            SaveActiveDistoFile();
        }

        public void RemoveTagFromCurrentProject(string tag)
        {
            var projectFile = CurrentProjectFile;
            _distoFileService.RemoveProjectTag(projectFile?.Project, tag);
            SaveDistoFile(projectFile);
        }

        public void RemoveTagFromActiveScene(string tag)
        {
            _distoFileService.RemoveSceneTag(_dataContext.ActiveScene.Scene, tag);
            SaveActiveDistoFile();
        }

	    public IList<string> GetGlobalTags()
	    {
	        return _distoFileService.GetGlobalTags();
	    }

        /// <summary>
        /// Only sets the field on the active file and does not save it. A save must follow for the
        /// change to persist.
        /// </summary>
        public void UpdateLastModifiedForActiveScene()
        {
            _dataContext.File.LastModifiedBy = _settingsService.GetSettingValue("user.user_name");
        }

        /// <summary>
        /// Does nothing when the active file has no project. Otherwise the project file is stamped
        /// with the user name and saved.
        /// </summary>
        public void UpdateLastModifiedForProject()
        {
            var projectFile = GetProjectFile();
            if (projectFile != null)
            {
                projectFile.LastModifiedBy = _settingsService.GetSettingValue("user.user_name");
                SaveDistoFile(projectFile);
            }
        }


        public void SaveActiveDistoFile()
        {
            _distoFileService.SaveDistoFile(_dataContext.File);
        }

        public void SaveDistoFile(DistoFile file)
        {
            _distoFileService.SaveDistoFile(file);
        }

        public void AvoidSnapshot()
	    {
	        _snapshotRequired = false;
	    }

	    public void RenameScene(string newName)
	    {
	        _sceneService.RenameScene(newName);
	    }

	    /// <summary>
	    /// Disables snapshot writes before deleting, so a snapshot taken on the way out does not
	    /// touch the deleted scene.
	    /// </summary>
	    public bool DeleteScene()
	    {
	        _takeSnapshot = false;
	        return _sceneService.DeleteScene();
	    }

	    /// <summary>
	    /// Runs on a background task. Any computation that is still running has its dataset closed,
	    /// and then the callback is invoked on that same task with a project list item for the
	    /// active file.
	    /// </summary>
	    public void MoveActiveSceneToProject(Action<WorkManagerListItem> action)
	    {
            Task.Factory.StartNew(() =>
            {
                CheckAndCloseDataset();
                
                var workManagerListItem = new WorkManagerSceneListItem(_dataContext.File, _systemIo, WorkManagerListType.Project);
                action(workManagerListItem);
            });
	    }

        /// <summary>
        /// Closes the dataset only while a single-shot or multishot pass is in progress. In any
        /// other state it does nothing.
        /// </summary>
        private void CheckAndCloseDataset()
        {
            if (ComputationState == SceneComputationStates.ComputingSingleShot
                || ComputationState == SceneComputationStates.ComputingMultishot)
            {
                _progressModel.ShowProgressCircle();
                _stereoService.CloseDataset();
                _progressModel.HideAll();
            }
        }

        public DistoFile DistoFile
        {
            get { return _dataContext.File; }
        }

        public ActivationSender SenderPage
        {
            get { return _senderPage; }
        }

        public DeviceInfo DeviceInfo
        {
            get { return _deviceInfo; }
        }

        public ViewArea PreciseViewArea
        {
            get { return _preciseViewArea; }
        }

        public ViewArea SceneViewArea
        {
            get { return _sceneViewArea; }
        }

        public ModulePage BackModulePage
        {
            get { return _backModulePage; }
        }

        public bool IsUserSettingsAvailable
        {
            get { return _settingsService.UserInfoAvailable; }
        }

	    public SceneComputationStates ComputationState
	    {
	        get { return _computationState; }
	    }

	    public bool IsTransparentLabelBackgroundEnabled
        {
	        get { return _settingsService.GetSettingBoolValue("reality_capture.enable_transparent_background"); }
        }

        public bool PoseInfoAvailable => _initialComputationDone;

        public bool ComingFromDocumentScenePreview
        {
            get { return _comingFromDocumentScenePreview; }
        }
    
        /// <summary>
        /// The view may report ready more than once. The check skips the call when there is no
        /// pending action or when the previous task is still running. The action is read into a
        /// local variable because OnDeactivate can clear the field at the same time. In the capture
        /// path Compute runs directly on this task, while ActivateScene hands Compute to another
        /// task.
        /// </summary>
        public void ViewReady()
		{
			Logger.Info("ViewReady");
			if (_viewReadyAction != null && !_actionInProgress.WaitOne(0))
			{
				_actionInProgress.Set();
				Task.Factory.StartNew(() =>
				{
					try
					{
						Logger.Info("Execute viewReadyAction...");

						var action = _viewReadyAction;
						if (action != null)
						{
							action();
						}

						_viewReadyAction = null;
					}
					finally
					{
						_actionInProgress.Reset();
					}
				});
			}
		}

		/// <summary>
		/// The progress circle appears only if the tag store is not yet initialized, and it is
		/// hidden in every case, even when the wait throws.
		/// </summary>
		public void WaitForTagStore(Action editTagAction)
		{
			try
			{
				if (!_distoFileService.IsTagStoreInitialized)
				{
					_progressModel.ShowProgressCircle("work_manager.wait_for_tag_store");
				}

				_distoFileService.WaitForTagStoreInit(editTagAction);
			}
			finally
			{
				_progressModel.HideAll();
			}
		}

		public void Export(ExportType type)
		{
            _exportManager.Export(DistoFile, type);
		}

		public bool ShowProjectTagEntry()
		{
		    // True only when the active file belongs to a project. Only then does a project tag
		    // entry apply.
		    if (_distoFileService.BelongsToProject(DistoFile))
		    {
		        return true;
		    }
		    return false;
		}

	    public DistoFile GetProjectFile()
	    {
	        return _distoFileService.GetProject(_dataContext.File);
	    }

        public void CopyUserDataToFile()
        {
            _distoFileService.CopyUserDataToFile(DistoFile);
        }

        /// <summary>
        /// Parsing ignores case. A setting value that fails to parse, such as "xyz", falls back to
        /// FontSizes.Small.
        /// </summary>
        public FontSizes GetFontSize()
        {
            var size = _settingsService.GetSettingValue("reality_capture.font_size");
            return Enum.TryParse(size, true, out FontSizes font) ? font : FontSizes.Small;
        }

        public bool IsUserInfoAvailable(DistoFile file)
        {
            return _distoFileService.IsUserInfoAvailable(file);
        }
    }
}
