/*
 * Drives a smart-room capture page by wrapping an ImuController that the constructor builds from
 * the sensor, solver and sketch service. While the page is active, the controller's measurement
 * and IMU-data changes are re-raised as this model's own events. OnActivate subscribes, starts the
 * controller, sets the room-measurement laser offset and turns onboarding on; OnDeactivate aborts
 * the controller and unsubscribes. Done pauses the controller, turns the laser off and checks
 * closing distance and orientation, raising a warning event on failure or finishing the controller
 * on success. A progress circle is hidden in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.Imu;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PageSketchSmartRoomModel : PageModel
    {
        #region Fields
        /// <summary>
        /// Owned by this model; every measurement property and action below reads through to or
        /// calls this controller.
        /// </summary>
        protected readonly IImuController Controller;
        protected ISketchService SketchService;
        private readonly ProgressContainerModel _progressModel;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// False from construction until OnActivate sets it; only this model's own property writes
        /// it.
        /// </summary>
        private bool _shouldShowOnboardings;

        #endregion

        #region Events
        public event EventHandler MeasurementsChanged;
        public event EventHandler ShowDisplayOrientationWarning;
        public event EventHandler ShowBigClosingDistance;
        public event EventHandler ImuDataChanged;
        #endregion

        #region Properties
        public IList<ImuSketchMeasurement> Measurements => Controller.Measurements;

        public int LineCount => Controller.LineCount;

        /// <summary>
        /// Yields NaN rather than zero when no height was measured, so callers must test with
        /// double.IsNaN.
        /// </summary>
        public double LastHeightMeasurement => Controller.IsHeightMeasured ? Controller.LastHeightMeasurement.GetHeight() : double.NaN;

        /// <summary>
        /// Persisted under the "onboarding.smart_room" setting, unlike ShouldShowOnboardings, which
        /// lives only in this instance.
        /// </summary>
        public bool AreOnboardingsEnabled
        {
            get => _settingsService.GetSettingBoolValue("onboarding.smart_room");
            set => _settingsService.SetSettingValue("onboarding.smart_room", value);
        }

        public bool ShouldShowOnboardings
        {
            get => _shouldShowOnboardings;
            set => _shouldShowOnboardings = value;
        }

        public ELaserDistanceOffset LaserDistanceOffset
        {
            get => Controller.LaserDistanceOffset;
            set => Controller.LaserDistanceOffset = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The service is both passed to the new ImuController and kept as SketchService, which
        /// HandleCancel uses.
        /// </summary>
        public PageSketchSmartRoomModel(IImuSensor sensor, ICeresSolver solver, ISketchService service, ProgressContainerModel progressModel, ISettingsService settingsService)
        {
            SketchService = service;
            _progressModel = progressModel;
            Controller = new ImuController(sensor, solver, service);
            _settingsService = settingsService;

            ShouldShowOnboardings = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binding comes before Start, so any MeasurementChanged or ImuDataChanged raised while
        /// starting is already forwarded.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            SetupBinding();

            Controller.Start(false);

            // Writes through to Controller.LaserDistanceOffset after the controller has been
            // started.
            LaserDistanceOffset = ELaserDistanceOffset.RoomMeasurement;
            ShouldShowOnboardings = true;
        }

        /// <summary>
        /// Abort runs before the handlers are removed, so events raised while aborting still reach
        /// this model's subscribers.
        /// </summary>
        public override void OnDeactivate(Type newModule, Type newPage)
        {
            base.OnDeactivate(newModule, newPage);
            Controller.Abort();
            ReleaseBinding();
        }

        /// <summary>
        /// The dialog shares this controller and calls back into HandleDistButton, which blocks its
        /// caller until the measurement task ends.
        /// </summary>
        public SmartRoomDialogModel GetDialogModel()
        {
            return new SmartRoomDialogModel(Controller, HandleDistButton);
        }
        #endregion

        #region Event Handling
        private void OnMeasurementChanged(object sender, EventArgs e)
        {
            NotifyMeasurementsChanged();
        }

        private void NotifyMeasurementsChanged()
        {
            MeasurementsChanged?.Invoke(this, EventArgs.Empty);
        }
        private void OnImuDataChanged(object sender, EventArgs e)
        {
            NotifyImuDataChanged();
        }

        private void NotifyImuDataChanged()
        {
            ImuDataChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Must mirror SetupBinding exactly; a missing removal would make a second activation
        /// subscribe again and raise each event twice.
        /// </summary>
        private void ReleaseBinding()
        {
            Controller.MeasurementChanged -= OnMeasurementChanged;
            Controller.ImuDataChanged -= OnImuDataChanged;
        }

        private void SetupBinding()
        {
            Controller.MeasurementChanged += OnMeasurementChanged;
            Controller.ImuDataChanged += OnImuDataChanged;
        }

        #endregion

        /// <summary>
        /// The closing-distance check runs before the orientation check, so if both fail only
        /// ShowBigClosingDistance is raised. On a false return the controller stays paused with the
        /// laser off.
        /// </summary>
        public bool Done()
        {
            try
            {
                _progressModel.ShowProgressCircle("sketch.smart_room.checking_measurements");
                Controller.Pause();
                Controller.LaserOff();
                // Both out values are true when the check passes; a false value selects the
                // matching warning event below.
                Controller.HasDeviceOrientationViolation(out var orientationOk, out var closingDistanceOk);
                if (!closingDistanceOk)
                {
                    NotifyShowBigClosingDistanceDialog();
                    return false;
                }

                if (!orientationOk)
                {
                    NotifyShowDisplayViolationWarning();
                    return false;
                }
                // The progress text switches before Finish, and the finally block hides it
                // whatever Finish returns or throws.
                _progressModel.ShowProgressCircle("sketch.smart_room.creating_sketch");
                return Finish();
            }
            finally
            {
                _progressModel.HideAll();
            }
        }


        /// <summary>
        /// Same sequence as Done, but the closing-distance flag is discarded, so only a failed
        /// orientation check can stop it.
        /// </summary>
        public bool DoneAfterCloseDistanceWarning()
        {
            try
            {
                _progressModel.ShowProgressCircle("sketch.smart_room.creating_sketch");
                Controller.Pause();
                Controller.LaserOff();
                Controller.HasDeviceOrientationViolation(out var orientationOk, out _);
                if (!orientationOk)
                {
                    NotifyShowDisplayViolationWarning();
                    return false;
                }
                _progressModel.ShowProgressCircle("sketch.smart_room.creating_sketch");
                Finish();
                return true;
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        /// <summary>
        /// Any exception from Controller.Finish is logged and reported as a localized user message,
        /// and false is returned instead of rethrowing.
        /// </summary>
        public bool Finish()
        {
            try
            {
                Controller.Finish();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to finish smart room controller", e);
                NotifyLocalizedUserInfo("sketch.smart_room.failed");
            }
            return false;
        }

        public bool Finish(bool useRoomHeight)
        {
            try
            {
                Controller.Finish();
                return true;
            }
            catch  (Exception e)
            {
                Logger.Error("Failed to finish smart room controller", e);
                NotifyLocalizedUserInfo("sketch.smart_room.failed");
            }

            return false;
        }


        /// <summary>
        /// Runs HandleDistPressed on a task and blocks the calling thread on the reset event until
        /// that task ends.
        /// </summary>
        public void HandleDistButton()
        {
            var buttonPressedEvent = new ManualResetEvent(false);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Controller.HandleDistPressed();
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException is caught before the general handler, so it gets
                    // the display-direction message; any other exception gets the generic
                    // measurement error.
                    NotifyLocalizedUserInfo("sketch_and_document.sketch.imu.invalid_display_direction");
                }
                catch (Exception)
                {
                    NotifyLocalizedUserInfo("sketch_and_document.sketch.imu.measurement_error");
                }
                finally
                {
                    // Set sits in finally so WaitOne returns even when HandleDistPressed throws.
                    buttonPressedEvent.Set();
                }
            });
            buttonPressedEvent.WaitOne();
        }

        private void NotifyShowBigClosingDistanceDialog()
        {
            ShowBigClosingDistance?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyShowDisplayViolationWarning()
        {
            ShowDisplayOrientationWarning?.Invoke(this, EventArgs.Empty);
        }

        public void NotifyShowLargeGapDialog()
        {
        }

        /// <summary>
        /// Removal only happens when a last measurement exists and reports CanBeDeleted. An empty
        /// list gives null and nothing changes, and exceptions are only logged.
        /// </summary>
        public void RemoveLastMeasurement()
        {
            try
            {
                var lastMeasurement = Controller.Measurements.LastOrDefault();
                if (lastMeasurement != null && lastMeasurement.CanBeDeleted)
                {
                    Controller.RemoveLastMeasurement();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to remove last measurement", e);
            }
        }

        /// <summary>
        /// Only invalidates the sketch service's active document; the controller is not paused or
        /// aborted here.
        /// </summary>
        public void HandleCancel()
        {
            SketchService.InvalidateActiveDocument();
        }

        public void HandlePause()
        {
            Controller.Pause();
        }

        public void HandleResume()
        {
            Controller.Resume();
        }

        public void Continue()
        {
            Controller.Continue();
        }
    }
}
