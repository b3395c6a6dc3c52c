/*
 * Declares what a work manager list view model needs from its page: the current
 * WorkManagerListType, directory and item list, the two selection modes, the sort order, progress
 * display, and the file, tag and export operations on the items. Many tag and lookup members copy
 * IWorkManagerContext's signatures exactly. The events tell the view about changes to the list, a
 * name, a reload, the file loader finishing and export dialogs.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.Export;

namespace Zalvalix.Service.AppController.Modules.WorkManager.Base
{
    /// <summary>
    /// A work manager list page as its view model drives it: the items, selection, sorting, tags,
    /// file operations and exports.
    /// </summary>
    public interface IPageWorkManagerListModel : IPageModel
    {
        event EventHandler ListChanged;

        event EventHandler NameChanged;

        event EventHandler ReloadItems;

        /// <summary>
        /// Carries a bool, like IWorkManagerContext.FileLoaderFinished, and FileLoaderFinished
        /// below is a settable flag of the same name.
        /// </summary>
        event EventHandler<bool> FileLoaderFinishedEvent;

        event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfoDialog;

        bool FileLoaderFinished { get; set; }

        IList<WorkManagerListItem> WorkManagerList { get; }

        WorkManagerListType CurrentType { get; }

        /// <summary>
        /// Selection mode and single-selection mode are separate, settable flags.
        /// </summary>
        bool IsInSelectionMode { get; set; }

        bool IsInSingleSelectionMode { get; set; }

        WorkManagerListItem CurrentDirectory { get; set; }

        WorkManagerListItem CurrentDirectoryItem { get; set; }

        string CurrentUserName { get; }

        WorkManagerListType CallerType { get; }

        bool IsTagStoreInitialized { get; }

        /// <summary>
        /// Holds an EWorkManagerSortType; Best_fit_content is the same value as LastUpdatedDesc.
        /// </summary>
        EWorkManagerSortType SortType { get; set; }

        Type LastPageType { get; set; }

        /// <summary>
        /// StartupAction can be set, but StartupActionItems is read-only.
        /// </summary>
        Action StartupAction { get; set; }

        IList<WorkManagerListItem> StartupActionItems { get; }

        void ShowProgressCircle(string textId);

        /// <summary>
        /// The second overload adds subStrings to go with the text id.
        /// </summary>
        void ShowProgressCircle(string textId, string[] subStrings);

        void HideProgressCircle();

        WorkManagerProjectListItem GetProjectItem(DistoFile file);

        void RenameDirectory(string name, WorkManagerListItem item);

        /// <summary>
        /// The name comes before the item here, the reverse of IWorkManagerContext.RenameItem.
        /// </summary>
        void RenameItem(string name, WorkManagerListItem item);

        void UpdateProjectDetails(WorkManagerListItem item);

        void SetActiveDocument(WorkManagerListItem item);

        /// <summary>
        /// Takes list items and an ExportType, while IExportManager.Export takes an IExportItem
        /// list or a DistoFile.
        /// </summary>
        void Export(IList<WorkManagerListItem> items, ExportType type);

        void ExportToJarvisPdfBasic(IList<WorkManagerListItem> selectedItems);

        void DeleteProjectItem(WorkManagerListItem projectItem);

        void SaveZalvalixFile(DistoFile file);

        void AddProjectTag(Project project, string tag);

        void RemoveProjectTag(Project project, string tag);

        List<TagItem> GetTagsForProject(Project project);

        void AddSceneTag(Scene scene, string tag);

        void RemoveSceneTag(Scene scene, string tag);

        void AddDocumentTag(Document document, string tag);

        void RemoveDocumentTag(Document document, string tag);

        List<TagItem> GetTagsForDocument(Document document);

        List<string> GetGlobalTags();

        /// <summary>
        /// Splits the tags of several items into two out lists, named for the tags they have in
        /// common and the tags that differ.
        /// </summary>
        void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags);

        void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags);

        void WaitForModel();

        void UpdateZalvalixFileList();

        void StopUpdateZalvalixFileList();

        /// <summary>
        /// Takes a List of tiles and returns a List, so the caller works with the returned value.
        /// </summary>
        List<WorkManagerListTile> SortList(List<WorkManagerListTile> itemstoSort);

        WorkManagerListItem CreateNewWorkManagerListItem(DistoFile file, WorkManagerListType type);

        /// <summary>
        /// Returns an int position in items for itemToInsert.
        /// </summary>
        int GetOrderedPositionInList(WorkManagerListItem itemToInsert, IList<WorkManagerListTile> items);

        /// <summary>
        /// The two ActivateFile overloads open either a Document or a Scene, each with its
        /// DistoFile and an EFileItemType.
        /// </summary>
        void ActivateFile(Document document, DistoFile file, EFileItemType type);

        DistoFile LoadZalvalixFile(WorkManagerListItem projectItem, WorkManagerListItem currentProjectItem);

        void ActivateFile(Scene scene, DistoFile file, EFileItemType type);

        int MoveAllSelectedScenesAndSketches(List<WorkManagerListItem> toMove, WorkManagerListItem moveIntoProjectItem);

        /// <summary>
        /// IsTagStoreInitialized reports the tag store's state; this method takes the action to run
        /// with it.
        /// </summary>
        void WaitForTagStore(Action editTagsAction);

        void DeleteItem(WorkManagerListItem itemFile);

        string GetDirectoryPath(WorkManagerListItem directoryItem);

        bool ShowProjectTagEntries(DistoFile file);

        bool ShowItemTagEntry(DistoFile file);

        List<WorkManagerListItem> GetRelatedDocumentProjects(List<DistoFile> documents);

        bool HasSameProject(WorkManagerListItem listItem, WorkManagerListItem otherItem);

        void UpdateCurrentProjectLastModified();

        /// <summary>
        /// Works on WorkManagerListTile entries, not WorkManagerListItem, and returns an
        /// AvailableExportConfiguration.
        /// </summary>
        AvailableExportConfiguration EvaluateExports(IList<WorkManagerListTile> items);
    }
}
