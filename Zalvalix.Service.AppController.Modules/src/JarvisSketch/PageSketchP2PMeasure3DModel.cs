/*
 * Page model for 3D point-to-point measuring. It extends the base P2P page with rendering, sketch
 * activation and export. Activation loads the sketch on a background task while a spinner stays up
 * for at least one second, then rebuilds the 3D layer from the controller's sketch. JPG export
 * goes straight to the export manager. Other export types first take a map snapshot, store it as a
 * compressed photo in the file, start a Measure3D export, and call ExportFile when the export
 * manager reports Finished. SetupBindings and ReleaseBindings add and remove the same four
 * handlers and must be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.Imu;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;


namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageSketchP2PMeasure3DModel : PageJarvisP2PModel, IExportPageModel
    {
        /// <summary>
        /// Passed as the timeout argument of the map snapshot call for non-JPG exports.
        /// </summary>
        private const int TimeoutScreenshot = 10000;
        /// <summary>
        /// Minimum spinner time in milliseconds, compared against TotalMilliseconds and passed to
        /// Thread.Sleep.
        /// </summary>
        private const int MinTimeLoadingSpinner = 1000;

        private readonly IExportManager _exportManager;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Set by Export and read later in StartExport, after the snapshot callback. A second
        /// Export call before that callback changes the type that is exported.
        /// </summary>
        private ExportType _currentExportType;

        public event EventHandler FunctionUpdated;

        public event EventHandler HorizontalAxesDefined;

        public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

        public PageSketchP2PMeasure3DModel(ProgressContainerModel progressModel,
            IP2PController p2pController,
            IDistoSensor distoSensor,
            ViewArea viewArea,
            ISketchService sketchService,
            ISettingsService settingsService,
            IDevicesService devicesService,
            DataContext dataContext,
            ICmiPersistence cmiPersistence,
            IList<double> takenMeasurements,
            IBitmapUtility bitmapUtility,
            IRecentsPersistence recentsPersistence,
            IExportManager exportManager)
            : base(progressModel, p2pController, distoSensor, viewArea, sketchService, settingsService, devicesService, dataContext, cmiPersistence, takenMeasurements, bitmapUtility, recentsPersistence)
        {
            _exportManager = exportManager;
            _settingsService = settingsService;
        }

        public override bool ShouldShowOnboardingsDialog => _settingsService.GetSettingBoolValue("onboarding.measure_3d");

        public bool IsSketchEmpty => InternalSketchService.IsSketchEmpty;

        #region Export

        private void ExportToJpg()
        {
            if (CanExportToJpg())
            {
                _exportManager.Export(DistoFile, ExportType.Jpg);
            }
        }

        /// <summary>
        /// JPG export is silently skipped when the sketch is empty or when no snapshot handler
        /// exists.
        /// </summary>
        private bool CanExportToJpg()
        {
            return !IsSketchEmpty && MapHandler.SnapshotHandler != null;
        }

        /// <summary>
        /// Non-JPG types skip the CanExportToJpg check. A null snapshot handler therefore throws
        /// inside the task, where the error is logged and the progress dialog hidden. On success,
        /// the snapshot callback continues the chain in StoreJpgForPdfExport.
        /// </summary>
        public void Export(ExportType type)
        {
            _currentExportType = type;
            if (type == ExportType.Jpg)
            {
                ExportToJpg();
            }
            else
            {
                var task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        ProgressModel.ShowProgressCircle();
                        MapHandler.SnapshotHandler.TakeMapSnapShotForJpgExport(StoreJpgForPdfExport, TimeoutScreenshot);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error("Something went wrong in TakeMapSnapShotForJpgExport", exception);
                        ProgressModel.HideAll();
                    }
                });
            }
        }

        /// <summary>
        /// Does nothing while the controller is empty; otherwise it calls Done(true) and then
        /// raises FunctionUpdated.
        /// </summary>
        public void UpdateSketchWithCurrentController()
        {
            if (!P2PController.IsEmpty)
            {
                P2PController.Done(true);
                NotifyFunctionUpdated();
            }
        }

        #endregion

        /// <summary>
        /// Loads the sketch only for ActivateSketchArgs that are not a move. The drawing is first
        /// reset to an empty MeasurePhoto3D sketch so no earlier content shows while loading. The
        /// finally block always hides the spinner, even after an error.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            if (args is ActivateSketchArgs sketchArgs && !sketchArgs.ComingFromMove)
            {
                Task.Factory.StartNew(() =>
                {
                    DateTime before = DateTime.Now;
                    try
                    {
                        DrawingSketchModel.Update(new Sketch3D(SketchType.MeasurePhoto3D), true, false);
                        ProgressModel.ShowProgressCircle();
                        TryActivateSketch(sketchArgs);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    finally
                    {
                        WaitForSpinner(before);
                    }
                });
            }
        }

        /// <summary>
        /// Sleeps for the rest of the minimum time. Example: a load of 300 ms sleeps 700 ms, while
        /// a load of 1000 ms or more, or a negative difference from a clock change, does not sleep.
        /// HideAll runs in every case.
        /// </summary>
        private void WaitForSpinner(DateTime dateTimeBefore)
        {
            try
            {
                DateTime dateTimeAfter = DateTime.Now;
                TimeSpan differance = dateTimeAfter - dateTimeBefore;
                if (differance.TotalMilliseconds >= 0 && differance.TotalMilliseconds < MinTimeLoadingSpinner)
                {
                    Thread.Sleep(MinTimeLoadingSpinner - (int)differance.TotalMilliseconds);
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                ProgressModel.HideAll();
            }
        }

        /// <summary>
        /// Raises the sketch-loaded notification before the base restart runs.
        /// </summary>
        protected override void RestartP2P()
        {
            NotifySketchLoaded();
            base.RestartP2P();
        }

        #region Model event binding
        public override void SetupBindings()
        {
            base.SetupBindings();
            _exportManager.DisplayExportInfo += OnDisplayExportInfo;
            _exportManager.UserInfoOccured += OnUserInfoOccured;
            _exportManager.ExportProgress += OnExportProgressChanged;
            Internalp2PController.HorizontalAxesDefined += OnHorizontalAxesDefined;
        }

        public override void ReleaseBindings()
        {
            base.ReleaseBindings();
            _exportManager.DisplayExportInfo -= OnDisplayExportInfo;
            _exportManager.UserInfoOccured -= OnUserInfoOccured;
            _exportManager.ExportProgress -= OnExportProgressChanged;
            Internalp2PController.HorizontalAxesDefined -= OnHorizontalAxesDefined;
        }

        private void OnHorizontalAxesDefined(object sender, EventArgs e)
        {
            HorizontalAxesDefined?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        protected override void UpdateDisplay()
        {
            UpdateLayer();
        }

        /// <summary>
        /// Secure-point or relocation mode chooses the factory that includes secure points, and the
        /// same flag goes to the drawing model. The grid is built from the generated 3D sketch
        /// before the origin is added.
        /// </summary>
        private void UpdateLayer()
        {
            Sketch sketch = Internalp2PController.GetSketch();
            Sketch3D sketch3D;
            var safetyMeasurementMode = P2PController.SecurePointFunctionSelected || P2PController.RelocationFunctionSelected;
            if (safetyMeasurementMode)
            {
                sketch3D = Sketch3DFactory.GenerateWithSecurePoints(sketch);
            }
            else
            {
                sketch3D = Sketch3DFactory.Generate(sketch);
            }
            sketch3D.Grid = GroundGridFactory.GenerateGrid(sketch3D);
            sketch3D.AddOrigin();
            DrawingSketchModel.Update(sketch3D, true, safetyMeasurementMode);
        }

        /// <summary>
        /// Errors are logged and swallowed, so TryActivateSketch still updates the layer and
        /// signals loaded after a failed activation.
        /// </summary>
        private void ActivateSketch(DistoFile file, IdType sketchId, bool isReopened)
        {
            try
            {
                InternalSketchService.ActivateDocument(file, sketchId);
                UpdateReadOnlyIfNecessary(isReopened);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to deploy and load sketch", e);
            }
        }

        /// <summary>
        /// IsReopened is written on every activation, but the controller is refreshed from the
        /// active sketch only for a reopened sketch.
        /// </summary>
        private void UpdateReadOnlyIfNecessary(bool isReopened)
        {
            InternalSketchService.ActiveSketch.IsReopened = isReopened;
            if (isReopened)
            {
                Internalp2PController.UpdateWithActiveSketch(true);
            }
        }

        private void TryActivateSketch(ActivateSketchArgs sketchArgs)
        {
            try
            {
                // Zoom-to-fit is requested before loading, so the first layer update fits the
                // view.
                ViewArea.ZoomToFitRequired = true;
                // A sketch opened without a visible P2P view counts as reopened.
                ActivateSketch(sketchArgs.File, sketchArgs.SketchId, !sketchArgs.P2PVisible);
                UpdateLayer();
                SketchLoadedEvent.Set();
                NotifySketchLoaded();
            }
            catch (Exception e)
            {
                Logger.Error("Error in OnActivate", e);
            }
        }

        #region Export

        /// <summary>
        /// Snapshot callback for non-JPG export. StoreJpgImage swallows its own errors, so the
        /// export starts even if the photo was not stored.
        /// </summary>
        private void StoreJpgForPdfExport(string base64Data)
        {
            StoreJpgImage(base64Data);
            StartExport();
        }

        /// <summary>
        /// An invalid base64 string throws FormatException, which is caught and logged along with
        /// any persistence error.
        /// </summary>
        protected override void StoreJpgImage(string base64Data)
        {
            try
            {
                var photoBytes = Convert.FromBase64String(base64Data);
                CmiPersistence.CompressP2PMeasure3DPhoto(InternalDataContext.File, InternalSketchService.ActiveDocument.Id, photoBytes);
            }
            catch (Exception e)
            {
                Logger.Error("Can't create jpg or export it", e);
            }
        }

        private void StartExport()
        {
            _exportManager.ExportMeasure3D(InternalDataContext.File, _currentExportType);
        }

        private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs e)
        {
            DisplayExportInfoDialog?.Invoke(sender, e);
        }

        private void OnUserInfoOccured(object sender, UserInfoEventArgs e)
        {
            NotifyUserInfo(e);
        }

        /// <summary>
        /// Only the Finished step matters here: it makes the export manager write out the file.
        /// </summary>
        private void OnExportProgressChanged(object sender, ExportProgressArgs e)
        {
            if (e.Step == ExportProgressSteps.Finished)
            {
                _exportManager.ExportFile();
            }
        }

        private void NotifyFunctionUpdated()
        {
            FunctionUpdated?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Writes the same setting that ShouldShowOnboardingsDialog reads.
        /// </summary>
        public void SetShowOnboardings(bool enabled)
        {
            _settingsService.SetSettingValue("onboarding.measure_3d", enabled);
        }
    }
}
