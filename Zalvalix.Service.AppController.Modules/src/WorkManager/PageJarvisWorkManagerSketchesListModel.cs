/*
 * Changes the inherited sketch list so that it shows only plans found under the current root file.
 * On each rebuild it clears the shared list, sets the context to sketch mode and adds plans from
 * the last entry of the context's file list.
 */
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageJarvisWorkManagerSketchesListModel : PageWorkManagerSketchesListModel
    {
        public PageJarvisWorkManagerSketchesListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) : base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {
        }

        protected override void UpdateSketchItemList()
        {
            // The list is cleared first so that a rebuild replaces the earlier entries instead of
            // adding to them.
            WorkManagerList.Clear();
            WorkManagerContext.Type = WorkManagerListType.Sketch;

            // LastOrDefault gives null for an empty file list, and that null goes straight on to
            // the plan check.
            DistoFile rootDistoFile = WorkManagerContext.DistoFileList.LastOrDefault();
            CheckAndAddPlanToWorkManagerList(rootDistoFile);
        }
    }
}
