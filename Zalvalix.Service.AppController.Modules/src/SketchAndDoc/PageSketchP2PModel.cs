/*
 * Drives the point-to-point measure page. On activation it hooks into the P2P controller and the
 * connected device and redraws from the controller's sketch. On deactivation it removes an empty
 * sketch's document, stores a thumbnail preview and unhooks events. Polar measurements from the
 * device go through a tilt check, which blocks the thread raising the device event on a
 * ManualResetEvent until the view calls ContinueMeasurement or CancelMeasurement; only then does
 * the controller receive them. SketchLoadedEvent is set on editable activations and reset on
 * deactivation, and SketchIsLoaded and WaitForSketchLoaded read it. Read-only state comes from
 * opening an existing sketch or from relocation and secure station modes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System.Linq;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvalix.DataModel.Common.Devices;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    ///<summary>
    /// Base model for measure 2d and 3d pages
    ///</summary>
    public class PageSketchP2PModel : PageModel
    {
        public readonly DrawingSketchModel DrawingSketchModel;
        public readonly ISettingsService SettingsService;
        protected readonly IP2PController Internalp2PController;
        protected readonly ISketchService InternalSketchService;
        protected readonly DataContext InternalDataContext;
        protected readonly ICmiPersistence CmiPersistence;
        protected readonly ProgressContainerModel ProgressModel;
        private readonly IDistoSensor _zalvalixSensor;
        private readonly ViewArea _viewArea;
        private readonly IList<double> _takenMeasurements;
        private readonly MapHandler _mapHandler;
        protected readonly IBitmapUtility BitmapUtility;
        private readonly DrawingSketchLayer _sketchLayer;
        /// <summary>
        /// Replaced with a new unsignalled event for each tilt alert in CheckPolarResult, and null
        /// until the first alert; ContinueMeasurement and CancelMeasurement set it to release the
        /// waiting measurement.
        /// </summary>
        protected ManualResetEvent WaitForTiltAlertDialog;
        /// <summary>
        /// Answer handed back to the blocked measurement thread: true lets the measurement through,
        /// false discards it.
        /// </summary>
        protected bool ContinueAfterTiltAlert;
        /// <summary>
        /// Manual-reset, so once set it stays signalled for every waiter until OnDeactivate resets
        /// it.
        /// </summary>
        protected readonly ManualResetEvent SketchLoadedEvent;
        private readonly IDevicesService _devicesService;
        /// <summary>
        /// Page to go back to: the home page by default, replaced in OnActivate when the sender
        /// names a module.
        /// </summary>
        private ModulePage _backModulePage;
        /// <summary>
        /// Holding each one-shot timer in a field keeps it referenced until its single callback
        /// runs; every new StartP2P or SupportP2P call replaces the earlier timer.
        /// </summary>
        private Timer _startP2pTimer;
        private Timer _supportP2pTimer;
        private bool _isControllerClosedFromOnDeactivate;
        private bool _isSwitchingToPointfinder;
        protected bool IsShowTiltDialog;
        private bool _isP2PStarted;
        private bool _isReadOnly;
        private bool _askedForRelocation;
        /// <summary>
        /// Timeout handed to TakeMapSnapShot when a preview is stored.
        /// </summary>
        private const int TimeoutSnapshot = 10000;
        private bool _isLeveled;
        /// <summary>
        /// Decides in OnDistBtnClick whether a press switches the laser on or sends a measure
        /// command; activation and RestartP2P clear it.
        /// </summary>
        private bool _isLaserTurnedOn;

        public event EventHandler DataChanged;
        public event EventHandler P2PStarted;
        public event EventHandler TiltAlert;
        public event EventHandler EncoderArm;
        public event EventHandler ShowCanceledFromYetiDialog;
        public event EventHandler<P2PSnappingEventArgs> PointToSnapFound;
        public event EventHandler P2PMeasurementReceived;
        public event EventHandler SketchLoaded;
        /// <summary>
        /// This overload leaves the devices service, CMI persistence and measurement list null.
        /// SetupBindings, ReleaseBindings, TriggerDeviceLeveling and OnDistBtnClick check the
        /// devices service for null, while StartNewP2PSketch, IsInProject, CurrentProjectFile and
        /// DeleteCmiFileIfSketchIsEmpty use the other two directly.
        /// </summary>
        public PageSketchP2PModel(ProgressContainerModel progressModel, IP2PController p2pController, IDistoSensor zalvalixSensor, ViewArea viewArea, ISketchService sketchService, ISettingsService settingsService, DataContext dataContext, IBitmapUtility bitmapUtility)
        {
            Internalp2PController = p2pController;
            _zalvalixSensor = zalvalixSensor;
            ProgressModel = progressModel;
            _viewArea = viewArea;
            InternalSketchService = sketchService;
            SettingsService = settingsService;
            InternalDataContext = dataContext;
            BitmapUtility = bitmapUtility;
            _mapHandler = new MapHandler();
            DrawingSketchModel = new DrawingSketchModel();
            // Layer 10 is fetched once and exposed as SketchLayer, whose display options are
            // refreshed from settings on every activation.
            _sketchLayer = DrawingSketchModel.GetLayer(10);
            _backModulePage = new ModulePage(typeof(ModuleHomeModel), typeof(PageHomeModel));
            SketchLoadedEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Runs the shorter constructor first, then adds the devices service, CMI persistence and
        /// the shared list of taken measurements that StartNewP2PSketch clears.
        /// </summary>
        public PageSketchP2PModel(ProgressContainerModel progressModel, IP2PController p2pController, IDistoSensor zalvalixSensor, ViewArea viewArea, ISketchService sketchService, ISettingsService settingsService, IDevicesService devicesService, DataContext dataContext, ICmiPersistence cmiPersistence, IList<double> takenMeasurements, IBitmapUtility bitmapUtility) : this(progressModel, p2pController, zalvalixSensor, viewArea, sketchService, settingsService, dataContext, bitmapUtility)
        {
            _devicesService = devicesService;
            CmiPersistence = cmiPersistence;
            _takenMeasurements = takenMeasurements;
        }

        public bool IsP2PStarted { get => _isP2PStarted; set => _isP2PStarted = value; }

        /// <summary>
        /// The null-conditional treats a missing active document as not initialized, so this
        /// returns false instead of throwing.
        /// </summary>
        public bool IsSketchInitialized => InternalDataContext.ActiveDocument?.Document != null;

        /// <summary>
        /// WaitOne(0) polls the event without blocking.
        /// </summary>
        public bool SketchIsLoaded => SketchLoadedEvent.WaitOne(0);


        public virtual bool ShouldShowOnboardingsDialog => true;

        public bool ShouldShowTiltDialog { get; set; }
        public MapHandler MapHandler => _mapHandler;
        public bool IsStoringPreview { get; private set; }
        public IDevicesService DevicesService => _devicesService;
        public DistoFile DistoFile => InternalDataContext.File;
        public DistoFile CurrentProjectFile => CmiPersistence.GetProject(DistoFile);
        public bool IsInProject => CmiPersistence.IsInProject(DistoFile);
        public IP2PController P2PController => Internalp2PController;
        public ISketchService SketchService => InternalSketchService;
        public DrawingSketchLayer SketchLayer => _sketchLayer;
        public ViewArea ViewArea => _viewArea;
        public IDistoSensor ZalvalixSensor => _zalvalixSensor;

        public bool IsControllerClosedFromOnDeactivate { get => _isControllerClosedFromOnDeactivate; set => _isControllerClosedFromOnDeactivate = value; }
        public bool IsSwitchingToPointfinder => _isSwitchingToPointfinder;
        /// <summary>
        /// Reopened means the page was activated for viewing, or the sketch itself carries the
        /// reopened flag.
        /// </summary>
        public bool IsReopened => _isReadOnly || InternalSketchService.ActiveSketch.IsReopened;

        public bool IsInSecureStationOrRelocationMode

        {
            get
            {
                return P2PController.RelocationFunctionSelected ||
                       P2PController.SecurePointFunctionSelected;
            }
        }

        /// <summary>
        /// Editing is allowed for new sketches, for reopened ones once the sensor position is
        /// defined, and in relocation or secure station mode; any exception from the controller is
        /// swallowed and read as false.
        /// </summary>
        public bool CanEditSketch
        {
            get
            {
                var res = false;
                try
                {
                    res = !IsReopened || P2PController.IsSensorPositionDefined ||
                          IsInSecureStationOrRelocationMode;
                }
                catch
                {
                }
                return res;
            }
        }

        /// <summary>
        /// Any exception from the controller is swallowed and read as false.
        /// </summary>
        public bool CanDoRelocation
        {
            get
            {
                var canDo = false;
                try 
                {
                    canDo = P2PController.CanDoRelocation;
                } 
                catch 
                { 
                }
                return canDo;
            }
        }

        public bool CanDoSecureLocation
        {
            get { return P2PController.CanDoSecureLocation; }
        }

        /// <summary>
        /// 2D plan, 2D area and 3D sketches always report true. Other types fall back to the
        /// onboarding.measure_plan setting, which is the only thing the setter writes.
        /// </summary>
        public bool AreOnboardingsEnabled
        {
            get
            {
                var sketchType = SketchService.ActiveSketch.SketchType;
                return
                    (sketchType == SketchType.Sketch2D_Plan || sketchType == SketchType.Sketch2D_Area ||
                     sketchType == SketchType.Sketch3D) || SettingsService.GetSettingBoolValue("onboarding.measure_plan");
            }
            set { SettingsService.SetSettingValue("onboarding.measure_plan", value); }
        }

        public bool ShouldShowOnboardings
        {
            get { return Internalp2PController.ShouldShowOnboardings; }
            set { Internalp2PController.ShouldShowOnboardings = value; }
        }

        public bool HasPresentedOnboarding { get; set; }

        /// <summary>
        /// Unlike IsReopened, this ignores the sketch's own reopened flag and adds relocation and
        /// secure station modes.
        /// </summary>
        public bool IsReadOnly => _isReadOnly || IsInSecureStationOrRelocationMode;

        public ModulePage BackModulePage => _backModulePage;

        public bool AskedForRelocation { get => _askedForRelocation; set => _askedForRelocation = value; }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            if (args.Sender?.Module != null)
            {
                // Records the sender's module and page types so BackModulePage returns there;
                // without a sender module the earlier back page is kept.
                _backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
            }

            // Opening an existing sketch, that is ActivateSketchArgs not coming from a move, makes
            // the page read-only; a move and every other argument type leave it editable.
            if (args is ActivateSketchArgs sketchArgs && !sketchArgs.ComingFromMove)
            {
                _isReadOnly = true;
            }
            else
            {
                _isReadOnly = false;
            }

            SketchLayer.UpdateDisplayOptions(SettingsService);

            // Runs only when a sketch is active. Editable pages then select the area function for
            // 2D area sketches and the line function for every other type.
            if (InternalSketchService.ActiveDocument != null && InternalSketchService.ActiveDocument.Sketch != null)
            {
                Internalp2PController.CreateCoordinatorConverter(InternalSketchService.ActiveSketch.SketchType);
                Internalp2PController.UpdateWithActiveSketch(false);

                if (!_isReadOnly)
                {
                    if (InternalSketchService.ActiveSketch.SketchType == SketchType.Sketch2D_Area)
                    {
                        Internalp2PController.HandleAreaButton();
                    }
                    else
                    {
                        Internalp2PController.HandleLineButton();
                    }
                }
            }

            // Only new-P2P and new-sketch activations restart the controller; other activations
            // keep its current state.
            if (args is ActivateNewP2PArgs || args is ActivateNewSketchArgs)
            {
                Internalp2PController.Restart();
            }

            // Handlers are attached on every activation and detached in OnDeactivate; C# events
            // accept the same handler twice, so the two calls have to stay paired or events fire
            // repeatedly.
            SetupBindings();
            UpdateDisplay();

            _isSwitchingToPointfinder = false;
            _isLaserTurnedOn = false;
            _isLeveled = false;
            // Read-only activations leave SketchLoadedEvent unset, so WaitForSketchLoaded keeps
            // blocking and SketchLoaded is not raised for them.
            if (!_isReadOnly)
            {
                SketchLoadedEvent.Set();
                NotifySketchLoaded();
            }
        }

        /// <summary>
        /// A reload keeps the existing bindings and only restarts P2P, which also clears read-only
        /// state.
        /// </summary>
        public override void OnReload(ActivationArgs args)
        {
            base.OnReload(args);

            RestartP2P();
        }

        public void StartNewP2PSketch(ActivateSketchArgs sketchArgs = null)
        {
            _takenMeasurements.Clear();
            // The type is read before the document is replaced so that the new sketch keeps it.
            var sketchType = SketchService.ActiveSketch.SketchType;
            // The outgoing sketch is closed in the controller, and its preview and recents are
            // stored, before the new document replaces it.
            P2PController.Done(false);
            StorePreview();
            SafeRecents();

            // Without arguments a standalone document is created; with them the new document goes
            // into the argument's file.
            if (sketchArgs == null)
            {
                InternalSketchService.SetupNewSingleDocument();
            }
            else
            {
                InternalSketchService.SetupNewProjectDocument(sketchArgs.File);
            }

            InternalSketchService.ActiveSketch.IsReopened = false;
            InternalSketchService.ActiveSketch.SketchType = sketchType;
            RestartP2P();
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            // From here on SketchIsLoaded is false and WaitForSketchLoaded blocks until the next
            // editable activation.
            SketchLoadedEvent.Reset();
            _askedForRelocation = false;
            DeleteCmiFileIfSketchIsEmpty();

            // Moving to the point finder leaves the controller running and the laser untouched.
            // Any other page closes the controller, passing whether leaving needs no exit warning,
            // and switches the laser off.
            if (newPage != typeof(PagePointFinderModel))
            {
                Internalp2PController.Done(IsPageAllowedToNavigate(newPage));
                IsControllerClosedFromOnDeactivate = true;

                try
                {
                    ZalvalixSensor.LaserOff();
                }
                catch (Exception ex)
                {
                    // A laser failure is only logged, so deactivation still completes.
                    Logger.Error("Failed to turn the laser off", ex);
                }
            }
            else
            {
                _isSwitchingToPointfinder = true;
            }

            StorePreview();
            SafeRecents();
            ReleaseBindings();

            base.OnDeactivate(newModule, newPage);
        }

        protected virtual void RestartP2P()
        {
            // Recreates the converter for the current sketch type, restarts the controller and
            // redraws. Clearing the laser flag makes the next distance press switch the laser on
            // again.
            _isReadOnly = false;
            Internalp2PController.CreateCoordinatorConverter(InternalSketchService.ActiveSketch.SketchType);
            Internalp2PController.Restart();
            UpdateDisplay();
            _isLaserTurnedOn = false;
            _isLeveled = false;
        }

        public void StorePreview()
        {
            // Does nothing without a snapshot handler, or when the sketch is unmodified or empty.
            if (_mapHandler.SnapshotHandler != null)
            {
                if (InternalSketchService.SketchModified && !InternalSketchService.IsSketchEmpty)
                {
                    try
                    {
                        IsStoringPreview = true;

                        ProgressModel.ShowProgressCircle("sketch.preview.store_sketch");

                        // The image arrives through OnSnapShotComplete, which clears
                        // IsStoringPreview; a false return here is only logged.
                        if (!_mapHandler.SnapshotHandler.TakeMapSnapShot(OnSnapShotComplete, TimeoutSnapshot))
                        {
                            Logger.Error("Not able to take snapshot");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsStoringPreview = false;
                        Logger.Error("Failed to capture preview", ex);
                    }
                    finally
                    {
                        // The progress circle is hidden as soon as TakeMapSnapShot returns,
                        // whether or not the callback has run.
                        ProgressModel.HideAll();
                    }
                }

            }
        }

        /// <summary>
        /// Hook for derived pages to keep the full-size snapshot; the base does nothing.
        /// </summary>
        protected virtual void StoreJpgImage(string base64Data)
        { }


        /// <summary>
        /// Virtual; the base implementation only logs.
        /// </summary>
        public virtual void SafeRecents()
        {
            Logger.Info("Save to recent");
        }

        private void OnSnapShotComplete(string base64Data)
        {
            // The square thumbnail is stored as the Thumbnail metadata first, then the unchanged
            // image goes to StoreJpgImage; a failure in either step skips what follows and is
            // logged.
            if (!string.IsNullOrEmpty(base64Data))
            {
                try
                {
                    var squareImage = GetSquareBase64Data(base64Data);
                    InternalDataContext.ActiveDocument.SetMetataData("Thumbnail", squareImage, true);
                    StoreJpgImage(base64Data);
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to convert image", ex);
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

            // Cleared on every path, including an empty snapshot.
            IsStoringPreview = false;
        }

        protected virtual string GetSquareBase64Data(string originalBase64)
        {
            // Decodes the snapshot, has the bitmap utility square it with a border at size 512,
            // and re-encodes it. Malformed base64 throws FormatException, which OnSnapShotComplete
            // catches.
            var originalBytes = Convert.FromBase64String(originalBase64);
            var squaredBytes = BitmapUtility.CreateSquaredImageWithBorder(originalBytes, 512);
            var squareImage = Convert.ToBase64String(squaredBytes);
            return squareImage;
        }

        public virtual void SetupBindings()
        {
            Internalp2PController.DataChanged += OnDataChanged;
            Internalp2PController.PointToSnapFound += OnPointToSnapFound;
            Internalp2PController.StartLeveling += OnStartLeveling;

            if (DevicesService != null)
            {
                DevicesService.OnP2PConnectionStateChangedEvent += OnP2PConnectionStateChangedEvent;

                // Device events are hooked only if a device is connected at activation time.
                if (DevicesService.HasConnectedDevice())
                {
                    DevicesService.CurrentDevice.LevelStatusChanged += OnLevelStatusChanged;
                    DevicesService.CurrentDevice.MeasurementFromDeviceReceived +=
                        OnMeasurementFromDeviceReceived;
                }
            }
        }

        public virtual void ReleaseBindings()
        {
            Internalp2PController.DataChanged -= OnDataChanged;
            Internalp2PController.PointToSnapFound -= OnPointToSnapFound;
            Internalp2PController.StartLeveling -= OnStartLeveling;

            if (DevicesService != null)
            {
                DevicesService.OnP2PConnectionStateChangedEvent -= OnP2PConnectionStateChangedEvent;

                // Removing a handler that was never added has no effect in C#, so this is harmless
                // even when SetupBindings skipped the device.
                if (DevicesService.CurrentDevice != null)
                {
                    DevicesService.CurrentDevice.LevelStatusChanged -= OnLevelStatusChanged;
                    DevicesService.CurrentDevice.MeasurementFromDeviceReceived -=
                        OnMeasurementFromDeviceReceived;
                }
            }
        }

        protected virtual bool CheckPolarResult(MeasurePolarResult result)
        {
            // Inclination states above 1 raise a tilt alert and block this thread until the view
            // answers. For example, state 2 waits and returns ContinueAfterTiltAlert, while state
            // 1 returns true at once.
            if (result.InclinationState > 1)
            {
                // A fresh unsignalled event for each alert, so an earlier Set cannot release this
                // wait.
                WaitForTiltAlertDialog = new ManualResetEvent(false);
                NotifyTiltAlert();

                // Wait for view to respond and unblock this thread.
                WaitForTiltAlertDialog.WaitOne();
                return ContinueAfterTiltAlert;
            }

            return true;
        }

        private void OnMeasurementFromDeviceReceived(object sender, MeasurePolarEventArgs eventArgs)
        {
            //User is doing relocation from onboardings dialog.
            if ((HasPresentedOnboarding && InternalSketchService.ActiveSketch.SketchType == SketchType.PointFinder3D) || (!CanEditSketch))
            {
                return;
            }

            MeasurePolarResult result = eventArgs.MeasurePolarResult;

            // A NaN horizontal angle raises EncoderArm instead of being measured.
            if (double.IsNaN(result.Hz))
            {
                EncoderArm?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Blocks here while a tilt alert is open; a cancel discards the measurement and tells
            // the user.
            if (!CheckPolarResult(result))
            {
                NotifyLocalizedUserInfo("sketch.p2p.measurement_discarded");
                return;
            }

            // The controller takes the result and then closes the current function if it can. The
            // two known measurement exceptions become user messages and stop processing; any other
            // exception propagates.
            try
            {
                Internalp2PController.HandlePolarMeasurement(result);
                Internalp2PController.FinishFunctionIfPossible();
            }
            catch (LineNotHorizontalException exception)
            {
                Logger.Error("Failed to measure", exception);
                NotifyLocalizedUserInfo("sketch.p2p_measure_3d.line_not_horizontal");
                return;
            }
            catch (PointAlreadyMeasuredException)
            {
                NotifyLocalizedUserInfo("sketch.p2p.relocation.point_already_measured");
                return;
            }

            // Skipped while IsShowTiltDialog is set, because ContinueMeasurement raises the event
            // after a confirmed tilt; point-finder sketches raise it here regardless.
            if (!IsShowTiltDialog || InternalSketchService.ActiveSketch.SketchType == SketchType.PointFinder3D)
            {
                P2PMeasurementReceived?.Invoke(this, EventArgs.Empty);
            }
        }

        public void HandleP2PSnapping(P2PSnappingEventArgs eventArgs, bool shouldSnapping)
        {
            Internalp2PController.HandleP2PSnapping(eventArgs, shouldSnapping);
        }

        /// <summary>
        /// True when leaving needs no exit warning: sketch types other than 3D, 2D plan and point
        /// finder, empty or reopened sketches, and the listed target pages. For example, a
        /// non-empty, editable 2D plan heading to the home page returns false.
        /// </summary>
        public bool IsPageAllowedToNavigate(Type newPage, ActivationArgs activationArgs = null)
        {
            // Only enable Exit Warning for 2D plans and 3D catalogs at this moment.
            if (SketchService.ActiveSketch.SketchType != SketchType.Sketch3D &&
                SketchService.ActiveSketch.SketchType != SketchType.Sketch2D_Plan &&
                SketchService.ActiveSketch.SketchType != SketchType.PointFinder3D)
            {
                return true; 
            }

            // The sketch counts as empty only when both the controller and the sketch service
            // report empty.
            if ((P2PController.IsEmpty && SketchService.IsSketchEmpty) || IsReopened)
            {
                return true;
            }

            // PageSketchOnPlanModel and PageJarvisSketchModel are allowed only when not opened
            // through MenuActivationArgs; the other listed pages are always allowed.
            if (newPage == typeof(PageSettingsUserModel) || newPage == typeof(PageSettingsDrawModel) ||
                newPage == typeof(PageDevicesOverviewModel) || newPage == typeof(PageSketch3DModel) ||
                (newPage == typeof(PageSketchOnPlanModel) && !(activationArgs is MenuActivationArgs)) ||
                (newPage == typeof(PageJarvisSketchModel) && !(activationArgs is MenuActivationArgs)) ||
                (newPage == typeof(PageJarvisSketch3DModel)))
            {
                return true;
            }

            return false;
        }

        protected void NotifySketchLoaded()
        {
            SketchLoaded?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        // Notify the view to display TiltAlert
        protected void NotifyTiltAlert()
        {
            if (TiltAlert != null)
            {
                TiltAlert(this, EventArgs.Empty);
                // Set only when a view is subscribed, so without a subscriber the measurement path
                // treats the dialog as not shown.
                IsShowTiltDialog = true;
            }
        }

        public virtual void ContinueMeasurement()
        {
            // Does nothing if the sketch cannot be edited. Otherwise it releases the waiting
            // measurement with a continue answer, and raises P2PMeasurementReceived when a tilt
            // dialog was shown or tilt dialogs are switched off.
            if (CanEditSketch)
            {
                ContinueAfterTiltAlert = true;
                WaitForTiltAlertDialog.Set();

                if (IsShowTiltDialog || !ShouldShowTiltDialog)
                {
                    P2PMeasurementReceived?.Invoke(this, EventArgs.Empty);
                    IsShowTiltDialog = false;
                }
            }
        }

        /// <summary>
        /// Releases the waiting measurement with a discard answer, whatever the edit state.
        /// </summary>
        public void CancelMeasurement()
        {
            ContinueAfterTiltAlert = false;
            IsShowTiltDialog = false;
            WaitForTiltAlertDialog.Set();
        }

        private void OnDataChanged(object sender, EventArgs eventArgs)
        {
            UpdateDisplay();
            NotifyDataChanged();
        }

        protected virtual void UpdateDisplay()
        {
            // Redraws from the controller's current sketch on activation, on restart and on every
            // controller DataChanged.
            var sketch = Internalp2PController.GetSketch();

            // When in relocation or secure station mode we show only dashed line.
            var showOnlyDashedLine = Internalp2PController.SecurePointFunctionSelected || Internalp2PController.RelocationFunctionSelected;
            DrawingSketchModel.Update(sketch, true, showOnlyDashedLine);
        }

        private void OnPointToSnapFound(object sender, P2PSnappingEventArgs eventArgs)
        {
            PointToSnapFound?.Invoke(this, eventArgs);
        }

        private void OnStartLeveling(object sender, EventArgs e)
        {
            TriggerDeviceLeveling();
        }

        private void TriggerDeviceLeveling()
        {
            // Without the devices service or a current device, leveling is only logged.
            if (_devicesService?.CurrentDevice != null)
            {
                _devicesService.CurrentDevice.PerformLeveling();
            }
            else
            {
                Logger.Error("DeviceService not available, can't start Leveling");
            }
        }

        public void OnDistBtnClick()
        {
            if (_devicesService ==null || _devicesService.CurrentDevice == null)
            {
                return;
            }

            // Yeti devices count as already lit, so every press on them sends a measure command.
            if (_devicesService.CurrentDevice.IsYeti)
            {
                _isLaserTurnedOn = true;
            }

            if (!_isLaserTurnedOn)
            {
                // The flag is set only inside the callback, so a second press before the callback
                // runs asks for the laser again.
                _devicesService.CurrentDevice.TurnOnLaser(() =>
                {
                    _isLaserTurnedOn = true;
                    NotifyLocalizedUserInfo("sketch.p2p.turned_on_laser");
                });
            }
            else
            {
                Logger.Info("P2P sent 'Measure Polar' command to the device.");
                _devicesService.CurrentDevice.SendP2PMeasure();
            }
        }


        private void DeleteCmiFileIfSketchIsEmpty()
        {
            if(InternalSketchService != null)
            {
                if(InternalSketchService.IsSketchEmpty)
                {
                    // Removes the active document from the file only for an empty sketch whose
                    // file has a local path.
                    if(InternalDataContext != null && InternalDataContext.File != null && InternalDataContext.File.LocalPath != null)
                    {
                        CmiPersistence.DeleteDocumentFromDistoFile(InternalDataContext.File, InternalDataContext.ActiveDocument.Document);
                    }
                }
            }
        }

        private void OnLevelStatusChanged(object sender, LevelStatusArgs e)
        {
            switch (e.Status)
            {
                // Both completion statuses, paused or not, count as leveled; every other status
                // reports not leveled.
                case DistoLevelStatus.LevelingComplete:
                case DistoLevelStatus.LevelingCompletePaused:
                    NotifyLocalizedUserInfo("sketch.p2p.ZALVALIX_is_leveled");
                    break;
                default:
                    NotifyLocalizedUserInfo("sketch.p2p.ZALVALIX_not_leveled");
                    break;
            }
        }

        private void OnP2PConnectionStateChangedEvent(object sender, P2PConnectionStateEventArgs e)
        {
            if (e.IsConnected)
            {
                // The started message appears only for the first connection, while P2PStarted
                // fires on every connect and forwards the original sender.
                if (!IsP2PStarted)
                {
                    IsP2PStarted = true;
                    NotifyLocalizedUserInfo("sketch.p2p.P2P_started");
                }

                P2PStarted?.Invoke(sender, EventArgs.Empty);
            }
            else
            {
                // A disconnect shows the cancel dialog only while the sketch is editable.
                if (CanEditSketch)
                {
                    ShowCanceledFromYetiDialog?.Invoke(sender, EventArgs.Empty);
                }
            }
        }

        public void SupportP2P(Action<bool> callback)
        {
            if (DevicesService.HasConnectedDevice())
            {
                if (!IsP2PStarted)
                {
                    NotifyLocalizedUserInfo("sketch.p2p.checking_if_zalvalix_supports_p2p");
                }
               
                    // One-shot timer: the device check runs once after 1000 ms on a thread-pool
                    // thread. A throw is logged and does not reach the callback. Without a
                    // connected device nothing is scheduled and the callback is never called.
                    _supportP2pTimer = new Timer((object state) =>
                    {
                        try
                        {
                            DevicesService.CurrentDevice.SupportP2P(callback);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Can't start SupportP2P", ex);
                        }
                    }, null, 1000, Timeout.Infinite);
                
            }
        }

        public bool SupportRemoteControl()
        {
            // False when no device is connected.
            if (DevicesService.HasConnectedDevice())
            {
                return DevicesService.CurrentDevice.SupportRemoteControl();
            }

            return false;
        }

        public void StartP2P()
        {
            if (DevicesService.HasConnectedDevice())
            {
                if(!IsP2PStarted)
                {
                    NotifyLocalizedUserInfo("sketch.p2p.p2p_is_supported_by_zalvalix");
                }
                
                    // Same one-shot 1000 ms delay as SupportP2P before the device is asked to
                    // start P2P; a failure is only logged.
                    _startP2pTimer = new Timer((object state) =>
                    {
                        try
                        {
                            DevicesService.CurrentDevice.StartP2P();
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Can't start StartP2P", ex);
                        }
                    }, null, 1000, Timeout.Infinite);
                
            }
        }

        public void StartSecureLocation()
        {
            P2PController.StartSecureLocation();
        }

        public void StartRelocation()
        {
            P2PController.StartRelocation(true);
        }

        public void CancelRelocation()
        {
            P2PController.CancelRelocation();
        }

        public void WaitForSketchLoaded()
        {
            // Blocks the caller until an editable activation sets the event, and returns at once
            // if it is already set.
            SketchLoadedEvent.WaitOne();
        }
    }
}
