/*
 * Declares the contract for handling disto files: creating, loading, saving, moving, renaming and
 * deleting them, attaching scenes to documents, extracting image data, and tagging projects,
 * scenes and sketches. DistoFile values returned by members such as CreateProject or LoadDistoFile
 * are the inputs the other members take. The tag members sit beside two state flags and an
 * initialisation method, and tag edits can be handed over as a callback.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Disto;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.DistoFileManagement
{
    public interface IDistoFileService
    {
        DistoFile CreateProject(string name);
        void CopyUserDataToFile(DistoFile file);
        DistoFile GetProject(DistoFile itemFromProject);
        DistoFile MoveToProject(DistoFile source, DistoFile project);
        void SaveDistoFile(DistoFile file);
        Scene DeployStereoDataForImaging(DistoFile file, IdType sceneId);
        JpgImage ExtractSketchFoto(DistoFile file, IdType sketchId);
        DistoFile LoadDistoFile(string localFilePath);
        bool DeleteItem(DistoFile itemFile);
        /// <summary>
        /// Returns whether the rename happened, and the resulting path comes back through newPath.
        /// </summary>
        bool TryRenameItem(DistoFile file, string name, out string newPath);
        bool IsTagStoreInitialized { get; }
        bool IsTagStoreInitializing { get; }
        ISettingsService SettingService { get; }
        void InitializeTagStore();
        /// <summary>
        /// Takes the tag edit as an Action rather than a result, so it can be run once the tag
        /// store has been initialised.
        /// </summary>
        void WaitForTagStoreInit(Action editTagAction);

        void AddProjectTag(Project project, string tag);
        void RemoveProjectTag(Project project, string tag);
        List<TagItem> GetTagsForProject(Project project);

        void AddSceneTag(Scene scene, string tag);
        void RemoveSceneTag(Scene scene, string tag);
        List<TagItem> GetTagsForScene(Scene scene);

        void AddSketchTag(Document document, string tag);
        void RemoveSketchTag(Document document, string tag);
        List<TagItem> GetTagsForSketch(Document document);

        List<string> GetGlobalTags();
        /// <summary>
        /// Results come back through two out lists, one for tags shared by the given items and one
        /// for the others.
        /// </summary>
        void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags);
        void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags);
        string GetFileName(string path);
        string GetNewFilePath(string localPathProject, string localPathProjectItem);
        bool BelongsToProject(DistoFile documentFile);
        string GetDirectoryName(string newFilePath);
        string GetItemName(string path);
        bool RemoveRecentFromFile(DistoFile itemFile);
        DistoFile ConvertToDocument(DistoFile file);
        DistoFile AddSceneToDocument(DistoFile document, DistoFile scene);
        DistoFile GetDocumentScene(DistoFile document, string sceneName);
        DistoFile DetachSceneFromDocument(DistoFile document, DistoFile scene);
        void AddRecentsFromFile(DistoFile itemFile);
        /// <summary>
        /// Each tuple pairs a place in the document with the scene reference found there.
        /// </summary>
        List<Tuple<DocumentPlace, SceneReference>> CheckAndGetNoneExistentScenes(DistoFile documentFile);
        DistoFile LoadDistoFileForName(string name);
        void CompressSketchFoto(DistoFile file, IdType documentId);
    }
}
