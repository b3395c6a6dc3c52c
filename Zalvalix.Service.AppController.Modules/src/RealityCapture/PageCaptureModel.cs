/*
 * Runs the capture screen of the stereo reality-capture flow on top of a shared CaptureController.
 * On activation it picks a capture data type from the kind of activation args, starts the
 * controller and subscribes to its preview, error and capture-enabled events, which it re-raises
 * as its own PreviewReadyChanged and StateChanged events. User actions (take picture, remove,
 * review, done, store and start new) go to the controller, wrapped in progress UI, logging and
 * user notifications on failure. Flash, timer and grid choices are read from the settings service
 * once in the constructor and written back whenever they change. Activation subscribes and
 * deactivation unsubscribes, and the controller's own binding is kept while moving to and from the
 * review page.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.Service.DistoStereo;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs;
using System.Linq;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.RealityCapture;


namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageCaptureModel : PageModel
    {
        private readonly StereoService _service;
        private readonly DataContext _dataContext;
        private readonly CaptureController _captureController;
        private readonly ProgressContainerModel _progressModel;
        /// <summary>
        /// Created from CameraControlMode.Default in the constructor and then changed in place: its
        /// flash mode is set on each activation and by SetFlash, and the same instance is passed to
        /// Capture and UpdateCameraMode.
        /// </summary>
        private readonly CameraControlMode _cameraControlMode;
        private readonly ISettingsService _settingsService;
        private readonly DistoFileService _distoFileService;

        /// <summary>
        /// Loaded from "camera.capture_timer"; a missing or unparsable value leaves it at 0,
        /// because int.TryParse writes 0 on failure.
        /// </summary>
        private int _captureDelaySeconds;
        /// <summary>
        /// True only between OnActivate and OnDeactivate; TakePicture refuses to capture while it
        /// is false.
        /// </summary>
        private bool _pageIsActive;
        private bool _shouldShowOnboardings;

        /// <summary>
        /// Set only when the page is activated with DocumentSelectSceneActivationArgs;
        /// GetSceneActivationArgs reads its PlaceIndex, so that method depends on this activation
        /// path having run.
        /// </summary>
        private DocumentSelectSceneActivationArgs _documentSelectSceneActivation;
        private bool _gridEnabled;
        private CameraControlMode.EFlashMode _flashMode;
        private ModulePage _backModulePage;
        private ICameraService _cameraService;
        /// <summary>
        /// Holds a short tag for the last capture failure, such as "CameraNotReadyException", and
        /// is cleared when the getter reads it.
        /// </summary>
        private string _currentExceptionForLog;

        public event EventHandler PreviewReadyChanged;
        public event EventHandler StateChanged;
        public event EventHandler GridVisibilityChanged;
        public event EventHandler FlashModeChanged;
        public event EventHandler<UserInfoDialogEventArgs> UserInfoDialogOccured;

        /// <summary>
        /// Setting the camera service also hands it to the capture controller, so the page and the
        /// controller use the same instance.
        /// </summary>
        public ICameraService CameraService
        {
            get => _cameraService;
            set
            {
                _cameraService = value;
                _captureController.SetCameraService(_cameraService);
            }
        }

        /// <summary>
        /// Both shot flags come from the controller's frame count: 0 frames means the first shot is
        /// next and 1 frame means the second is next.
        /// </summary>
        public bool IsFirstShot
        {
            get { return _captureController.FrameCount == 0; }
        }

        public bool IsSecondShot
        {
            get { return _captureController.FrameCount == 1; }
        }

        /// <summary>
        /// The setting is written only when the value really changes, so setting the same delay
        /// twice causes one store.
        /// </summary>
        public int CaptureDelaySeconds
        {
            get { return _captureDelaySeconds; }
            set
            {
                if (_captureDelaySeconds != value)
                {
                    _captureDelaySeconds = value;
                    StoreCameraCaptureDelaySetting(_captureDelaySeconds);
                }
            }
        }

        /// <summary>
        /// Review becomes possible once the controller reports at least one ready preview.
        /// </summary>
        public bool IsReviewPossible
        {
            get { return _captureController.PreviewReadyCount > 0; }
        }

        public bool FromDocumentPage
        {
            get { return _captureController.CaptureDataType == CaptureDataTypes.Document; }
        }

        /// <summary>
        /// The private setter persists the new value and raises GridVisibilityChanged only on a
        /// real change; ToggleGridVisibility is the public way in.
        /// </summary>
        public bool GridEnabled
        {
            get { return _gridEnabled; }
            private set
            {
                if (_gridEnabled != value)
                {
                    _gridEnabled = value;
                    StoreCameraGridSetting(_gridEnabled);
                    NotifyGridVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Like GridEnabled, this persists and notifies only on change. SetFlash also updates the
        /// camera control mode, which this setter does not do.
        /// </summary>
        public CameraControlMode.EFlashMode FlashMode
        {
            get { return _flashMode; }
            private set
            {
                if (_flashMode != value)
                {
                    _flashMode = value;
                    StoreCameraFlashSetting(_flashMode);
                    NotifyFlashModeChanged();
                }
            }
        }

        public ModulePage BackModulePage => _backModulePage;
        public CameraControlMode ControlMode => _cameraControlMode;
        public CaptureController Controller => _captureController;
        public DocumentSelectSceneActivationArgs DocumentSelectSceneActivation => _documentSelectSceneActivation;

        /// <summary>
        /// Not cached: each read and write goes straight to the settings service under the
        /// onboarding key.
        /// </summary>
        public bool AreOnboardingsEnabled
        {
            get => _settingsService.GetSettingBoolValue("onboarding.reality_capture.capture");
            set => _settingsService.SetSettingValue("onboarding.reality_capture.capture", value);
        }

        public bool ShouldShowOnboardings
        {
            get => _shouldShowOnboardings;
            set => _shouldShowOnboardings = value;
        }

        /// <summary>
        /// The getter consumes the value. If a failure stored "CameraNotReadyException", the first
        /// read returns it and resets the field to empty, so a second read returns an empty string.
        /// </summary>
        public string CurrentExceptionForLog
        {
            get
            {
                var exception = _currentExceptionForLog;
                _currentExceptionForLog = string.Empty;
                return string.IsNullOrEmpty(exception)? string.Empty : exception;
            }
            set => _currentExceptionForLog = value;
        }

        public bool IsCalibrationRequired => _service.IsCalibrationRequired;

        /// <summary>
        /// Reads through ActiveDocument.Sketch, so it needs an active document with a sketch in the
        /// data context.
        /// </summary>
        public bool IsDocumentImportPlan => _dataContext.ActiveDocument.Sketch.SketchType == SketchType.SketchImportPlan;

        private void NotifyFlashModeChanged()
        {
            FlashModeChanged?.Invoke(this, EventArgs.Empty);

        }

        /// <summary>
        /// TryLoadSettings fills the flash, timer and grid fields directly, skipping the property
        /// setters, so loading neither writes the settings back nor raises change events.
        /// Onboardings stay off until an activation path turns them on.
        /// </summary>
        public PageCaptureModel(StereoService service, DataContext dataContext, CaptureController controller, ProgressContainerModel progressModel, ISettingsService settingsService, DistoFileService distoFileService)
        {
            _service = service;
            _dataContext = dataContext;
            _captureController = controller;
            _progressModel = progressModel;
            _cameraControlMode = CameraControlMode.Default;
            _settingsService = settingsService;
            _distoFileService = distoFileService;
            TryLoadSettings();
            _shouldShowOnboardings = false;
        }

        /// <summary>
        /// The args are tested against each expected type, and the first matching branch in the
        /// if-chain decides the capture data type and the back page. Args of no known type fall
        /// through to the last branch.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            Logger.Info("_--_ Scene New _--_ Page capture activate" + DateTime.Now.TimeOfDay.TotalMilliseconds);
            var activationArgsDocument = args as NewRealityCaptureActivationArgs;
            var homeActivationArgs = args as HomeActivationArgs;
            var menuActivationArgs = args as MenuActivationArgs;
            var selectSceneActivationArgs = args as DocumentSelectSceneActivationArgs;
            var activateSceneInProjectArgs = args as ActivateNewSceneInProjectArgs;
            var activateCaptureArgs = args as ActivateLantatecCaptureArgs;

            // New-scene, home and menu activations show onboardings unless the imaging mode is
            // Innatus3. The back page is the sender's own page only when the sender is the work
            // manager module; otherwise it is the home page.
            if (activationArgsDocument != null || homeActivationArgs != null || menuActivationArgs != null)
            {
                _shouldShowOnboardings = _service.ImagingOperationMode != DistoImagingMode.Innatus3;
                if (args.Sender.Module.GetType() == typeof(ModuleWorkManagerModel))
                {
                    _backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
                }
                else
                {
                    _backModulePage = new ModulePage(typeof(ModuleHomeModel), typeof(PageHomeModel));
                }
                TryStartCaptureController(CaptureDataTypes.SingleScene, null);
                Logger.Info("_--_ Scene New _--_ capture controller started " + DateTime.Now.TimeOfDay.TotalMilliseconds);
            }
            else if (selectSceneActivationArgs != null)
            {
                // A document-driven capture goes back to the document page and keeps the args for
                // GetSceneActivationArgs.
                _backModulePage = new ModulePage(typeof(ModuleSketchAndDocModel), typeof(PageDocumentModel));
                _documentSelectSceneActivation = selectSceneActivationArgs;
                TryStartCaptureController(CaptureDataTypes.Document, null);
            }
            else if (activateSceneInProjectArgs != null)
            {
                _backModulePage = new ModulePage(activateSceneInProjectArgs.Sender.Module.GetType(), activateSceneInProjectArgs.Sender.Page.GetType());
                _shouldShowOnboardings = _service.ImagingOperationMode != DistoImagingMode.Innatus3;
                // A project activation without a file leaves the controller unstarted, although
                // the back page and onboarding flag are still set.
                if (activateSceneInProjectArgs.File != null)
                {
                    TryStartCaptureController(CaptureDataTypes.Project, activateSceneInProjectArgs.File);
                }
            }
            else if (activateCaptureArgs != null)
            {
                TryStartCaptureController(CaptureDataTypes.Lantatec, activateCaptureArgs.Project);
            }
            else if (args.Sender.Page.GetType() != typeof(PageCaptureReviewModel))
            {
                TryStartCaptureController(CaptureDataTypes.SingleScene, null);
            }

            // These steps run on every activation. SetupBinding subscribes to the controller's
            // events and is paired with ReleaseBinding in OnDeactivate, and the flash mode loaded
            // from settings is pushed into the control mode before any capture.
            _pageIsActive = true;
            SetupBinding();
            _cameraControlMode.FlashMode = _flashMode;
            Logger.Info("_--_ Scene New _--_ end on activate" + DateTime.Now.TimeOfDay.TotalMilliseconds);
            // This mirrors OnDeactivate, which skips the controller's ReleaseBinding when going to
            // review, so the controller stays bound across a capture-review round trip.
            if (args.Sender.Page.GetType() != typeof(PageCaptureReviewModel))
            {
                _captureController.SetupBinding();
            }
        }

        public bool Remove()
        {
            return ShowRemoveProgressDialog(() => _captureController.RemoveLast());
        }

        public bool Remove(int index)
        {
            return ShowRemoveProgressDialog(() => _captureController.Remove(index));
        }

        /// <summary>
        /// Runs the given removal under a progress circle. It returns true and raises StateChanged
        /// on success; on any exception it logs, shows a localized message and returns false. The
        /// progress UI is hidden in both cases.
        /// </summary>
        private bool ShowRemoveProgressDialog(Action removeAction)
        {
            try
            {
                _progressModel.ShowProgressCircle("reality_capture.review.remove_image");
                removeAction();
                NotifyStateChanged();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Capture controller remove failed", e);
                NotifyLocalizedUserInfo("reality_capture.review.remove_failed");
                return false;
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        /// <summary>
        /// Exceptions from Start are logged and shown to the user but never rethrown, so OnActivate
        /// goes on to bind events even when starting failed. The elapsed time of Start is logged in
        /// milliseconds.
        /// </summary>
        private void TryStartCaptureController(CaptureDataTypes captureDataType, DistoFile projectFile)
        {
            try
            {
                var startTime = DateTime.Now;
                _captureController.Start(captureDataType, projectFile);
                var timeElapsed = DateTime.Now.Subtract(startTime);
                Logger.Info($"Time to start capture controller and create dataset time={timeElapsed.TotalMilliseconds}ms");

            }
            catch (Exception e)
            {
                NotifyUserInfo("Failed to create new stereo");
                Logger.Error("Failed to start capture controller", e);
            }
        }

        private void OnError(object sender, StereoErrorEventArgs e)
        {
            NotifyStateChanged();
        }

        private void OnPreviewReady(object sender, StereoPreviewReadyEventArgs e)
        {
            NotifyPreviewReadyChanged();
        }

        private void NotifyPreviewReadyChanged()
        {
            if (PreviewReadyChanged != null)
            {
                PreviewReadyChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds handlers without checking for earlier ones, so each call must be matched by
        /// ReleaseBinding; two activations without a deactivation would raise each event twice.
        /// </summary>
        private void SetupBinding()
        {
            _captureController.PreviewReady += OnPreviewReady;
            _captureController.Error += OnError;
            _captureController.CaptureEnabledChanged += OnCaptureEnabledChanged;
        }


        private void ReleaseBinding()
        {
            _captureController.PreviewReady -= OnPreviewReady;
            _captureController.Error -= OnError;
            _captureController.CaptureEnabledChanged -= OnCaptureEnabledChanged;
        }

        private void OnCaptureEnabledChanged(object sender, EventArgs e)
        {
            NotifyStateChanged();
        }

        /// <summary>
        /// Page events are always released. The controller's own binding is released only when the
        /// next page is not the review page, matching the skip in OnActivate.
        /// </summary>
        public override void OnDeactivate(Type newModule, Type newPage)
        {
            base.OnDeactivate(newModule, newPage);
            _pageIsActive = false;
            ReleaseBinding();           
            if (newPage != typeof(PageCaptureReviewModel))
            {
                _captureController.ReleaseBinding();
            }
        }

        /// <summary>
        /// Captures only when the page is active, the controller is idle and capture is enabled. It
        /// returns true only if Capture returns without throwing. Each failure type records its own
        /// tag in CurrentExceptionForLog, and the finally block always hides the progress UI and
        /// raises StateChanged.
        /// </summary>
        public bool TakePicture()
        {
            var success = false;
            if (_pageIsActive && !_captureController.IsBusy && _captureController.IsCaptureEnabled)
            {
                try
                {
                    _progressModel.BlurScreen();
                    _captureController.Capture(_cameraControlMode, CaptureDelaySeconds);
                    success = true;
                }
                catch (CaptureAbbortException)
                {
                    _currentExceptionForLog = "capture abborted";
                    success = false;
                }
                catch (AddingImageTimeOutException)
                {
                    _currentExceptionForLog = "AddingImageTimeOutException";
                    NotifyUserInfo("Error: Timeout adding images");
                }
                catch (CameraNotReadyException ex)
                {
                    _currentExceptionForLog = "CameraNotReadyException";
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.camera_not_ready", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                catch (CameraTimeOutException ex)
                {
                    _currentExceptionForLog = $"CameraTimeOutException {_captureController.CaptureStatus}";
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.no_images_received", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                catch (CaptureAddImageException ex)
                {
                    var errorCode = GetErrorCode(ex.InnerException);
                    var errorCodeiMessage = errorCode > 0 ? errorCode.ToString() : string.Empty;
                    Logger.Error("Error: Failed to add image " + errorCodeiMessage);
                    _currentExceptionForLog = "CaptureAddImageException";
                    if (!string.IsNullOrEmpty(errorCodeiMessage))
                    {
                        _currentExceptionForLog += " - error code: " + errorCodeiMessage;
                    }
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.no_images_received", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                catch (CapturePrepareShotException ex)
                {
                    var errorCode = GetErrorCode(ex.InnerException);
                    var errorCodeiMessage = errorCode > 0 ? errorCode.ToString() : string.Empty;
                    Logger.Error("Error: Failed to prepare shot " + errorCodeiMessage);
                    _currentExceptionForLog = "CapturePrepareShotException";
                    if(!string.IsNullOrEmpty(errorCodeiMessage))
                    {
                        _currentExceptionForLog += " - error code: " + errorCodeiMessage;
                    }
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.no_images_received", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                catch (CaptureImageSynchronismException ex)
                {
                    _currentExceptionForLog = "CaptureImageSynchronismException";
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.images_not_synchronized", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                catch (Exception ex)
                {
                    _currentExceptionForLog = "Exception";
                    Logger.Error("Unknown error occured", ex);
                    NotifyUserInfoDialog("reality_capture.scene.info_dialog.no_images_received", "reality_capture.scene.info_dialog.please_take_the_photo_again", ex);
                }
                finally
                {
                    Logger.Info("Hiding progress model");
                    _progressModel.HideAll();
                    
                    Logger.Info("Notifying state changed");
                    NotifyStateChanged();
                }
            }
            else
            {
                // When the preconditions fail, nothing is captured, no progress UI or StateChanged
                // is touched, and false is returned.
                Logger.Error($"Can not take picture page active={_pageIsActive}, controller busy={_captureController.IsBusy}, capture enabled={_captureController.IsCaptureEnabled}");
            }

            return success;
        }

        private void NotifyStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes localization keys and the exception to subscribers; with no subscriber nothing is
        /// shown.
        /// </summary>
        public void NotifyUserInfoDialog(string dialogTitelKey, string dialogDescriptionKey, Exception ex)
        {
            UserInfoDialogOccured?.Invoke(this, new UserInfoDialogEventArgs(dialogTitelKey, dialogDescriptionKey, ex));
        }


        /// <summary>
        /// Measure runs before Stop. If Measure throws, Stop is skipped, the failure is reported
        /// and false is returned.
        /// </summary>
        public bool Done()
        {
            try
            {
                _progressModel.ShowProgressCircle("reality_capture.capture.store_dataset");
                _captureController.Measure();
                _captureController.Stop();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to complete (done) capture controller", e);
                NotifyLocalizedUserInfo("reality_capture.capture.failed_to_complete");
                return false;
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        /// <summary>
        /// Unlike Remove and Done, this shows no progress circle; failures are logged, reported and
        /// return false.
        /// </summary>
        public bool Review()
        {
            try
            {
                _captureController.Review();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to set state to review", e);
                NotifyLocalizedUserInfo("reality_capture.capture.failed_to_review");
                return false;
            }
        }

        /// <summary>
        /// FlashMode stores the value only on change, but the control mode is updated and sent to
        /// the controller every time, even when the mode is unchanged.
        /// </summary>
        public void SetFlash(CameraControlMode.EFlashMode flashMode)
        {
            FlashMode = flashMode;
            _cameraControlMode.FlashMode = flashMode;
            _captureController.UpdateCameraMode(_cameraControlMode);
        }

        public void ToggleGridVisibility()
        {
            GridEnabled = !_gridEnabled;
        }

        public void Abort()
        {
            _captureController.Abort();
        }

        /// <summary>
        /// Hides any progress UI, such as the blur shown by TakePicture, once a preview has
        /// arrived.
        /// </summary>
        public void HandlePreviewReady()
        {
            _progressModel.HideAll();
        }

        /// <summary>
        /// An empty thumbnail array skips the metadata update. Any exception in these steps is
        /// logged and reported to the user instead of being rethrown, and the progress UI is hidden
        /// in every case.
        /// </summary>
        public void StoreAndStartNew(byte[] preview, byte[] thumbnail)
        {
            try
            {
                _progressModel.ShowProgressCircle("reality_capture.capture.store_dataset");
                Logger.Info("--__--Capture Timing New--__-- before store and start new " + DateTime.Now.TimeOfDay.TotalMilliseconds);
                if (thumbnail.Any())
                {
                    var thumbnailString = Convert.ToBase64String(thumbnail);
                    _dataContext.ActiveScene.SetMetataDataItem("Thumbnail", thumbnailString, false);
                }
                // new data files so dirty anyway lest save as recent for update thumbnail
                _distoFileService.SaveAsRecent(_dataContext.File);
                _captureController.StoreAndStartNew(preview, _distoFileService);
                Logger.Info("--__--Capture Timing New--__-- after store and start new " + DateTime.Now.TimeOfDay.TotalMilliseconds);

            }
            catch (Exception e)
            {
                Logger.Error("Failed to start new data set", e);
                NotifyLocalizedUserInfo("reality_capture.failed_to_start_new");
            }
            finally
            {
                _progressModel.HideAll();
            }
        }


        /// <summary>
        /// Combines the current file, the place index from the document-select activation and the
        /// active scene; it needs the document-select activation to have happened.
        /// </summary>
        public DocumentAddSceneActivationArgs GetSceneActivationArgs()
        {
            return new DocumentAddSceneActivationArgs(_dataContext.File, _documentSelectSceneActivation.PlaceIndex, _dataContext.ActiveScene.Scene);
        }

        /// <summary>
        /// Pause and resume are passed straight to the controller.
        /// </summary>
        public void HandleResume()
        {
            _captureController.HandleResume();
        }

        public void HandlePause()
        {
            _captureController.HandlePause();
        }

        private void NotifyGridVisibilityChanged()
        {
            if (GridVisibilityChanged != null)
            {
                GridVisibilityChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each TryParse writes the type's default on failure: an unknown flash string gives the
        /// enum's default value, a missing timer gives 0 seconds and a missing grid value gives
        /// false.
        /// </summary>
        private void TryLoadSettings()
        {
            var settingFlash = _settingsService.GetSettingValue("camera.capture_flash");
            Enum.TryParse(settingFlash, out _flashMode);
            var settingCaptureDelay = _settingsService.GetSettingValue("camera.capture_timer");
            int.TryParse(settingCaptureDelay, out _captureDelaySeconds);
            var settingIsGridEnabled = _settingsService.GetSettingValue("camera.grid_enabled");
            bool.TryParse(settingIsGridEnabled, out _gridEnabled);
        }

        private void StoreCameraCaptureDelaySetting(int seconds)
        {
            _settingsService.SetSettingValue("camera.capture_timer", seconds.ToString());
        }

        private void StoreCameraGridSetting(bool isEnabled)
        {
            _settingsService.SetSettingValue("camera.grid_enabled", isEnabled.ToString());
        }

        private void StoreCameraFlashSetting(CameraControlMode.EFlashMode mode)
        {
            _settingsService.SetSettingValue("camera.capture_flash", mode.ToString());
        }

        /// <summary>
        /// Read fresh on each call. A missing or unparsable setting yields the default
        /// NumberOfPoses value because the TryParse result is ignored.
        /// </summary>
        public NumberOfPoses GetLantatecNumberOfPoses()
        {
            Enum.TryParse(_settingsService.GetSettingValue("lantatec.number_of_poses"), out NumberOfPoses result);
            return result;
        }
    }
}
