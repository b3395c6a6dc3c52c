/*
 * Runs the calibration page. Activation starts an accuracy check, deactivation stops calibration,
 * and a restart does both in turn. TryTakePicture shows a progress circle, asks the controller for
 * a picture, and turns any failure into a logged error and a false return. A manual-reset event is
 * cleared while a picture is being taken and set again in finally. CheckAccuracy and
 * ComputeAndAdjustCalibration wait on it before showing their own progress and calling the
 * controller, and they log their exceptions instead of rethrowing them.
 */
using System;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.DistoStereo;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageCalibrationModel : PageModel
    {
        private readonly CalibrationController _controller;
        /// <summary>
        /// Starts signalled, so the check and adjust steps do not block when no picture has been
        /// taken yet.
        /// </summary>
        private ManualResetEvent _pictureTaken = new ManualResetEvent(true);
        private readonly ProgressContainerModel _progressModel;
        private bool _accuracyOnBoardingShown;

        public PageCalibrationModel(StereoService stereoService, IDistoCalibration calibration,
            IDistoSensor sensor, ISceneService sceneService, ISettingsService settingsService,
            ProgressContainerModel progressModel)
        {
            _progressModel = progressModel;
            _controller = new CalibrationController(stereoService, calibration, sensor, sceneService, settingsService);
        }

        public CalibrationController Controller => _controller;

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            _controller.StopCalibration();
            base.OnDeactivate(newModule, newPage);
        }

        public bool AccuracyOnBoardingShown
        {
            get => _accuracyOnBoardingShown;
            set => _accuracyOnBoardingShown = value;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            StartAccuracyCheck();
        }

        public void RestartCalibration()
        {
            _controller.StopCalibration();
            StartAccuracyCheck();
        }

        public void StartAccuracyCheck()
        {
            // Clears the onboarding-shown flag, so each new accuracy check starts with it unset.
            _accuracyOnBoardingShown = false;
            _controller.StartAccuracyCheck();
        }

        /// <summary>
        /// Returns true only if TakePicture returned without throwing; the specific exception types
        /// change only the logged message.
        /// </summary>
        public bool TryTakePicture()
        {
            try
            {
                _pictureTaken.Reset();
                _progressModel.ShowProgressCircle("reality_capure.calibration.progress_bar.processing_hold_steady");
                _controller.TakePicture();

                return true;
            }
            catch (AddingImageTimeOutException)
            {
                Logger.Error("Error: Timeout adding images");
            }
            catch (CameraNotReadyException)
            {
                Logger.Error("Error: Camera not ready");
            }
            catch (CameraTimeOutException)
            {
                Logger.Error("Error: No images received");
            }
            catch (CaptureAddImageException e)
            {
                int code = GetErrorCode(e.InnerException);
                // The code is appended only when positive; zero or a negative value leaves the
                // message without a number.
                Logger.Error("Error: Failed to add image " + (code > 0 ? code.ToString() : string.Empty));
            }
            catch (CapturePrepareShotException e)
            {
                int code = GetErrorCode(e.InnerException);
                Logger.Error("Error: Failed to prepare shot " + (code > 0 ? code.ToString() : string.Empty));
            }
            catch (CaptureImageSynchronismException e)
            {
                Logger.Error(string.Format("Error: Images not synchron diff={0}ms", e.Difference));
            }
            catch (CalibrationTargetDetectionFailedException)
            { 
                Logger.Error("Calibration target not found");
            }
            catch (CalibrationTargetFeaturesNotDetectedException)
            {
                Logger.Error("Target bad quality");
            }
            catch (Exception e)
            {
                Logger.Error("Unknown error occured", e);
            }
            finally
            {
                // Runs on success and on every caught failure, so progress is hidden and any
                // waiter in CheckAccuracy or ComputeAndAdjustCalibration is released.
                Logger.Info("Hiding progress model");
                _progressModel.HideAll();
                _pictureTaken.Set();
            }

            // Reached only after a caught exception, because success returns true inside the try.
            return false;
        }

        public void SetCameraService(ICameraService cameraService)
        {
            _controller.SetCameraService(cameraService);
        }

        public void HandleResume()
        {
            _controller.HandleResume();
        }

        public void HandlePause()
        {
            _controller.HandlePause();
        }

        public void CheckAccuracy()
        {
            try
            {
                // Blocks without a timeout until a running TryTakePicture has finished.
                _pictureTaken.WaitOne();
                _progressModel.ShowProgressCircle("reality_capure.calibration.progress_bar.checking_calibration");
                _controller.CheckAccuracyState();
            }
            catch (Exception e)
            {
                Logger.Error("Unknown error occured", e);
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        public void ComputeAndAdjustCalibration()
        {
            try
            {
                // Same wait-then-progress pattern as CheckAccuracy, but calling AdjustCalibration.
                _pictureTaken.WaitOne();
                _progressModel.ShowProgressCircle("reality_capure.calibration.progress_bar.adjusting_calibration");
                _controller.AdjustCalibration();
            }
            catch (Exception e)
            {
                Logger.Error("Unknown error occured", e);
            }
            finally
            {
                _progressModel.HideAll();
            }
        }
    }
}
