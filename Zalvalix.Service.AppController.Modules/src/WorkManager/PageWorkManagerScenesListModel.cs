/*
 * Scenes list page: on activation it switches the shared context to scenes mode and signals
 * readiness. Each file-list change from the base class clears the list and rebuilds it from the
 * newest entry of the context's DistoFileList.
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
    public class PageWorkManagerScenesListModel : PageWorkManagerListModel
    {
        public PageWorkManagerScenesListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) : 
            base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // Setting the type before the ready signal means any waiter sees the context already
            // in scenes mode.
            WorkManagerContext.Type = WorkManagerListType.ScenesList;

            // signal that activate process is ready
            WaitForModelEvent.Set();
        }
        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateSceneItemList();
        }

        private void UpdateSceneItemList()
        {
            WorkManagerList.Clear();
            // The type is set again on each rebuild because other pages sharing the context may
            // have changed it.
            WorkManagerContext.Type = WorkManagerListType.ScenesList;
            CheckAndAddSceneToWorkManagerList(this.WorkManagerContext.DistoFileList.LastOrDefault());
        }
    }
}
