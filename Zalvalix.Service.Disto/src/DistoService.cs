/*
 * Coordinates laser distance measurements. The sensor supplies EDM readings, a snapshot handler
 * supplies the matching camera image, and the active container builder gathers readings until its
 * result is complete. Completed containers go either to a modal list or to the persisted data
 * context, which keeps at most 50 entries. The service also follows the FTA connection state to
 * choose the measuring base and laser offset, and it watches IMU orientation to raise a tilt alert
 * during smart-horizontal measurements. Measurements switches between the two lists according to
 * IsModal, so undo, delete, calc checks, deselect and export act on whichever list is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.Disto;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.Disto;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.Disto.Builder;
using Zalvalix.Service.Imu;
using Zalvalix.Service.Persistence;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Disto
{
    public class DistoService
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistoService));

        /// <summary>
        /// AddItemContainerToDataContext trims the stored list back to this many entries by
        /// dropping the oldest first.
        /// </summary>
        internal const int MaxDistoContainerCount = 50;

        /// <summary>
        /// Ten degrees converted to radians, 10 * 2π / 360 ≈ 0.1745, for comparison with the radian
        /// tilt computed in HandleImuData.
        /// </summary>
        private const double TiltAlertLimit = 10.0 * 2.0 * Math.PI / 360.0; // Limit considered for a tilt alert.

        private readonly IAnalyticsService _analytics;
        private readonly IDistoSensor _sensor;
        private readonly DistPersistence _persistence;
        private readonly DataContext _dataContext;
        private readonly ITextLocalization _textLocalization;

        /// <summary>
        /// The builder for the result being measured now; it is replaced by a fresh Distance
        /// builder after each completed result, on clearing, and on some undo and delete paths.
        /// </summary>
        private ContainerBuilder _activeBuilder;
        /// <summary>
        /// Holds the latest offset reported by laser position tracking; until a report arrives it
        /// is a default-constructed LaserOffset.
        /// </summary>
        private LaserOffset _laserOffset;
        private ELaserDistanceOffset _laserDistanceOffset;
        /// <summary>
        /// The four base flags are written only by HandleFtaConnectionChanged, so they all read
        /// false until FTA monitoring has run once.
        /// </summary>
        private bool _isBaseBackEnabled;
        private bool _isBaseFrontEnabled;
        private bool _isBaseCornerEnabled;
        private bool _isBaseDst360Enabled;
        private ImuTracker _imuTracker;
        private bool _isTiltAlertActive;

        private bool _isModal;
        private readonly List<DistoItemContainer> _modalMeasurements;

        private DistoItemContainer _modalSelectedContainer;

        public event EventHandler DataChanged;
        public event EventHandler ActiveBuilderChanged;
        public event EventHandler LaserStatusChanged;
        public event EventHandler LaserOffsetChanged;
        public event EventHandler BaseChanged;
        public event EventHandler TiltAlert;

        /// <summary>
        /// The builder is created before the data context is loaded, and the tracker last;
        /// CreateActiveBuilder and the LaserDistanceOffset setter raise events here, but no handler
        /// can be attached yet.
        /// </summary>
        public DistoService(IAnalyticsService analytics, IDistoSensor sensor, ISystemIo systemIo,
            DataContext dataContext, ITextLocalization textLocalization)
        {
            _analytics = analytics;
            _sensor = sensor;
            _dataContext = dataContext;
            // Persistence shares the same DataContext instance, so its later SaveDataContext calls
            // see every change made through _dataContext.
            _persistence = new DistPersistence(systemIo, dataContext);
            _textLocalization = textLocalization;
            CreateActiveBuilder(ContainerType.Distance);
            _laserOffset = new LaserOffset();
            _modalMeasurements = new List<DistoItemContainer>();
            _persistence.LoadDataContext();
            // Assigned through the property, so BaseChanged fires; the FTA handler can later
            // switch this to Fta.
            LaserDistanceOffset = ELaserDistanceOffset.DeviceFront;
            _modalSelectedContainer = null;
            _imuTracker = new ImuTracker(sensor);
        }

        public DistoCoreLaserStatus LaserStatus => _sensor.LaserStatus;

        /// <summary>
        /// Switching the flag only changes which list Measurements returns; containers are not
        /// moved between lists and the builder is not reset.
        /// </summary>
        public bool IsModal
        {
            get { return _isModal; }
            set { _isModal = value; }
        }

        /// <summary>
        /// All measurements within a series (non-modal) or all measurements since the start of the modal command (modal command).
        /// </summary>
        public IList<DistoItemContainer> Measurements
        {
            get { return IsModal ? _modalMeasurements : _dataContext.DistoItemContainers; }
        }

        public ContainerBuilder ActiveBuilder
        {
            get { return _activeBuilder; }
            set { _activeBuilder = value; }
        }

        /// <summary>
        /// The setter raises BaseChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public ELaserDistanceOffset LaserDistanceOffset
        {
            get { return _laserDistanceOffset; }
            set
            {
                _laserDistanceOffset = value;
                NotifyBaseChanged();
            }
        }

        public DistoItemContainer ModalSelectedContainer
        {
            get { return _modalSelectedContainer; }
            set { _modalSelectedContainer = value; }
        }

        /// <summary>
        /// The event fires only on a transition, so a stream of IMU samples on the same side of the
        /// limit raises TiltAlert once.
        /// </summary>
        public bool IsTiltAlertActive
        {
            get { return _isTiltAlertActive; }
            private set
            {
                if (value != _isTiltAlertActive)
                {
                    _isTiltAlertActive = value;
                    NotifyTiltAlert();
                }
            }
        }

        private void OnFtaConnectionChanged(object sender, EventArgs eventArgs)
        {
            HandleFtaConnectionChanged();
        }

        /// <summary>
        /// Weak, Strong and Paired connections allow only the Dst360 base with the Fta offset; any
        /// other state restores back, front and corner with DeviceFront. The flags are written
        /// before LaserDistanceOffset, so BaseChanged handlers already see the new flags. If the
        /// state query throws, the error is logged and swallowed and the previous flags stay.
        /// </summary>
        private void HandleFtaConnectionChanged()
        {
            try
            {
                switch (_sensor.GetFtaConnectionState())
                {
                    case EFtaConnectionStates.Weak:
                    case EFtaConnectionStates.Strong:
                    case EFtaConnectionStates.Paired:
                        _isBaseBackEnabled = false;
                        _isBaseFrontEnabled = false;
                        _isBaseCornerEnabled = false;
                        _isBaseDst360Enabled = true;
                        LaserDistanceOffset = ELaserDistanceOffset.Fta;
                        break;
                    default:
                        _isBaseBackEnabled = true;
                        _isBaseFrontEnabled = true;
                        _isBaseCornerEnabled = true;
                        _isBaseDst360Enabled = false;
                        LaserDistanceOffset = ELaserDistanceOffset.DeviceFront;
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Error during DistoService.HandleFtaConnectionChanged()", e);
            }
        }

        /// <summary>
        /// The initial run applies the current state without waiting for a change. Each call adds
        /// another subscription, so calling it twice without stopping runs the handler twice per
        /// change.
        /// </summary>
        public void StartFtaConnectionMonitoring()
        {
            // attach
            _sensor.FtaConnectionChanged += OnFtaConnectionChanged;
            // perform initial run
            HandleFtaConnectionChanged();
        }

        public void StopFtaConnectionMonitoring()
        {
            // detach
            _sensor.FtaConnectionChanged -= OnFtaConnectionChanged;
        }

        /// <summary>
        /// LaserStatus reads the sensor directly, so handlers of LaserStatusChanged see the state
        /// after this call.
        /// </summary>
        public void TurnLaserOn()
        {
            _sensor.FrontLaserOn();
            NotifyLaserStatusChanged();
        }

        public void TurnLaserOff()
        {
            _sensor.LaserOff();
            NotifyLaserStatusChanged();
        }

        /// <summary>
        /// Measure a distance by using current IMU measurements and update the measurements with 
        /// an image and crosshair position. This method does waiting for image captures to synchronize with
        /// image capturing.
        /// Thus disto measurements can not be captured from the camera since this would cause synchronized dead locks.
        /// </summary>
        /// <param name="snapshotHandler">the handler which returns as soon as the snapshot is completed</param>
        public void MeasureDist(ISnapshotHandler snapshotHandler)
        {
            // Order matters: the EDM reading is taken first, then the thread blocks until the
            // snapshot handler delivers the image or times out. Only after both succeed is the
            // builder updated. A complete result is filed and the builder restarted; otherwise
            // listeners are told that the builder changed. On any failure an error event is
            // tracked and the exception is rethrown, leaving the builder as it was.
            try
            {
                // Every timing log below reports milliseconds elapsed since this moment.
                DateTime start = DateTime.Now;
                
                // measure edm distance and get imu data
                Logger.Info(string.Format("__disto_timing__ {0:f0} START DIST", 0));
                // The offset in force at this moment is used for the reading and is also reported
                // in the analytics events below.
                var edmMeasurement = MeasureEdmDist(snapshotHandler, _laserDistanceOffset);
                Logger.Info(string.Format("Measurement performed: d={0}, slope={1}, IMU quaternion={2}",
                    edmMeasurement.Distance, edmMeasurement.Slope, edmMeasurement.ImuData));
                Logger.Info(string.Format("__disto_timing__ {0:f0} MEASUREMENT COMPLETED",
                    (DateTime.Now - start).TotalMilliseconds));
                
                // wait for captured image
                var image = snapshotHandler.WaitForImage();
                Logger.Info(string.Format("__disto_timing__ {0:f0} IMAGE COMPLETED",
                    (DateTime.Now - start).TotalMilliseconds));
                
                // An image without data aborts the measurement before the builder is touched, so a
                // reading is never stored without its picture.
                if (image.Data == null)
                {
                    throw new Exception("Measurement failed: No Image available.");
                }

                //Update measurement with image and crosshair positions
                ActiveBuilder.AddMeasurement(edmMeasurement, image,
                    snapshotHandler.GetCrosshairPositionX(),
                    snapshotHandler.GetCrosshairPositionY());

                // Per-reading analytics are sent only for multi-step types; Distance and Tracking
                // results are reported only by the result event below.
                if (ActiveBuilder.Container.Type != ContainerType.Distance && ActiveBuilder.Container.Type != ContainerType.Tracking)
                {
                    _analytics.TrackEvent(new DistoMeasurementDistanceEvent(edmMeasurement, _laserDistanceOffset));
                }

                if (ActiveBuilder.IsCompleted)
                {
                    if (IsModal)
                    {
                        // add container to modal list
                        _modalMeasurements.Add(ActiveBuilder.Container);
                        // The newly completed container becomes the modal selection, replacing any
                        // earlier one.
                        _modalSelectedContainer = ActiveBuilder.Container;
                    }
                    else
                    {
                        // add container to data context if it is not modal
                        AddItemContainerToDataContext(ActiveBuilder.Container);
                    }

                    // Tracked before the builder is replaced, because it reads
                    // ActiveBuilder.Container.
                    _analytics.TrackEvent(new DistoMeasurementResultEvent(ActiveBuilder.Container,
                        edmMeasurement.Orientation, _laserDistanceOffset));

                    // prepare a new measurement for the next measurement
                    CreateActiveBuilder(ContainerType.Distance);
                }
                else
                {
                    // notify that the state of the builder has changed
                    NotifyActiveBuilderChanged();
                }

                // turn laser back on
                _sensor.FrontLaserOn();
                Logger.Info(string.Format("__disto_timing__ {0:f0} DISTO COMPLETED",
                    (DateTime.Now - start).TotalMilliseconds));
            }
            catch(Exception e)
            {
                // ActiveBuilder is read at failure time; if the failure comes after a completed
                // result, it is already the fresh Distance builder.
                _analytics.TrackEvent(new DistoMeasurementErrorEvent(ActiveBuilder.Container, _laserDistanceOffset, e));
                throw;
            }
        }

        /// <summary>
        /// When the sensor reading fails, the laser is turned back on and the pending image is
        /// still awaited, so the capture can finish. The original exception is then rethrown. A
        /// failure during this recovery is logged together with the first exception and is not
        /// thrown itself.
        /// </summary>
        private DistoCoreEdmMeasurement MeasureEdmDist(ISnapshotHandler snapshotHandler, ELaserDistanceOffset offset)
        {
            try
            {
                return _sensor.PerformFrontMeasurement(offset);
            }
            catch(Exception e)
            {
                Logger.Warn("Failed to measure dist!", e);
                try
                {
                    // in case the capturing did not work, nevertheless do the image capturing if possible
                    TurnLaserOn();
                    snapshotHandler.WaitForImage();
                }
                catch
                {
                    Logger.Warn("EDM Measurement failed!", e);
                }
                
                throw;
            }
        }

        /// <summary>
        /// The bound is checked against Measurements and the row is removed from that same list,
        /// so the index refers to the list currently in use. An index at or past the end means
        /// the row is the result still being built, which is dropped by starting a fresh Distance
        /// builder. A negative index is not checked.
        /// </summary>
        public void DeleteItemContainerAtPosition(int position)
        {
            // SaveDataContext and DataChanged also run when the modal list is the one shortened.
            if (position < Measurements.Count)
            {
                Measurements.RemoveAt(position);
                _persistence.SaveDataContext();
                NotifyDataChanged();
            }
            else
            {
                // a calculation was not in the containers
                CreateActiveBuilder(ContainerType.Distance);
            }
        }

        /// <summary>
        /// A type not listed keeps the current builder, but ActiveBuilderChanged is still raised.
        /// </summary>
        public void CreateActiveBuilder(ContainerType type)
        {
            switch (type)
            {
                case ContainerType.Distance:
                    ActiveBuilder = new DistanceContainerBuilder(_textLocalization);
                    break;
                case ContainerType.Area:
                    ActiveBuilder = new AreaContainerBuilder(_textLocalization);
                    break;
                case ContainerType.Volume:
                    ActiveBuilder = new VolumeContainerBuilder(_textLocalization);
                    break;
                case ContainerType.SmartHorizontal:
                    ActiveBuilder = new SmartHorizontalContainerBuilder(_textLocalization);
                    break;
                case ContainerType.Tracking:
                    ActiveBuilder = new TrackingContainerBuilder(_textLocalization);
                    break;
                case ContainerType.Addition:
                    ActiveBuilder = new AdditionContainerBuilder(_textLocalization);
                    break;
                case ContainerType.Subtraction:
                    ActiveBuilder = new SubtractionContainerBuilder(_textLocalization);
                    break;
            }

            NotifyActiveBuilderChanged();
        }

        /// <summary>
        /// The builder is built around an existing container rather than an empty one, which lets
        /// Undo reopen a stored result.
        /// </summary>
        public void RecreateActiveBuilder(DistoItemContainer container)
        {
            switch (container.Type)
            {
                case ContainerType.Distance:
                    ActiveBuilder = new DistanceContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.Area:
                    ActiveBuilder = new AreaContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.Volume:
                    ActiveBuilder = new VolumeContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.SmartHorizontal:
                    ActiveBuilder = new SmartHorizontalContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.Tracking:
                    ActiveBuilder = new TrackingContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.Addition:
                    ActiveBuilder = new AdditionContainerBuilder(_textLocalization, container);
                    break;
                case ContainerType.Subtraction:
                    ActiveBuilder = new SubtractionContainerBuilder(_textLocalization, container);
                    break;
            }

            NotifyActiveBuilderChanged();
        }

        /// <summary>
        /// Needs the last stored container to be a Distance. Its first item becomes item 0 of a new
        /// Addition container, so a stored 2.5 m reading starts the sum. The source container stays
        /// in Measurements.
        /// </summary>
        public bool TryStartCalcAddAction()
        {
            DistoItemContainer lastContainer = Measurements.LastOrDefault();
            if (lastContainer != null && lastContainer.Type == ContainerType.Distance)
            {
                CreateActiveBuilder(ContainerType.Addition);
                ActiveBuilder.Container.Items[0] = lastContainer.Items[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as TryStartCalcAddAction, but the new container is a Subtraction.
        /// </summary>
        public bool TryStartCalcSubtractAction()
        {
            DistoItemContainer lastContainer = Measurements.LastOrDefault ();
            if (lastContainer != null && lastContainer.Type == ContainerType.Distance)
            {
                CreateActiveBuilder(ContainerType.Subtraction);
                ActiveBuilder.Container.Items[0] = lastContainer.Items[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Readings arrive in OnTrackingMeasurementAvailable, measured from the front EDM position
        /// with the offset current when tracking starts.
        /// </summary>
        public void StartTracking()
        {
            _sensor.StartTracking(OnTrackingMeasurementAvailable, _laserDistanceOffset, EEdmPosition.Front);
        }

        public void StopTracking()
        {
            _sensor.StopTracking();
        }

        /// <summary>
        /// Reported offsets arrive in OnLaserOffsetChangedAvailable, which stores them for
        /// GetLaserOffset.
        /// </summary>
        public void StartLaserPositionTracking()
        {
            _sensor.StartFrontLaserPositionTracking(OnLaserOffsetChangedAvailable);
        }

        public void StopLaserPositionTracking()
        {
            _sensor.StopLaserPositionTracking();
        }

        /// <summary>
        /// Always clears the persisted list and saves it, whatever IsModal is, then discards the
        /// builder's result.
        /// </summary>
        public void ClearResultList()
        {
            _dataContext.DistoItemContainers.Clear();
            _persistence.SaveDataContext();
            CreateActiveBuilder(ContainerType.Distance);
        }

        /// <summary>
        /// The modal list is not persisted, so nothing is saved here.
        /// </summary>
        public void ClearModalResultList()
        {
            _modalMeasurements.Clear();
            CreateActiveBuilder(ContainerType.Distance);
        }

        public LaserOffset GetLaserOffset()
        {
            return _laserOffset;
        }

        /// <summary>
        /// Undo works in three steps. If the builder holds valid readings, the last one is dropped.
        /// If a non-Distance builder is empty, the service falls back to Distance. If the Distance
        /// builder is empty, the last stored container is taken out of Measurements, rebuilt into
        /// the builder, and its last reading removed, reopening it. That removal is not saved here.
        /// </summary>
        public void Undo()
        {
            if (ActiveBuilder.ContainerHasValidItems)
            {
                ActiveBuilder.ResetLastMeasurement();
                NotifyActiveBuilderChanged();
            }
            else if (ActiveBuilder.Container.Type != ContainerType.Distance)
            {
                CreateActiveBuilder(ContainerType.Distance);
            }
            else
            {
                var lastContainer = Measurements.LastOrDefault();
                if (lastContainer != null)
                {
                    Measurements.Remove(lastContainer);
                    RecreateActiveBuilder(lastContainer);
                    ActiveBuilder.ResetLastMeasurement();
                }
            }
        }

        /// <summary>
        /// The rule must match Undo's last two steps: something stored to reopen, or a non-Distance
        /// builder to cancel.
        /// </summary>
        public bool IsUndoEnabled()
        {
            return Measurements.Count != 0 ||
                   ActiveBuilder.Container.Type != ContainerType.Distance;
        }

        /// <summary>
        /// Uses the same condition as TryStartCalcAddAction and TryStartCalcSubtractAction, so the
        /// UI can enable calc only when those would succeed.
        /// </summary>
        public bool IsCalcEnabled()
        {
            DistoItemContainer lastContainer = Measurements.LastOrDefault();
            if (lastContainer != null && lastContainer.Type == ContainerType.Distance)
            {
                return true;
            }
            return false;
        }

        public bool IsBaseBackEnabled()
        {
            return _isBaseBackEnabled;
        }

        public bool IsBaseFrontEnabled()
        {
            return _isBaseFrontEnabled;
        }

        public bool IsBaseCornerEnabled()
        {
            return _isBaseCornerEnabled;
        }

        public bool IsBaseDst360Enabled()
        {
            return _isBaseDst360Enabled;
        }

        /// <summary>
        /// Looks only at the modal list, whatever IsModal is.
        /// </summary>
        public bool IsConfirmEnabled()
        {
            return _modalMeasurements.Count > 0;
        }

        /// <summary>
        /// The container is added first and the list is then trimmed from the front. With 50
        /// stored, adding one gives 51, and index 0, the oldest, is removed.
        /// </summary>
        private void AddItemContainerToDataContext(DistoItemContainer container)
        {
            _dataContext.DistoItemContainers.Add(container);
            while (_dataContext.DistoItemContainers.Count > MaxDistoContainerCount)
            {
                _dataContext.DistoItemContainers.RemoveAt(0);
            }

            _persistence.SaveDataContext();
        }

        /// <summary>
        /// Tracking readings carry no image and a crosshair of 0, 0. DataChanged is raised rather
        /// than ActiveBuilderChanged, and the container is never filed here.
        /// </summary>
        private void OnTrackingMeasurementAvailable(DistoCoreEdmMeasurement measurement)
        {
            //Update measurement with only geometric data
            ActiveBuilder.AddMeasurement(measurement, null, 0, 0);

            NotifyDataChanged();
        }

        private void OnLaserOffsetChangedAvailable(LaserOffset offset)
        {
            NotifyLaserOffsetChanged(offset);
        }

        #region Notification

        /// <summary>
        /// Each Notify method calls its handlers synchronously on the calling thread; a null check
        /// skips the call when no handler is attached.
        /// </summary>
        private void NotifyDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyActiveBuilderChanged()
        {
            if (ActiveBuilderChanged != null)
            {
                ActiveBuilderChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyLaserStatusChanged()
        {
            if (LaserStatusChanged != null)
            {
                LaserStatusChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyLaserOffsetChanged(LaserOffset offset)
        {
            // The field is stored before the event is raised, so handlers calling GetLaserOffset
            // get the new value.
            _laserOffset = offset;
            if (LaserOffsetChanged != null)
            {
                LaserOffsetChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyBaseChanged()
        {
            if (BaseChanged != null)
            {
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

        #endregion

        #region IMU Tracking

        public void StartImuTracking()
        {
            _imuTracker.Start(HandleImuData);
        }

        public void StopImuTracking()
        {
            _imuTracker.Stop();
        }

        /// <summary>
        /// The first ZYX Euler component is normalized into (-π, π] and shifted by π, so a
        /// normalized pitch of π gives tilt 0. For example, 3.0 gives |3.0 - π| ≈ 0.1416, below the
        /// 0.1745 limit, while 2.9 gives ≈ 0.2416 and alerts. An alert is raised only while a
        /// SmartHorizontal result is being built; any other type clears it.
        /// </summary>
        private void HandleImuData(Quaternion imuQuaternion)
        {
            double[] vec = imuQuaternion.ToEuler(Quaternion.RotSequence.ZYX); // get roll, pitch
            // Pitch angle
            double pitch = vec[0];
            
            // Normalized pitch angle ( -PI < angle <= PI)
            double pitchNormalized = Angle.NormalAbsolute(pitch);
            
            // Shift so that device is vertical if angle is 0
            pitchNormalized -= Math.PI;
            
            // Absolute vertival tilt angle
            double tiltAngle = Math.Abs(pitchNormalized);

            // Alert tilt if angle limit exceeded
            bool isTiltAlert = ActiveBuilder.Container.Type == ContainerType.SmartHorizontal &&
                               tiltAngle > TiltAlertLimit;

            IsTiltAlertActive = isTiltAlert;
        }
        #endregion

        /// <summary>
        /// Clears selection on every container of the current list, the modal or the stored one
        /// depending on IsModal.
        /// </summary>
        public void DeselectAll()
        {
            foreach (DistoItemContainer v in Measurements)
            {
                v.DeselectAll();
            }
        }

        /// <summary>
        /// Get selected measurements
        /// </summary>
        /// <returns>all selected measurements</returns>
        public List<DistoItemContainer> GetExportItems()
        {
            var result = new List<DistoItemContainer>();

            foreach (DistoItemContainer c in Measurements)
            {
                if (c.HasSelectedItems)
                {
                    var deepCopy = new DistoItemContainer { Type = c.Type };

                    foreach (DistoItem i in c.Items)
                    {
                        if (i.IsSelected)
                        {
                            deepCopy.Items.Add(i);
                        }
                    }

                    foreach (CalcResult r in c.Results)
                    {
                        if (r.IsSelected)
                        {
                            deepCopy.Results.Add(r);
                        }
                    }

                    result.Add(deepCopy);
                }
            }
            return result;
        }

    }
}
