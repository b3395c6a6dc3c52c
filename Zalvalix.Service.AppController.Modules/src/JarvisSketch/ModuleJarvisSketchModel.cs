/*
 * Assembles the sketch module. The constructor creates one P2P controller, one excavation
 * controller, one view area and one work-manager context, hands these same instances to several
 * page models, and registers every page in Pages keyed by its own type. Because the objects are
 * shared, a change made through one page, such as the snapping flag or the view area, is what the
 * other pages see too. Activation runs the base activation and then initializes the tag store.
 * Both the kept-data and the new-data lookups return the plan sketch page.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Core.DistoMath;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.PdfRasterizing;
using Zalvalix.Service.P2P.Excavation;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class ModuleJarvisSketchModel : JarvisModuleModel
    {
        #region Fields
        private readonly IRecentsPersistence _recentsPersistence;
        /// <summary>
        /// Built here rather than injected. The plan, P2P, 3D-measure, 3D and photo pages all
        /// receive this one instance.
        /// </summary>
        private readonly P2P.P2PController _p2pController;
        /// <summary>
        /// Wraps the same sketch service plus the excavation calculator, and is given only to the
        /// excavation page.
        /// </summary>
        private readonly ExcavationController _excavationController;
        private readonly DistoFileService _distoFileService;
        private readonly DataContext _dataContext;
        private readonly ICmiPersistence _cmiPersistence;
        /// <summary>
        /// One view area shared by the plan, P2P, excavation and 3D-measure pages.
        /// </summary>
        private readonly ViewArea _viewArea;
        private readonly ISketchService _sketchService;
        /// <summary>
        /// Shared by the plan page, the photo page and the project details page, so all three work
        /// on the same list context.
        /// </summary>
        private readonly WorkManagerContext _workManagerContext;
        #endregion

        #region Constructor
        public ModuleJarvisSketchModel(
            ISketchService sketchService,
            DataContext dataContext,
            IDistoSensor sensor,
            ICeresSolver solver,
            ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IExportManager exportManager,
            ICmiPersistence cmiPersistence,
            IBitmapUtility bitmapUtility,
            IRecentsPersistence recentsPersistence,
            ISystemIo systemIo,
            IDevicesService devicesService,
            IDistoTilesService distoTilesService,
            DistoFileService distoFileService,
            INumberLocalization numberLocalization,
            IExcavationCalculator excavationCalculator,
            IPdfRasterizer rasterizer)
            : base(
                "",
                0,
                true,
                sketchService,
                devicesService,
                settingsService,
                progressModel)
        {
            _distoFileService = distoFileService;
            _sketchService = sketchService;
            _dataContext = dataContext;
            _cmiPersistence = cmiPersistence;
            _recentsPersistence = recentsPersistence;
            // The shared objects must be created before any page, because every page constructor
            // below takes them as arguments. Building a page above these lines would pass it null.
            _p2pController = new P2P.P2PController(sketchService);
            _excavationController = new ExcavationController(sketchService, excavationCalculator);
            // Snapping is switched on once here, before any page gets the controller. Pages then
            // see whatever value the shared controller holds.
            _p2pController.P2PSnappingEnabled = true;
            // The object initializer starts the context on the all-items list type.
            _workManagerContext = new WorkManagerContext(dataContext, systemIo, cmiPersistence, settingsService, recentsPersistence, distoFileService)
            { Type = WorkManagerListType.AllList };
            _viewArea = new ViewArea();

            var pageModel = new PageSketchOnPlanModel(sketchService, dataContext, progressModel,
                settingsService, exportManager,
                cmiPersistence, bitmapUtility, _viewArea, devicesService, systemIo,
                recentsPersistence, distoFileService, _takenMeasurements, _workManagerContext, _p2pController);

            var pageP2PSketch = new PageJarvisP2PModel(progressModel, _p2pController,
                sensor, _viewArea, _sketchService, settingsService, devicesService,
                _dataContext, _cmiPersistence, _takenMeasurements, bitmapUtility, recentsPersistence);
            // The excavation controller goes into the parameter that the P2P page base treats as
            // its P2P controller, so this page measures through the excavation controller.
            var pageExcavation = new PageExcavationModel(progressModel, _excavationController,
                sensor, _viewArea, _sketchService, settingsService, devicesService,
                _dataContext, _cmiPersistence, _takenMeasurements, bitmapUtility, recentsPersistence);
            var pageP2PMeasure3D = new PageSketchP2PMeasure3DModel(progressModel, _p2pController,
                sensor, _viewArea, _sketchService, settingsService, devicesService, _dataContext,
                _cmiPersistence, _takenMeasurements, bitmapUtility, recentsPersistence, exportManager);
            var pageSmartRoom = new PageSmartRoomModel(sensor, solver, sketchService, devicesService,
                settingsService, _dataContext, _cmiPersistence, progressModel);
            // The P2P controller is passed as the relocation argument of the 3D page. That page's
            // edit and relocation checks therefore read the same controller the P2P pages measure
            // with.
            var page3d = new PageJarvisSketch3DModel(sketchService, devicesService, _p2pController);
            var pageSketchOnPhoto = new PageSketchOnPhotoModel(sketchService, dataContext, progressModel,
                settingsService, exportManager, cmiPersistence, bitmapUtility, distoTilesService, devicesService,
                recentsPersistence, distoFileService, _takenMeasurements, systemIo, _workManagerContext, rasterizer, _p2pController);

            // Each page type is used as a key once, so navigation can fetch a page by its type.
            Pages.Add(typeof(PageSketchOnPlanModel), pageModel);
            Pages.Add(typeof(PageJarvisP2PModel), pageP2PSketch);
            Pages.Add(typeof(PageExcavationModel), pageExcavation);
            Pages.Add(typeof(PageSketchP2PMeasure3DModel), pageP2PMeasure3D);
            Pages.Add(typeof(PageSmartRoomModel), pageSmartRoom);
            Pages.Add(typeof(PageJarvisSketch3DModel), page3d);

            // This tiles page is built without any of the shared services.
            Pages.Add(typeof(PageNewSketchTilesModel), new PageNewSketchTilesModel());
            Pages.Add(typeof(PageSketchOnPhotoModel), pageSketchOnPhoto);

            Pages.Add(typeof(PageWorkManagerProjectDetailsModel), new PageWorkManagerProjectDetailsModel(_workManagerContext, numberLocalization));
        }
        #endregion

        #region Methods

        public override System.Type GetPageForKeepingData()
        {
            //after SketchService.CreateNew, is needed to keep last drawn sketch data
            return typeof(PageSketchOnPlanModel);
        }

        /// <summary>
        /// Returns the same page as for kept data, so a new sketch and a kept sketch both open on
        /// the plan page.
        /// </summary>
        public override System.Type GetPageForNewData()
        {
            return typeof(PageSketchOnPlanModel);
        }
        protected override void OnActivate(ActivationArgs args)
        {
            // Base activation runs first. The tag store is then initialized on every activation of
            // the module, not only the first one.
            base.OnActivate(args);

            //call is mandatory if app started with Tag Store
            _distoFileService.InitializeTagStore();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
        }

        #endregion Methods

        #region HelperMethods

        public bool AreRecentsSavedFromOnDeactivate { get; set; }

        #endregion HelperMethods
    }
}
