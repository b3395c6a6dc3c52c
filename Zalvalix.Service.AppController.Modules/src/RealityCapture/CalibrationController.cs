/*
 * Drives a stereo camera calibration workflow as a state machine: an accuracy check over a set of
 * targets, optionally followed by a full calibration pass and an adjustment step. Each TakePicture
 * call captures one stereo image pair and blocks until it has been submitted to the calibration
 * service for the current target. A successful capture then advances the target index or the
 * state. Pause and resume control laser tracking, and every laser switch is gated by a shared
 * resumed flag. State changes are published through CalibrationStateChanged, and laser distance
 * measurements from the sensor are forwarded through MeasurementTracked.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration;
using System.Threading;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class CalibrationController : CaptureControllerBase
    {
        private static readonly ILogger Logger = 
            LogManager.GetLogger(typeof(CalibrationController));
        private readonly IStereoService _stereoService;
        private readonly IDistoCalibration _calibration;
        private readonly IDistoSensor _sensor;
        private readonly ISceneService _sceneService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Counts target images the calibration service accepted; nothing in this class resets it,
        /// so only the very first accepted capture is flagged as the first image.
        /// </summary>
        private int _frameCount;
        private CalibrationExecutionData _calibrationExecutionData;
        /// <summary>
        /// Index into Targets for the image being captured; it is not reset between the accuracy
        /// check and the calibration pass.
        /// </summary>
        private int _targetIndex;
        private ECalibrationControllerStates _state;
        private double _calibrationResult;
        private bool _resumed;

        /// <summary>
        /// Raised after every state transition, including failures, so listeners can read State and
        /// the related properties.
        /// </summary>
        public event EventHandler CalibrationStateChanged;
        public event EventHandler<DistoCoreEdmMeasurement> MeasurementTracked;

        public CalibrationController(
            IStereoService stereoService, 
            IDistoCalibration calibration,
            IDistoSensor sensor,
            ISceneService sceneService,
            ISettingsService settingsService) : base(Logger, stereoService)
        {
            _stereoService = stereoService;
            _calibration = calibration;
            _sensor = sensor;
            _sceneService = sceneService;
            _settingsService = settingsService;
            // Starting in AccuracyCheckAccurate lets StartCalibration pass its state guard
            // straight after construction.
            _state = ECalibrationControllerStates.AccuracyCheckAccurate;
        }

        /// <summary>
        /// Only valid after StartAccuracyCheck has created the execution data.
        /// </summary>
        internal IList<CalibrationTarget> Targets => _calibrationExecutionData.Targets;

        public void StartAccuracyCheck()
        {
            try
            {
                Logger.Info("Start accuracy check...");
                
                //reset target index
                _targetIndex = 0;

                //initialize calibration
                _calibrationExecutionData = _calibration.StartCalibration(Guid.NewGuid().ToString());

                // start
                _state = ECalibrationControllerStates.AccuracyCheck;
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to start calibration", exception);
                _state = ECalibrationControllerStates.CalibrationFailed;
            }
            finally
            {
                Logger.Info("...accuracy check done");
                // Runs in finally so listeners hear about both the AccuracyCheck and the
                // CalibrationFailed outcome.
                NotifyCalibrationStateChanged();
            }
        }

        public void StartCalibration()
        {
            // Only a completed accuracy check, accurate or not, may lead into calibration; any
            // other state is rejected with an exception.
            if (_state != ECalibrationControllerStates.AccuracyCheckInaccurate && _state != ECalibrationControllerStates.AccuracyCheckAccurate)
            {
                throw new NotSupportedException("calibration can not be started, wrong state=" + _state);
            }

            _state = ECalibrationControllerStates.CalibrationFrame;
            NotifyCalibrationStateChanged();
        }

        public void StopCalibration()
        {
            try
            {
                _calibration.StopCalibration();
            }
            catch (Exception exception)
            {
                // Failures are only logged; the controller state is left unchanged.
                Logger.Error("Failed to stop calibration", exception);
            }
        }

        public void HandleResume()
        {
            // The flag must be set before the call, because TrySwitchLaserOn does nothing while
            // _resumed is false.
            _resumed = true;
            TrySwitchLaserOn();
        }

        protected override void TrySwitchLaserOn()
        {
            if (_resumed)
            {
                base.TrySwitchLaserOn();
                Logger.Info("CalibrationController: StartTracking");
                // Tracking results arrive through TrackingMeasurementCallback and are re-raised as
                // MeasurementTracked.
                _sensor.StartTracking(TrackingMeasurementCallback, ELaserDistanceOffset.None, EEdmPosition.Front);
            }
        }

        protected override void TrySwitchLaserOff()
        {
            if (_resumed)
            {
                Logger.Info("CalibrationController: StopTracking");
                _sensor.StopTracking();
                base.TrySwitchLaserOff();
            }
        }

        public void HandlePause()
        {
            // Switching off happens before _resumed is cleared; in the reverse order the guard in
            // TrySwitchLaserOff would skip stopping tracking and the laser.
            TrySwitchLaserOff();
            _resumed = false;
            Logger.Info("CalibrationController: Turned off tracking & laser!");
        }

        private void TrackingMeasurementCallback(DistoCoreEdmMeasurement measurement)
        {
            if (MeasurementTracked != null)
            {
                MeasurementTracked(this, measurement);
            }
        }

        public bool IsAccuracyCheckSuccessful => _state == ECalibrationControllerStates.AccuracyCheckAccurate;

        public bool IsCalibrationSuccessful => _state == ECalibrationControllerStates.CalibrationSuccessful;

        public int CalibrationTargetCount => Targets.Count;

        public CalibrationTarget CalibrationTarget
        {
            get
            {
                // Outside the two capture states the index may already point past the last target
                // (for example 3 after three check targets), so an empty target is returned
                // instead of indexing the list.
                if (_state == ECalibrationControllerStates.AccuracyCheck || _state == ECalibrationControllerStates.CalibrationFrame)
                {
                    return Targets[_targetIndex];
                }

                return new CalibrationTarget();
            }
        }

        public ECalibrationControllerStates State => _state;

        public int TargetIndex => _targetIndex;

        public double CalibrationResult => _calibrationResult;

        public void TakePicture()
        {
            // Pictures are only taken while checking accuracy or capturing calibration frames.
            if (_state != ECalibrationControllerStates.CalibrationFrame && _state != ECalibrationControllerStates.AccuracyCheck)
            {
                throw new InvalidOperationException("controller not ready to take picture");
            }

            // A non-null event is taken to mean a capture is still in progress; the events are
            // created just below, and ClearResetEvents runs after each capture on both the success
            // and the failure path.
            if (_addingImagesComplete != null || _takingImagesComplete != null)
            {
                throw new InvalidOperationException("Capture not possible as capture is in progress");
            }

            _addingImagesComplete = new ManualResetEvent(false);
            _takingImagesComplete = new ManualResetEvent(false);
            _triggerIndication = new ManualResetEvent(false);

            try
            {
                // The laser is switched off for the shot and switched back on in finally, whatever
                // the outcome.
                TrySwitchLaserOff();

                ClearByteBuffers();
                TryCapture(CameraControlMode.Default);
                ClearResetEvents();

                // This is reached only after a successful capture; on any exception the step is
                // skipped, so the same target is retaken.
                IncreaseCalibrationStep();
            }
            catch (Exception exception)
            {
                Logger.Error("Capture failed", exception);
                ClearResetEvents();
                // The camera restart runs on a background task, and the exception is rethrown to
                // the caller.
                Task.Factory.StartNew(RestartCamera);
                ClearByteBuffers();
                throw;
            }
            finally
            {
                TrySwitchLaserOn();
            }
        }

        public void CheckAccuracyState()
        {
            try
            {
                TrySwitchLaserOff();
                //get result
                CalibrationCheckResult result = _calibration.CheckCalibration();

                // parse result
                if (result.IsAccurate)
                {
                    _state = ECalibrationControllerStates.AccuracyCheckAccurate;
                    // The last-check timestamp is stored only for an accurate result.
                    SetLastAccuracyCheckDate();
                }
                else
                {
                    _state = ECalibrationControllerStates.AccuracyCheckInaccurate;
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Accuracy check failed", exception);
                _state = ECalibrationControllerStates.AccuracyCheckFailed;
            }
            finally
            {
               TrySwitchLaserOn();
            }
            // This sits after the try/finally so it fires for every outcome, once the laser is
            // back on.
            NotifyCalibrationStateChanged();
        }

        public void AdjustCalibration()
        {
            try
            {
                Logger.Info("Start adjusting calibration...");
                TrySwitchLaserOff();
                // The adjustment value is exposed through CalibrationResult; on failure the
                // previous value is kept.
                _calibrationResult = _calibration.AdjustCalibration();

                _state = ECalibrationControllerStates.CalibrationSuccessful;
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to adjust calibration", exception);
                _state = ECalibrationControllerStates.CalibrationFailed;
            }
            finally
            {
                Logger.Info("...adjustment done");
                TrySwitchLaserOn();
            }
            NotifyCalibrationStateChanged();
        }

        private void IncreaseCalibrationStep()
        {
            if (_state == ECalibrationControllerStates.AccuracyCheck)
            {
                // With CheckTargetCount 3, captures at indices 0, 1 and 2 are taken; after the
                // third, the state becomes CheckingAccuracy and the index still increments to 3.
                if (_targetIndex == _calibrationExecutionData.CheckTargetCount - 1)
                {
                    _state = ECalibrationControllerStates.CheckingAccuracy;
                }

                _targetIndex++;
            }
            else if (_state == ECalibrationControllerStates.CalibrationFrame)
            {
                //increase target index or move on to calibration adjust step
                if (_targetIndex < Targets.Count - 1)
                {
                    _targetIndex++;
                }
                else
                {
                    _state = ECalibrationControllerStates.AdjustingCalibration;
                }
            }
            NotifyCalibrationStateChanged();
        }

        private void SetLastAccuracyCheckDate()
        {
            _settingsService.SetSettingValue("reality_capture.calibration_accuracy.last_check", DateTime.Now);
        }

        private void TryCapture(CameraControlMode mode)
        {
            // This fails fast before the flash LED is prepared or any background wait starts.
            if (!IsCameraServiceReady)
            {
                throw new CameraNotReadyException();
            }

            PrepareShot();

            //indication thread
            Task.Factory.StartNew(WaitForTriggerIndication);

            // firstImage is true only until one target image has been accepted.
            var firstImage = _frameCount == 0;
            _cameraService.TakePicture(
                OnCaptureDatasetComplete,
                OnFlashFired,
                mode,
                firstImage);

            Logger.Info($"__--Capture Timing--__ Image triggered time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
            // The wait for images from the camera is bounded by TimeoutTakingImages and throws
            // CameraTimeOutException when it expires.
            if (!_takingImagesComplete.WaitOne(TimeoutTakingImages))
            {
                throw new CameraTimeOutException();
            }
            Logger.Info($"__--Capture Timing--__ All images received time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            //blocks until all images added succeeded or failed
            Logger.Info("Waiting for images");
            // This waits without a timeout for AddCaptureDatasets to finish, which sets the event
            // in its finally block.
            if (!_addingImagesComplete.WaitOne())
            {
                throw new AddingImageTimeOutException();
            }
            Logger.Info($"__--Capture Timing--__ Images added time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            //clean up
            ClearByteBuffers();
            Logger.Info("Images received");

            //throw exception if it exists
            if (_addImageExeption != null)
            {
                //just forward exceptions
                if (_addImageExeption is CaptureImageSynchronismException)
                {
                    // Synchronism errors propagate unchanged; every other recorded error is
                    // wrapped in CaptureAddImageException.
                    throw _addImageExeption;
                }

                throw new CaptureAddImageException(_addImageExeption);
            }
        }

        private void OnCaptureDatasetComplete(string cameraId, CaptureDataset dataset, SceneOrientation orientation)
        {
            Logger.Info($"Got image from camera id = {cameraId}");

            try
            {
                Logger.Info($"Set image from camera id = {cameraId}");
                // Any exception from storing the dataset is swallowed, so the camera callback
                // never throws.
                SetCaptureDataset(cameraId, dataset, orientation);
            }
            catch
            {
            }
        }

        private void OnFlashFired()
        {
        }

        protected override void AddCaptureDatasets(CaptureDataset left, CaptureDataset right, SceneOrientation orientation)
        {
            // A null event means no TakePicture capture is active, so images arriving outside a
            // capture are ignored.
            if (_takingImagesComplete == null)
            {
                Logger.Error($"take image complete is null");
                return;
            }

            try
            {
                // Images have arrived, which releases the trigger indication wait started in
                // TryCapture.
                _triggerIndication.Set();
                Logger.Info("Add calibration target image");

                // add calibration frame
                CalibrationTargetResult result = _calibration.AddTargetImage(_targetIndex, left.Width, left.Height, left.Planes[0].Data, right.Planes[0].Data, left.TimestampMs, right.TimestampMs);
                ClearByteBuffers();
                // Each rejection result is mapped to a specific exception, stored for TryCapture
                // to throw after its wait.
                if (result == CalibrationTargetResult.TargetDetectionFailed)
                {
                    Logger.Error("Target detection failed");
                    _addImageExeption = new CalibrationTargetDetectionFailedException();
                }
                else if (result == CalibrationTargetResult.TargetFeaturesNotDetected)
                {
                    Logger.Error("Target features not detected");
                    _addImageExeption = new CalibrationTargetFeaturesNotDetectedException();
                }
                else if (result == CalibrationTargetResult.TargetWrongDistance)
                {
                    Logger.Error("Target wrong distance");
                    _addImageExeption = new CalibrationTargetWrongDistanceException();
                }
                else if (result == CalibrationTargetResult.TargetNotInFrame)
                {
                    Logger.Error("Target not in frame");
                    _addImageExeption = new CalibrationTargetNotInFrameException();
                }
                else
                {
                    Logger.Error("Calibration target image ok");
                    _frameCount++;
                    // Clearing the field means an error left over from an earlier capture cannot
                    // fail this one.
                    _addImageExeption = null;
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to add images", exception);
                _addImageExeption = exception;
            }
            finally
            {
                // This is set in every case so the wait in TryCapture is released; the
                // null-conditional covers the event having been cleared in the meantime.
                _addingImagesComplete?.Set();
            }
        }

        private void PrepareShot()
        {
            try
            {
                _stereoService.PrepareShot(EShotPrepareOptions.PowerLed);
            }
            catch (Exception exception)
            {
                // Wrapping the error gives TakePicture's catch a capture-specific exception type
                // for prepare failures.
                throw new CapturePrepareShotException(exception);
            }
        }

        private void NotifyCalibrationStateChanged()
        {
            // The null check keeps the raise from throwing when there are no subscribers.
            if (CalibrationStateChanged != null)
            {
                CalibrationStateChanged(this, EventArgs.Empty);
            }
        }
    }
}
