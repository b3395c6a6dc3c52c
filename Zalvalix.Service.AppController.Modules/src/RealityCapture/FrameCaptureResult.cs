/*
 * Carries the outcome of one frame capture: whether a preview is ready, an integer error code and
 * the pose check result, all as plain settable properties with no validation.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class FrameCaptureResult
    {
        private bool _previewReady;

        public bool PreviewReady
        {
            get { return _previewReady; }
            set { _previewReady = value; }
        }

        private int _error;

        public int Error
        {
            get { return _error; }
            set { _error = value; }
        }
        
        private PoseCheckResult _poseCheckResult;
        
        public PoseCheckResult PoseCheckResult
        {
            get { return _poseCheckResult; }
            set { _poseCheckResult = value; }
        }
        
    }
}
