/*
 * Project list page that opens either normally or modally, depending on whether OnActivate
 * receives WorkManagerProjectsListArgs. A modal opening takes the selection, caller types,
 * previous project and P2P flag from the args. For the listed caller types it enters
 * single-selection mode, uses the first selected item's project or document as CurrentDirectory
 * and fills the list; any other caller gets multi-selection mode. The list is rebuilt whenever the
 * base class reports a file-list change. Modal openings are kept off the back stack.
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
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerProjectListModel : PageWorkManagerListModel
    {

        #region data
        private bool _isModal;
        private IList<WorkManagerListItem> _selectedItems;
        private WorkManagerListItem _previousProject;
        private bool _p2pVisible;
      
        #endregion

        public PageWorkManagerProjectListModel(WorkManagerContext wmContext, ISystemIo systemIo, ProgressContainerModel progressModel, ISettingsService settingsService, IExportManager exportManager, DataContext dataContext, IRecentsPersistence recentsPersistence, ILicensingService licensingService) : 
            base(wmContext, systemIo, progressModel, settingsService, exportManager, dataContext, recentsPersistence, licensingService)
        {
            // Starts empty so SelectedItems is never null before a modal activation replaces it.
            _selectedItems = new List<WorkManagerListItem>();  
        }

        #region Property
        public bool IsModal { get { return _isModal; } }

        /// <summary>
        ///     Gets the selected items
        /// </summary>
        public IList<WorkManagerListItem> SelectedItems
        {
            get { return _selectedItems; }
        }

        public WorkManagerListItem PreviousProject { get { return _previousProject; } }

        public bool P2PVIsible { get { return _p2pVisible; } }
        #endregion
        #region Functions
        protected override void OnDistoFileListChanged(object sender, EventArgs e)
        {
            UpdateProjectsItemList();
        }

        /// <summary>
        ///     shows the projects in the project list
        /// </summary>
        public void ShowProjects()
        {
            UpdateProjectsItemList();
        }

        public override void OnActivate(ActivationArgs args)
        {

            base.OnActivate(args);

            var modelArgs = args as WorkManagerProjectsListArgs;

            // The context is switched to project mode on every activation, before the args are
            // inspected.
            WorkManagerContext.Type = WorkManagerListType.ProjectList;
            // Reset on each activation; only the modal caller branch below turns it back on.
            IsInSingleSelectionMode = false;
            if (modelArgs != null)
            {
                _isModal = true;
                ProtectedCallerType = modelArgs.CallerType;
                ProtectedPreviousCallerType = modelArgs.PreviousCallerType;
                _selectedItems = modelArgs.SelectedItems;
                _previousProject = modelArgs.PreviousProject;
                _p2pVisible = modelArgs.P2PVisible;

                if (ProtectedCallerType == WorkManagerListType.ScenesList
                    || ProtectedCallerType == WorkManagerListType.ProjectList
                    || ProtectedCallerType == WorkManagerListType.DocumentsList
                    || ProtectedCallerType == WorkManagerListType.SketchOnPhotoDocumentList
                    || ProtectedCallerType == WorkManagerListType.SearchList
                    || ProtectedCallerType == WorkManagerListType.SketchList
                    || ProtectedCallerType == WorkManagerListType.ScenesList
                    || ProtectedCallerType == WorkManagerListType.SketchesList
                    || ProtectedCallerType == WorkManagerListType.DocumentsList
                    || ProtectedCallerType == WorkManagerListType.SketchOnPhotoList
                    || ProtectedCallerType == WorkManagerListType.RecentsList)
                {
                    IsInSelectionMode = false;
                    IsInSingleSelectionMode = true;
                    // Requires the modal args to carry at least one selected item, because only
                    // index 0 is used.
                    CurrentDirectoryItem = _selectedItems[0];
                    // A file referenced by a document is resolved to its document item; any other
                    // file resolves to its project item.
                    if(CurrentDirectoryItem.File.ReferencedByDocument)
                    {
                        CurrentDirectory = WorkManagerContext.GetDocumentItem(CurrentDirectoryItem.File);
                    }
                    else
                    {
                        CurrentDirectory = WorkManagerContext.GetProjectItem(CurrentDirectoryItem.File);
                    }
                    
                    ShowProjects();
                }
                else
                {
                    IsInSelectionMode = true;
                }

            }
            else
            {
                // A plain activation leaves the selection, previous project and P2P flag from any
                // earlier modal activation unchanged.
                _isModal = false;
            }

            // Signalled after all branches, so it is set whether or not args were given.
            WaitForModelEvent.Set();

        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            base.OnDeactivate(newModule, newPage);
            // Clearing the directory and the single-selection flag keeps the next activation from
            // starting with this one's context.
            CurrentDirectory = null;
            IsInSingleSelectionMode = false;
        }

        private void UpdateProjectsItemList()
        {
            // The list is rebuilt from scratch, using only the last entry of the context's
            // DistoFileList.
            WorkManagerList.Clear();
            WorkManagerContext.Type = WorkManagerListType.ProjectList;

            CheckAndAddProjectToWorkManagerList(this.WorkManagerContext.DistoFileList.LastOrDefault());
        }
        public override bool ShouldAddToBackStack(ActivationArgs args)
        {
            // A modal opening is kept off the back stack; a normal opening goes on it.
            return !_isModal;
        }
        #endregion
    }
}
