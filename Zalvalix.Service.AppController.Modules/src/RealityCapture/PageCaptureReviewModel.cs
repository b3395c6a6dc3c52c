/*
 * Drives the review page shown after stereo frames are captured, letting the user step through
 * captured frames, remove frames, keep the set, or store it and start a new one. Most actions are
 * forwarded to the shared CaptureController. Its PreviewReady, Error and PoseCheckComplete events
 * are relayed as this model's own events while the page is active. The shown frame is tracked by
 * one index, which is rendered into the image layer by caching the left preview into the primary
 * tile cache. The first render is deferred until the view calls ViewReady.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.DistoFileManagement;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PageCaptureReviewModel : PageModel
    {
        public event EventHandler UiChanged;
        public event EventHandler Error;
        public event EventHandler PreviewReady;
        public event EventHandler<PoseCheckCompleteEventArgs> PoseCheckComplete;

        /// <summary>
        /// Pixel size requested from the service by GetRightFrameImageData; the left preview
        /// instead uses the full image size from Service.Info.
        /// </summary>
        private const int PreviewWidth = 336;
        private const int PreviewHeight = 200;

        private readonly StereoService _service;
        private readonly DataContext _dataContext;
        private readonly DrawingImageLayer _imageLayer;
        private readonly CaptureController _captureController;
        private readonly ProgressContainerModel _progressModel;
        private readonly ISettingsService _settingsService;
        private readonly DistoFileService _distoFileService;

        /// <summary>
        /// Index of the frame on display. Previous and Next keep it between 0 and PreviewReadyCount
        /// - 1, but activation, removal and errors can set it outside that range.
        /// </summary>
        private int _activeImageIndex;
        /// <summary>
        /// One-shot render set in OnActivate; ViewReady runs it once and then clears it, so later
        /// ViewReady calls do nothing until the next activation.
        /// </summary>
        private Action _viewReadyAction;
        private DocumentAddSceneActivationArgs _documentActivationArgs;

        public StereoService Service => _service;

        public DrawingImageLayer ImageLayer => _imageLayer;

        public CaptureController Controller => _captureController;

        public bool IsPreviousEnabled => _activeImageIndex > 0;

        /// <summary>
        /// With PreviewReadyCount 3, Next is allowed at indices 0 and 1 and blocked at 2.
        /// </summary>
        public bool IsNextEnabled => _activeImageIndex < _captureController.PreviewReadyCount - 1;

        public int MaxImageIndex => _captureController.PreviewReadyCount;

        public int CurrentImageIndex => _activeImageIndex;

        public bool IsFirstShot => _captureController.FrameCount == 0;

        public bool FromDocumentPage => _captureController.CaptureDataType == CaptureDataTypes.Document;

        public DocumentAddSceneActivationArgs SceneActivationArgs => _documentActivationArgs;

        public PageCaptureReviewModel(StereoService service,
                                      DataContext dataContext,
                                      CaptureController controller,
                                      ProgressContainerModel progressModel,
                                      ISettingsService settingsService,
                                      DistoFileService distoFileService)
        {
            _service = service;
            _dataContext = dataContext;
            _imageLayer = new DrawingImageLayer();
            _captureController = controller;
            _progressModel = progressModel;
            _settingsService = settingsService;
            _distoFileService = distoFileService;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Opens on the most recent frame; with FrameCount 0 the index becomes -1 until a
            // preview or error changes it.
            _activeImageIndex = _captureController.FrameCount - 1;

            SetupBinding();

            _imageLayer.Reset();

            // Rendering waits for ViewReady because the layer was just reset and the view may not
            // exist yet.
            _viewReadyAction = () => UpdateImage(_activeImageIndex);

            // Stored only for document captures; otherwise the value from an earlier activation
            // stays in place.
            if (args is DocumentAddSceneActivationArgs && FromDocumentPage)
                _documentActivationArgs = args as DocumentAddSceneActivationArgs;

            // When arriving from the capture page the controller is already bound, so binding
            // again is skipped; OnDeactivate mirrors this by keeping the binding when moving to
            // that page.
            if (args.Sender.Page.GetType() != typeof(PageCaptureModel))
            {
                _captureController.SetupBinding();
            }
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            base.OnDeactivate(newModule, newPage);

            ReleaseBinding();
            
            if (newPage != typeof(PageCaptureModel))
            {
                _captureController.ReleaseBinding();
            }
        }

        /// <summary>
        /// Returns false instead of throwing when Accept fails, so the caller can stay on the page.
        /// </summary>
        public bool Keep()
        {
            try
            {
                _captureController.Accept();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Capture controller accept failed", e);
                return false;
            }
        }

        public void Previous()
        {
            if (IsPreviousEnabled)
            {
                _activeImageIndex--;
                UpdateImage(_activeImageIndex);
                NotifyUiChanged();
            }
        }

        public void Next()
        {
            if (IsNextEnabled)
            {
                _activeImageIndex++;
                UpdateImage(_activeImageIndex);
                NotifyUiChanged();
            }
        }

        /// <summary>
        /// Removing the last frame of three (index 2) moves the view to index 1, while removing
        /// index 0 keeps index 0, which now shows the next frame. Errors are only logged, and the
        /// progress circle is hidden on every path.
        /// </summary>
        public void Remove(Action allImagesRemoved)
        {
            try
            {
                _progressModel.ShowProgressCircle("reality_capture.review.remove_image");

                _captureController.Remove(_activeImageIndex);

                if (_activeImageIndex > 0)
                {
                    _activeImageIndex--;
                }

                // MaxImageIndex is read after Remove, so it already reflects the removal; at zero
                // the caller's callback replaces the redraw.
                if (MaxImageIndex == 0)
                {
                    allImagesRemoved();
                }
                else
                {
                    UpdateImage(_activeImageIndex);
                    NotifyUiChanged();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Capture controller remove failed", e);
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        public void Abbort()
        {
            _captureController.Abort();
        }

        /// <summary>
        /// Caches the left view of the frame into the primary tile cache first, because the layer
        /// update draws from that cache using the dataset's full image size. Failures are logged
        /// and the previous image stays.
        /// </summary>
        private void UpdateImage(int imageIndex)
        {
            try
            {
                Service.CachePreviewImage(imageIndex, StereoViewPoint.Left, EDistoImageTileCache.Primary);
                _imageLayer.Update(_service.DatasetReady, Service.Info.ImageWidth, Service.Info.ImageHeight, (int)EDistoImageTileCache.Primary);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to update the preview image", e);
            }
        }

        /// <summary>
        /// Must be paired with ReleaseBinding on deactivation, otherwise handlers accumulate on the
        /// shared controller across activations.
        /// </summary>
        private void SetupBinding()
        {
            _captureController.PreviewReady += OnPreviewReady;
            _captureController.Error += OnError;
            _captureController.PoseCheckComplete += OnPoseCheckComplete;
        }

        private void ReleaseBinding()
        {
            _captureController.PreviewReady -= OnPreviewReady;
            _captureController.Error -= OnError;
            _captureController.PoseCheckComplete -= OnPoseCheckComplete;
        }

        /// <summary>
        /// Resets to the first frame and reports a bare Error event; frame and status details only
        /// reach the log.
        /// </summary>
        private void OnError(object sender, StereoErrorEventArgs e)
        {
            Logger.Error($"Stereo error for frame={e.Frame}, status={e.DistoStatus}");
            Logger.Error("Restarting....");

            _activeImageIndex = 0;
            NotifyError();
        }

        /// <summary>
        /// Each new preview redraws whichever frame is currently selected, not necessarily the new
        /// one.
        /// </summary>
        private void OnPreviewReady(object sender, StereoPreviewReadyEventArgs e)
        {
            UpdateImage(_activeImageIndex);
            NotifyPreviewReady();
        }

        private void OnPoseCheckComplete(object sender, PoseCheckCompleteEventArgs eventArgs)
        {
            NotifyPoseCheckComplete(eventArgs);
        }

        private void NotifyUiChanged()
        {
            UiChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyError()
        {
            Error?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyPreviewReady()
        {
            PreviewReady?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyPoseCheckComplete(PoseCheckCompleteEventArgs eventArgs)
        {
            PoseCheckComplete?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// The render runs on a background task, and the field is cleared only after it finishes,
        /// so a second call made before then can start another render.
        /// </summary>
        public void ViewReady()
        {
            if (_viewReadyAction != null)
            {
                Task.Factory.StartNew(() =>
                {
                    _viewReadyAction();
                    _viewReadyAction = null;
                    NotifyUiChanged();
                });
            }
        }

        /// <summary>
        /// Returns an empty array when the layer has no size yet, meaning nothing has been
        /// rendered, or when fetching the preview fails.
        /// </summary>
        public byte[] GetRightFrameImageData()
        {
            try
            {
                if (_imageLayer.Width != 0 && _imageLayer.Height != 0)
                {
                    var width = PreviewWidth;
                    var height = PreviewHeight;

                    var image = Service.GetPreviewImage(_activeImageIndex, StereoViewPoint.Right, width, height);

                    // we return the jpg image part of the buffer
                    return image.Data;
                }
                return new byte[0];
            }
            catch (Exception e)
            {
                Logger.Error("Failed to get right image data", e);
            }
            return new byte[0];
        }

        public void StoreAndStartNew(byte[] preview, byte[] thumbnail)
        {
            try
            {
                _progressModel.ShowProgressCircle("reality_capture.capture.store_dataset");

                Logger.Info("--__--Capture Timing New--__-- before store and start new " + DateTime.Now.TimeOfDay.TotalMilliseconds + "");

                // An empty thumbnail leaves any existing Thumbnail metadata in place. A null
                // thumbnail throws here and is logged and reported to the user below.
                if (thumbnail.Any())
                {
                    var savedThumbnail = Convert.ToBase64String(thumbnail);
                    _dataContext.ActiveScene.SetMetataDataItem("Thumbnail", savedThumbnail, false);
                }

                // The file is saved as recent after the thumbnail metadata is set, so the saved
                // entry includes it, and before the controller stores the frames and starts a new
                // set.
                _distoFileService.SaveAsRecent(_dataContext.File);

                _captureController.StoreAndStartNew(preview, _distoFileService);

                Logger.Info("--__--Capture Timing New--__-- after store and start new " + DateTime.Now.TimeOfDay.TotalMilliseconds + "");
            }
            catch (Exception e)
            {
                Logger.Error("Failed to start new data set", e);
                // Failures show a localized message to the user instead of propagating.
                NotifyLocalizedUserInfo("reality_capture.failed_to_start_new");
            }
            finally
            {
                _progressModel.HideAll();
            }
        }

        public NumberOfPoses GetLantatecNumberOfPoses()
        {
            // A missing or unparsable setting leaves the enum's default (zero) value.
            Enum.TryParse(_settingsService.GetSettingValue("lantatec.number_of_poses"), out NumberOfPoses numberOfPoses);
            return numberOfPoses;
        }

        public bool ReviewDurationEnabled => _settingsService.GetSettingBoolValue("lantatec.review_duration_enabled");
        public double ReviewDuration
        {
            get
            {
                // A missing or unparsable setting gives 0.
                double.TryParse(_settingsService.GetSettingValue("lantatec.review_duration"), out double duration);
                return duration;
            }
        }

        public void Abort()
        {
            _captureController.Abort();
        }
    }
}
