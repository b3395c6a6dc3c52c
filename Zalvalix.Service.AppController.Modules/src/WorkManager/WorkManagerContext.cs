namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
    using Zalvalix.DataModel.ApplicationManagement.Export;
    using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
    using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
    using Zalvalix.DataModel.Common.DistoFileModel;
    using Zalvalix.DataModel.Common.Settings;
    using Zalvalix.DataModel.Disto;
    using Zalvalix.Service.DistoFileManagement;
    using Zalvatia.Framework.Logging;
    using Zalvatia.Framework.Common.Wrappers;

    /// <summary>
    /// Holds the shared Context for the Module
    /// </summary>
    public class WorkManagerContext : IUserInfoService, IWorkManagerContext
    {
        /// <summary>
        /// The logger for this context.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(WorkManagerContext));

        // The DataContext
        private readonly DataContext _dataContext;

        private readonly ICmiPersistence _cmiPersistence;

        private readonly IRecentsPersistence _recentsPersistence;

        // The current list type
        private WorkManagerListType _type;

        // The items in this context
        private readonly IList<DistoFile> _distoFileList;

        private readonly ISettingsService _settingsService;
        private readonly ISystemIo _systemIo;

        /// <summary>
        /// Static, so one lock is shared by every instance. It guards additions from LoadFile and
        /// the snapshot taken in GetProjectItemDetails.
        /// </summary>
        private static object _lock = new object();

        private readonly WorkManagerFileLoader _fileLoader;

        private readonly DistoFileService _distoFileService;

        /// <summary>
        /// Initializes a new instance of the DataContext
        /// </summary>
        public WorkManagerContext(
            DataContext dataContext,
            ISystemIo systemIo,
            ICmiPersistence cmiPersistence,
            ISettingsService settingsService,
            IRecentsPersistence recentsPersistence,
            DistoFileService distoFileService)
        {
            this._distoFileService = distoFileService;

            this._dataContext = dataContext;
            this._cmiPersistence = cmiPersistence;
            this._recentsPersistence = recentsPersistence;
            this._systemIo = systemIo;
            this._settingsService = settingsService;

            // Created once and never replaced. Subscribers holding DistoFileList keep seeing the
            // same instance across reloads.
            this._distoFileList = new List<DistoFile>();

            // Owned by this context, so one loader is shared by all pages using it. Acquire and
            // Release pass control between pages.
            _fileLoader = new WorkManagerFileLoader();
        }

        /// <summary>
        /// The event fired when the list of items from file system changes.
        /// </summary>
        public event EventHandler DistoFileListChanged;

        /// <summary>
        /// Fired if recents items are changed
        /// </summary>
        public event EventHandler RecentsChanged;

        /// <summary>
        /// The event fired when an item name changes.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// The event fired when all the files are loaded to the application
        /// </summary>
        public event EventHandler<bool> FileLoaderFinished;

        /// <summary>
        /// Gets or sets the current type of selected list
        /// </summary>
        public WorkManagerListType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Gets the distofiles found in the Cmi file
        /// </summary>
        public IList<DistoFile> DistoFileList
        {
            get
            {
                // Returns the live list, not a copy, and LoadFile adds to it while loading.
                return this._distoFileList;
            }
        }

        /// <summary>
        /// Gets the WorkManager recents
        /// </summary>
        public IList<WorkManagerListItem> Recents
        {
            get
            {
                // Returns the list held by recents persistence, which the background rebuild in
                // UpdateRecents updates.
                return _recentsPersistence.RecentsItems;
            }
        }

        /// <summary>
        /// Gets the current user name
        /// </summary>
        public string CurrentUserName
        {
            get
            {
                // Whatever the setting holds, null or empty included, is written into
                // LastModifiedBy on moves and renames.
                return _settingsService.GetSettingValue("user.user_name");
            }
        }

        /// <summary>
        /// Gets a value indicating if the tag store is initialized
        /// </summary>
        public bool IsTagStoreInitialized
        {
            get
            {
                return _distoFileService.IsTagStoreInitialized;
            }
        }

        /// <summary>
        /// Update the List of the DistoFile 
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdateAllAvailableDistoFileList(IdType starter)
        {
            UpdateFileList(_cmiPersistence.GetMostRecentCmiFilePaths(0), starter);
        }

        /// <summary>
        /// Update the List of the DistoFile with document in capture mode
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdateDocumentCaptureDistoFileList(IdType starter, DistoFile document)
        {
            UpdateFileList(_cmiPersistence.GetMostRecentDocumentCaptureCmiFilePaths(GetProjectFile(document), 0), starter);
        }

        /// <summary>
        /// Update the List of the DistoFile with documents and scenes
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdatePlansDistoFileList(IdType starter)
        {
            UpdateFileList(_cmiPersistence.GetMostRecentPlanCmiFilePaths(0), starter);
        }

        /// <summary>
        /// Update the List off the DistoFile with Projects
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdateProjectsDistoFileList(IdType starter)
        {
            UpdateFileList(_cmiPersistence.GetMostRecentCmiProjectsPaths(0), starter);
        }

        /// <summary>
        /// Update the List of the DistoFile with Projects' content
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdateProjectDistoFileList(IdType starter, DistoFile project)
        {
            UpdateFileList(_cmiPersistence.GetProjectItemsPaths(project), starter);
        }

        /// <summary>
        /// Update the List of the DistoFile with Documents' content
        /// </summary>
        /// <param name="starter">the calling page</param>
        public void UpdateDocumentDistoFileList(IdType starter, DistoFile document)
        {
            UpdateFileList(_cmiPersistence.GetDocumentItemsPaths(document), starter);
        }

        /// <summary>
        /// Copy the User Data to a file
        /// </summary>
        /// <param name="file">DistoFile to copy to</param>
        public void CopyUserDataToFile(DistoFile file)
        {
            _distoFileService.CopyUserDataToFile(file);
        }

        /// <summary>
        /// Move a scene to another project
        /// </summary>
        /// <param name="source">the sketch to move</param>
        /// <param name="destination">the project where to move</param>
        public void MoveScene(DistoFile source, DistoFile destination)
        {
            // Only the first scene of the source is moved and tracked in recents.
            if (!source.Scenes.Any())
            {
                Logger.Error(string.Format("No scene in the source file {0}", source.LocalPath));
                return;
            }

            var movingScene = source.Scenes.First();

            // The source only gets the user name here, while the destination is also re-dated and
            // saved before the move.
            source.LastModifiedBy = CurrentUserName;
            destination.LastModifiedBy = CurrentUserName;
            destination.UpdateLastModifiedDate();
            SaveDistoFile(destination);

            // move the scene
            _recentsPersistence.RemoveSceneFromRecents(movingScene);
            // The move returns a different DistoFile, so the scene is found again by Id rather
            // than by reference.
            var newDistofile = _distoFileService.MoveToProject(source, destination);

            var newScene = newDistofile.Scenes.FirstOrDefault(sceneTmp => Equals(sceneTmp.Id, movingScene.Id));
            // If the scene is not found, its old recents entry stays removed and neither recents
            // nor events are updated.
            if (newScene != null)
            {
                var recentScene = new RecentsItem
                {
                    DistoFile = newDistofile,
                    FileFolderName = newDistofile.LocalPath,
                    Name = newDistofile.Name,
                    Id = movingScene.Id,
                    Type = WorkManagerListType.DisplayScene
                };
                _recentsPersistence.PushRecentsItem(recentScene);
                // Both projects are refreshed in recents because one lost an item and the other
                // gained it.
                _recentsPersistence.UpdateProjectRecentItems(source);
                _recentsPersistence.UpdateProjectRecentItems(destination);

                // Recents are saved before the background rebuild in UpdateRecents reads them.
                _recentsPersistence.SaveRecents();
                UpdateRecents();
            }
        }

        /// <summary>
        /// Move a document to another project
        /// </summary>
        /// <param name="source">the document to move</param>
        /// <param name="destination">the project where to move</param>
        public void MoveDocument(DistoFile source, DistoFile destination)
        {
            // Only the first document of the source is moved and tracked in recents.
            if (!source.Documents.Any())
            {
                Logger.Error(string.Format("No document in the source file {0}", source.LocalPath));
                return;
            }

            var movingDocument = source.Documents.First();

            source.LastModifiedBy = CurrentUserName;
            destination.LastModifiedBy = CurrentUserName;
            destination.UpdateLastModifiedDate();
            SaveDistoFile(destination);

            // move the document
            _recentsPersistence.RemovePlanFromRecents(movingDocument);
            var newDistofile = _distoFileService.MoveToProject(source, destination);

            // The move returns a different DistoFile, so the document is found again by Id.
            var newDocument = newDistofile.Documents.FirstOrDefault(documentTmp => Equals(documentTmp.Id, movingDocument.Id));
            if (newDocument != null)
            {
                var recentDocument = new RecentsItem
                {
                    DistoFile = newDistofile,
                    FileFolderName = newDistofile.LocalPath,
                    Name = newDistofile.Name,
                    Id = newDocument.Id,
                    Type = WorkManagerListType.Plan
                };
                _recentsPersistence.PushRecentsItem(recentDocument);
                _recentsPersistence.UpdateProjectRecentItems(source);
                _recentsPersistence.UpdateProjectRecentItems(destination);

                _recentsPersistence.SaveRecents();
                UpdateRecents();
            }
            else
            {
                // By this point the move has already happened and the old recents entry is gone.
                // Only the recents update is skipped.
                throw new Exception(string.Format("Can't find the document with Id {0}", movingDocument.Id));
            }
        }

        /// <summary>
        /// Synchronous version of project item extraction
        /// </summary>
        /// <param name="file">the file belonging to a project</param>
        /// <returns>the project item, or null if the file doesn't belong to a project</returns>
        public WorkManagerProjectListItem GetProjectItem(DistoFile file)
        {
            // A file outside any project yields null after logging an error.
            var projectFile = GetProjectFile(file);
            if (projectFile == null)
            {
                Logger.Error(string.Format("Can't create ProjectItem, the file {0} doesn't belong to a project", file.LocalPath));
                return null;
            }

            // Each call builds a fresh item that starts unselected.
            return new WorkManagerProjectListItem(projectFile, _systemIo, WorkManagerListType.Project)
            {
                IsSelected = false
            };
        }

        /// <summary>
        /// Synchronous version of document item extraction
        /// </summary>
        /// <param name="file">the file belonging to a document</param>
        /// <returns>the document item, or null if the file doesn't belong to a document</returns>
        public WorkManagerDocumentListItem GetDocumentItem(DistoFile file)
        {
            var documentFile = GetDocumentFile(file);
            if (documentFile == null)
            {
                Logger.Error(string.Format("Can't create DocumentItem, the file {0} doesn't belong to a document", file.LocalPath));
                return null;
            }

            return new WorkManagerDocumentListItem(documentFile, _systemIo, WorkManagerListType.Sketch)
            {
                IsSelected = false
            };
        }

        /// <summary>
        /// Check the items contained in the project and update the details as needed
        /// </summary>
        /// <param name="item">the project item to update</param>
        public void UpdateProjectItemDetails(WorkManagerListItem item)
        {
            // Items that are not project items are ignored.
            var projectItem = item as WorkManagerProjectListItem;
            if (projectItem != null)
            {
                GetProjectItemDetails(projectItem);
            }
        }

        /// <summary>
        /// Calculate the details for a project item
        /// </summary>
        /// <param name="item">the project item to update</param>
        private void GetProjectItemDetails(WorkManagerProjectListItem item)
        {
            // The total starts with the project's own file and adds each loaded item in the same
            // unit as FileSize. With a 2.0 project, a 3.5 scene and a 1.0 document, ProjectSize is
            // 6.5.
            double totalFileSize = item.File.FileSize; // counting the cmi file
            int totalDocumentNumber = 0;
            int totalScenesNumber = 0;
            int totalSketchOnPhoto = 0;

            var paths = _cmiPersistence.GetProjectItemsPaths(item.File);
            foreach (var path in paths)
            {
                DistoFile distoFile;

                lock (_lock)
                {
                    // Search a copy taken under the lock, so LoadFile can keep adding while we
                    // compare. Paths must match exactly, as a case-sensitive string.
                    distoFile = DistoFileList.ToList().FirstOrDefault(f => f.LocalPath.Equals(path));
                }

                if (distoFile != null)
                {
                    totalFileSize += distoFile.FileSize;

                    // Any other content adds to the size but to no count.
                    switch (distoFile.Content)
                    {
                        case DistoFileContents.Scene:
                            totalScenesNumber++;
                            break;

                        case DistoFileContents.Plan:
                        case DistoFileContents.Document:
                            var document = distoFile.Document;
                            if (document != null)
                            {
                                // A non-null Document is expected to carry a Sketch here.
                                switch (document.Sketch.SketchType)
                                {
                                    case SketchType.SketchOnPhoto:
                                        // Sketch-on-photo documents are counted separately
                                        totalSketchOnPhoto++;
                                        break;

                                    default:
                                        totalDocumentNumber++;
                                        break;
                                }
                            }
                            else
                            {
                                // A Sketch or Document file whose Document is not loaded counts as
                                // a regular document, not a sketch on photo.
                                totalDocumentNumber++;
                            }

                            break;
                    }
                }
                else
                {
                    // An unloaded path adds neither size nor a count, so totals are low while the
                    // loader is still running. Call this again after FileLoaderFinished for full
                    // numbers.
                    Logger.Warn("ProjectDetails: a file was not loaded yet: " + path);
                }
            }

            item.NumberOfDocuments = totalDocumentNumber;
            item.NumberOfScenes = totalScenesNumber;
            item.NumberOfSketchOnPhoto = totalSketchOnPhoto;
            item.ProjectSize = totalFileSize;
        }

        /// <summary>
        /// Gets the project (.cmi) distofile containing this file
        /// </summary>
        public DistoFile GetProjectFile(DistoFile file)
        {
            return _distoFileService.GetProject(file);
        }

        /// <summary>
        /// Gets the document (.cmi) distofile containing this file.
        /// </summary>
        public DistoFile GetDocumentFile(DistoFile file)
        {
            return _distoFileService.GetDocument(file);
        }

        /// <summary>
        /// Renames a directory item (project, document, scene)
        /// </summary>
        public void RenameDirectoryItem(string newName, WorkManagerListItem item)
        {
            // Captured before the rename, because it is needed afterwards to find active files
            // under the old directory.
            var oldDirectory = item.File.LocalPath;

            string newPath;
            if (!_distoFileService.TryRenameItem(item.File, newName, out newPath))
            {
                // A failed rename leaves the item, the file and the active paths unchanged, and
                // raises no event.
                return;
            }

            item.Name = _distoFileService.GetDirectoryName(newPath);
            item.File.LastModifiedBy = CurrentUserName;
            item.File.UpdateLastModifiedDate();
            // The save runs before LocalPath takes the new path.
            SaveDistoFile(item.File);

            item.File.LocalPath = newPath;

            // An open document or scene inside the renamed directory keeps its file name but gets
            // the new directory. This is a prefix match on the path. Because of else-if, only one
            // of the two is updated: the document wins when both match.
            if (_dataContext.ActiveDocument?.LocalFilePath != null
                && _dataContext.ActiveDocument.LocalFilePath.StartsWith(_systemIo.GetDirectory(oldDirectory)))
            {
                var sceneFileName = _systemIo.GetName(_dataContext.ActiveDocument.LocalFilePath);
                _dataContext.ActiveDocument.LocalFilePath = _systemIo.CombinePath(_systemIo.GetDirectory(newPath), sceneFileName);
            }
            else if (_dataContext.ActiveScene?.LocalFilePath != null
                && _dataContext.ActiveScene.LocalFilePath.StartsWith(_systemIo.GetDirectory(oldDirectory)))
            {
                var sceneFileName = _systemIo.GetName(_dataContext.ActiveScene.LocalFilePath);
                _dataContext.ActiveScene.LocalFilePath = _systemIo.CombinePath(_systemIo.GetDirectory(newPath), sceneFileName);
            }

            NotifyNameChanged();
        }

        /// <summary>
        /// Renames any item (project, document, scene)
        /// </summary>
        public void RenameItem(WorkManagerListItem item, string newName)
        {
            string newPath;
            if (!_distoFileService.TryRenameItem(item.File, newName, out newPath))
            {
                return;
            }

            // update the item
            item.File.LocalPath = newPath;
            item.Name = _distoFileService.GetItemName(newPath);
            item.File.LastModifiedBy = CurrentUserName;
            item.File.UpdateLastModifiedDate();
            _distoFileService.SaveDistoFile(item.File);

            NotifyNameChanged();
        }

        /// <summary>
        /// Save cmid distoFile
        /// </summary>
        /// <param name="file">projectToSave</param>
        public void SaveDistoFile(DistoFile file)
        {
            _distoFileService.SaveDistoFile(file);
        }

        /// <summary>
        /// Deletes the current project
        /// </summary>
        public void DeleteCurrentProject(WorkManagerListItem currentProject)
        {
            DeleteProjectFile(currentProject.File);
        }

        /// <summary>
        /// Deletes a directory item (project, document, scene)
        /// </summary>
        public void DeleteFile(DistoFile itemFile)
        {
            _distoFileService.DeleteItem(itemFile);
        }

        /// <summary>
        /// Deletes a project
        /// </summary>
        public void DeleteProjectFile(DistoFile project)
        {
            var projectItems = _cmiPersistence.GetProjectItemsPaths(project);

            // Active paths that point into the project are cleared before deletion, so nothing
            // keeps a path to deleted files. This uses an exact string match against the item
            // paths.
            if (_dataContext.ActiveDocument?.LocalFilePath != null)
            {
                if (projectItems.Contains(_dataContext.ActiveDocument.LocalFilePath))
                {
                    _dataContext.ActiveDocument.LocalFilePath = null;
                }
            }

            if (_dataContext.ActiveScene?.LocalFilePath != null)
            {
                if (projectItems.Contains(_dataContext.ActiveScene.LocalFilePath))
                {
                    _dataContext.ActiveScene.LocalFilePath = null;
                }
            }

            _distoFileService.DeleteItem(project);
            // Recents are cleaned only after the delete call returns. If it throws, the project
            // stays in recents.
            _recentsPersistence.RemoveProjectFromRecents(project);
        }

        /// <summary>
        /// Adds a tag to a project
        /// </summary>
        public void AddProjectTag(Project project, string tag)
        {
            _distoFileService.AddProjectTag(project, tag);
        }

        /// <summary>
        /// Removes a tag from a project
        /// </summary>
        public void RemoveProjectTag(Project project, string tag)
        {
            _distoFileService.RemoveProjectTag(project, tag);
        }

        /// <summary>
        /// Get all tags added to a project
        /// </summary>
        public List<TagItem> GetTagsForProject(Project project)
        {
            return _distoFileService.GetTagsForProject(project);
        }

        /// <summary>
        /// Adds a tag to a scene
        /// </summary>
        public void AddSceneTag(Scene scene, string tag)
        {
            _distoFileService.AddSceneTag(scene, tag);
        }

        /// <summary>
        /// Removes a tag from a scene
        /// </summary>
        public void RemoveSceneTag(Scene scene, string tag)
        {
            _distoFileService.RemoveSceneTag(scene, tag);
        }

        /// <summary>
        /// Get all tags added to a scene
        /// </summary>
        public List<TagItem> GetTagsForScene(Scene scene)
        {
            return _distoFileService.GetTagsForScene(scene);
        }

        /// <summary>
        /// Adds a tag to a document
        /// </summary>
        public void AddDocumentTag(Document document, string tag)
        {
            _distoFileService.AddSketchTag(document, tag);
        }

        /// <summary>
        /// Removes a tag from a document
        /// </summary>
        public void RemoveDocumentTag(Document document, string tag)
        {
            _distoFileService.RemoveSketchTag(document, tag);
        }

        /// <summary>
        /// Get all tags added to a document
        /// </summary>
        public List<TagItem> GetTagsForDocument(Document document)
        {
            return _distoFileService.GetTagsForSketch(document);
        }

        /// <summary>
        /// Get all tags in tag store
        /// </summary>
        public List<string> GetGlobalTags()
        {
            return _distoFileService.GetGlobalTags();
        }

        /// <summary>
        /// Get tags used by multiple selected projects
        /// </summary>
        public void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags)
        {
            _distoFileService.GetMultipleProjectTags(projects, out sameProjectTags, out differenProjectTags);
        }

        /// <summary>
        /// Get tags used by multiple selected documents and scenes
        /// </summary>
        public void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags)
        {
            _distoFileService.GetMultipleItemTags(documents, scenes, out sameItemTags, out differentItemTags);
        }

        /// <summary>
        /// Wait for tag store to be initialized before executing an action
        /// </summary>
        public void WaitForTagStore(Action afterLoadAction)
        {
            _distoFileService.WaitForTagStoreInit(afterLoadAction);
        }

        /// <summary>
        /// Rebuild the list of recents to remove the not valid items and get the new version on the remaining ones
        /// </summary>
        public void UpdateRecents()
        {
            // Runs on a thread-pool task, so RecentsChanged is raised on that thread, not the
            // caller's. Exceptions inside the task do not reach the caller.
            Task.Factory.StartNew(() =>
            {
                _recentsPersistence.UpdateRecentWorkManagerItems();
                NotifyRecentsChanged();
            });
        }

        /// <summary>
        /// Gets the photo from the current cmi file at the correct location.
        /// </summary>
        public JpgImage GetSketchFoto(DistoFile file, IdType id)
        {
            // The two calls must stay in this order: the photo is read back from persistence after
            // the extract, not returned by it.
            _cmiPersistence.ExtractSketchFoto(file, id);

            return _cmiPersistence.GetSketchPhoto();
        }

        /// <summary>
        ///  Create a new project
        /// </summary>
        /// <returns>the new directory</returns>
        public WorkManagerListItem CreateProject(string name)
        {
            var newProject = _distoFileService.CreateProject(name);

            WorkManagerListItem newDirectoryItem = new WorkManagerProjectListItem(newProject, _systemIo, WorkManagerListType.Project);

            return newDirectoryItem;
        }

        /// <summary>
        /// Stops the file list loading
        /// </summary>
        /// <param name="stopper">the calling page</param>
        public void StopUpdateFileList(IdType stopper)
        {
            // Stop, pause and resume are ignored unless the loader is running.
            if (_fileLoader.IsRunning)
            {
                _fileLoader.Stop(stopper);
            }
        }

        /// <summary>
        /// Pause the file list loading
        /// </summary>
        /// <param name="pauser">the calling page</param>
        public void PauseUpdateFileList(IdType pauser)
        {
            if (_fileLoader.IsRunning)
            {
                _fileLoader.Pause(pauser);
            }
        }

        /// <summary>
        /// Resume the file list loading
        /// </summary>
        /// <param name="resumer"> the calling page</param>
        public void ResumeUpdateFileList(IdType resumer)
        {
            if (_fileLoader.IsRunning)
            {
                _fileLoader.Resume(resumer);
            }
        }

        /// <summary>
        /// Takes ctrl of the loader when the view turns back active.
        /// </summary>
        /// <param name="pageId">the id of the calling page</param>
        public void AcquireFileLoader(IdType pageId)
        {
            // Acquire and release are forwarded even when the loader is idle, unlike stop, pause
            // and resume.
            _fileLoader.Acquire(pageId);
        }

        /// <summary>
        /// Releases the loader when the view becomes inactive.
        /// </summary>
        /// <param name="pageId">he id of the calling page</param>
        public void ReleaseFileLoader(IdType pageId)
        {
            _fileLoader.Release(pageId);
        }
        
        /// <summary>
        /// Load the files given the list of file paths
        /// </summary>
        /// <param name="paths">list of file paths to be loaded</param>
        /// <param name="starter">the calling page</param>
        private void UpdateFileList(IList<string> paths, IdType starter)
        {
            // The list is emptied before the loader starts, so it only ever holds files from the
            // newest path list. Until LoadFile has run for a path, that path is absent and project
            // details skip it.
            DistoFileList.Clear();

            // LoadFile runs once per path, and NotifyFileLoaderFinished runs once when the loader
            // ends or is stopped.
            _fileLoader.Start(starter, LoadFile, NotifyFileLoaderFinished, paths);
        }

        /// <summary>
        /// Load the file given the path
        /// </summary>
        /// <param name="path">file path to be loaded</param>
        private void LoadFile(string path)
        {
            var loadedFile = _cmiPersistence.LoadDistoFile(path);
            // A file that fails to load is skipped without an event, so the list can end up
            // shorter than the path list.
            if (loadedFile != null)
            {
                lock (_lock)
                {
                    this.DistoFileList.Add(loadedFile);
                }

                // Only the loaded path is refreshed in the file index.
                _systemIo.RefreshFileIndex(new string[] { path });

                // Raised once per loaded file, on whatever thread the loader calls LoadFile from.
                NotifyItemsChanged();
            }
        }

        /// <summary>
        /// Notify the items changed in case of list changes
        /// </summary>
        private void NotifyItemsChanged()
        {
            // Without subscribers, each load only logs a warning, and nothing else fails.
            if (DistoFileListChanged != null)
            {
                this.DistoFileListChanged(this, EventArgs.Empty);
            }
            else
            {
                Logger.Warn("DistoFileListChanged not initialized");
            }
        }

        /// <summary>
        /// Fire event RecentsChanged if item in recent changed
        /// </summary>
        private void NotifyRecentsChanged()
        {
            RecentsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notify the item name changed
        /// </summary>
        private void NotifyNameChanged()
        {
            NameChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notify the finished event and whether it reached the end of the list or was stopped because opened a file
        /// </summary>
        private void NotifyFileLoaderFinished(bool wasStopped)
        {
            // true means the loader was stopped before reaching the end of the list.
            FileLoaderFinished?.Invoke(this, wasStopped);
        }

        /// <summary>
        /// Load the newly selected item
        /// </summary>
        public DistoFile LoadDistoFile(WorkManagerListItem projectItem, WorkManagerListItem currentProjectItem)
        {
            if (projectItem != null && currentProjectItem != null)
            {
                string projectFolder;
                string projectName;

                if (currentProjectItem.FileContent == DistoFileContents.Document)
                {
                    // use containing project to open the file
                    var currentDocumentFolder = _systemIo.GetDirectory(currentProjectItem.LocalPath);
                    var currentProjectFolder = _systemIo.GetName(currentDocumentFolder);
                    projectName = _systemIo.CombinePath(currentProjectFolder, _systemIo.GetName(currentProjectItem.LocalPath));
                }
                else
                {
                    // standard mode the file is going to be opened from the same archive
                    projectFolder = currentProjectItem.LocalPath;
                    projectName = _systemIo.GetName(projectFolder);
                }

                var newItemFolder = _systemIo.GetDirectory(projectItem.LocalPath);
                // The name from the current item is placed in the folder of the newly selected
                // item, so both must share the same layout.
                var newItemPath = _systemIo.CombinePath(newItemFolder, projectName);

                return _cmiPersistence.LoadDistoFile(newItemPath);
            }

            // Returns null when either item is missing, without loading anything.
            return null;
        }

        /// <summary>
        /// Verify if the DistoFile belongs to a project 
        /// </summary>
        public bool BelongsToProject(DistoFile distoFile)
        {
            return _distoFileService.BelongsToProject(distoFile);
        }
        
        /// <summary>
        /// Check if the files in the list have the same parent directory
        /// </summary>
        /// <param name="thisItemPath">The first file path from the list</param>
        /// <param name="otherItemPath">The other file path</param>
        /// <returns>Are they in the same directory?</returns>
        public bool HasSameDirectory(string thisItemPath, string otherItemPath)
        {
            // A plain string comparison of the two directory results, so it is case-sensitive.
            return _systemIo.GetDirectory(thisItemPath) == _systemIo.GetDirectory(otherItemPath);
        }

        /// <summary>
        /// Indicates if the user info could be retrieved for this file.
        /// (The scene, document or project is not empty.)
        /// </summary>
        /// <param name="file">The file to check.</param>
        /// <returns>Indicates if the user info could be retrieved for this file.</returns>
        public bool IsUserInfoAvailable(DistoFile file)
        {
            return _distoFileService.IsUserInfoAvailable(file);
        }
    }
}
