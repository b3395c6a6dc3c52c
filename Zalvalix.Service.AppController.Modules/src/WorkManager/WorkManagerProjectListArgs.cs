/*
 * Activation arguments for the work manager: one type opens a single project item, the other opens
 * a project list, and both record which list type the user came from. Each constructor fills a
 * different subset of fields; any field left unset keeps its default, and when no caller type is
 * given the previous one is Favorites.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;

// ReSharper disable once CheckNamespace

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class WorkManagerProjectArgs : ActivationArgs
    {
        public WorkManagerListItem ProjectItem { get; }
        public WorkManagerListType CallerType { get; }

        public WorkManagerProjectArgs(WorkManagerListItem item)
        {
            ProjectItem = item;
            // Without an explicit caller, the project is treated as opened from the Favorites
            // list.
            CallerType = WorkManagerListType.Favorites;
        }

        public WorkManagerProjectArgs(WorkManagerListItem item, WorkManagerListType callerType)
        {
            ProjectItem = item;
            CallerType = callerType;
        }
    }

    public class WorkManagerProjectsListArgs : ActivationArgs
    {
        private readonly WorkManagerListType _callerType;

        /// <summary>
        /// The caller's list is kept by reference, so later changes made by the caller show through
        /// SelectedItems.
        /// </summary>
        private readonly IList<WorkManagerListItem> _selectedItems;
        /// <summary>
        /// Set only by the constructor that takes a previous project; otherwise null.
        /// </summary>
        private readonly WorkManagerListItem _previousProject;
        /// <summary>
        /// Set only by the constructor that takes p2pVisible; otherwise false.
        /// </summary>
        private readonly bool _p2pVisible;
        private readonly WorkManagerListType _previousCallerType;
        public WorkManagerListType CallerType => _callerType;
        public IList<WorkManagerListItem> SelectedItems => _selectedItems;
        public WorkManagerListItem PreviousProject => _previousProject;
        public bool P2PVisible => _p2pVisible;
        public WorkManagerListType PreviousCallerType => _previousCallerType;

        public WorkManagerProjectsListArgs(WorkManagerListType type, IList<WorkManagerListItem> selectedItems)
        {
            _callerType = type;
            _selectedItems = selectedItems;
            // With no caller type given, the previous caller type defaults to Favorites.
            _previousCallerType = WorkManagerListType.Favorites;
        }

        public WorkManagerProjectsListArgs(WorkManagerListType type, IList<WorkManagerListItem> selectedItems, WorkManagerListType callerType)
        {
            _callerType = type;
            _selectedItems = selectedItems;
            _previousCallerType = callerType;
        }

        /// <summary>
        /// The only constructor that records a previous project, along with the list type it was
        /// opened from.
        /// </summary>
        public WorkManagerProjectsListArgs(WorkManagerListType type, IList<WorkManagerListItem> selectedItems, WorkManagerListItem previousProject, WorkManagerListType callerType)
        {
            _callerType = type;
            _selectedItems = selectedItems;
            _previousProject = previousProject;
            _previousCallerType = callerType;
        }

        public WorkManagerProjectsListArgs(WorkManagerListType type, IList<WorkManagerListItem> selectedItems, bool p2pVisible)
        {
            _callerType = type;
            _selectedItems = selectedItems;
            _p2pVisible = p2pVisible;
            // This overload sets the P2P flag and falls back to Favorites as the previous caller
            // type.
            _previousCallerType = WorkManagerListType.Favorites;
        }
    }
}
