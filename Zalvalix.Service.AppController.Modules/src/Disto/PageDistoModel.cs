/*
 * Page model for laser distance measuring built on a DistoService. On activation it picks the
 * back-navigation target, chooses modal or normal mode, starts a distance builder, subscribes to
 * service events, and starts connection monitoring and IMU tracking. OnDeactivate stops these
 * again and switches the laser off. The DistoMeasurementState setter acts as a small state machine
 * whose transitions drive the laser, camera and tracking. Measure runs on a background task and
 * ends by returning to Measuring. Service events are re-raised as page events for the view. The
 * page's measurement list is a snapshot of the service's measurements plus the active builder's
 * container, and it is rebuilt on data or builder changes.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.Disto;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Disto;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.RealityCapture;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.Disto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ModuleModel = Zalvalix.Service.AppController.Modules.Home.ModuleHomeModel;

namespace Zalvalix.Service.AppController.Modules.Disto
{
    public class PageDistoModel : PageModel
    {
        #region attributes

        public event EventHandler                  ShowCamera;
        public event EventHandler                  ShowReviewImage;
        public event EventHandler                  LaserStatusChanged;
        public event EventHandler                  LaserOffsetChanged;
        public event EventHandler                  ActiveBuilderChanged;
        public event EventHandler                  MeasurementListChanged;
        public event EventHandler<SnapshotHandler> TakePicture;
        public event EventHandler                  BaseChanged;
        public event EventHandler                  TiltAlert;

        private readonly DistoService                _service;
        private readonly ProgressContainerModel      _progressModel;
        private readonly ISettingsService            _settings;
        /// <summary>
        /// Replaced, not edited, by UpdateList; after any UpdateList its last entry is the active
        /// builder's container, so the counts below include the item being built.
        /// </summary>
        private          IList<DistoItemContainer>   _measurementList;
        private          DistoMeasurementState       _distoMeasurementState;
        private          JpgImage                    _reviewImage;
        private          double                      _crosshairPositionX;
        private          double                      _crosshairPositionY;
        private          MeasureDistoQueryArgs       _measureArgs;
        /// <summary>
        /// Target for the back action; note that ModuleModel in this file is an alias for
        /// ModuleHomeModel.
        /// </summary>
        private          ModulePage                  _backModulePage;
        /// <summary>
        /// Module and page this page navigated to when last deactivated; OnActivate compares it
        /// with the sender to decide whether the current back target is kept.
        /// </summary>
        private          ModulePage                  _leaveModulePage;

        #endregion

        #region constructor

        public PageDistoModel(DistoService distoService, ProgressContainerModel progressModel, ISettingsService settings)
        {
            _service = distoService;
            _progressModel = progressModel;
            _settings = settings;

            _measurementList = new List<DistoItemContainer>();
            // Assigned through the property, so the Inactive branch already runs here: the laser
            // is switched off if on and laser position tracking is stopped.
            DistoMeasurementState = DistoMeasurementState.Inactive;

            // backModulePage has not been explicitly set from outside - take home page as default
            _backModulePage = new ModulePage(typeof(ModuleModel), typeof(PageHomeModel));
            // leaveModulePage is important for decision making after clear results
            _leaveModulePage = new ModulePage(typeof(ModuleModel), typeof(PageHomeModel));
        }

        #endregion
        #region properties

        public bool IsModal
        {
            get { return _service.IsModal; }
            // The modal flag lives on the service, not on this page.
            private set { _service.IsModal = value; }
        }

        public MeasureDistoQueryArgs MeasurementArgs => _measureArgs;

        public JpgImage ReviewImage
        {
            get { return _reviewImage; }
            set
            {
                // A null image is ignored: the previous image stays and no ShowReviewImage event
                // is raised.
                if (value != null)
                {
                    _reviewImage = value;
                    NotifyShowReviewImage();
                }
            }
        }

        public double CrosshairPositionX
        {
            get { return _crosshairPositionX; }
            set { _crosshairPositionX = value; }
        }

        public double CrosshairPositionY
        {
            get { return _crosshairPositionY; }
            set { _crosshairPositionY = value; }
        }

        public DistoMeasurementState DistoMeasurementState
        {
            get => _distoMeasurementState;
            set
            {
                // Side effects run before the field is assigned, so code triggered during a
                // transition still reads the old state. Assigning the same state again repeats its
                // side effects. Selected starts Measure, whose background task sets Measuring when
                // done. Values not listed are only stored.
                switch (value)
                {
                    case DistoMeasurementState.Inactive:
                        if (_service.LaserStatus == DistoCoreLaserStatus.On)
                        {
                            TurnLaserOff();
                        }
                        StopLaserPositionTracking();
                        break;
                    case DistoMeasurementState.Measuring:
                        NotifyShowCamera();
                        TurnLaserOn();
                        StartLaserPositionTracking();
                        break;
                    case DistoMeasurementState.Selected:
                        Measure();
                        break;
                    case DistoMeasurementState.Reviewing:
                        StopLaserPositionTracking();
                        TurnLaserOff();
                        break;
                    case DistoMeasurementState.Tracking:
                        NotifyShowCamera();
                        TurnLaserOn();
                        StartLaserPositionTracking();
                        StartTracking();
                        break;
                }

                _distoMeasurementState = value;
            }
        }

        public DistoCoreLaserStatus LaserStatus => _service.LaserStatus;

        #endregion

        #region methods

        #region base implemented

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            var senderModule = args.Sender.Module.GetType();

            // Coming from sketch-and-doc or reality capture, back returns to that exact page. From
            // any other module the back target is kept only if that module is where this page was
            // last left to; otherwise it falls back to the home page.
            if (senderModule == typeof(Modules.SketchAndDoc.ModuleSketchAndDocModel) ||
                senderModule == typeof(Modules.RealityCapture.ModuleRealityCaptureModel))
            {
                _backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
            }
            else if (_leaveModulePage.Module != senderModule)
            {
                _backModulePage = new ModulePage(typeof(ModuleModel), typeof(PageHomeModel));
            }

            // _measureArgs is not cleared on a later normal activation, so MeasurementArgs keeps
            // the last modal query.
            if (args is MeasureDistoQueryArgs)
            {
                // modal page called
                _measureArgs = args as MeasureDistoQueryArgs;
                IsModal = true;
            }
            else
            {
                // normal page called
                IsModal = false;
            }

            // Creates the distance builder before the handlers are attached, so UpdateList below,
            // which needs ActiveBuilder, builds the list explicitly.
            StartDistanceMeasurement();
            SetupBindings();

            _service.StartFtaConnectionMonitoring();
            UpdateList();
            _service.StartImuTracking();
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            _service.StopImuTracking();

            _service.StopFtaConnectionMonitoring();

            ReleaseBindings();
            // Remembered for the next OnActivate's back-target decision.
            _leaveModulePage = new ModulePage(newModule, newPage);

            // clears list if modal view wasn't confirmed
            _service.ClearModalResultList();

            // Tracking and the laser are stopped directly, without changing DistoMeasurementState,
            // so the stored state may still read Measuring or Tracking.
            StopTracking();
            StopLaserPositionTracking();
            TurnLaserOff();

            base.OnDeactivate(newModule, newPage);
        }
        #endregion

        /// <summary>
        /// Returns at once; the work runs on a thread pool task. TakePicture goes out before
        /// MeasureDist so subscribers can fill the snapshot handler. The finally block always sets
        /// Measuring, which turns the laser back on and restarts position tracking, and HideAll
        /// hides every progress indicator, not only this one.
        /// </summary>
        public void Measure()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ShowProgressCircle();

                    var snapshotHandler = new SnapshotHandler();
                    NotifyTakePicture(snapshotHandler);
                    _service.MeasureDist(snapshotHandler);
                }
                catch (Exception e)
                {
                    Logger.Warn("Failed to measure DIST!", e);
                    NotifyLocalizedUserInfo("disto.measurement.failed_to_measure");
                }
                finally
                {
                    DistoMeasurementState = DistoMeasurementState.Measuring;
                    HideProgressCircle();
                }
                
            });
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            UpdateList();
        }

        private void OnActiveBuilderChanged(object sender, EventArgs e)
        {
            UpdateList();
            NotifyActiveBuilderChanged();
        }

        private void OnLaserStatusChanged(object sender, EventArgs e)
        {
            NotifyLaserStatusChanged();
        }

        private void OnLaserOffsetChanged(object sender, EventArgs e)
        {
            NotifyLaserOffsetChanged();
        }

        private void OnBaseChanged(object sender, EventArgs e)
        {
            NotifyBaseChanged();
        }

        private void OnTiltAlert(object sender, EventArgs eventArgs)
        {
            NotifyTiltAlert();
        }

        public int ItemCount => _measurementList.Count;

        /// <summary>
        /// These counts filter the same combined list by container type, so the active builder's
        /// container is counted under its own type.
        /// </summary>
        public int VolumeItemCount => _measurementList.Count(item => item.Type == ContainerType.Volume);

        public int AreaItemCount => _measurementList.Count(item => item.Type == ContainerType.Area);

        public int TrackingItemCount => _measurementList.Count(item => item.Type == ContainerType.Tracking);

        public int SmartHorizontalItemCount => _measurementList.Count(item => item.Type == ContainerType.SmartHorizontal);

        public int DistanceItemCount => _measurementList.Count(item => item.Type == ContainerType.Distance);

        public int AdditionItemCount => _measurementList.Count(item => item.Type == ContainerType.Addition);

        public int SubtractionItemCount => _measurementList.Count(item => item.Type == ContainerType.Subtraction);

        public DistoItemContainer ModalSelectedContainer => _service.ModalSelectedContainer;

        public LaserOffset LaserOffset => _service.GetLaserOffset();

        public ELaserDistanceOffset LaserDistanceOffset
        {
            get { return _service.LaserDistanceOffset; }
            set { _service.LaserDistanceOffset = value; }
        }

        public IList<DistoItemContainer> MeasurementList => _measurementList;

        public ModulePage BackModulePage => _backModulePage;

        public void StartAreaMeasurement()
        {
            _service.CreateActiveBuilder(ContainerType.Area);
        }

        public void StartVolumeMeasurement()
        {
            _service.CreateActiveBuilder(ContainerType.Volume);
        }

        public void StartDistanceMeasurement()
        {
            _service.CreateActiveBuilder(ContainerType.Distance);
        }

        public void StartSmartHorizontalMeasurement()
        {
            _service.CreateActiveBuilder(ContainerType.SmartHorizontal);
        }

        public void StartCalcAddAction()
        {
            // When the service refuses to start the action, the user gets a localized message;
            // nothing is thrown.
            if (!_service.TryStartCalcAddAction())
            {
                NotifyLocalizedUserInfo("disto.measurement.failed_to_start_add");
            }
        }

        public void StartCalcSubtractAction()
        {
            if (!_service.TryStartCalcSubtractAction())
            {
                NotifyLocalizedUserInfo("disto.measurement.failed_to_start_subtract");
            }
        }

        /// <summary>
        /// Replaces the active builder with a tracking one before starting; StopTracking keeps that
        /// builder, while CancelTracking also restores a distance builder.
        /// </summary>
        public void StartTracking()
        {
            _service.CreateActiveBuilder(ContainerType.Tracking);
            _service.StartTracking();
        }

        public void StopTracking()
        {
            _service.StopTracking();
        }

        public void CancelTracking()
        {
            _service.StopTracking();
            _service.CreateActiveBuilder(ContainerType.Distance);
        }

        public void StartLaserPositionTracking()
        {
            _service.StartLaserPositionTracking();
        }

        public void StopLaserPositionTracking()
        {
            _service.StopLaserPositionTracking();
        }

        /// <summary>
        /// The position indexes the service's measurements, not this page's list, which has the
        /// active container appended.
        /// </summary>
        public void RemoveItemAtPosition(int position)
        {
            _service.DeleteItemContainerAtPosition(position);
        }

        public void TurnLaserOn()
        {
            // The current status is checked first, so repeated calls are cheap and raise no error.
            if (LaserStatus == DistoCoreLaserStatus.On)
            {
                // do not turn on when it's already on
                return;
            }

            try
            {
                _service.TurnLaserOn();
            }
            catch (Exception e)
            {
                var code = GetErrorCode(e);
                // A positive error code is appended to the message key. For example, code 3 gives
                // "disto.measurement.laser_on_failed3", and 0 gives the bare key. The failure is
                // swallowed after logging.
                NotifyUserInfo($"disto.measurement.laser_on_failed{(code > 0 ? code.ToString() : String.Empty)}");
                Logger.Warn("Failed to turn laser on!", e);
            }
        }

        public void TurnLaserOff()
        {
            if (LaserStatus == DistoCoreLaserStatus.Off)
            {
                // do not turn off when it's already off
                return;
            }

            try
            {
                _service.TurnLaserOff();
            }
            catch (Exception e)
            {
                var code = GetErrorCode(e);
                NotifyUserInfo($"disto.measurement.laser_off_failed{(code > 0 ? code.ToString() : String.Empty)}");
                Logger.Warn("Failed to turn laser off!", e);
            }
        }

        public void SetReviewImageForIndex(int parentPosition, int itemPosition)
        {
            // Only parentPosition is checked against the upper bound; a value that is too large
            // returns with no change.
            if (parentPosition >= _service.Measurements.Count)
                return;

            _service.ModalSelectedContainer = _service.Measurements[parentPosition];

            // Switching to Reviewing stops position tracking and the laser before the image is
            // shown.
            DistoMeasurementState = DistoMeasurementState.Reviewing;

            CrosshairPositionX = _service.Measurements[parentPosition].Items[itemPosition].CrosshairPositionX;
            CrosshairPositionY = _service.Measurements[parentPosition].Items[itemPosition].CrosshairPositionY;
            // Set last because its setter raises ShowReviewImage, so the crosshair values are
            // already in place when the view reacts.
            ReviewImage = _service.Measurements[parentPosition].Items[itemPosition].Snapshot;
        }

        public void ClearResultList()
        {
            _service.ClearResultList();
        }

        public void ShowProgressCircle()
        {
            _progressModel.ShowProgressCircle("disto.measurement.measurement_in_progress");
        }

        public void HideProgressCircle()
        {
            // HideAll clears every progress display on the shared model.
            _progressModel.HideAll();
        }

        /// <summary>
        /// Each call adds the handlers once more, so it must stay paired with ReleaseBindings
        /// through OnActivate and OnDeactivate to avoid duplicate handling.
        /// </summary>
        private void SetupBindings()
        {
            _service.DataChanged += OnDataChanged;
            _service.ActiveBuilderChanged += OnActiveBuilderChanged;
            _service.LaserStatusChanged += OnLaserStatusChanged;
            _service.LaserOffsetChanged += OnLaserOffsetChanged;
            _service.BaseChanged += OnBaseChanged;
            _service.TiltAlert += OnTiltAlert;
        }

        private void ReleaseBindings()
        {
            _service.DataChanged -= OnDataChanged;
            _service.ActiveBuilderChanged -= OnActiveBuilderChanged;
            _service.LaserStatusChanged -= OnLaserStatusChanged;
            _service.LaserOffsetChanged -= OnLaserOffsetChanged;
            _service.BaseChanged -= OnBaseChanged;
            _service.TiltAlert -= OnTiltAlert;
        }

        private void UpdateList()
        {
            // A new list each time, so a list reference the view already holds is not changed
            // under it. For example, two stored measurements give ItemCount 3.
            _measurementList = new List<DistoItemContainer>(_service.Measurements);
            _measurementList.Add(_service.ActiveBuilder.Container);

            NotifyListChanged();
        }

        private void NotifyListChanged()
        {
            MeasurementListChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyShowCamera()
        {
            // The event is raised and logged only when a handler is attached; the other Notify
            // methods follow the same pattern.
            if (ShowCamera != null)
            {
                Logger.Info("PageDistoModel.NotifyShowCamera");
                ShowCamera(this, EventArgs.Empty);
            }
        }

        private void NotifyShowReviewImage()
        {
            if (ShowReviewImage != null)
            {
                Logger.Info("PageDistoModel.NotifyShowReviewImage");
                ShowReviewImage(this, EventArgs.Empty);
            }
        }

        private void NotifyLaserStatusChanged()
        {
            if (LaserStatusChanged != null)
            {
                Logger.Info("PageDistoModel.NotifyLaserStatusChanged");
                LaserStatusChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyLaserOffsetChanged()
        {
            if (LaserOffsetChanged != null)
            {
                Logger.Info("PageDistoModel.NotifyLaserOffsetChanged");
                LaserOffsetChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyActiveBuilderChanged()
        {
            if (ActiveBuilderChanged != null)
            {
                Logger.Info("PageDistoModel.ActiveBuilderChanged");
                ActiveBuilderChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyTakePicture(SnapshotHandler snapshotHandler)
        {
            if (TakePicture != null)
            {
                Logger.Info("PageDistoModel.NotifyTakePicture");
                TakePicture(this, snapshotHandler);
            }
        }

        private void NotifyBaseChanged()
        {
            if (BaseChanged != null)
            {
                Logger.Info("PageDistoModel.NotifyBaseChanged");
                BaseChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyTiltAlert()
        {
            if (TiltAlert != null)
            {
                TiltAlert(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Undo and the enable checks below only delegate to the service, so button states follow
        /// the service's current builder and results.
        /// </summary>
        public void Undo()
        {
            _service.Undo();
        }

        public bool IsUndoEnabled()
        {
            return _service.IsUndoEnabled();
        }

        public bool IsCalcEnabled()
        {
            return _service.IsCalcEnabled();
        }

        public bool IsBaseBackEnabled()
        {
            return _service.IsBaseBackEnabled();
        }

        public bool IsBaseFrontEnabled()
        {
            return _service.IsBaseFrontEnabled();
        }

        public bool IsBaseCornerEnabled()
        {
            return _service.IsBaseCornerEnabled();
        }

        public bool IsBaseDst360Enabled()
        {
            return _service.IsBaseDst360Enabled();
        }

        public bool IsConfirmEnabled()
        {
            return _service.IsConfirmEnabled();
        }

        public bool IsTiltAlertActive()
        {
            return _service.IsTiltAlertActive;
        }
        #endregion
    }
}
