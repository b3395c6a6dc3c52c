/*
 * Page for the contents of one project. On activation with a project item it switches the context
 * to project mode and sets the current directory. For the NewProjects caller type it creates a
 * project from the item's name; otherwise it uses the item itself. In both cases it adds the
 * current directory's file to the recents. Each file-list change rebuilds the list with scenes,
 * plans and plans on photo from the newest file entry. Deleting the project also clears the
 * current directory.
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
    public class PageWorkManagerProjectModel : PageWorkManagerListModel
    {
        public PageWorkManagerProjectModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) :
            base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            var modelArgs = args as WorkManagerProjectArgs;


            // Without a project item nothing is set up, but the ready signal below is still
            // raised.
            if (modelArgs?.ProjectItem != null)
            {
                WorkManagerContext.Type = WorkManagerListType.ProjectList;
                if (modelArgs.CallerType == WorkManagerListType.NewProjects)
                {

                    CreateProject(modelArgs.ProjectItem.Name);
                    // A newly created project is then treated as if it had been opened from the
                    // project list.
                    ProtectedCallerType = WorkManagerListType.ProjectList;
                }
                else
                {
                    CurrentDirectory = modelArgs.ProjectItem;

                    ProtectedCallerType = modelArgs.CallerType;
                }

                // In the new-project branch CurrentDirectory is not assigned here, so this line
                // uses whatever CurrentDirectory holds after CreateProject.
                RecentsPersistence.AddProjectToRecents(CurrentDirectory.File);

            }
            // signal that activate process is ready
            WaitForModelEvent.Set();

        }
        public override void UpdateZalvalixFileList()
        {
            // Does nothing until a current directory with a file exists, e.g. before activation or
            // after deletion.
            if (CurrentDirectory?.File != null)
            {
                // update the container reference
                WorkManagerContext.UpdateProjectDistoFileList(PageId, CurrentDirectory.File);
            }
        }
        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateProjectItemList();
        }

        private void UpdateProjectItemList()
        {
            try
            {
                WorkManagerList.Clear();
                WorkManagerContext.Type = WorkManagerListType.ProjectList;
                // The same last DistoFileList entry goes to all three checks, so the list can hold
                // scenes, plans and plans on photo together.
                CheckAndAddSceneToWorkManagerList(this.WorkManagerContext.DistoFileList.LastOrDefault());
                CheckAndAddPlanToWorkManagerList(this.WorkManagerContext.DistoFileList.LastOrDefault());
                CheckAndAddPlanOnPhotoToWorkManagerList(this.WorkManagerContext.DistoFileList.LastOrDefault());
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the list may be left partly filled or empty.
                Logger.Error("Failed to update work manager item list",
                    ex);
            }

        }
        public void UpdateCurrentProjectDetails()
        {
            UpdateProjectDetails(CurrentDirectory);
        }

        public void DeleteCurrentProject()
        {
            WorkManagerContext.DeleteCurrentProject(CurrentDirectory);


            // Cleared after deletion so later calls, such as UpdateZalvalixFileList, do not act on
            // the deleted project.
            CurrentDirectory = null;
        }
    }
}
