/*
 * Presents a stored stereo scene for review by wrapping a PreviewController that steps through its
 * frames. OnActivate prepares the controller and stores a deferred start, which ViewReady runs, so
 * the first image is drawn only once the view reports it is ready. The view subscribes through
 * SetupBinding and must call ReleaseBinding to detach. Controller change events are re-raised with
 * this model as the sender.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.Service.DistoStereo;
using Telrenex.Api.Service;
using System;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageSceneReviewModel : PageModel
    {
        private readonly StereoService _stereoService;
        private readonly PreviewController _previewController;
        /// <summary>
        /// Null until OnActivate, so ViewReady does nothing before activation; each later ViewReady
        /// call redraws the current image.
        /// </summary>
        private Action _viewReadyAction;

        public event EventHandler PreviewChanged;

        public PageSceneReviewModel(StereoService stereoService, ISceneService sceneService)
        {
            _stereoService = stereoService;
            _previewController = new PreviewController(stereoService, sceneService);
        }

        public DrawingImageLayer ImageLayer { get { return _previewController.ImageLayer; } }

        public bool HasPreviousImage { get { return _previewController.HasPreviousImage; } }

        public bool HasNextImage { get { return _previewController.HasNextImage; } }

        public StereoService StereoService { get { return _stereoService; } }

        public int ActiveImageIndex { get { return _previewController.ActiveImageIndex; } }

        /// <summary>
        /// Returns the frame count: with 5 frames this is 5, while ActiveImageIndex ranges from 0
        /// to 4.
        /// </summary>
        public int MaxImageIndex { get { return _previewController.ImageIndex; } }

        public Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera.CameraParameterPair CameraParameters { get { return _previewController.CameraParameters; } }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _previewController.Prepare();
            // Prepare runs now to reset the index and load camera data, but the first image update
            // waits until ViewReady.
            _viewReadyAction = () => _previewController.Start();
        }

        public void SetupBinding()
        {
            _previewController.PreviewChanged += OnPreviewChanged;
        }

        public void ReleaseBinding()
        {
            _previewController.PreviewChanged -= OnPreviewChanged;
        }

        public void ViewReady()
        {
            if (_viewReadyAction != null)
                _viewReadyAction();
        }

        public void Next()
        {
            _previewController.Next();
        }

        public void Previous()
        {
            _previewController.Previous();
        }

        private void OnPreviewChanged(object sender, System.EventArgs e)
        {
            if (PreviewChanged != null)
                PreviewChanged(this, System.EventArgs.Empty);
        }

        public byte[] GetRightFrameImageData()
        {
            return _previewController.GetRightFrameImageData();
        }
    }
}
