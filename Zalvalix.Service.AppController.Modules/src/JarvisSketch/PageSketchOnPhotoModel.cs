/*
 * Page model for drawing over a photo or a rasterized PDF page. The image is held in the tiles
 * service and the drawing in the sketch service. CacheImage receives each image and tracks whether
 * image data exists and whether it is still unsaved. Saving or leaving the page writes the file
 * and compresses the photo into it, but only when image data exists. StorePreview requests a map
 * snapshot, and OnSnapShotComplete turns it into a square thumbnail in the document metadata.
 * Snapping and export handlers are attached in OnActivate and detached in OnDeactivate, so those
 * two calls must stay paired.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvalix.Service.PdfRasterizing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageSketchOnPhotoModel : PageJarvisSketchModel
    {
        /// <summary>
        /// Passed to the rasterizer as the size argument when a PDF page is rendered.
        /// </summary>
        private const int ExpectedPdfSize = 3648;
        /// <summary>
        /// Passed to TakeMapSnapShot as its timeout.
        /// </summary>
        private const int SnapshotTimeout = 10000;

        private readonly IDistoTilesService _distoTilesService;
        private readonly IPdfRasterizer _rasterizer;
        private readonly DrawingImageLayer _imageLayer;
        /// <summary>
        /// True from the moment a new or replaced image is cached until it is persisted. It is one
        /// of the two conditions that make saving or leaving write the file.
        /// </summary>
        private bool _hasUnsavedImage;
        /// <summary>
        /// Set for a new sketch so that the first CacheImage call starts polygon drawing, exactly
        /// once.
        /// </summary>
        private bool _enableDrawPolygon;
        /// <summary>
        /// Set when a photo was extracted before the view had registered ImageReadyAction. OnResume
        /// then invokes that action once.
        /// </summary>
        private bool _pendingImageLoad;
        private bool _hasLoadProgressBar;
        /// <summary>
        /// Forces a preview for a new sketch even when the sketch service reports no modification.
        /// </summary>
        private bool _shouldStorePreview;

        public bool AreSketchOnPhotoOnboardingsOn
        {
            get
            {
                return _settingsService.GetSettingBoolValue("onboarding.sketch_on_photo");
            }
        }

        public DrawingImageLayer ImageLayer
        {
            get => _imageLayer;
        }

        public IDistoTilesService DistoTilesService
        {
            get => _distoTilesService;
        }

        /// <summary>
        /// Invoked when an extracted photo is ready for the view. If it is unset at that moment,
        /// the call is deferred to OnResume.
        /// </summary>
        public Action ImageReadyAction { get; set; }

        public Action PdfSelectedAction { get; set; }

        public string CurrentCameraPhotoPath { get; set; }

        /// <summary>
        /// True when the last cached image had at least one byte; ClearTiles resets it.
        /// </summary>
        public bool HasImageData { get; private set; }

        #region Base methods

        public PageSketchOnPhotoModel(
            ISketchService sketchService,
            DataContext dataContext,
            ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IExportManager exportManager,
            ICmiPersistence cmiPersistence,
            IBitmapUtility bitmapUtility,
            IDistoTilesService distoTilesService,
            IDevicesService devicesService,
            IRecentsPersistence recentsPersistence,
            DistoFileService distoFileService,
            IList<double> takenMeasurements,
            ISystemIo io,
            IWorkManagerContext wmContext,
            IPdfRasterizer rasterizer,
            IRelocation relocation)
            : base(
                sketchService,
                dataContext,
                progressModel,
                settingsService,
                exportManager,
                cmiPersistence,
                bitmapUtility,
                new ViewArea(),
                devicesService,
                io,
                recentsPersistence,
                distoFileService,
                takenMeasurements,
                wmContext,
                relocation)
        {
            _distoTilesService = distoTilesService;
            _rasterizer = rasterizer;

            // Snapping follows the stored setting here, and again whenever the draw controller
            // raises SnappingChanged.
            _sketchController.SketchDrawController.IsSnappingEnabled = _settingsService.GetSettingBoolValue("sketch_on_photo.snapping");

            _imageLayer = new DrawingImageLayer();

            _backModulePage = new ModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel));
        }

        public override void OnActivate(ActivationArgs args)
        {
            Logger.Info("On page model activate");
            // Display options are refreshed and the controller initialized before any document is
            // opened. Handlers are bound before the branch, so both the edit path and the
            // new-sketch path have them.
            _sketchController.SketchDrawController.ActiveLayer.UpdateDisplayOptions(SettingsService);

            _sketchController.Initialize();

            SetupBinding();

            if (args is SettingsUserModalArgs uArgs)
            {
                StartupAction = uArgs.ActionAfterReturn;
            }

            ActivateSketchArgs editArgs = args as ActivateSketchArgs;
            ActivateNewSketchArgs newArgs = args as ActivateNewSketchArgs;
            // Only ActivateNewSketchArgs forces a preview. The back target becomes whichever page
            // sent the activation, replacing the home page set in the constructor.
            _shouldStorePreview = newArgs != null;
            _backModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());
            // Editing an existing document: the progress circle shown here is hidden by
            // ActivateSketch whether opening succeeds or fails.
            if (editArgs != null)
            {
                IsNewSketch = false;
                ProgressModel.ShowProgressCircle();
                _sketchController.SketchDrawController.ResetUndoStack();
                ActivateSketch(editArgs.File, editArgs.SketchId);
            }
            else
            {
                _sketchController.SketchDrawController.UpdateAll();

                if (!(args.Sender.Page is PageDevicesOverviewModel)
                 && !(args.Sender.Page is PageDeviceInfoModel))
                {
                    _sketchController.SketchDrawController.ResetUndoStack();
                }

                // A new sketch resets the view, arms polygon drawing for its first image, and
                // clears any previous tiles. Otherwise the controller is only reinitialized for
                // the sketch already in memory.
                if (newArgs != null)
                {
                    _viewArea.SetToDefaultValues();
                    _enableDrawPolygon = true;
                    IsNewSketch = true;
                    LoadNewSketchOnPhoto();
                }
                else
                {
                    UpdateController();
                }
            }

            // A new sketch never counts as opened from the organiser.
            InternalIsFromOrganiser = CheckIfFromOrganiser(args) && !IsNewSketch;
        }

        public override void OnDeactivate(System.Type newModule, System.Type newPage)
        {
            // The sketch is persisted before the base deactivation, whose empty-sketch removal is
            // skipped here while an image exists. Handlers are released last.
            PersistSketchOnPhoto();
            base.OnDeactivate(newModule, newPage);
            ReleaseBinding();
        }

        public override void SaveRecents()
        {
            // Only a sketch that has an image is added to the recents list.
            if (HasImageData)
            {
                _recentsPersistence.AddDistoFileToRecent(_dataContext.File);
                _recentsPersistence.SaveRecents();
            }
        }

        public override void RemoveCmiFileOnEmptySketch()
        {
            // A document that has an image is kept even when nothing has been drawn on it.
            if (!HasImageData)
            {
                base.RemoveCmiFileOnEmptySketch();
            }
        }

        public override void HandleMeasurement(double measuredLength)
        {
            // A measured length is applied only while a polygon line is being drawn, and Done then
            // ends that drawing step. In any other state the value is ignored.
            if (SketchController.SketchDrawController.IsPolygonLineBuilderActive)
            {
                SketchController.HandleMeasurement(measuredLength);
                SketchController.SketchDrawController.Done();
            }
        }

        public override void Export(ExportType type)
        {
            // Exports DistoFile with the requested type. The finished step comes back through
            // OnExportProgressChanged while the page is bound.
            ExportManager.Export(DistoFile, type);
        }

        public override void MoveActiveDocumentToProject(System.Action<WorkManagerListItem> action)
        {
            // Wraps the current file as a sketch-on-photo list item and hands it to the caller's
            // action.
            WorkManagerListItem documentListItem = new WorkManagerDocumentListItem(_dataContext.File, _systemIo, WorkManagerListType.SketchOnPhoto);

            action(documentListItem);
        }

        public override void StorePreview()
        {
            // A preview needs three things: a snapshot handler, a reason to store (a modification
            // or a new sketch), and something to show (an image or a non-empty sketch).
            if (_mapHandler.SnapshotHandler != null)
            {
                if ((_sketchService.SketchModified || _shouldStorePreview) && (HasImageData || !_sketchService.IsSketchEmpty))
                {
                    try
                    {
                        IsStoringPreview = true;

                        if (_hasLoadProgressBar)
                        {
                            _hasLoadProgressBar = false;
                            return;
                        }

                        // TakeMapSnapShot reports its result through OnSnapShotComplete. A false
                        // return is only logged, and finally hides the progress display either
                        // way.
                        ProgressModel.ShowProgressCircle("sketch.preview.store_sketch");

                        if (!_mapHandler.SnapshotHandler.TakeMapSnapShot(OnSnapShotComplete, SnapshotTimeout))
                        {
                            Logger.Error("Not able to take snapshot");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsStoringPreview = false;
                        Logger.Error("Failed to capture preview", ex);
                    }
                    finally
                    {
                        IsStoringPreview = false;
                        ProgressModel.HideAll();
                    }
                }
            }
        }
        #endregion Base methods

        #region Local methods

        public void HandleModeSelected()
        {
            // Choosing a mode means the sketch is no longer treated as new.
            IsNewSketch = false;
        }

        public void UpdateImageLayer(int width, int height)
        {
            _imageLayer.Update(true, width, height, 0);
        }

        public void SetupNewSketchOnPhoto(bool isSingleSketch)
        {
            _shouldStorePreview = true;
            // A project document is created only for a sketch that is not single while a project
            // file is open; in every other case a single document is created.
            if (!isSingleSketch && CurrentProjectFile != null)
            {
                _sketchService.SetupNewProjectDocument(CurrentProjectFile);
            }
            else
            {
                _sketchService.SetupNewSingleDocument();
            }

            LoadNewSketchOnPhoto();

            InternalIsFromOrganiser = false;
        }

        public void LoadNewSketchOnPhoto()
        {
            // Sets the type on both the document's sketch and the active sketch. It then
            // reinitializes the controller and clears tiles, measurements and the image layer.
            _dataContext.ActiveDocument.Sketch.SketchType = SketchType.SketchOnPhoto;
            _sketchService.ActiveSketch.SketchType = SketchType.SketchOnPhoto;
            UpdateController();
            ClearTiles();
        }

        public void CacheImage(int imageWidth, int imageHeight, byte[] imageData)
        {
            // Polygon drawing starts only on the first image of a new sketch.
            if (_enableDrawPolygon)
            {
                _enableDrawPolygon = false;
                _sketchController.SketchDrawController.DrawPolygon();
            }

            bool hasImageDataBefore = HasImageData;

            HasImageData = imageData != null && imageData.Length > 0;

            // A new or replaced image marks it unsaved; removing the image clears the mark.
            if (hasImageDataBefore != HasImageData || HasImageData)
            {
                _hasUnsavedImage = HasImageData;
            }

            // The image is forwarded to the tiles service even when it is null or empty.
            DistoTilesService.CachePreviewImage(imageWidth, imageHeight, imageData);
        }

        public void SaveImageLocation(string imagePath)
        {
            // Without a path there is no EXIF header to read.
            if (String.IsNullOrEmpty(imagePath))
            {
                return;
            }

            var locationArray = _bitmapUtility.GetLocationFromExifHeader(imagePath);
            SaveLocation(locationArray);
        }

        public void SaveImageLocation(Stream stream)
        {
            var locationArray = _bitmapUtility.GetLocationFromExifHeader(stream);
            SaveLocation(locationArray);
        }

        public void SaveLocation(double[] latLong)
        {
            // A missing or zero coordinate counts as no location. For example, {0.0, 8.5} stores
            // nothing, while {47.4, 8.5} sets latitude 47.4 and longitude 8.5 in the document
            // metadata.
            if (latLong == null || latLong.Length == 0
                || Math.Abs(latLong[0]) <= Double.Epsilon
                || Math.Abs(latLong[1]) <= Double.Epsilon)
            {
                return;
            }

            var locationData = new LocationData
            {
                Latitude = latLong[0],
                Longitude = latLong[1]
            };

            MetaDataHelper.SetLocation(_dataContext.ActiveDocument.Document.MetaData, locationData);
        }

        public void SaveSketchOnPhoto()
        {
            // Does nothing when neither the image nor the sketch changed. The modified flag is
            // reset only after StorePreview, because StorePreview reads that flag to decide
            // whether to take a snapshot.
            if (_hasUnsavedImage || _sketchService.SketchModified)
            {
                _sketchController.SketchDrawController.Done();
                _hasUnsavedImage = false;
                PersistSketchFoto();
                StorePreview();
                _sketchService.ResetSketchModified();
                SaveRecents();
            }
        }

        public void OnResume()
        {
            // Runs a deferred ImageReadyAction at most once.
            if (_pendingImageLoad)
            {
                _pendingImageLoad = false;
                ImageReadyAction?.Invoke();
            }
        }

        public override bool CanExportToJpg()
        {
            return HasImageData;
        }

        public int GetNumberOfPages(Stream pdfStream)
        {
            // Tries up to three times, sleeping 500 ms after each failure. If every attempt fails,
            // the default of 1 page is returned.
            const int start = 0;
            int numberOfPages = 1;
            ProgressModel.ShowProgressCircle("sketch_and_document.import_plan.loading");

            for (int attempt = start; attempt < 3; attempt++)
            {
                try
                {
                    numberOfPages = _rasterizer.GetNumberOfPages(pdfStream);
                    ProgressModel.HideAll();
                    return numberOfPages;
                }
                catch (Exception ex)
                {
                    Logger.Error($"Something went wrong getting the number of pages attempt={attempt + 1}", ex);
                    System.Threading.Thread.Sleep(500);
                }
            }

            ProgressModel.HideAll();
            return numberOfPages;
        }

        public void RasterizePdf(Stream pdfStream, int pageIndex, string fileName, Action updateLayerAction, RasterizeColorFormat rasterizeColorFormat)
        {
            try
            {
                ProgressModel.ShowProgressCircle("sketch_and_document.import_plan.converting_to_jpg");
                // IsNewSketch is cleared before rendering and set back to true if any step fails.
                // The exception is rethrown after it is logged.
                IsNewSketch = false;

                // rasterize pdf to raw bytes
                var image = _rasterizer.Render(pdfStream, ExpectedPdfSize, pageIndex, rasterizeColorFormat);

                // encode to jpeg
                var jpg = _bitmapUtility.CreateJpgImage(image.Width, image.Height, image.Data);

                // Any existing file at the path is replaced by the encoded JPEG. updateLayerAction
                // runs only after the output stream is closed.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                using (var outputStrem = File.Create(fileName))
                {
                    outputStrem.Write(jpg, 0, jpg.Length);
                }
                updateLayerAction();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to rasterize image", ex);
                IsNewSketch = true;
                throw;
            }
            finally
            {
                ProgressModel.HideAll();
            }
        }
        #endregion Local methods

        #region Private methods

        /// <summary>
        /// Reinitializes the controller, redraws everything, empties the undo stack and notifies
        /// the view of its bounds.
        /// </summary>
        private void UpdateController()
        {
            Logger.Info("Update draw controller");
            _sketchController.Initialize();
            _sketchController.SketchDrawController.RefreshEditLayer();
            _sketchController.SketchDrawController.UpdateAll();
            _sketchController.SketchDrawController.ResetUndoStack();
            _sketchController.NotifyViewBoundsChanged();
        }

        private void ClearTiles()
        {
            // Returns the page to a new sketch with no image, removing all tiles, measurements and
            // image layer state.
            HasImageData = false;
            _distoTilesService.RemoveAllTiles();
            _takenMeasurements.Clear();
            _imageLayer.Reset();
            IsNewSketch = true;
        }

        private void PersistSketchOnPhoto()
        {
            // Writes only when the image or the sketch changed. Unlike SaveSketchOnPhoto, it takes
            // no preview, does not reset the modified flag and does not touch the recents list.
            if (_hasUnsavedImage || _sketchService.SketchModified)
            {
                _sketchController.SketchDrawController.Done();
                _hasUnsavedImage = false;
                PersistSketchFoto();
            }
        }

        private void OnSnapShotComplete(string base64Data)
        {
            // Empty snapshot data is only logged. Otherwise the data is squared with 512 as its
            // size argument and stored as the Thumbnail metadata value. Storing is marked finished
            // on every path.
            if (!String.IsNullOrEmpty(base64Data))
            {
                try
                {
                    var imageBytes = Convert.FromBase64String(base64Data);
                    var squareData = _bitmapUtility.CreateSquaredImageForOrganiserPreview(imageBytes, 512);
                    var squareBase64 = Convert.ToBase64String(squareData);
                    _dataContext.ActiveDocument.SetMetataData("Thumbnail", squareBase64, true);
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to convert image", ex);
                }
                finally
                {
                    IsStoringPreview = false;
                }
            }
            else
            {
                Logger.Error("Recieved empty snapshot");
            }

            IsStoringPreview = false;
        }

        private void ActivateSketch(DistoFile file, IdType sketchId)
        {
            try
            {
                // The modified flag is reset right after opening, so only later edits count as
                // changes.
                _sketchService.ActivateDocument(file, sketchId);
                _sketchService.ResetSketchModified();
                // Only a sketch-on-photo document has a photo to extract. First throws when no
                // document has the id, and the catch below logs that case.
                if (file.Documents.First(document => document.Id.Equals(sketchId)).Sketch.SketchType == SketchType.SketchOnPhoto)
                {
                    _cmiPersistence.ExtractSketchFoto(file, sketchId);
                    // If the view has not registered its action yet, the load is remembered for
                    // OnResume.
                    if (ImageReadyAction != null)
                    {
                        ImageReadyAction();
                    }
                    else
                    {
                        _pendingImageLoad = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to deploy and load sketch", ex);
            }
            finally
            {
                ProgressModel.HideAll();
            }
        }

        private void SetupBinding()
        {
            _sketchController.SketchDrawController.SetupBinding();
            // Every handler added here has a matching removal in ReleaseBinding, which
            // OnDeactivate calls.
            _sketchController.SketchDrawController.SnappingChanged += OnSnappingChanged;

            ExportManager.DisplayExportInfo += OnDisplayExportInfo;
            ExportManager.UserInfoOccured += OnUserInfoOccured;
            ExportManager.ExportProgress += OnExportProgressChanged;
        }

        private void ReleaseBinding()
        {
            _sketchController.SketchDrawController.ReleaseBinding();
            _sketchController.SketchDrawController.SnappingChanged -= OnSnappingChanged;

            ExportManager.DisplayExportInfo -= OnDisplayExportInfo;
            ExportManager.UserInfoOccured -= OnUserInfoOccured;
            ExportManager.ExportProgress -= OnExportProgressChanged;
        }

        private void OnSnappingChanged(object sender, EventArgs e)
        {
            _sketchController.SketchDrawController.IsSnappingEnabled = _settingsService.GetSettingBoolValue("sketch_on_photo.snapping");
        }

        private void PersistSketchFoto()
        {
            // Nothing is written without an image, or without a document whose sketch is the
            // active one. Otherwise the file is saved and the photo compressed into that document.
            if (!HasImageData)
            {
                return;
            }

            var document = _dataContext.File.Documents.FirstOrDefault(d => d.Sketch == SketchService.ActiveSketch);
            if (document == null)
            {
                return;
            }

            _cmiPersistence.SaveDistoFile(_dataContext.File);
            _cmiPersistence.CompressSketchFoto(_dataContext.File, document.Id);
        }

        private void OnExportProgressChanged(object sender, ExportProgressArgs e)
        {
            if (e.Step == ExportProgressSteps.Finished)
            {
                // The export has finished: the file is opened and the user told.
                ExportManager.ExportFile();
            }
        }
        #endregion Private methods
    }
}
