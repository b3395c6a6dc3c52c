/*
 * Runs a stereo image capture session. Start sets up a scene and a new stereo dataset for the
 * chosen capture type, Capture optionally counts down and then takes a left/right picture pair,
 * and Measure or StoreAndStartNew finish the stereo. A state value (Idle, Preview, Capture,
 * Review) decides which calls are allowed, and most steps require Preview. The blocked Capture
 * call and the camera callbacks meet through reset events: AddCaptureDatasets appends a frame
 * result, adds the images to the stereo service and signals, while TryCapture waits for that
 * signal. IsProcessed, the flash reload state and the frame count together form IsCaptureEnabled,
 * and CaptureEnabledChanged is raised when the first two change.
 */
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.DistoFileManagement;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    /// <summary>
    /// The capture controller controls the entire image capture process.
    /// The firing of the events PreviewReady and Error indicates if 
    /// processing a captured image has succeeded or failed.
    /// </summary>
    public class CaptureController : CaptureControllerBase
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(CaptureController));
        /// <summary>
        /// Raised on every countdown second and when the countdown expires, so listeners can read
        /// RemainingTimerTime.
        /// </summary>
        public event EventHandler TimerChanged;
        private bool _isRunning;

        private readonly IStereoService _stereoService;
        private readonly ISceneService _sceneService;
        private readonly IAnalyticsService _analyticsService;
        private readonly ISettingsService _settingsService;
        private readonly CaptureTimer _captureTimer;
        private readonly System.Threading.Timer _flashReloadTimer;

        private CaptureDataTypes _captureDataType;
        private DistoFile _projectFile;
        private CaptureState _state;
        private CameraControlMode _mode;
        private bool _isProcessed;
        /// <summary>
        /// One entry per added frame, kept in the same index order as _cameraParameters and the
        /// stereo service's images, which lets Remove use one index for all three.
        /// </summary>
        private readonly IList<FrameCaptureResult> _captureResults;
        private readonly CameraParameterCollection _cameraParameters;
        /// <summary>
        /// Starts true so the first shot is not blocked; OnFlashFired clears it and the reload
        /// timer sets it again.
        /// </summary>
        private bool _flashReady = true;

        public CaptureController(IAnalyticsService analyticsService, ISettingsService settingsService, ISceneService sceneService, IStereoService stereoService) : base(Logger, stereoService)
        {
            _analyticsService = analyticsService;
            _settingsService = settingsService;
            _state = CaptureState.Idle;
            _sceneService = sceneService;
            _stereoService = stereoService;
            _captureTimer = new CaptureTimer();
            _captureTimer.SecondTick += OnSecondTick;
            _captureTimer.TimeExpired += OnTimeExpired;
            _captureResults = new List<FrameCaptureResult>();
            _cameraParameters = new CameraParameterCollection();
            _flashReloadTimer = 
                new System.Threading.Timer(OnReloadTimerElapsed, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            _mode = CameraControlMode.Default;
        }

        /// <summary>
        /// True for any state other than Idle and Preview, for example Capture and Review.
        /// </summary>
        public bool IsBusy => _state != CaptureState.Idle && _state != CaptureState.Preview;
        public CaptureState State => _state;

        public int FrameCount => _captureResults.Count;

        /// <summary>
        /// All three conditions must hold. With the default limit of 2 and two frames already
        /// added, CanAddAdditionalImage is false and capture is disabled, unless the stereo service
        /// is in calibration mode, where the limit does not apply.
        /// </summary>
        public bool IsCaptureEnabled => IsProcessed && CanAddAdditionalImage && FlashReady;

        public bool CanAddAdditionalImage => IsInCalibrationMode || _captureResults.Count < MaxCaptureCount;

        public bool IsProcessed 
        { 
            get => _isProcessed;
            private set
            {
                // The comparison makes repeated writes of the same value raise no
                // CaptureEnabledChanged event.
                if (_isProcessed != value)
                {
                    _isProcessed = value;
                    NotifyProcessingStateChanged();
                }
            }
        }

        /// <summary>
        /// A frame counts only after OnPoseCheckComplete has marked it, not when the raw preview
        /// event arrives.
        /// </summary>
        public int PreviewReadyCount => _captureResults.Count(r => r.PreviewReady);

        public event EventHandler CaptureEnabledChanged;
        public event EventHandler<PoseCheckCompleteEventArgs> PoseCheckComplete;
        public event EventHandler<StereoPreviewReadyEventArgs> PreviewReady;
        public event EventHandler<StereoErrorEventArgs> Error;

        public double GetDistanceToMove()
        {
           return _stereoService.GetNextFrameDistance();
        }

        public int RemainingTimerTime => _captureTimer.RemainingTime;

        private bool FlashReady
        {
            // When the camera mode has the flash switched off, the reload wait is ignored and this
            // is always true.
            get => _flashReady || _mode.FlashMode == CameraControlMode.EFlashMode.Off;
            set
            {
                if (_flashReady != value)
                {
                    _flashReady = value;
                    NotifyProcessingStateChanged();
                }
            }
        }
        public int LantatecSceneCounter
        {
            get
            {
                string counter = _projectFile.GetMetaData("LantatecSceneCounter");
                int result;
                // A missing or unparseable value leaves result at 0, so the first Lantatec scene
                // gets counter 0.
                int.TryParse(counter, out result);
                return result;
            }
        }
        private bool IsInCalibrationMode => _stereoService.ImagingOperationMode == DistoImagingMode.Calibration;

        public Zalvalix.DataModel.Common.DistoFileModel.MetaDataCollection SceneMetaData
        {
            get
            {
                // Null when there is no scene service or no active scene; callers use ?. so
                // metadata writes are then skipped.
                return _sceneService?.ActiveScene?.MetaData;
            }
        }

        public CaptureDataTypes CaptureDataType => _captureDataType;
        private bool IsLaserEnabled => _settingsService.GetSettingBoolValue("reality_capture.enable_laser");
        private int MaxCaptureCount => GetMaxMultishotCount();

        /// <summary>
        /// Returns an empty string while no camera service is present, so the finally block in
        /// Capture can always log it.
        /// </summary>
        public string CaptureStatus => _cameraService == null ? string.Empty : _cameraService.CaptureStatus;
        public IList<FrameCaptureResult> CaptureResults => _captureResults;

        private void IncreaseLantatecSceneCounter(DistoFileService distoFileService)
        {
            // The stored counter is read, incremented and written back as text, and the project
            // file is saved at once. For example, "4" becomes "5".
            int counter = LantatecSceneCounter + 1;
            _projectFile.SetMetaData("LantatecSceneCounter", counter.ToString());
            distoFileService.SaveDistoFile(_projectFile);
        }

        public void Start(CaptureDataTypes captureType, DistoFile projectFile)
        {
            // Capture stays disabled until the background stereo setup in SetupStereoDataset
            // finishes and sets this back to true.
            IsProcessed = false;
            _captureDataType = captureType;
            _projectFile = projectFile;
            // Stop runs before the running check, so a session that is still running is shut down
            // first instead of being rejected.
            Stop();
            _captureTimer.Reset();

            if (!_isRunning)
            {
                Logger.Info("Starting capture controller");
                _isRunning = true;

                // State moves to Preview before the results are cleared, so the state change and
                // the empty frame list happen together.
                SetState(CaptureState.Preview);

                _captureResults.Clear();
                _cameraParameters.Clear();

                // Each type needs its own scene setup. Project and Lantatec also need a project
                // file, and a null file for either type falls through to the exception.
                if (captureType == CaptureDataTypes.SingleScene ||
                    captureType == CaptureDataTypes.SingleSceneMultishot)
                {
                    _sceneService.SetupNewSingleScene();
                }
                else if (captureType == CaptureDataTypes.Project &&
                    projectFile != null)
                {
                    _sceneService.SetupNewProjectScene(projectFile);
                }
                else if (captureType == CaptureDataTypes.Lantatec &&
                         projectFile != null)
                {
                    // The current counter is passed unchanged; StoreAndStartNew raises it before
                    // restarting.
                    _sceneService.SetupNewLantatecScene(projectFile, LantatecSceneCounter);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Does not support: " + captureType);
                }

                // Runs in the background. Start returns before the stereo exists, and IsProcessed
                // signals when it is ready.
                SetupStereoDataset();
                // The laser is switched on here only if the state is Preview and the setting
                // allows it.
                CheckLaser();
            }
            else
            {
                throw new Exception("Capture controller already running!");
            }
        }

        /// <summary>
        /// Stop the capture controller.
        /// </summary>
        public void Stop()
        {
            if (_isRunning)
            {
                Logger.Info("Stopping capture controller");
                _isRunning = false;
                SetState(CaptureState.Idle);
            }
        }

        /// <summary>
        /// Handle a pause, will ensure the laser is switched off
        /// </summary>
        public void HandlePause()
        {
            // Stops a running countdown before the laser goes off.
            _captureTimer.Stop();
            TrySwitchLaserOff();
        }

        /// <summary>
        /// Handle a resume
        /// </summary>
        public void HandleResume()
        {
            // Restores the laser to match the current state, which is on only in Preview and only
            // when the laser setting is enabled.
            CheckLaser();
        }

        /// <summary>
        /// Restarts the current mode. Will re-create a new stereo dataset.
        /// In the case of a project will reuse the project file.
        /// </summary>
        public void Restart()
        {
            // The last capture type and project file are reused, so a project or Lantatec capture
            // continues in the same file.
            Logger.Info("Restart capture controller");
            Stop();
            Start(_captureDataType, _projectFile);
        }

        public void Capture(CameraControlMode mode, int captureDelay)
        {
            // A second Capture is refused while the reset events of an earlier one are still set.
            if (_addingImagesComplete != null || _takingImagesComplete != null)
            {
                throw new InvalidOperationException("Capture not possible as capture is in progress");
            }

            _mode = mode;
            // Three events are shared with the callbacks: one for the added images, one for the
            // taken images and one for the trigger indication.
            _addingImagesComplete = new System.Threading.ManualResetEvent(false);
            _takingImagesComplete = new System.Threading.ManualResetEvent(false);
            _triggerIndication = new System.Threading.ManualResetEvent(false);

            try
            {
                // Disables capture for the whole shot. Every exit path sets it back to true: the
                // catch blocks here, or OnPoseCheckComplete after a successful add.
                IsProcessed = false;

                ClearByteBuffers();

                if (captureDelay > 0)
                {
                    _captureTimer.Start(captureDelay);
                    NotifyTimerChanged();

                    // A nonzero result from the countdown wait ends the shot as an abort before
                    // the camera is triggered.
                    if (_captureTimer.WaitForTimerElapsed() > 0)
                    {
                        throw new CaptureAbbortException();
                    }
                }

                TryCapture(mode);
            }
            catch (CaptureAbbortException)
            {
                // An abort only re-enables capture. It is not tracked as an error and the camera
                // is not restarted.
                IsProcessed = true;
                throw;
            }
            catch (Exception e)
            {
                IsProcessed = true;
                // Reports the index of the last added frame, which is -1 when no frame exists yet.
                _analyticsService.TrackEvent(new RealityCaptureErrorEvent(_captureResults.Count - 1, 1, "no", e));
                Logger.Error("Capture failed", e);
                // The camera restart runs in the background, so the exception is rethrown to the
                // caller at once.
                System.Threading.Tasks.Task.Factory.StartNew(RestartCamera);
                throw;
            }
            finally
            {
                // Runs on success, abort and failure alike, so every shot ends with the same
                // cleanup.
                ClearResetEvents();
                ClearByteBuffers();
                Logger.Info("__--Capture state--__: " + CaptureStatus);
            }
        }

        public void CheckLaser()
        {
            // Only Preview allows the laser; Idle, Capture and Review switch it off.
            if (_state == CaptureState.Preview)
            {
                TrySwitchLaserOnIfRequired();
            }
            else
            {
                TrySwitchLaserOff();
            }
        }

        /// <summary>
        /// Accepts the current image and returns to the preview state
        /// </summary>
        public void Accept()
        {
            // No state check is made, so Accept returns to Preview from any state.
            TrySwitchLaserOnIfRequired();
            SetState(CaptureState.Preview);
        }

        /// <summary>
        /// Completes the current stereo, caches the preview image
        /// and stores the stereo.
        /// </summary>
        public void Measure()
        {
            // Allowed only after a capture session has shown its image, in Preview or Review. The
            // session ends in Idle, so Start must run again before another capture.
            if (_state == CaptureState.Preview || _state == CaptureState.Review)
            {
                TrySwitchLaserOff();
                _stereoService.CompleteStereoCapture();
                // Caches the left view of frame 0. A failure is only logged, and the stereo is
                // still stored.
                TryCacheImage();
                // Multishot single scenes store with both flags set, and all other types store
                // with both flags cleared.
                if (_captureDataType == CaptureDataTypes.SingleSceneMultishot)
                {
                    _stereoService.StoreStereo(true, true);
                }
                else
                {
                    _stereoService.StoreStereo(false, false);
                }
                SetState(CaptureState.Idle);
            }
            else
            {
                throw new InvalidOperationException(
                    "Measure can only be trigger in the sate preview or review, current state=" + _state);
            }
        }

        /// <summary>
        /// Stores the current stereo and the given preview image
        /// and restarts capture.
        /// </summary>
        public void StoreAndStartNew(byte[] preview, DistoFileService distoFileService)
        {
            if (_state == CaptureState.Preview || _state == CaptureState.Review)
            {
                TrySwitchLaserOff();
                Logger.Info("--__--Capture Timing New--__-- before store stereo " + DateTime.Now.TimeOfDay.TotalMilliseconds);
                // The stereo is stored before the preview image, and a failure to store the
                // preview is logged without stopping the restart.
                _stereoService.StoreStereo(false, true);
                _sceneService.AddCurrentFileToRecents();
                TryStorePreview(preview);
                Logger.Info("--__--Capture Timing New--__-- after store stereo " + DateTime.Now.TimeOfDay.TotalMilliseconds);
                if (_captureDataType == CaptureDataTypes.Lantatec)
                {
                    IncreaseLantatecSceneCounter(distoFileService);
                }
                // The Lantatec counter is raised before Restart because Start passes the current
                // counter to SetupNewLantatecScene. For example, a stored "3" becomes "4" and the
                // next scene is set up with 4.
                Restart();
                Logger.Info("--__--Capture Timing New--__-- after restart " + DateTime.Now.TimeOfDay.TotalMilliseconds);
            }
            else
            {
                throw new InvalidOperationException(
                    "Store and start new can only be trigger in the sate preview or review, current state=" + _state);
            }
        }

        /// <summary>
        /// Swallows and logs any exception, so a preview that cannot be saved does not block
        /// starting the next scene.
        /// </summary>
        private void TryStorePreview(byte[] preview)
        {
            try
            {
                _sceneService.StorePreview(preview);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to store preview", e);
            }
        }

        public void Remove(int imageIndex)
        {
            // The same index is removed from the stereo images, the frame results and the camera
            // parameters, which keeps the three lists aligned.
            _stereoService.RemoveStereoImage(imageIndex);
            _captureResults.RemoveAt(imageIndex);
            _cameraParameters.Remove(imageIndex);
            // Rewrites the whole serialized parameter set, so the scene metadata matches the
            // shortened list.
            SceneMetaData?.SetValue("CameraParameters", _cameraParameters.Serialize());
            // Leaves the session in Preview whatever the state was before.
            SetState(CaptureState.Preview);
        }

        public void RemoveLast()
        {
            // The last frame has index Count - 1. With three frames, frame 2 is removed.
            Remove(_captureResults.Count - 1);
            SceneMetaData?.SetValue("CameraParameters", _cameraParameters.Serialize());
        }

        /// <summary>
        /// Complete the image and set the state to review, should 
        /// be used to show the current image in review mode.
        /// </summary>
        public void Review()
        {
            // Review is only reachable from Preview. The laser goes off so the captured image can
            // be inspected, and Accept, Measure or StoreAndStartNew leave Review again.
            if (_state == CaptureState.Preview)
            {
                TrySwitchLaserOff();
                SetState(CaptureState.Review);
            }
            else
            {
                throw new InvalidOperationException(
                    "Review can only be trigger in the sate preview, current state=" + _state);
            }
        }

        public void Abort()
        {
            // Only the scene service's dataset is invalidated; state, frame results and the
            // running flag stay unchanged.
            _sceneService.InvalidateDataset();
        }

        public void UpdateCameraMode(CameraControlMode mode)
        {
            // The stored mode also feeds FlashReady, so switching the flash off enables capture at
            // once.
            _mode = mode;
            if (IsCameraServiceReady)
            {
                _cameraService.UpdateControlMode(mode);
            }
            // Raised even when the camera is not ready, because the flash mode change alone can
            // change IsCaptureEnabled.
            NotifyProcessingStateChanged();
        }

        private void OnReloadTimerElapsed(object state)
        {
            // Fired once by the reload timer after FlashReloadTime. The setter raises
            // CaptureEnabledChanged when the flag flips.
            FlashReady = true;
        }

        private void NotifyProcessingStateChanged()
        {
            CaptureEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetupStereoDataset()
        {
            // IsProcessed is set true even when creating the stereo failed, because
            // TryCreateNewStereo logs the exception instead of throwing it.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                TryCreateNewStereo();
                IsProcessed = true;
            });
        }

        private void TryCreateNewStereo()
        {
            try
            {
                _stereoService.CreateNewStereo(true);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to create new stereo", e);
            }
        }

        private void TryCacheImage()
        {
            try
            {
                _stereoService.CachePreviewImage(0, StereoViewPoint.Left, EDistoImageTileCache.ImageCaptureCache);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to cache the preview image", e);
            }
        }

        public void SetupBinding()
        {
            // The two callbacks are assigned, which replaces any earlier handlers.
            // PoseCheckComplete is subscribed with +=, so calling this twice without
            // ReleaseBinding adds the handler twice.
            _stereoService.StereoPreviewReady = OnPreviewReady;
            _stereoService.StereoError = OnError;
            _stereoService.PoseCheckComplete += OnPoseCheckComplete;
        }

        public void ReleaseBinding()
        {
            // Clearing the callbacks and removing the handler stops stereo events from reaching
            // this controller.
            _stereoService.StereoPreviewReady = null;
            _stereoService.StereoError = null;
            _stereoService.PoseCheckComplete -= OnPoseCheckComplete;
        }

        private void OnPoseCheckComplete(int frame, PoseCheckResult result)
        {
            Logger.Info($"__--Capture Timing--__ Pose check complete frame={frame} result={result}" + $"time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
            // Frames without a matching result are ignored. For example, with two results, frame 2
            // is dropped.
            if (_captureResults.Count > frame)
            {
                _captureResults[frame].PreviewReady = true;
                _captureResults[frame].PoseCheckResult = result;
                // Together with PreviewReady on the frame, this completes the shot and enables
                // capture again.
                IsProcessed = true;
                NotifyPoseCheckComplete(frame, result);
            }
        }
        private void OnPreviewReady(int frame)
        {
            Logger.Info($"__--Capture Timing--__ Preview ready frame={frame} time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
            if (_captureResults.Count > frame)
            {
                // Forwarded only for known frames; no state is changed here.
                PreviewReady?.Invoke(this, new StereoPreviewReadyEventArgs(frame));
            }
        }

        private void OnError(int frame, int distostatus)
        {
            Logger.Info($"On error frame={frame} distostatus={distostatus}");
            if (_captureResults.Count > frame)
            {
                // The status is recorded before Restart clears the frame list, and a failed
                // restart is only logged.
                _captureResults[frame].Error = distostatus;
                try
                {
                    Restart();
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to restart capturecontroller after error", e);
                }
            }
            // Raised even for frames outside the result list, so listeners always learn of the
            // error.
            Error?.Invoke(this, new StereoErrorEventArgs(frame, distostatus));
        }

        private void TryCapture(CameraControlMode mode)
        {
            // Capture needs Preview, so a shot cannot start during another shot or while an image
            // is under review.
            if (_state != CaptureState.Preview)
            {
                string message = string.Format("Capture controller is in state{0} should be in state={1}", _state,
                    CaptureState.Preview);
                throw new InvalidOperationException(message);
            }

            if (!IsCameraServiceReady)
            {
                throw new CameraNotReadyException();
            }

            // From here on, OnCaptureDatasetComplete accepts incoming datasets; outside Capture
            // they are logged and dropped.
            SetState(CaptureState.Capture);

            Logger.Info($"__--Capture Timing--__ Prepare shot time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            // Failures here are wrapped as CapturePrepareShotException, which Capture's general
            // catch turns into an error event and a camera restart.
            PrepareShot();
            Logger.Info($"__--Ceapture Timing--__ Shot prepared time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

                // Started before TakePicture, so the trigger indication wait is already running
                // when the camera fires.
                System.Threading.Tasks.Task.Factory.StartNew(WaitForTriggerIndication);
            // The last argument is true only when no frame has been added yet, so it marks the
            // first shot of the session.
            _cameraService.TakePicture(OnCaptureDatasetComplete, OnFlashFired, mode, _captureResults.Count == 0);

            Logger.Info($"__--Capture Timing--__ Image triggered time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            // Throws CameraTimeOutException if the pictures are not taken within
            // TimeoutTakingImages.
            if (!_takingImagesComplete.WaitOne(TimeoutTakingImages))
            {
                throw new CameraTimeOutException();
            }

            Logger.Info($"__--Capture Timing--__ All images received time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            Logger.Info("Waiting for images");
            // Waits without a timeout, because AddCaptureDatasets sets this event in its finally
            // block on both success and failure.
            if (!_addingImagesComplete.WaitOne())
            {
                throw new AddingImageTimeOutException();
            }

            _cameraService.ClearDataSet();

            Logger.Info($"__--Capture Timing--__ Images added time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

            ClearByteBuffers();

            Logger.Info("Images received");
            // AddCaptureDatasets records a failure here instead of throwing on the callback path,
            // so the failure is raised on the caller's thread.
            if (_addImageExeption != null)
            {
                // A synchronism failure restarts the session and is rethrown unchanged; any other
                // failure is wrapped as CaptureAddImageException.
                if (_addImageExeption is CaptureImageSynchronismException)
                {
                    Restart();
                    throw _addImageExeption;
                }
                throw new CaptureAddImageException(_addImageExeption);
            }

            // Count - 1 is the index of the frame just added. For example, the first successful
            // shot reports 0.
            _analyticsService.TrackEvent(new RealityCaptureCaptureEvent(_captureResults.Count - 1, 1, ""));
        }

        private void OnFlashFired()
        {
            // Runs in the background, so the camera's flash callback returns without waiting for
            // the event handlers.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                FlashReady = false;
                // A period of -1 makes the reload timer fire only once, after FlashReloadTime.
                _flashReloadTimer.Change(FlashReloadTime, -1);
            });
        }

        private void NotifyPoseCheckComplete(int frame, PoseCheckResult result)
        {
            PoseCheckComplete?.Invoke(this, new PoseCheckCompleteEventArgs(frame, result));
        }

        private void PrepareShot()
        {
            try
            {
                // The laser setting decides whether the shot is prepared with a measurement or
                // without one.
                if (IsLaserEnabled)
                {
                    _stereoService.PrepareShot(EShotPrepareOptions.Measurement);
                }
                else
                {
                    _stereoService.PrepareShot(EShotPrepareOptions.NoMeasurement);
                }
            }
            catch (Exception e)
            {
                throw new CapturePrepareShotException(e);
            }
        }

        private void TrySwitchLaserOnIfRequired()
        {
            if (IsLaserEnabled)
            {
                TrySwitchLaserOn();
            }
        }

        /// <summary>
        /// Gets the number of images to multishot setting.
        /// </summary>
        /// <returns>The max multishot count or a default of 2 if no setting value is set.</returns>
        public int GetMaxMultishotCount()
        {
            var settingValue = _settingsService.GetSettingValue("reality_capture.max_multishot_count");

            // NumberStyles.Any with a null provider parses with the current culture and allows
            // signs, spaces and separators. For example, "5" gives 5, and "abc" fails and returns
            // the default 2.
            if (int.TryParse(settingValue, System.Globalization.NumberStyles.Any, null, out var multishotCount))
            {
                return multishotCount;
            }
            else
            {
                Logger.Warn("Settings value reality_capture.max_multishot_count could not be retreived");
                return 2;
            }
        }

        public CameraParameterCollection CameraParameters => _cameraParameters;

        protected override void RestartCamera()
        {
            // The state is set to Preview before the base restart, so the next TryCapture passes
            // its state check after a failed shot.
            SetState(CaptureState.Preview);
            base.RestartCamera();
        }

        private void OnCaptureDatasetComplete(string cameraId, CaptureDataset dataset, SceneOrientation orientation)
        {
            Logger.Info("Got image from camera id = " + cameraId);

            // Datasets that arrive outside Capture, such as late frames after a timeout or
            // restart, are logged and dropped.
            if (_state != CaptureState.Capture)
            {
                Logger.Info("Can not add image as current state is not equal capture, current state =" + _state);
            }
            else
            {
                try
                {
                    Logger.Info("Set image from camera id = " + cameraId);
                    // Any exception from SetCaptureDataset is caught here and does not reach the
                    // camera callback.
                    SetCaptureDataset(cameraId, dataset, orientation);
                }
                catch
                {
                }
            }
        }

        protected override void AddCaptureDatasets(CaptureDataset left, CaptureDataset right, SceneOrientation orientation)
        {
            // Without the taking-images event no capture is in progress, so the pair is dropped
            // and the adding-images event is not set either.
            if (_takingImagesComplete == null)
            {
                Logger.Error("take image complete is null");
                return;
            }
            try
            {
                Logger.Info("Adding images to image lib");

                Logger.Info($"__--Capture Timing--__ Set Trigger indication time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
                // Releases the trigger indication wait started in TryCapture.
                _triggerIndication.Set();

                Logger.Info($"__--Capture Timing--__ Add images to image lib time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

                // The result is appended before AddImage so that the stereo images and the results
                // share an index; the catch removes it again if adding fails.
                _captureResults.Add(new FrameCaptureResult());

                _stereoService.AddImage(left, right);

                // The orientation is taken only from the first frame, and only when the active
                // scene already has a non-null PictureOrientation.
                if (_captureResults.Count == 1 &&
                    _sceneService?.ActiveScene?.PictureOrientation != null)
                {
                    _sceneService.ActiveScene.PictureOrientation = orientation;
                }

                Logger.Info($"__--Capture Timing--__ Added images to image lib time={DateTime.Now.TimeOfDay.TotalMilliseconds}");

                // Returns to Preview before the pose check, and Capture re-enables only when
                // OnPoseCheckComplete sets IsProcessed.
                SetState(CaptureState.Preview);

                _cameraParameters.Add(left.Parameters, right.Parameters);
                // The full parameter set is rewritten into the scene metadata after each frame.
                SceneMetaData?.SetValue("CameraParameters", _cameraParameters.Serialize());

                ClearByteBuffers();
                // Cleared on success, so an error left by an earlier shot does not fail the
                // current one.
                _addImageExeption = null;
            }
            catch (Exception e)
            {
                _captureResults.RemoveAt(_captureResults.Count - 1);
                Logger.Error("Failed to add images", e);
                _addImageExeption = e;
            }
            finally
            {
                // Always set, so TryCapture's wait without a timeout ends on both success and
                // failure.
                _addingImagesComplete?.Set();
            }
        }

        /// <summary>
        /// Only assigns the state. No event is raised, so callers read State or react to the other
        /// events.
        /// </summary>
        private void SetState(CaptureState state)
        {
            _state = state;
        }

        private void OnTimeExpired(object sender, EventArgs e)
        {
            NotifyTimerChanged();
        }

        private void OnSecondTick(object sender, EventArgs e)
        {
            NotifyTimerChanged();
        }

        private void NotifyTimerChanged()
        {
            TimerChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
