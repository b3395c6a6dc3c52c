using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    /// <summary>
    /// Camera access used for scene capture.
    /// </summary>
    public interface ICameraService
    {
        bool IsReady { get; }

        string CaptureStatus { get; }

        string CameraRestartTimeString { get; }

        /// <summary>
        /// Promts Camera service to take picture
        /// Complete action will be called after image processing has finished
        /// </summary>
        void TakePicture(Action<string, CaptureDataset, SceneOrientation> completeAction, Action flashFired, CameraControlMode controlMode, bool isFirstShot);

        /// <summary>
        /// Applies a new control mode without taking a picture.
        /// </summary>
        void UpdateControlMode(CameraControlMode mode);

        /// <summary>
        /// Necessary to start the preview stream again in some platforms
        /// </summary>
        void RestartPreview();

        /// <summary>
        /// Plays the shutter sound on its own, separate from TakePicture.
        /// </summary>
        void PlayShutterSound();

        /// <summary>
        /// Raised when a capture is triggered, before the completion callback runs.
        /// </summary>
        event EventHandler CaptureTriggered;

        /// <summary>
        /// Discards the current capture dataset.
        /// </summary>
        void ClearDataSet();
    }
}
