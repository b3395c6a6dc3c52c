/*
 * Builds the main work manager module, identified by a fixed module id and index 6, with pages
 * that all share one WorkManagerContext. The context starts in project mode; pages set its Type
 * and file list in turn as they are shown, so the last active page decides its state. Each page
 * that takes a licensing service gets the one passed to the constructor. Activation initializes
 * the file service's tag store after base activation. Deactivation resets a loader flag on the
 * active list page before the base deactivation runs.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Persistence;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class ModuleWorkManagerModel : ModuleModel
    {
        /// <summary>
        /// This id is also passed to the base constructor as the module name.
        /// </summary>
        public const string ModuleNameId = "home.work_manager";
        public const string NewProjectActionId = "home.new_project";
        /// <summary>
        /// Passed to the base constructor together with the name; it is a fixed value and no other
        /// code here reads it.
        /// </summary>
        private const int Index = 6;
        private readonly WorkManagerContext _workManagerContext;
        private readonly DataContext _dataContext;
        private readonly DistoFileService _distoFileService;

        public ModuleWorkManagerModel(DataContext context, CmiPersistence cmiPersistence, ISystemIo systemIo, ISettingsService settingsService, ProgressContainerModel progressModel, ILicensingService licensingService, IRecentsPersistence recentsPersistence, DistoFileService distoFileService, IExportManager exportManager, INumberLocalization numberLocalization) : base(ModuleNameId, Index, true, progressModel)
        {
            _dataContext = context;
            _distoFileService = distoFileService;
            // This one context instance is shared by reference by all the pages below, so their
            // list type and file list are common state.
            _workManagerContext = new WorkManagerContext(context, systemIo, cmiPersistence, settingsService, recentsPersistence, distoFileService) { Type = WorkManagerListType.Project };
     
            Pages.Add(typeof(PageWorkManagerOverviewModel), new PageWorkManagerOverviewModel(_workManagerContext, licensingService));
            Pages.Add(typeof(PageWorkManagerProjectListModel), new PageWorkManagerProjectListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, licensingService));
            Pages.Add(typeof(PageWorkManagerProjectModel), new PageWorkManagerProjectModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, licensingService));
            Pages.Add(typeof(PageWorkManagerProjectDetailsModel), new PageWorkManagerProjectDetailsModel(_workManagerContext, numberLocalization));
            // Scenes, document and create-new pages are registered here in addition to the list
            // pages.
            Pages.Add(typeof(PageWorkManagerScenesListModel), new PageWorkManagerScenesListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, licensingService));
            Pages.Add(typeof(PageWorkManagerAllListModel), new PageWorkManagerAllListModel(_workManagerContext, systemIo, progressModel, licensingService, settingsService, exportManager, _dataContext, recentsPersistence));
            Pages.Add(typeof(PageWorkManagerSketchesListModel), new PageWorkManagerSketchesListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, licensingService));
            Pages.Add(typeof(PageWorkManagerSketchOnPhotoListModel), new PageWorkManagerSketchOnPhotoListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, licensingService));
            // The document page shows scenes and documents inside one selected item, working on
            // the same shared context as the other pages.
            Pages.Add(typeof(PageWorkManagerDocumentModel), new PageWorkManagerDocumentModel(_workManagerContext, systemIo, progressModel, licensingService, settingsService, exportManager, _dataContext, recentsPersistence));
            Pages.Add(typeof(PageWorkManagerCreateNewModel), new PageWorkManagerCreateNewModel(_workManagerContext));
        }

        protected override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _distoFileService.InitializeTagStore();
        }

        protected override void OnDeactivate()
        {
            // Only pages derived from PageWorkManagerListModel carry the loader flag; for any
            // other active page the cast gives null and nothing is reset.
            var activePage = ActivePage as PageWorkManagerListModel;
            if (activePage != null)
            {
                // The flag is cleared before base deactivation, so it reads false while the module
                // is inactive and until the page sets it again.
                activePage.FileLoaderFinished = false;
            }
            base.OnDeactivate();
        }
    }
}
