/*
 * Wraps a persistence object for CMI files, a recents store and a tag store behind one service
 * that loads, saves, moves, renames and deletes disto files, reads previews and photos, and
 * manages tags. Most members forward straight to the CMI persistence. The Content of a DistoFile
 * (Plan, Document, Scene or Project) decides which persistence or recents call is used. Calls that
 * change the recents list are followed by SaveRecents so the change is written out. Renaming is
 * the longest path: it renames on disk, updates the owning document's scene reference, saves the
 * file, rebuilds its recents entry and, for a project, re-points the paths of the project's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.DistoFileManagement
{
	public partial class DistoFileService : IDistoFileService, IUserInfoService, IExportFileService
	{
        /// <summary>
        /// One logger shared by all instances; it reports unsupported content types, failed saves
        /// and rename errors.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistoFileService));

        /// <summary>
        /// Receives every file, preview, photo, move and rename operation; set only by the
        /// three-argument constructor.
        /// </summary>
        private readonly ICmiPersistence _cmiPersistence;
        /// <summary>
        /// Recents list store; callers in this class change it and then call SaveRecents to write
        /// it.
        /// </summary>
        private readonly IRecentsPersistence _recentsPersistence;
        private readonly DataContext _dataContext;
        /// <summary>
        /// Created per service instance; its State drives WaitForTagStoreInit and both IsTagStore
        /// properties.
        /// </summary>
        private readonly TagStore _tagStore;

        /// <summary>
        /// Leaves every field null; only the three-argument constructor sets the persistence
        /// objects and creates the tag store.
        /// </summary>
        public DistoFileService()
        {
        }

        public DistoFileService(ICmiPersistence cmiPersistence, IRecentsPersistence recentsPersistence, DataContext dataContext)
        {
            _cmiPersistence = cmiPersistence;
            _recentsPersistence = recentsPersistence;
            _dataContext = dataContext;
            _tagStore = new TagStore();
        }

        /// <summary>
        /// The file is added before SaveRecents runs, so the written list already contains it.
        /// </summary>
        public void SaveAsRecent(DistoFile file)
        {
            _recentsPersistence.AddDistoFileToRecent(file);
            _recentsPersistence.SaveRecents();
        }

        public DistoFile CreateProject(string name)
        {
            // The persistence creates the project object, and the save writes it to disk so the
            // load that follows can find it at LocalPath.
            var distoFile = _cmiPersistence.CreateProject(name);
            _cmiPersistence.SaveDistoFile(distoFile);

            // The project is reloaded from its local path so the caller gets the saved state; a
            // failed save throws to the caller before this load.
            return LoadDistoFile(distoFile.LocalPath);
        }

        public DistoFile ConvertToDocument(DistoFile file)
        {
            return _cmiPersistence.ConvertToDocument(file);
        }

        public void CopyUserDataToFile(DistoFile file)
        {
            _cmiPersistence.CopyUserDataToFile(file);
        }

        public DistoFile GetProject(DistoFile itemFromProject)
        {
            return _cmiPersistence.GetProject(itemFromProject);
        }

        /// <summary>
        /// Decides if a distoFile is a project or is located in a project
        /// </summary>
        /// <param name="distoFile"></param>
        /// <returns></returns>
        public bool IsInProject(DistoFile distoFile)
        {
            return _cmiPersistence.IsInProject(distoFile);
        }

        /// <summary>
        /// Gets the document file from a scene
        /// </summary>
        /// <param name="sceneFromDocument"></param>
        /// <returns></returns>
        public DistoFile GetDocument(DistoFile sceneFromDocument)
        {
            return _cmiPersistence.GetDocumentFromScene(sceneFromDocument);
        }

        /// <summary>
        /// Load Scene preview out of the containing document or show the thumbnail saved for it in the scenes meta data.
        /// </summary>
        /// <param name="sceneFromDocument"></param>
        /// <param name="scene"></param>
        public byte[] GetScenePreviewOrThumbnail(DistoFile sceneFromDocument, Scene scene)
        {
            // The preview extracted from the document is tried first, and the scene's metadata
            // thumbnail is used only when that preview is null or empty.
            byte[] preview = _cmiPersistence.ExtractPreview(sceneFromDocument, scene.Id);
            if (preview == null || preview.Length == 0)
            {
                string value;
                // Without a "Thumbnail" key the null or empty preview is returned as is; a value
                // that is not valid Base64 makes FromBase64String throw a FormatException.
                if (scene.MetaData.TryGetValue("Thumbnail", out value)){
                    preview = Convert.FromBase64String(value);
                }
            }
            return preview;
        }

        /// <summary>
        /// Moves a item to the project
        /// </summary>
        /// <param name="source"></param>
        /// <param name="project"></param>
        public DistoFile MoveToProject(DistoFile source, DistoFile project)
        {
            // A null source or project skips the switch, logs an error and returns null.
            if (source != null && project != null)
            {
                // Content other than Plan, Document or Scene, for example Project or None, falls
                // out of the switch to the same error log and null result.
                switch (source.Content)
                {
                    case DistoFileContents.Plan:
                        return _cmiPersistence.MoveDocumentPlan(source, project);

                    case DistoFileContents.Document:
                        return _cmiPersistence.MoveDocumentToProject(source, project);

                    case DistoFileContents.Scene:
                        return _cmiPersistence.MoveScene(source, project);
                }    
            }

            Logger.Error(string.Format("The file {0} is not a plan neither a scene", source?.LocalPath));
            return null;
        }

        /// <summary>
        /// Exceptions from the save are logged as warnings and not rethrown, while CreateProject
        /// and RenameItem call the persistence save directly and let its exceptions reach their
        /// callers.
        /// </summary>
        public void SaveDistoFile(DistoFile file)
        {
            try{
                _cmiPersistence.SaveDistoFile(file);
            }catch (Exception ex){
                Logger.Warn("Failed to save DistoFile!", ex);
            }
        }

        /// <summary>
        /// Deploys all stereo data and object models
        /// for imaging.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sceneId">The id of the scene to deploy the data for</param>
        public Scene DeployStereoDataForImaging(DistoFile file, IdType sceneId)
        {
            return _cmiPersistence.DeployStereoDataForImaging(file, sceneId);
        }

        public JpgImage ExtractSketchFoto(DistoFile file, IdType sketchId)
        {
            // This overload always extracts the photo before reading it.
            return ExtractSketchFoto(file, sketchId, true);
        }

        public JpgImage ExtractSketchFoto(DistoFile file, IdType sketchId, bool deployFirst)
        {
            // With deployFirst false, the result comes from GetSketchPhoto alone, with no
            // extraction for this file and sketchId in this call.
            if (deployFirst){
                _cmiPersistence.ExtractSketchFoto(file, sketchId);
            }

            return _cmiPersistence.GetSketchPhoto();
        }

        public DistoFile LoadDistoFile(string localFilePath)
        {
            return _cmiPersistence.LoadDistoFile(localFilePath);
        }

        public DistoFile LoadDistoFileForName(string name)
        {
            // Appends ".cmi" only when it is missing, and the check is case-sensitive: "kitchen"
            // becomes "kitchen.cmi", but "kitchen.CMI" becomes "kitchen.CMI.cmi"; a null name
            // throws NullReferenceException.
            if (!name.EndsWith(".cmi"))
                name += ".cmi";

            return _cmiPersistence.LoadDistoFileForName(name);
        }

        public bool DeleteItem(DistoFile itemFile)
        {
            // The file is deleted only when its recents entry was removed, which needs Plan,
            // Document, Scene or Project content; otherwise false is returned and the file stays.
            if (!RemoveRecentFromFile(itemFile)) return false;
            _cmiPersistence.DeleteDistoFile(itemFile);
            return true;
        }

        public bool RemoveRecentFromFile(DistoFile itemFile)
        {
            // Plans and documents are removed by the first entry of Documents and scenes by the
            // first of Scenes; First throws InvalidOperationException if that list is empty, and
            // SaveRecents runs only on the success path.
            if (itemFile.Content == DistoFileContents.Plan || itemFile.Content == DistoFileContents.Document){
                _recentsPersistence.RemovePlanFromRecents(itemFile.Documents.First());
            }else if (itemFile.Content == DistoFileContents.Scene){
                _recentsPersistence.RemoveSceneFromRecents(itemFile.Scenes.First());
            }else if (itemFile.Content == DistoFileContents.Project){
                _recentsPersistence.RemoveProjectFromRecents(itemFile);
            }else{
                Logger.Error("DeleteFile: Wrong Content type");
                return false;
            }

            _recentsPersistence.SaveRecents();
            return true;
        }

        public void AddRecentsFromFile(DistoFile itemFile)
        {
            // Project content is added with AddPlanToRecents, the same call used for plans and
            // documents, and SaveRecents runs even after the error log for other content.
            if (itemFile.Content == DistoFileContents.Plan || itemFile.Content == DistoFileContents.Document){
                _recentsPersistence.AddPlanToRecents(itemFile);
            }else if (itemFile.Content == DistoFileContents.Scene){
                _recentsPersistence.AddSceneToRecents(itemFile);
            }else if (itemFile.Content == DistoFileContents.Project){
                _recentsPersistence.AddPlanToRecents(itemFile);
            }else{
                Logger.Error("DeleteFile: Wrong Content type");
            }

            _recentsPersistence.SaveRecents();
        }

        public List<Tuple<DocumentPlace, SceneReference>> CheckAndGetNoneExistentScenes(DistoFile documentFile)
        {
            // Only Document content is checked, and any other content returns an empty list.
            // Example: a document with one place whose scene references A and B, where only B's
            // cmi file is missing, yields one tuple (place, B).
            var items = new List<Tuple<DocumentPlace, SceneReference>>();
            if (documentFile.Content == DistoFileContents.Document){
                foreach (var place in documentFile.Document.Places){
                    foreach (var sceneReference in place.SceneReferences){
                        if (!SceneFilePathExists(documentFile.LocalPath, sceneReference.CmiFileName)){
                            items.Add(new Tuple<DocumentPlace, SceneReference>(place, sceneReference));
                        }
                    }
                }
            }
            return items;
        }

        public bool SceneFilePathExists(string document, string sceneCmiFileName)
        {
            return _cmiPersistence.CmiFilePathExists(document, sceneCmiFileName);
        }

        public bool TryRenameItem(DistoFile file, string name, out string newPath)
        {
            // Only InvalidDataException is caught, and on it newPath keeps the current LocalPath
            // and false is returned; any other exception from RenameItem propagates.
            try{
                newPath = RenameItem(file, name);
                return true;
            }catch (InvalidDataException ie){
                Logger.Error(ie.Message);
                newPath = file.LocalPath;
                return false;
            }
        }

        /// <summary>
        /// Throws InvalidDataException for an empty or unchanged name so TryRenameItem can turn it
        /// into a false result; the InvalidEnumArgumentException for content None and a failed
        /// save are not caught there and reach the caller.
        /// </summary>
        private string RenameItem(DistoFile file, string name)
        {
            // The empty check runs on the untrimmed name, but the unchanged check compares the
            // trimmed name: " Kitchen " for a file named "Kitchen" throws "Name unchanged!". The
            // untrimmed name is what is passed on for sanitizing.
            if (string.IsNullOrEmpty(name)){
                throw new InvalidDataException("Name null!");
            }

            if (name.Trim().Equals(file.Name)){
                throw new InvalidDataException("Name unchanged!");
            }

            string recentsName;
            IdType id;
            WorkManagerListType type;
            string newLocalPath;
            string filePath;
            // Only the project branch fills this list, so the closing loop that re-points item
            // paths runs only for projects.
            List<DistoFile> distoFileList = new List<DistoFile>();

            //Rename when project
            if (file.Content == DistoFileContents.Project){
                // The project's items leave the recents before the directory is renamed, and the
                // returned list is used at the end to point each item at the new directory.
                distoFileList = _recentsPersistence.RemoveProjectFromRecents(file);
                //project name
                newLocalPath = _cmiPersistence.GetNameWithValidChars(name);
                // GetPath gives the directory to rename, and name is replaced by its sanitized
                // form so file.Name later matches the new directory name.
                filePath = _cmiPersistence.RenameDirectory(_cmiPersistence.GetPath(file.LocalPath), newLocalPath, DistoFileContents.Project);
                name = newLocalPath;
            }
            //Rename when Document
            else if (file.Content == DistoFileContents.Document){
                //name for document (sketch or plan)
                newLocalPath = _cmiPersistence.GetNameWithValidChars(name);
                filePath = _cmiPersistence.RenameDirectory(_cmiPersistence.GetPath(file.LocalPath), newLocalPath, DistoFileContents.Document);
                name = newLocalPath;
            }
            //Rename when scene or plan
            else if (file.Content != DistoFileContents.None){
                //name for cmi file
                newLocalPath = _cmiPersistence.GetFileName(name);

                //file name of scene at document has changed
                if (file.Content == DistoFileContents.Scene){
                    //update the scene file reference
                    var scene = file.Scenes.First();
                    // The owning document's scene reference is updated and that document is saved
                    // before the scene's cmi file itself is renamed.
                    var document = GetDocument(file);
                    if (document?.Document != null){
                        //get place with reference
                        var place = document.Document.Places.FirstOrDefault(p => p.SceneReferences.Any(r => r.SceneId.Equals(scene.Id)));
                        // The first place that references the scene id is found first, and then
                        // that reference within it; a scene with no document or no reference
                        // leaves the document untouched.
                        var hasSceneReference = place?.SceneReferences?.FirstOrDefault(reference => reference.SceneId.Equals(scene.Id));
                        if (hasSceneReference != null){
                            // The reference stores the item name derived from the new file name by
                            // GetName, not the file name itself.
                            hasSceneReference.CmiFileName = GetItemName(newLocalPath);
                            document.Document.AddUpdatePlace(place);
                            _cmiPersistence.SaveDistoFile(document);
                        }
                    }
                }

                //rename cmi file
                filePath = _cmiPersistence.RenameCmiFile(file.LocalPath, newLocalPath);
                // The name is read back from the renamed path, so file.Name matches the file on
                // disk.
                name = _cmiPersistence.GetName(filePath);
            }
            else{
                // Content None reaches this throw, which TryRenameItem does not catch.
                throw new InvalidEnumArgumentException("Wrong content type -None-");
            }

            // LocalPath is updated before the save below, so SaveDistoFile writes to the renamed
            // location.
            file.LocalPath = filePath;

            // Each case sets the recents name, id and list type for the new entry; scenes and
            // documents drop their old entries here, while projects dropped theirs at the start.
            switch (file.Content){
                case DistoFileContents.Scene:
                    var scene = file.Scenes.First();
                    file.Name = name;
                    _recentsPersistence.RemoveSceneFromRecents(scene);
                    recentsName = file.Name;
                    id = scene.Id;
                    type = WorkManagerListType.Scene;
                    break;
                case DistoFileContents.Document:
                case DistoFileContents.Plan:
                    var document = file.Documents.First();
                    file.Name = name;
                    _recentsPersistence.RemovePlanFromRecents(document);
                    _recentsPersistence.RemoveDocumentFromRecents(document);
                    recentsName = file.Name;
                    id = document.Id;
                    // Both branches pick WorkManagerListType.Plan, so plans and documents share
                    // the Plan list type.
                    if (document.Type == SketchType.Plan)
                        type = WorkManagerListType.Plan;
                    else if (file.Content == DistoFileContents.Document || file.Content == DistoFileContents.Plan)
                        type = WorkManagerListType.Plan;
                    else
                        throw new InvalidEnumArgumentException("Wrong content type");
                    break;
                case DistoFileContents.Project:
                    file.Name = name;
                    // For projects the recents name is the sanitized newLocalPath, which name also
                    // holds at this point.
                    recentsName = newLocalPath;
                    id = file.Project.Id;
                    type = WorkManagerListType.Project;
                    break;
                default:
                    Logger.Error("Can't rename file");
                    return string.Empty;
            }

            // A save failure here is not an InvalidDataException, so it reaches the caller of
            // TryRenameItem after the disk rename and recents removal have already happened.
            _cmiPersistence.SaveDistoFile(file);

            // The new entry is built from the updated file and pushed to take the place of the
            // removed ones.
            var recentsItem = new RecentsItem{
                DistoFile = file,
                FileFolderName = file.LocalPath,
                Name = recentsName,
                Id = id,
                Type = type,
            };
            _recentsPersistence.PushRecentsItem(recentsItem);

            //Rename if Project
            if (distoFileList.Any()){
                distoFileList.ForEach(distoFile =>
                {
                    // Each item's new path joins the renamed project path with the file name
                    // derived from the item's Name, and the matching recents entry is then
                    // updated.
                    string localPathFile = _cmiPersistence.GetNewFilePath(file.LocalPath, _cmiPersistence.GetFileName(distoFile.Name));
                    distoFile.LocalPath = localPathFile;
                    _recentsPersistence.UpdateProjectRecentItems(distoFile);
                });
            }

            // A single SaveRecents writes every recents change made during the rename.
            _recentsPersistence.SaveRecents();
            return filePath;
        }

        public bool IsTagStoreInitialized
        {
            // True only once the tag store reports the Initalized state.
            get { return _tagStore.State == TagStoreState.Initalized; }
        }

        public bool IsTagStoreInitializing
        {
            get { return _tagStore.State == TagStoreState.Initiliazing; }
        }

        public ISettingsService SettingService
        {
            // Settings come from the persistence object, not from this service.
            get { return _cmiPersistence.SettingsService; }
        }

        /// <summary>
        /// A tag store that is not yet initialized starts an init and blocks until it finishes;
        /// a store that is already initializing is waited for before the action runs.
        /// </summary>
        public void WaitForTagStoreInit(Action afterLoadAction)
        {
            //if its not yet initialized, no one has triggered an init
            if (_tagStore.State == TagStoreState.NotInitialized)
            {
                // InitializeTagStore starts the init, and WaitOne blocks the calling thread until
                // FinishedInitEvent is signaled.
                InitializeTagStore();
                _tagStore.FinishedInitEvent.WaitOne();
            }
            else if (_tagStore.State == TagStoreState.Initiliazing)
            {
                _tagStore.FinishedInitEvent.WaitOne();
            }

            // With an already initialized store the action runs at once; it always runs on the
            // calling thread after any wait.
            afterLoadAction.Invoke();
        }

        public void AddProjectTag(Project project, string tag)
        {
            // A null project is ignored without logging; the scene and sketch tag methods have no
            // such check and pass their arguments straight to the tag store.
            if (project == null)
                return;

            _tagStore.AddTagToProject(tag, project);
        }

        public void RemoveProjectTag(Project project, string tag)
        {
            if (project == null)
                return;

            _tagStore.RemoveTagFromProject(tag, project);
        }

        public List<TagItem> GetTagsForProject(Project project)
        {
            // A null project yields a new empty list rather than null.
            if (project == null)
                return new List<TagItem>();

            return  _tagStore.GetProjectTags(project);
        }

        public void AddSceneTag(Scene scene, string tag)
        {
            _tagStore.AddTagToScene(tag, scene);
        }

        public void RemoveSceneTag(Scene scene, string tag)
        {
            _tagStore.RemoveTagFromScene(tag, scene);
        }

        public List<TagItem> GetTagsForScene(Scene scene)
        {
            return _tagStore.GetSceneTags(scene);
        }

        public void AddSketchTag(Document document, string tag)
        {
            _tagStore.AddTagToDocument(tag, document);
        }

        public void RemoveSketchTag(Document document, string tag)
        {
            _tagStore.RemoveTagFromDocument(tag, document);
        }

        public List<TagItem> GetTagsForSketch(Document document)
        {
            return _tagStore.GetDocumentTags(document);
        }

        public List<string> GetGlobalTags()
        {
            return _tagStore.GlobalTagCollection;
        }

        public void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, 
            out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags)
        {
            // The tag store fills both out lists for the given documents and scenes together.
            _tagStore.GetMultipleItemTags(documents, scenes, out sameItemTags, out differentItemTags);
        }

        public void GetMultipleProjectTags(IList<Project> projects,
            out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags)
        {
            _tagStore.GetMultipleProjectTags(projects, out sameProjectTags, out differenProjectTags);
        }

        public string GetItemName(string path)
        {
            return _cmiPersistence.GetName(path);
        }

        public string GetFileName(string path)
        {
            return _cmiPersistence.GetFileName(path);
        }

        public string GetNewFilePath(string localPathProject, string localPathProjectItem)
        {
            // The item path is reduced to its file name before it is joined with the project path.
            return _cmiPersistence.GetNewFilePath(localPathProject, GetFileName(localPathProjectItem));
        }

        public bool BelongsToProject(DistoFile documentFile)
        {
            return _cmiPersistence.BelongsToProject(documentFile);
        }
        public string GetDirectoryName(string newFilePath)
        {
            return _cmiPersistence.GetDirectoryName(newFilePath);
        }

        public void CompressPreview(DistoFile file, IdType id, byte[] preview)
        {
            _cmiPersistence.CompressPreview(file, id, preview);
        }

        public DistoFile AddSceneToDocument(DistoFile document, DistoFile scene)
        {
            // Uses the same MoveScene call as MoveToProject's Scene case, with the scene first and
            // the target document second.
            return _cmiPersistence.MoveScene(scene, document);
        }

        public DistoFile DetachSceneFromDocument(DistoFile document, DistoFile scene)
        {
            return _cmiPersistence.DetachSceneFromDocument(document, scene);
        }

        public DistoFile GetDocumentScene(DistoFile document, string sceneName)
        {
            return _cmiPersistence.GetDocumentScene(document, sceneName);
        }

        public bool IsUserInfoAvailable(DistoFile modelDistoFile)
        {
            var metaDataNecessary = SettingsConstants.UserMetaDataNecessary;

            // Returns true as soon as any one required metadata entry is in ContentMetaData; no
            // match, or an empty constant list, gives false.
            foreach (var item in metaDataNecessary){
                if (modelDistoFile.ContentMetaData.Contains(item))
                    return true;
            }

            return false;
        }

        public void CompressSketchFoto(DistoFile file, IdType documentId)
        {
            _cmiPersistence.CompressSketchFoto(file, documentId);
        }

        public JpgImage ExtractSketchPhoto(DistoFile file, IdType sketchId, bool deployFirst)
        {
            // Same flow as ExtractSketchFoto: with deployFirst false the photo comes from
            // GetSketchPhoto with no extraction in this call.
            if (deployFirst)
            {
                _cmiPersistence.ExtractSketchFoto(file, sketchId);
            }

            return _cmiPersistence.GetSketchPhoto();
        }

        public JpgImage ExtractP2PMeasure3DPhoto(DistoFile file, IdType documentId, bool deployFirst)
        {
            // With deployFirst false, GetMeasure3DPhoto is read without extracting for this file
            // and documentId.
            if (deployFirst)
            {
                _cmiPersistence.ExtractP2PMeasure3DPhoto(file, documentId);
            }

            return _cmiPersistence.GetMeasure3DPhoto();
        }
    }
}
