/*
 * Declares the work manager's shared state: the current list type, the loaded DistoFile list,
 * recents, the user name and tags, plus moving, renaming, saving, deleting and project creation.
 * Each of the four list updates, stop, pause, resume and the file loader's acquire and release
 * takes an IdType for the calling page. WorkManagerFileLoader uses the same kind of id to decide
 * which page holds it.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    /// <summary>
    /// The shared context of the work manager: the loaded file list, recents, tags and the file
    /// operations on projects, documents and scenes.
    /// </summary>
    public interface IWorkManagerContext
    {
        event EventHandler DistoFileListChanged;

        event EventHandler RecentsChanged;

        event EventHandler NameChanged;

        event EventHandler<bool> FileLoaderFinished;

        WorkManagerListType Type { get; set; }

        IList<DistoFile> DistoFileList { get; }

        IList<WorkManagerListItem> Recents { get; }

        string CurrentUserName { get; }

        bool IsTagStoreInitialized { get; }

        /// <summary>
        /// There are four update scopes: every available file, plans only, one project's files or
        /// one document's files. Each names the page that starts it.
        /// </summary>
        void UpdateAllAvailableDistoFileList(IdType starter);

        void UpdatePlansDistoFileList(IdType starter);

        void UpdateProjectDistoFileList(IdType starter, DistoFile project);

        void UpdateDocumentDistoFileList(IdType starter, DistoFile document);

        void CopyUserDataToFile(DistoFile file);

        /// <summary>
        /// Both moves take the source first and the destination second.
        /// </summary>
        void MoveScene(DistoFile source, DistoFile destination);

        void MoveDocument(DistoFile source, DistoFile destination);

        WorkManagerProjectListItem GetProjectItem(DistoFile file);

        WorkManagerDocumentListItem GetDocumentItem(DistoFile file);

        void UpdateProjectItemDetails(WorkManagerListItem item);

        DistoFile GetDocumentFile(DistoFile file);

        void RenameDirectoryItem(string newName, WorkManagerListItem item);

        /// <summary>
        /// Here the item comes before the new name, the reverse of RenameDirectoryItem.
        /// </summary>
        void RenameItem(WorkManagerListItem item, string newName);

        void SaveDistoFile(DistoFile file);

        /// <summary>
        /// There are three delete paths: the current project by its list item, a single file, or a
        /// project file.
        /// </summary>
        void DeleteCurrentProject(WorkManagerListItem currentProject);

        void DeleteFile(DistoFile itemFile);

        void DeleteProjectFile(DistoFile project);

        void AddProjectTag(Project project, string tag);

        void RemoveProjectTag(Project project, string tag);

        List<TagItem> GetTagsForProject(Project project);

        void AddSceneTag(Scene scene, string tag);

        void RemoveSceneTag(Scene scene, string tag);

        /// <summary>
        /// Only the context offers GetTagsForScene next to the project and document lookups.
        /// </summary>
        List<TagItem> GetTagsForScene(Scene scene);

        void AddDocumentTag(Document document, string tag);

        void RemoveDocumentTag(Document document, string tag);

        List<TagItem> GetTagsForDocument(Document document);

        List<string> GetGlobalTags();

        void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags);

        /// <summary>
        /// The two out lists are named for the tags the items share and the tags that differ.
        /// </summary>
        void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags);

        void WaitForTagStore(Action afterLoadAction);

        void UpdateRecents();

        /// <summary>
        /// Takes only a name and returns the new project as a list item.
        /// </summary>
        WorkManagerListItem CreateProject(string name);

        void StopUpdateFileList(IdType stopper);

        void PauseUpdateFileList(IdType pauser);

        void ResumeUpdateFileList(IdType resumer);

        /// <summary>
        /// In WorkManagerFileLoader, a call from a page that is not the holder is ignored unless no
        /// page holds the loader. For example, after Acquire(A), Pause(B) does nothing but Pause(A)
        /// pauses; Release(A) clears the holder.
        /// </summary>
        void AcquireFileLoader(IdType pageId);

        void ReleaseFileLoader(IdType pageId);

        DistoFile LoadDistoFile(WorkManagerListItem projectItem, WorkManagerListItem currentProjectItem);

        bool BelongsToProject(DistoFile distoFile);

        /// <summary>
        /// Compares two path strings rather than list items.
        /// </summary>
        bool HasSameDirectory(string thisItemPath, string otherItemPath);

        bool IsUserInfoAvailable(DistoFile file);
    }
}
