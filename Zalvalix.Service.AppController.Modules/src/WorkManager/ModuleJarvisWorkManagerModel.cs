/*
 * Builds a work manager module variant from a list of pages, each backed by one shared
 * WorkManagerContext. The context starts in project mode and is passed by reference to every page,
 * so a page that changes its Type or file list changes them for the others. The module passes an
 * empty name and index 0 to its base, and passes null where the pages take a licensing service. It
 * registers its own sketch list page and a new sketch tiles page. On activation it runs base
 * activation first and then initializes the file service's tag store.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.SketchAndDoc;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class ModuleJarvisWorkManagerModel : JarvisModuleModel
    {
        private readonly WorkManagerContext _workManagerContext;
        private readonly DataContext _dataContext;
        private readonly DistoFileService _distoFileService;

        /// <summary>
        /// The pages are keyed by their model type, so each page type can be registered only once.
        /// The sketch list is registered under PageJarvisWorkManagerSketchesListModel, which
        /// restricts that list to plans.
        /// </summary>
        public ModuleJarvisWorkManagerModel(DataContext context, ICmiPersistence cmiPersistence, ISystemIo systemIo, ISettingsService settingsService, ProgressContainerModel progressModel, IRecentsPersistence recentsPersistence, DistoFileService distoFileService, ISketchService sketchSetvice, IDevicesService deviceService, ExportPersistence exportPersistence, IExportManager exportManager, IDeviceTools deviceTools, INumberLocalization numberLocalization) : base("", 0, true, sketchSetvice, deviceService, settingsService, progressModel)
        {
            _dataContext = context;
            _distoFileService = distoFileService;
            // A single context instance is created here and handed to every page below; the
            // initializer sets project mode before any page sees it.
            _workManagerContext = new WorkManagerContext(context, systemIo, cmiPersistence, settingsService, recentsPersistence, distoFileService) { Type = WorkManagerListType.Project };

            // Null is passed for the licensing service, so these pages get no licensing service
            // from this module.
            Pages.Add(typeof(PageWorkManagerOverviewModel), new PageWorkManagerOverviewModel(_workManagerContext, null));
            Pages.Add(typeof(PageWorkManagerProjectListModel), new PageWorkManagerProjectListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, null));
            Pages.Add(typeof(PageWorkManagerProjectModel), new PageWorkManagerProjectModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, null));
            Pages.Add(typeof(PageWorkManagerProjectDetailsModel), new PageWorkManagerProjectDetailsModel(_workManagerContext, numberLocalization));
            Pages.Add(typeof(PageWorkManagerAllListModel), new PageWorkManagerAllListModel(_workManagerContext, systemIo, progressModel, null, settingsService, exportManager, _dataContext, recentsPersistence));
            Pages.Add(typeof(PageJarvisWorkManagerSketchesListModel), new PageJarvisWorkManagerSketchesListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, null));
            Pages.Add(typeof(PageWorkManagerSketchOnPhotoListModel), new PageWorkManagerSketchOnPhotoListModel(_workManagerContext, systemIo, progressModel, settingsService, exportManager, _dataContext, recentsPersistence, null));
            // This page takes no context. When it is activated from this module it records the
            // page type of the sender.
            Pages.Add(typeof(PageNewSketchTilesModel), new PageNewSketchTilesModel());
        }

        protected override void OnActivate(ActivationArgs args)
        {
            // The base activation runs before the tag store is set up, so the store is initialized
            // after base activation finishes, each time the module is activated.
            base.OnActivate(args);
            _distoFileService.InitializeTagStore();
        }        
    }
}
