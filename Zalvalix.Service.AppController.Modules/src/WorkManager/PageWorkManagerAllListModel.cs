/*
 * Fills one combined list with projects, scenes, plans on photo and plans, all found under the
 * last entry of the shared context's file list. Activation puts the context into all-list mode and
 * signals the wait event. Each change to the file list rebuilds the whole list.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerAllListModel : PageWorkManagerListModel
    {
        public PageWorkManagerAllListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ILicensingService licensingService, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence) : base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // The Type is set before the event is signalled, so anything released by the event
            // sees all-list mode.
            WorkManagerContext.Type = WorkManagerListType.AllList;
            WaitForModelEvent.Set();
        }

        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            // Rebuilds completely on every change; it adds nothing incrementally.
            UpdateWorkManagerAllItems();
        }

        private void UpdateWorkManagerAllItems()
        {
            WorkManagerList.Clear();
            // The Type is set again here because the context is shared, and another page may have
            // changed it since activation.
            WorkManagerContext.Type = WorkManagerListType.AllList;

            var rootDistoFile = WorkManagerContext.DistoFileList.LastOrDefault();

            // The order of these calls sets the grouping in the list: projects first, plans last.
            CheckAndAddProjectToWorkManagerList(rootDistoFile);
            CheckAndAddSceneToWorkManagerList(rootDistoFile);
            CheckAndAddPlanOnPhotoToWorkManagerList(rootDistoFile);
            CheckAndAddPlanToWorkManagerList(rootDistoFile);
        }
    }
}
