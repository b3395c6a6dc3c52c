/*
 * Sketches list page: on activation it puts the shared context into sketches mode and signals
 * readiness. Each file-list change from the base class clears the list and rebuilds it. The
 * rebuild adds plans and plans on photo from the newest entry of the context's DistoFileList.
 * UpdateZalvalixFileList asks the context to refresh the plans file list for this page's id.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvatia.Framework.Common.Wrappers;
using System;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerSketchesListModel : PageWorkManagerListModel
    {
        public PageWorkManagerSketchesListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService,  IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) : 
            base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {

        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            WorkManagerContext.Type = WorkManagerListType.SketchesList;

            // signal that activate process is ready
            WaitForModelEvent.Set();

        }
        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateSketchItemList();
        }



        public override void UpdateZalvalixFileList()
        {
            // Passes only the page id, unlike the project page, which also passes its current
            // file.
            WorkManagerContext.UpdatePlansDistoFileList(PageId);
        }
        /// <summary>
        /// Virtual, so a derived page can change how the list is rebuilt.
        /// </summary>
        protected virtual void UpdateSketchItemList()
        {
            WorkManagerList.Clear();
            WorkManagerContext.Type = WorkManagerListType.SketchesList;
            var projektDistoFile = this.WorkManagerContext.DistoFileList.LastOrDefault();
            // Both checks receive the same newest file, which may be null when the context has no
            // files.
            CheckAndAddPlanToWorkManagerList(projektDistoFile);
            CheckAndAddPlanOnPhotoToWorkManagerList(projektDistoFile);
        }
    }
}
