/*
 * Builds and runs the reality capture module. The constructor wires the shared services into one
 * capture controller and a work-manager context, registers each page model under its type and
 * makes the capture page the start page. On activation it picks the page to show: it resumes the
 * last scene when the scene page is active without explicit scene arguments, and otherwise falls
 * back to the capture page. On deactivation a valid active scene is added to the recents list,
 * which is saved before base deactivation runs.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.Persistence;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class ModuleRealityCaptureModel : ModuleModel
    {
        public const string ModuleNameId = "home.reality_capture";

        private const int Index = 1;

        private readonly ModuleRealityCaptureData _data;
        public ModuleRealityCaptureData Data => _data;

        private readonly StereoService _stereoService;
        private readonly ISceneService _sceneService;
        private readonly DistoFileService _distoFileService;
        private readonly IBitmapUtility _bitmapUtility;
        private readonly RecentsPersistence _recentsPersistence;
        private readonly DataContext _dataContext;
        private readonly WorkManagerContext _workManagerContext;

        public ModuleRealityCaptureModel(IAnalyticsService analyticsService, DataContext dataContext,
            DeviceInfo deviceInfo, IExportManager exportManager,
            StereoService stereoService, DistoFileService distoFileService, CmiPersistence cmiPersistence,
            ExportPersistence exportPersistence, IDeviceTools deviceTools,
            ProgressContainerModel progressModel, ISystemIo systemIo,
            ISettingsService settingsService, IBitmapUtility bitmapUtility,
            RecentsPersistence recentsPersistence, ISceneService sceneService, IDistoCalibration calibration,
            IDistoSensor sensor)
            : base(ModuleNameId, Index, true, progressModel)
        {
            StartPageType = typeof(PageCaptureModel);

            _dataContext = dataContext;
            _recentsPersistence = recentsPersistence;
            _data = new ModuleRealityCaptureData();

            _stereoService = stereoService;
            _sceneService = sceneService;
            _distoFileService = distoFileService;
            _bitmapUtility = bitmapUtility;

            // One controller instance is shared by the capture page and the capture review page,
            // so state set through one is seen by the other.
            var controller = new CaptureController(analyticsService, settingsService, _sceneService, _stereoService);

            // Typed as RealityCaptureOnly and handed to the document capture list page.
            _workManagerContext = new WorkManagerContext(dataContext, systemIo, cmiPersistence,
                settingsService, recentsPersistence, distoFileService)
            {
                Type = WorkManagerListType.RealityCaptureOnly
            };

            // Pages are keyed by their type, the same key SetActivePage uses to switch between
            // them.
            Pages.Add(typeof(PageCaptureModel), new PageCaptureModel(_stereoService, dataContext, controller, 
                progressModel, settingsService, _distoFileService));

            Pages.Add(typeof(PageCaptureReviewModel), new PageCaptureReviewModel(_stereoService, dataContext, 
                controller, progressModel, settingsService, _distoFileService));
                
            Pages.Add(typeof(PageCalibrationModel), new PageCalibrationModel(_stereoService, 
                calibration, sensor, sceneService, settingsService, progressModel));

            Pages.Add(typeof(PageSceneModel), new PageSceneModel(_sceneService, _stereoService, 
                exportManager, dataContext, 
                distoFileService, progressModel, 
                settingsService, systemIo, _bitmapUtility, deviceInfo));
                
            Pages.Add(typeof(PageMatchingPointModel), new PageMatchingPointModel(_stereoService, settingsService));
            Pages.Add(typeof(PageAmbiguousPointModel), new PageAmbiguousPointModel(_stereoService, settingsService));
            Pages.Add(typeof(PageDocumentGalleryModel), new PageDocumentGalleryModel(_distoFileService));
            Pages.Add(typeof(PageDocumentCaptureListModel), new PageDocumentCaptureListModel(_workManagerContext, dataContext, systemIo));
            Pages.Add(typeof(PageSceneReviewModel), new PageSceneReviewModel(_stereoService, _sceneService));

        }

        protected override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // Times the activation; the elapsed milliseconds are logged at the end.
            DateTime t1 = DateTime.Now;

            // Cases: if the scene page is active and the args are neither ActivateSceneArgs nor
            // DocumentSelectSceneActivationArgs, the last scene is reopened, holding the stereo
            // dataset on success or switching to the capture page on failure. A scene page with
            // one of those args is left as is. Any page other than scene or capture switches to
            // the capture page. The capture page itself is left as is.
            if (ActivePage.GetType() == typeof(PageSceneModel)
                && !(args is ActivateSceneArgs.ActivateSceneArgs
                     || args is DocumentSelectSceneActivationArgs))
            {
                if (_sceneService.ActivateLastScene())
                {
                    _stereoService.HoldDataset();
                }
                else
                {
                    SetActivePage(typeof(PageCaptureModel));    
                }
                
                
            } else if (ActivePage.GetType() != typeof(PageSceneModel) &&
                      ActivePage.GetType() != typeof(PageCaptureModel))
            {
                SetActivePage(typeof(PageCaptureModel));
            }

            TimeSpan processTime = DateTime.Now.Subtract(t1);
            Logger.Info(string.Format("Time activate rc module: {0}ms", processTime.TotalMilliseconds));
        }

        protected override void OnDeactivate()
        {
            // Only a valid active scene is recorded; the data context's current file is added, and
            // recents are saved before base deactivation.
            if (_dataContext.ActiveScene.IsValid) {
                _recentsPersistence.AddSceneToRecents (_dataContext.File);
                _recentsPersistence.SaveRecents ();
            }

            base.OnDeactivate();
        }
    }
}
