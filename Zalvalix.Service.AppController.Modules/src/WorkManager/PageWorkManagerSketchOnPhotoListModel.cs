/*
 * Sketch-on-photo list page: on activation it puts the shared context into sketch-on-photo mode
 * and signals readiness. Each file-list change from the base class, and each SwitchToSketches
 * call, rebuilds the list. The rebuild looks only at the newest file in the context's
 * DistoFileList and only at that file's first document. It adds one document item, then raises the
 * list-changed notification, only when that document's sketch is a sketch on photo.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvatia.Framework.Common.Wrappers;
using System;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerSketchOnPhotoListModel : PageWorkManagerListModel
    {
        public PageWorkManagerSketchOnPhotoListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) : 
            base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {

        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            WorkManagerContext.Type = WorkManagerListType.SketchOnPhotoList;

            // signal that activate process is ready
            WaitForModelEvent.Set();

        }
        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateSketchOnPhotoItemList();
        }

        /// <summary>
        /// Performs only the same rebuild as a file-list change.
        /// </summary>
        public void SwitchToSketches()
        {
            UpdateSketchOnPhotoItemList();
        }

        private void UpdateSketchOnPhotoItemList()
        {
            WorkManagerList.Clear();
            WorkManagerContext.Type = WorkManagerListType.SketchOnPhotoList;

            var projektDistoFile = this.WorkManagerContext.DistoFileList.LastOrDefault();

            // A null newest file or one with no documents leaves the list empty and raises no
            // notification.
            if (projektDistoFile?.Documents.Count > 0)
            {
                var document = projektDistoFile.Documents.First();

                if (document.Sketch.SketchType.Equals(SketchType.SketchOnPhoto))
                {
                    if (!WorkManagerList.Any(item => IsSameSketchOnPhoto(item, document)))
                    {
                        // The item wraps the whole file, not just the document, and is tagged with
                        // the SketchOnPhoto list type.
                        this.WorkManagerList.Add(new WorkManagerDocumentListItem(projektDistoFile, this.SystemIo, WorkManagerListType.SketchOnPhoto));
                        NotifyListChanged();
                    }
                }
            }

        }

    }
}
