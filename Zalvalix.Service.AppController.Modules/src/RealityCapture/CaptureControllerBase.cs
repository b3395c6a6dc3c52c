/*
 * Pairs one image from each of two cameras into a stereo capture and checks that the two were
 * taken close enough together. SetCaptureDataset stores each arriving dataset by camera id. Once
 * both slots are filled, it compares their timestamps, signals the taking-images event, and then
 * either passes the pair to the subclass's AddCaptureDatasets or records an exception and signals
 * the adding-images event. Subclasses supply the reset and trigger events, and a filled slot stays
 * filled until ClearByteBuffers runs. Laser switching goes through a handler built from the stereo
 * service.
 */
using System;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public abstract class CaptureControllerBase
    {
        public const int TimeoutTakingImages = 5000; // in milliseconds
        public const int FlashReloadTime = 6000; // in milliseconds
        /// <summary>
        /// Largest accepted gap between the two timestamps, inclusive: a gap of 20 passes and a gap
        /// of 21 fails.
        /// </summary>
        protected const int MaxTimeDifferenceMs = 20; // in milliseconds
        /// <summary>
        /// WaitForTriggerIndication waits at most this long; after that it carries on as if the
        /// trigger had been signalled.
        /// </summary>
        protected const int TriggerIndicationTimeout = 300; // in milliseconds

        /// <summary>
        /// SetCaptureDataset logs datasets from any other camera id but does not store them.
        /// </summary>
        protected const string LeftCameraId = "0";
        protected const string RightCameraId = "1";
        
        private readonly ILogger _logger;
        private readonly IStereoService _stereoService;
        
        /// <summary>
        /// Holds a synchronism failure so that whoever waits on _addingImagesComplete can pick it
        /// up.
        /// </summary>
        protected Exception _addImageExeption;
        protected ICameraService _cameraService;
        /// <summary>
        /// These events may be null, and every Set on them is null-guarded. ClearResetEvents only
        /// drops the references and does not dispose them.
        /// </summary>
        protected ManualResetEvent _addingImagesComplete;
        protected ManualResetEvent _takingImagesComplete;

        protected ManualResetEvent _triggerIndication;
        protected CaptureDataset _leftCaptureDataset;
        protected CaptureDataset _rightCaptureDataset;

        private readonly LaserCommandHandler _laserCommandHandler;

        public event EventHandler ImagesReceived;

        protected CaptureControllerBase(ILogger logger, IStereoService stereoService)
        {
            _logger = logger;
            _stereoService = stereoService;
            _laserCommandHandler = new LaserCommandHandler(stereoService);
        }

        /// <summary>
        /// Receives the pair only after the timestamp check has passed and _takingImagesComplete
        /// has been set.
        /// </summary>
        protected abstract void AddCaptureDatasets(CaptureDataset left, CaptureDataset right, SceneOrientation orientation);

        public bool IsCameraServiceReady => _cameraService == null ? false : _cameraService.IsReady;

        public void SetCameraService(ICameraService cameraService)
        {
            _cameraService = cameraService;
        }

        protected virtual void RestartCamera()
        {
            _cameraService?.RestartPreview();
        }

        /// <summary>
        /// A second image from the same camera overwrites the first, and the pair is rechecked on
        /// every call while both slots are filled. For example, left at 1000 ms and right at 1015
        /// ms gives a difference of 15, so the pair is added. A right image at 1030 ms gives 30, so
        /// a CaptureImageSynchronismException is recorded instead.
        /// </summary>
        protected void SetCaptureDataset(string cameraId, CaptureDataset dataset, SceneOrientation orientation)
        {
            _logger.Info($"__--Capture Timing--__ got image camera={cameraId} time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
            if (cameraId == LeftCameraId)
            {
                _leftCaptureDataset = dataset;
            }
            else if (cameraId == RightCameraId)
            {
                _rightCaptureDataset = dataset;
            }

            _logger.Info($"__--Capture Timing--__ set capture datasets time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
            if (_leftCaptureDataset != null && _rightCaptureDataset != null)
            {
                _logger.Info($"__--Capture Timing--__ Check time stamp time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
                long difference;
                if (CheckTimeStamp(out difference))
                {
                    // Set before the add, so waiters on the taking phase are released while the
                    // subclass is still processing.
                    _takingImagesComplete?.Set();
                    
                    _logger.Info($"__--Capture Timing--__ add captureDatasets time={DateTime.Now.TimeOfDay.TotalMilliseconds}");
                    _logger.Info($"__--Capture Timing--__ dataset timestamp diff={difference}");
                    
                    AddCaptureDatasets(_leftCaptureDataset, _rightCaptureDataset, orientation);
                }
                else
                {
                    _takingImagesComplete?.Set();
                    _addImageExeption = new CaptureImageSynchronismException(MaxTimeDifferenceMs, difference);
                    _addingImagesComplete?.Set();
                }
            }
        }

        /// <summary>
        /// Does nothing without a trigger event. When the event exists, _cameraService must be set,
        /// because the shutter sound and notification follow even if the wait timed out.
        /// </summary>
        protected void WaitForTriggerIndication()
        {
            if (_triggerIndication != null)
            {
                _triggerIndication.WaitOne(TriggerIndicationTimeout);
                
                _cameraService.PlayShutterSound();
                
                NotifyImagesReceived();
            }
        }

        protected void ClearByteBuffers()
        {
            _leftCaptureDataset = null;
            _rightCaptureDataset = null;
        }

        protected void ClearResetEvents()
        {
            _addingImagesComplete = null;
            _takingImagesComplete = null;
        }

        private bool CheckTimeStamp(out long difference)
        {
            // The absolute value makes the result independent of which camera fired first.
            difference = Math.Abs(_leftCaptureDataset.TimestampMs - _rightCaptureDataset.TimestampMs);
            _logger.Info($"Stereo images time difference={difference}ms");
            return difference <= MaxTimeDifferenceMs;
        }

        private void NotifyImagesReceived()
        {
            ImagesReceived?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void TrySwitchLaserOn()
        {
            _logger.Info("try switch laser on");
            _laserCommandHandler.LaserOn();
        }

        protected virtual void TrySwitchLaserOff()
        {
            _logger.Info("try switch laser off");
            _laserCommandHandler.LaserOff();
        }

        private static readonly object LaserLock = new object();
    }
}
