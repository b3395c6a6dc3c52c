/*
 * Sets up the sketch-and-document module. The constructor builds its page models and shares one
 * ViewArea camera, one P2PController with snapping turned off and one WorkManagerContext across
 * them. On activation it reopens the last document or falls back to the overview page, then
 * initializes the tag store. On deactivation it saves the current file to recents when the active
 * sketch is present and not empty. SketchType passes through from the active sketch.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.SketchAndDoc.PdfRasterizing;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.SketchAndDoc;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.PdfRasterizing;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ModuleSketchAndDocModel : ModuleModel
    {
        public const string ModuleNameId = "home.sketch_and_document";
        /// <summary>
        /// Passed to the base constructor together with the name id.
        /// </summary>
        private const int Index = 3;

        private readonly IRecentsPersistence _recentsPersistence;
        private readonly DistoFileService _distoFileService;
        private readonly ISketchService _sketchService;
        private readonly DataContext _dataContext;

        public ModuleSketchAndDocModel(SketchService sketchService, DataContext dataContext,
            IDistoSensor sensor, ICeresSolver solver, ProgressContainerModel progressModel, ISettingsService settingsService,
            IExportManager exportManager, CmiPersistence cmiPersistence, IBitmapUtility bitmapUtility,
            IRecentsPersistence recentsPersistence, ISystemIo systemIo, DistoFileService distoFileService,
            INumberLocalization numberLocalization, IStereoService stereoService, IPdfRasterizer pdfRasterizer)
            : base(ModuleNameId, Index, true, progressModel)
        {
            // The overview page is the start page; OnActivate also falls back to it when no last
            // document can be reopened.
            StartPageType = typeof(PageSketchOverviewModel);

            _dataContext = dataContext;
            _distoFileService = distoFileService;
            _recentsPersistence = recentsPersistence;

            // One controller instance reaches the sketch, import-plan, P2P and point-finder pages,
            // so they all share its state and the disabled snapping.
            var p2PController = new P2PController(sketchService) { P2PSnappingEnabled = false };

            // Shared by the document, import-plan, sketch and project-details pages; the list type
            // is set here once.
            var workManagerContext = new WorkManagerContext(_dataContext, systemIo, cmiPersistence,
                settingsService, recentsPersistence, distoFileService)
            {
                Type = WorkManagerListType.PritvateProjects
            };

            // A single camera instance goes to several pages, so they work on the same view area.
            var camera = new ViewArea();

            _sketchService = sketchService;
            // Pages are keyed by their model type; SetActivePage looks them up with the same type.
            Pages.Add(typeof(PageSketchOverviewModel), new PageSketchOverviewModel(sketchService, camera));
            Pages.Add(typeof(PageSketchModel), new PageSketchModel(sketchService, _dataContext, progressModel, settingsService, exportManager, cmiPersistence, bitmapUtility,
                camera, systemIo, _recentsPersistence, _distoFileService, workManagerContext, p2PController));
            Pages.Add(typeof(PageSketchSmartRoomModel), new PageSketchSmartRoomModel(sensor, solver, sketchService, progressModel, settingsService));
            Pages.Add(typeof(PageSketch3DModel), new PageSketch3DModel(sketchService));
            Pages.Add(typeof(PageSketchP2PModel), new PageSketchP2PModel(progressModel, p2PController, sensor, camera,
                    sketchService, settingsService, _dataContext, bitmapUtility));
            Pages.Add(typeof(PageDocumentModel), new PageDocumentModel(sketchService, _dataContext, workManagerContext
                , progressModel, exportManager, settingsService, systemIo, camera, distoFileService, bitmapUtility));
            Pages.Add(typeof(PageDocumentImportPlanModel), new PageDocumentImportPlanModel(sketchService, _dataContext, workManagerContext
                , progressModel, exportManager, settingsService, systemIo, camera, distoFileService, bitmapUtility, stereoService));
            Pages.Add(typeof(PageSketchImportPlanModel), new PageSketchImportPlanModel(stereoService, sketchService, _dataContext, progressModel, settingsService, exportManager, cmiPersistence, bitmapUtility,
                camera, systemIo, _recentsPersistence, _distoFileService, workManagerContext, pdfRasterizer, p2PController));
            Pages.Add(typeof(PagePointFinderModel), new PagePointFinderModel(sensor, p2PController, sketchService, progressModel, camera, settingsService));
            Pages.Add(typeof(PageWorkManagerProjectDetailsModel), new PageWorkManagerProjectDetailsModel(workManagerContext, numberLocalization)); 
        }

        protected override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // The block runs when args isn't ActivateSketchArgs, or when it is
            // DocumentAddSceneActivationArgs; other ActivateSketchArgs skip it.
            if (!(args is ActivateSketchArgs) || args as DocumentAddSceneActivationArgs != null)
            {
                // A false result means no last document was made active, so the overview page is
                // shown instead.
                if (!_sketchService.ActiveLastDocument())
                {
                    SetActivePage(typeof (PageSketchOverviewModel));
                }
            }

            // Runs on every activation, whichever branch was taken above.
            _distoFileService.InitializeTagStore();
        }

        protected override void OnDeactivate()
        {
            // The null-conditional check skips the save when there is no active document or
            // sketch; empty sketches are not recorded either.
            if (_sketchService.ActiveDocument?.Sketch != null && !_sketchService.IsSketchEmpty)
            {
                // The entry is added first and the list is then saved, so the new entry is
                // persisted.
                _recentsPersistence.AddPlanToRecents(_dataContext.File);
                _recentsPersistence.SaveRecents();
            }

            // The base deactivation runs only after recents have been updated.
            base.OnDeactivate();
        }

        public SketchType SketchType
        {
            // Reads through ActiveSketch without a guard, so it needs an active sketch.
            get { return _sketchService.ActiveSketch.SketchType; }
        }
    }
}
