/*
 * Lists the scenes and documents held inside one document item chosen by the caller. Activation
 * with WorkManagerDocumentArgs that carry an item stores it as CurrentDirectory, remembers the
 * caller type and puts the shared context into scene mode. UpdateZalvalixFileList loads the file
 * list for that item. Each change to the file list then rebuilds the list from its last entry.
 */
using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerDocumentModel : PageWorkManagerListModel
    {
        public PageWorkManagerDocumentModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ILicensingService licensingService, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence) : base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService) {}

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            var documentArgs = args as WorkManagerDocumentArgs;
            // If the arguments lack a document item, the page keeps the directory and caller from
            // an earlier activation; the wait event below is signalled in either case.
            if (documentArgs?.DocumentItem != null)
            {
                WorkManagerContext.Type = WorkManagerListType.LantatecScene;
                CurrentDirectory = documentArgs.DocumentItem;
                ProtectedCallerType = documentArgs.CallerType;
            }
            WaitForModelEvent.Set();
        }

        public override void UpdateZalvalixFileList()
        {
            // When no directory or file is set, nothing is loaded and the current file list stays
            // as it is.
            if (CurrentDirectory?.File != null)
            {
                WorkManagerContext.UpdateDocumentDistoFileList(PageId, CurrentDirectory.File);
            }
        }

        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateDocumentItemList();
        }

        private void UpdateDocumentItemList()
        {
            try
            {
                WorkManagerList.Clear();
                // The Type is set again because other pages share the context and may have changed
                // it.
                WorkManagerContext.Type = WorkManagerListType.LantatecScene;

                // Scenes are added before documents, so in the list the scenes come before the
                // documents.
                CheckAndAddSceneToWorkManagerList(WorkManagerContext.DistoFileList.LastOrDefault());
                CheckAndAddDocumentToWorkManagerList(WorkManagerContext.DistoFileList.LastOrDefault());
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so a failure can leave the list empty or
                // only partly filled.
                Logger.Error("Failed to update work manager item list", e);
            }
        }
    }
}
