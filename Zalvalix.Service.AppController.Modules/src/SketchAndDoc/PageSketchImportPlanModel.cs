/*
 * Page model for a sketch drawn over an imported plan image, with the image tiles held in the
 * stereo service. Activation branches on the argument type. Opening an existing sketch extracts
 * its stored photo and runs ImageReadyAction, or defers it to CheckPendingActions when no action
 * is set yet. A new sketch is switched to Plan type with its tiles cleared; other arguments
 * refresh the draw controller. HasImageData and _hasUnsavedImage, both set by CacheImage, decide
 * whether the sketch is persisted, previewed, added to recents or removed when empty. Deactivation
 * saves before releasing bindings, and saves from every instance are serialised through a static
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.SketchAndDoc.PdfRasterizing;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.PdfRasterizing;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PageSketchImportPlanModel : PageSketchModel
    {
        /// <summary>
        /// Static, so PersistSketch calls from any instance of this page never overlap.
        /// </summary>
        private static readonly object PersistLock = new object();
        private const int ExpectedPdfSize = 3648;
        /// <summary>
        /// A coordinate whose magnitude is at or below this counts as missing GPS data.
        /// </summary>
        private const double ToleranceLongLat = 0.0001;
        private readonly IStereoService _stereoService;
        private readonly DrawingSketchImportPlanModel _sketchImportPlanModel;
        
        /// <summary>
        /// Set to HasImageData whenever image presence changes in CacheImage, and cleared after
        /// SaveSketchImportPlan.
        /// </summary>
        private bool _hasUnsavedImage;
        /// <summary>
        /// Set when a photo is extracted before ImageReadyAction is assigned; CheckPendingActions
        /// consumes it.
        /// </summary>
        private bool _pendingImageLoad;
        /// <summary>
        /// Forces a preview for a new sketch even when nothing was edited.
        /// </summary>
        private bool _shouldStorePreview;

        public event EventHandler PdfToJpgConverted;

        public PageSketchImportPlanModel(IStereoService stereoService, ISketchService sketchService, DataContext dataContext, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, ICmiPersistence cmiPersistence, IBitmapUtility bitmapUtility, ViewArea viewArea, ISystemIo systemIo, IRecentsPersistence recentsPersistence, DistoFileService distoFileService, WorkManagerContext wmContext, IPdfRasterizer rasterizer, IRelocation relocation)
            : base(sketchService, dataContext, progressModel, settingsService, exportManager, cmiPersistence, bitmapUtility, viewArea, systemIo, recentsPersistence, distoFileService, wmContext, relocation)
        {
            _stereoService = stereoService;
            _sketchImportPlanModel = new DrawingSketchImportPlanModel(DrawingSketchModel);
            // Starts from the setting; OnSnappingChanged keeps it in sync afterwards.
            _sketchController.SketchDrawController.IsSnappingEnabled = SnappingEnabled;
        }

        private bool SnappingEnabled => _settingsService.GetSettingBoolValue("sketch_import_plan.snapping");

        /// <summary>
        /// The Download folder on external storage.
        /// </summary>
        public string CurrentPath => Path.Combine(_systemIo.ExternalStoragePath, "Download");

        public IDictionary<string, string> Favorites
        {
            get
            {
                // Builds a new dictionary on every read, so changes made by callers are not kept.
                IDictionary<string, string> directories = new Dictionary<string, string>();
                directories.Add("ExtStorage", _systemIo.ExternalStoragePath);
                directories.Add("AppStorage", _systemIo.AppStoragePath);

                return directories;
            }
        }

        public IList<string> Extensions
        {
            get
            {
                var extensions = new List<string>();
                extensions.Add(".pdf");
                return extensions;

            }
        }

        public IStereoService StereoService
        {
            get { return _stereoService; }
        }

        public DrawingSketchImportPlanModel SketchImportPlanModel
        {
            get { return _sketchImportPlanModel; }
        }

        public bool HasImageData { get; private set; }

        public Action ImageReadyAction { get; set; }
        
        public string CurrentImagePath { get; set; }

        public override void OnActivate(ActivationArgs args)
        {
            // The controller and bindings are set up before any argument-specific branch, since
            // ActivateSketch and UpdateController both use them.
            _sketchController.Initialize();
            SetupBinding();
            CheckSettingsUserModalAction(args);


            var menuArgs = args as MenuActivationArgs;
            var activateSketchArgs = args as ActivateSketchArgs;
            var activateNewSketchArgs = args as ActivateNewSketchArgs;
            var measureArguments = args as MeasureDistoResponseArgs;

            // Menu activation keeps the current sketch as it is, with no reload.
            if (menuArgs != null)
            {
                IsNewSketch = false;
            }
            else if (activateSketchArgs != null)
            {
                IsNewSketch = false;
                // The progress circle is hidden by the finally block in ActivateSketch, whether
                // loading succeeds or fails.
                ProgressModel.ShowProgressCircle();
                ActivateSketch(activateSketchArgs.File, activateSketchArgs.SketchId);
            }
            else if (measureArguments != null)
            {
                HandleDistoResponse(measureArguments);
            }
            else
            {
                // This branch handles new-sketch arguments and any other argument type.
                CheckAddToBackStack(args);
                _sketchController.SketchDrawController.UpdateAll();
                // Changes arriving with activation are dropped from undo, and the modified flag is
                // reset, so they alone do not make SaveSketchImportPlan write anything.
                if (_sketchService.SketchModified)
                {
                    _sketchController.SketchDrawController.ResetUndoStack();
                    _sketchService.ResetSketchModified();
                }

                if (activateNewSketchArgs != null)
                {
                    IsNewSketch = true;
                    // Together with the ClearTiles call inside LoadNewSketchImportPlan, this marks
                    // the sketch as new and due for a preview on the next save.
                    _shouldStorePreview = true;
                    ShouldShowOnboardings = true;

                    LoadNewSketchImportPlan();
                }
                else
                {
                    IsNewSketch = false;
                    UpdateController();
                }
                NotifySketchLoaded();
            }
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            // Saving runs first. RemoveCmiFileOnEmptySketch then acts only when there is no image
            // data.
            SaveSketchImportPlan();
            RemoveCmiFileOnEmptySketch();
            
            ReleaseBinding();

            // Progress stays visible when moving to the document import plan page.
            if (newPage != typeof(PageDocumentImportPlanModel))
            {
                ProgressModel.HideAll();
            }
        }

        public override void StorePreview()
        {
            if (_mapHandler.SnapshotHandler != null)
            {
                // A snapshot is taken only when there is something new (edits or a forced preview)
                // and something to show (an image or a non-empty sketch).
                if ((_sketchService.SketchModified || _shouldStorePreview) && (HasImageData || !_sketchService.IsSketchEmpty))
                {
                    try
                    {
                        IsStoringPreview = true;
                        ProgressModel.ShowProgressCircle("sketch.preview.store_sketch");
                        // The snapshot completes asynchronously;
                        // OnSketchImportPlanSnapShotComplete stores the thumbnail.
                        if (!_mapHandler.SnapshotHandler.TakeMapSnapShot(OnSketchImportPlanSnapShotComplete, TimeoutSnapshot))
                        {
                            Logger.Error("Not able to take snapshot");
                        }
                    }
                    catch (Exception e)
                    {
                        IsStoringPreview = false;
                        Logger.Error("Failed to capture preview", e);
                    }
                    finally
                    {
                        IsStoringPreview = false;
                    }
                }
            }
        }

        public void CheckPendingActions()
        {
            if (_pendingImageLoad)
            {
                // Cleared before invoking, so a deferred load runs at most once.
                _pendingImageLoad = false;

                ImageReadyAction?.Invoke();
            }
        }

        public void LoadNewSketchImportPlan()
        {
            // Both the document's sketch and the active sketch are set to Plan.
            _dataContext.ActiveDocument.Sketch.SketchType = SketchType.Plan;
            _sketchService.ActiveSketch.SketchType = SketchType.Plan;
            UpdateController();
            // ClearTiles also drops image data, empties the tile cache and the image layer, and
            // marks the sketch as new.
            ClearTiles();
        }

        public void HandleModeSelected()
        {
            IsNewSketch = false;
        }

        public void SaveImageLocation(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
                return;

            var gpsData = _bitmapUtility.GetLocationFromExifHeader(imagePath);
            if (gpsData != null && gpsData.Length != 0)
            {
                // Both latitude and longitude must exceed the tolerance in magnitude. For example,
                // (47.4, 0.00005) is not stored.
                if (Math.Abs(gpsData[0]) > ToleranceLongLat && Math.Abs(gpsData[1]) > ToleranceLongLat)
                {
                    var locationData = new LocationData()
                    {
                        Latitude = gpsData[0],
                        Longitude = gpsData[1]
                    };

                    MetaDataHelper.SetLocation(_dataContext.ActiveDocument.Document.MetaData, locationData);
                }
            }
        }

        public void CacheImage(int imageWidth, int imageHeight, byte[] imageData)
        {
            // Only a change in presence updates _hasUnsavedImage. Loading the first image sets it
            // true and clearing the image sets it false, but replacing one image with another
            // leaves it unchanged.
            bool oldHasImageData = HasImageData;
            HasImageData = imageData != null && imageData.Length > 0;
            if (oldHasImageData != HasImageData)
            {
                _hasUnsavedImage = HasImageData;
            }

            // The data reaches the stereo service even when it is null or empty.
            _stereoService.LoadImage(imageWidth, imageHeight, imageData, EDistoImageTileCache.Primary);
        }

        public void UpdateImageLayer(int width, int height)
        {
            SketchImportPlanModel.UpdateImageLayer(width, height);
        }

        public void PersistSketch()
        {
            lock (PersistLock)
            {
                // Returns early when there is no unsaved image and no sketch change.
                if (!_hasUnsavedImage && !SketchService.SketchModified)
                    return;
                
                // The draw controller's current operation is finished before the image check. A
                // sketch without an image therefore has its edit closed out but nothing written.
                _sketchController.SketchDrawController.Done();

                if (!HasImageData)
                    return;

                // The document is found by reference to the active sketch. If none matches,
                // nothing is saved and the modified flag stays set.
                var document = _dataContext.File.Documents.FirstOrDefault(d => d.Sketch == SketchService.ActiveSketch);
                if (document != null)
                {
                    // The file is written first, then the photo of the matched document is
                    // compressed.
                    _cmiPersistence.SaveDistoFile(_dataContext.File);
                    _cmiPersistence.CompressSketchFoto(_dataContext.File, document.Id);

                    SketchService.ResetSketchModified();
                }
            }
        }

        public override void RemoveCmiFileOnEmptySketch()
        {
            // A sketch with an image is kept even when its drawing is empty.
            if (!HasImageData)
            {
                base.RemoveCmiFileOnEmptySketch();
            }
        }

        public override void SaveRecents()
        {
            // Only sketches with an image are added to recents.
            if (HasImageData)
            {
                _recentsPersistence.AddDistoFileToRecent(_dataContext.File);
                _recentsPersistence.SaveRecents();
            }
        }

        public void ActivateButton()
        {
            _sketchController.SketchDrawController.DrawPolygon();
        }

        #region Private Methods

        protected override void OnSnappingChanged(object sender, EventArgs e)
        {
            _sketchController.SketchDrawController.IsSnappingEnabled = SnappingEnabled;
        }

        private void OnSketchImportPlanSnapShotComplete(string base64Data)
        {
            try
            {
                if (!string.IsNullOrEmpty(base64Data))
                {
                    try
                    {
                        // Decodes the base64 snapshot, squares it to 512 for the organiser and
                        // stores it as Thumbnail metadata. Any error is logged and the thumbnail
                        // is left unchanged.
                        byte[] imageData = Convert.FromBase64String(base64Data);

                        var squaredImageData = _bitmapUtility.CreateSquaredImageForOrganiserPreview(imageData, 512);

                        string base64PreviewData = Convert.ToBase64String(squaredImageData);
                        _dataContext.ActiveDocument.SetMetataData("Thumbnail", base64PreviewData, true);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Failed to convert image", e);
                    }
                }
                else
                    Logger.Error("Recieved empty snapshot");
            }
            finally
            {
                // Cleared whether the snapshot was empty, invalid or stored.
                IsStoringPreview = false;
            }
        }

        private void ActivateSketch(DistoFile file, IdType sketchId)
        {
            try
            {
                _sketchService.ActivateDocument(file, sketchId);
                _sketchService.ResetSketchModified();

                // First throws when no document has this id; the catch logs it and the finally
                // hides progress.
                var document = file.Documents.First(
                    document1 => document1.Id.Equals(sketchId));
                if (document.Sketch.SketchType == SketchType.Plan)
                {
                    _cmiPersistence.ExtractSketchFoto(file, sketchId);

                    // If the view has not registered its handler yet, the load is deferred to
                    // CheckPendingActions.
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
            catch (Exception e)
            {
                Logger.Error("Failed to deploy and load sketch", e);
            }
            finally
            {
                ProgressModel.HideAll();
            }
        }

        private void SaveSketchImportPlan()
        {
            if (!_hasUnsavedImage && !_sketchService.SketchModified)
                return;

            // Example: an edited existing sketch has _shouldStorePreview false and modified true.
            // The preview is forced for this save only, then the flag goes back to false.
            var shouldStorePreview = _shouldStorePreview;
            _shouldStorePreview |= _sketchService.SketchModified;
            PersistSketch();
            StorePreview();
            _shouldStorePreview = shouldStorePreview;
            // Reset after PersistSketch and StorePreview, because both read the modified flag.
            _sketchService.ResetSketchModified();
            SaveRecents();
            // Cleared last, so a later save without new changes returns early.
            _hasUnsavedImage = false;
        }

        private void UpdateController()
        {
            Logger.Info("Update draw controller");

            // A full refresh that also resets undo, so undo history never spans a reload.
            _sketchController.Initialize();
            _sketchController.SketchDrawController.RefreshEditLayer();
            _sketchController.SketchDrawController.UpdateAll();
            _sketchController.SketchDrawController.ResetUndoStack();
            _sketchController.NotifyViewBoundsChanged();
        }

        private void ClearTiles()
        {
            HasImageData = false;
            _stereoService.RemoveImageTiles(EDistoImageTileCache.Primary);
            _sketchImportPlanModel.Layer.Reset();
            // Every call marks the sketch as new, including the one from LoadNewSketchImportPlan.
            IsNewSketch = true;
        }

        private void NotifyJpgConverted()
        {
            PdfToJpgConverted?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
