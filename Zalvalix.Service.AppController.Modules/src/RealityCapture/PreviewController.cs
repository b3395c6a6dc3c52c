/*
 * Drives a frame-by-frame preview of a stereo dataset. Prepare reads the frame count from the
 * stereo service, resets to frame 0 and loads per-frame camera parameters from the active scene's
 * metadata. Start draws the first image, and Next and Previous move the active index within
 * bounds. Each move caches the left view of the new frame if needed, refreshes the shared
 * DrawingImageLayer and raises PreviewChanged. Failures in loading or drawing are logged and
 * swallowed, which leaves default parameters or the previous image state.
 */
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.Service.DistoStereo;
using Telrenex.Api.Service;
using System;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PreviewController
    {
        private readonly StereoService _stereoService;
        private readonly ISceneService _sceneService;
        private int _activeImageIndex;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PreviewController));
        private readonly DrawingImageLayer _imageLayer;
        private int _frameCount;
        private CameraParameterCollection _parameterCollection;
        /// <summary>
        /// Fixed size requested for the right-view JPEG in GetRightFrameImageData.
        /// </summary>
        private const int PreviewWidth = 336;
        private const int PreviewHeight = 200;

        public event EventHandler PreviewChanged;

        public PreviewController(StereoService stereoService, ISceneService sceneService)
        {
            _stereoService = stereoService;
            _sceneService = sceneService;
            _imageLayer = new DrawingImageLayer();
        }

        public bool HasPreviousImage
        {
            get { return _activeImageIndex > 0; }
        }
        public bool HasNextImage
        {
            // With zero frames this compares 0 < -1 and is false, so navigation is disabled; with
            // 5 frames, Next stops at index 4.
            get { return _activeImageIndex < _frameCount - 1; }
        }
        public int ActiveImageIndex
        {
            get { return _activeImageIndex; }
        }
        public DrawingImageLayer ImageLayer { get { return _imageLayer; } }

        public int ImageIndex { get { return _frameCount; } }

        public CameraParameterPair CameraParameters 
        { 
            get 
            {
                // Falls back to an empty pair when the parameters failed to load or their count
                // differs from the frame count, for example 4 entries for 5 frames, so Get is only
                // called on a collection that matches the dataset.
                if(_parameterCollection == null || _parameterCollection.ItemCount != _frameCount)
                    return new CameraParameterPair(new CameraParameters(), new CameraParameters());
                return _parameterCollection.Get(_activeImageIndex);
            } 
        }

        public void Next()
        {
            // At the last frame nothing changes and no PreviewChanged event is raised.
            if(HasNextImage)
            {
                _activeImageIndex++;
                UpdateImage();
                NotifyPreviewChanged();
            }
        }

        public void Previous()
        {
            if(HasPreviousImage)
            {
                _activeImageIndex--;
                UpdateImage();
                NotifyPreviewChanged();
            }
        }

        private void NotifyPreviewChanged()
        {
            if (PreviewChanged != null)
                PreviewChanged(this, EventArgs.Empty);
        }

        private void UpdateImage()
        {
            try
            {
                // Skips caching when the stereo service already holds this frame as its primary
                // cached frame; only the left view is cached for display.
                if(_stereoService.PrimaryCachedFrameIndex != _activeImageIndex)
                    _stereoService.CachePreviewImage(_activeImageIndex, StereoViewPoint.Left, EDistoImageTileCache.DistoTileCache);

                _imageLayer.Update(_stereoService.DatasetReady, _stereoService.Info.ImageWidth, _stereoService.Info.ImageHeight, 0);
            }
            catch(Exception exception)
            {
                Logger.Error("Failed to update the preview image", exception);
            }
        }

        public void Prepare()
        {
            _frameCount = _stereoService.Info.FrameCount;
            _activeImageIndex = 0;

            TryGetCameraParameters();
        }

        private void TryGetCameraParameters()
        {
            try
            {
                MetaDataCollection metaData = _sceneService.ActiveScene.MetaData;
                string parameterData;
                metaData.TryGetValue("CameraParameters", out parameterData);
                _parameterCollection = new CameraParameterCollection();
                // Any failure in the metadata lookup or in parsing ends in the catch, which sets
                // the collection to null so CameraParameters returns defaults.
                _parameterCollection.Deserialize(parameterData);
            }
            catch(Exception exception)
            {
                Logger.Error("Failed to get camera parameters", exception);
                _parameterCollection = null;
            }
        }

        public void Start()
        {
            UpdateImage();
        }

        public byte[] GetRightFrameImageData()
        {
            try 
            {
                // A zero-sized layer means no image has been drawn yet, so the right view is not
                // requested and an empty array is returned, as it also is on failure.
                if (_imageLayer.Width != 0 && _imageLayer.Height != 0)
                {
                    const int width = PreviewWidth;
                    const int height = PreviewHeight;
                    var jpegImage = _stereoService.GetPreviewImage(_activeImageIndex, StereoViewPoint.Right, width, height);
                    return jpegImage.Data;
                }
            }
            catch (Exception ex)
            {           
                Logger.Error("Failed to get right image data", ex);
            }
            return new byte[0];
        }
    }
}
