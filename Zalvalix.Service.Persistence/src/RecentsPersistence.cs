/*
 * Keeps two most-recent lists for the work manager: persisted RecentsItem records, saved as XML in
 * the app storage folder, and the WorkManagerListItem entries built from them for display.
 * LoadRecents reads the XML, resolves each entry's DistoFile through the cmi persistence and drops
 * entries that cannot be resolved. UpdateRecentWorkManagerItems turns the records into display
 * items, and UpdateRecents copies the display list back into the records before SaveRecents writes
 * them. Both push paths put the newest entry first, remove older entries for the same target, and
 * cap each list at RecentsCount.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Common.Wrappers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.Common;

namespace Zalvalix.Service.Persistence
{
        public class RecentsPersistence : IRecentsPersistence
    {
        /// <summary>
        /// Shared by every instance; used only to report failed loads, saves and lookups, since
        /// none of those failures are rethrown.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(RecentsPersistence));
        private const string FileName = "Recents.xml";
        /// <summary>
        /// Upper bound on both lists; each push trims past this count from the end, so the oldest
        /// entries are dropped first.
        /// </summary>
        private const int RecentsCount = 6;
        private readonly ICmiPersistence _cmiPersistence;
        private readonly ISystemIo _systemIo;
        private readonly string _filePath;
        /// <summary>
        /// Built once for List&lt;RecentsItem&gt;, the exact shape written by SaveRecents and read
        /// by LoadRecentsList, so the two must stay the same type.
        /// </summary>
        private readonly XmlSerializer _serializer;
        /// <summary>
        /// Records that are persisted to the XML file; replaced wholesale by LoadRecents and
        /// UpdateRecents rather than edited in place.
        /// </summary>
        private List<RecentsItem> _recents;
        /// <summary>
        /// Display items shown to the work manager; rebuilt from the records by
        /// UpdateRecentWorkManagerItems and edited by the list-item push and remove methods.
        /// </summary>
        private List<WorkManagerListItem> _recentsItems; 
        internal string FilePath => this._filePath;

        public RecentsPersistence(ISystemIo systemIo, ICmiPersistence cmiPersistence)
        {
            _systemIo = systemIo;
            _cmiPersistence = cmiPersistence;
            // Resolved once here, so the file location is fixed for this instance's lifetime.
            _filePath = _systemIo.CombinePath(_systemIo.AppStoragePath, FileName);
            _serializer = new XmlSerializer(typeof(List<RecentsItem>));
            _recents = new List<RecentsItem>();
            _recentsItems = new List<WorkManagerListItem>();
        }

        public IList<WorkManagerListItem> RecentsItems => _recentsItems;

        /// <summary>
        /// Writes only the record list, not the display list; call UpdateRecents first if
        /// display-list edits should be kept.
        /// </summary>
        public void SaveRecents()
        {
            try
            {
                // The stream is disposed before the catch runs, so a failed serialize still
                // releases the file.
                using (var stream = _systemIo.CreateFile(_filePath))
                {
                    _serializer.Serialize(stream, _recents);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so callers get no signal that the file was not
                // written.
                Logger.Error("Failed to save recents", e);
            }
        }

        /// <summary>
        /// Replaces the record list with what is on disk, filling each record's DistoFile from its
        /// stored FileFolderName; any unsaved record edits are lost.
        /// </summary>
        public void LoadRecents()
        {
            var recentsItems = LoadRecentsList();

            foreach (var item in recentsItems)
            {
                // Entries with no stored name are never looked up, so their DistoFile stays unset
                // and they are dropped below.
                if (!string.IsNullOrEmpty(item.FileFolderName))
                {
                    try
                    {
                        var distoFile = _cmiPersistence.LoadDistoFileForName(item.FileFolderName);
                        item.DistoFile = distoFile;
                    }
                    catch (Exception e)
                    {
                        Logger.Warn($"Failed to load recents detail for {item.FileFolderName}", e);
                    }
                }
            }
            
            // The file is rewritten only when something was dropped, so a clean load does not
            // touch the disk.
            if (recentsItems.Any(item => item.DistoFile == null))
            {
                recentsItems.RemoveAll(item => item.DistoFile == null);				
                _recents = recentsItems;
                SaveRecents();
            }
            else
            {
                 _recents = recentsItems;	
            }
        }

        /// <summary>
        /// Never returns null: a missing file, a null deserialize result or any exception all yield
        /// an empty list. DistoFile is not resolved here.
        /// </summary>
        public List<RecentsItem> LoadRecentsList()
        {
            try
            {
                if (_systemIo.FileExists(_filePath))
                {
                    using (var stream = _systemIo.OpenFile(_filePath))
                    {
                        var recentsList = (List<RecentsItem>) _serializer.Deserialize(stream);
                        if (recentsList != null)
                        {
                            return recentsList;
                        }
                    }
                }
                return new List<RecentsItem>();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to load recents", e);
                return new List<RecentsItem>();
            }
        }

        /// <summary>
        /// The item is moved, not duplicated: earlier copies and same-target entries are removed
        /// first, then it goes to the front. Example with six entries: the insert makes seven and
        /// RemoveAt(6) drops the last one.
        /// </summary>
        public void PushRecentsListItem(WorkManagerListItem item)
        {
            TestRecentsContainsListItem(item);

            _recentsItems.Insert(0, item);

            if (_recentsItems.Count > RecentsCount)
            {
                _recentsItems.RemoveAt(RecentsCount);
            }
        }

        /// <summary>
        /// The helper call already removes the item when it is contained, so the Contains check
        /// after it only finds a second equal copy.
        /// </summary>
        public void RemoveRecentsListItem(WorkManagerListItem item)
        {
            TestRecentsContainsListItem(item);

            if (_recentsItems.Contains(item))
            {
                _recentsItems.Remove(item);
            }
        }

        /// <summary>
        /// Same move-to-front and cap rule as PushRecentsListItem, applied to the persisted
        /// records; the records are not saved here.
        /// </summary>
        public void PushRecentsItem(RecentsItem item)
        {
            TestRecentsContainsItem(item);

            _recents.Insert(0, item);

            if (_recents.Count > RecentsCount)
            {
                _recents.RemoveAt(RecentsCount);
            }
        }

        /// <summary>
        /// Removes the item by the type's equality and also by target. A project is matched by file
        /// path. A scene is matched by id. A plan or drafting plan matches either of those two
        /// types by id. A document is matched by id. Offline maps and regulations get only the
        /// equality removal.
        /// </summary>
        private void TestRecentsContainsItem(RecentsItem item)
        {
            if (_recents.Contains(item))
            {
                _recents.Remove(item);
            }

            switch (item.Type)
            {
                case WorkManagerListType.Project:
                {
                    // The lambda reads it.DistoFile on every stored record, so each record is
                    // expected to carry a resolved DistoFile.
                    _recents.RemoveAll((it) => it.DistoFile.LocalPath == item.DistoFile.LocalPath);
                    break;
                }
                case WorkManagerListType.Scene:
                {
                    // First throws when the file holds no scene with the item's id, so the pushed
                    // item's DistoFile must contain its own scene.
                    var scene = item.DistoFile.Scenes.First((s) => s.Id.Equals(item.Id));
                    _recents.RemoveAll((it) => it.Type == WorkManagerListType.Scene && it.Id.Equals(scene.Id));
                    break;
                }
                case WorkManagerListType.Plan:
                case WorkManagerListType.DraftingPlan:
                {
                    var plan = item.DistoFile.Documents.First((d) => d.Id.Equals(item.Id));
                    // Plan and DraftingPlan share one slot: pushing either type removes an entry
                    // of the other type that has the same document id.
                    _recents.RemoveAll((it) => (it.Type == WorkManagerListType.Plan || it.Type == WorkManagerListType.DraftingPlan) && it.Id.Equals(plan.Id));
                    break;
                }
                case WorkManagerListType.Document:
                {
                    var document = item.DistoFile.Documents.First((d) => d.Id.Equals(item.Id));
                    _recents.RemoveAll((it) => it.Type == WorkManagerListType.Document && it.Id.Equals(document.Id));
                    break;
                }
                case WorkManagerListType.OfflineMap:
                case WorkManagerListType.Regulation:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike the record version, the target-based removal runs only when no equal item is
        /// already in the list.
        /// </summary>
        private void TestRecentsContainsListItem(WorkManagerListItem item)
        {
            if (_recentsItems.Contains(item))
            {
                _recentsItems.Remove(item);
            }
            else
            {
                switch (item.ListType)
                {
                    case WorkManagerListType.Project:
                    {
                        // Removes entries that share this File by reference equality, then entries
                        // whose file has the same LocalPath.
                        _recentsItems.RemoveAll((it) => it.File == item.File);
                        _recentsItems.RemoveAll((it) => it.File.LocalPath == item.File.LocalPath);

                        break;
                    }
                    case WorkManagerListType.Scene:
                    {
                        // As in the record version, First throws unless the item's File holds a
                        // scene with the item's id.
                        var scene = item.File.Scenes.First((s) => s.Id.Equals(item.Id));
                        _recentsItems.RemoveAll((it) => it.ListType == WorkManagerListType.Scene && it.Id.Equals(scene.Id));
                        break;
                    }
                    case WorkManagerListType.Plan:
                    case WorkManagerListType.DraftingPlan:
                    {
                        var plan = item.File.Documents.First((d) => d.Id.Equals(item.Id));
                        _recentsItems.RemoveAll((it) => (it.ListType == WorkManagerListType.Plan || it.ListType == WorkManagerListType.DraftingPlan) && it.Id.Equals(plan.Id));
                        break;
                    }
                    case WorkManagerListType.Document:
                    {
                        var document = item.File.Documents.First((d) => d.Id.Equals(item.Id));
                        _recentsItems.RemoveAll((it) => it.ListType == WorkManagerListType.Document && it.Id.Equals(document.Id));
                        break;
                    }
                    case WorkManagerListType.OfflineMap:
                    case WorkManagerListType.Regulation:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts Plan or Document content that has a Document. A Rendering3d sketch is stored as
        /// DraftingPlan and every other document as Plan, so Document content routed here never
        /// gets the Document type.
        /// </summary>
        public void AddPlanToRecents(DistoFile planFile)
        {
            if (planFile != null && (planFile.Content == DistoFileContents.Plan || planFile.Content == DistoFileContents.Document) && planFile.Document != null)
            {
                var workManagerListType = WorkManagerListType.Plan;
                var doc = planFile.Document;
                if (doc.Type == SketchType.Rendering3d)
                {
                    workManagerListType = WorkManagerListType.DraftingPlan;
                }
                var recentsItem = new RecentsItem()
                {
                    DistoFile = planFile,
                    FileFolderName = planFile.LocalPath,
                    Name = planFile.Name,
                    Id = doc.Id,
                    Type = workManagerListType
                };
                this.PushRecentsItem(recentsItem);
            }
        }

        /// <summary>
        /// Only Document content qualifies; AddDistoFileToRecent does not call this, so it is
        /// reached only by direct calls.
        /// </summary>
        public void AddDocumentToRecents(DistoFile documentFile)
        {
            if (documentFile != null && documentFile.Content == DistoFileContents.Document && documentFile.Document != null)
            {
                var doc = documentFile.Document;
                var recentsItem = new RecentsItem()
                {
                    DistoFile = documentFile,
                    FileFolderName = documentFile.LocalPath,
                    Name = documentFile.Name,
                    Id = doc.Id,
                    Type = WorkManagerListType.Document
                };
                this.PushRecentsItem(recentsItem);
            }
        }

        /// <summary>
        /// Matches Plan, Document and DraftingPlan entries whose file contains a document with the
        /// plan's id, not only entries whose Id equals it.
        /// </summary>
        public void RemovePlanFromRecents(Document plan)
        {
            try
            {
                _recents.RemoveAll(it => 
                    (it.Type == WorkManagerListType.Plan || it.Type == WorkManagerListType.Document || it.Type == WorkManagerListType.DraftingPlan) 
                    && it.DistoFile.Documents.Any(doc => doc.Id.Equals(plan.Id)));
            }
            catch
            {
                // collection changed or item not contained - do nothing
            }
        }

        /// <summary>
        /// Narrower than RemovePlanFromRecents: only Document-typed entries are removed.
        /// </summary>
        public void RemoveDocumentFromRecents(Document document)
        {
            try
            {
                _recents.RemoveAll(it => it.Type == WorkManagerListType.Document && it.DistoFile.Documents.Any(doc => doc.Id.Equals(document.Id)));
            }
            catch
            {
                // collection changed or item not contained - do nothing
            }
        }

        public void AddSceneToRecents(DistoFile sceneFile)
        {
            // Requires Scene content with at least one scene; the first scene's id becomes the
            // entry id.
            if (sceneFile != null && sceneFile.Content == DistoFileContents.Scene && sceneFile.Scenes.Any())
            {
                var scene = sceneFile.Scenes.First();
                var recentsItem = new RecentsItem()
                {
                    DistoFile = sceneFile,
                    FileFolderName = sceneFile.LocalPath,
                    Name = sceneFile.Name,
                    Id = scene.Id,
                    Type = WorkManagerListType.Scene
                };
                this.PushRecentsItem(recentsItem);
            }
        }

        public void RemoveSceneFromRecents(Scene scene)
        {
            try
            {
                // Any exception from the predicate is swallowed, and the records keep whatever
                // RemoveAll had not removed.
                _recents.RemoveAll(it => it.Type == WorkManagerListType.Scene && it.DistoFile.Scenes.Any(s => s.Id.Equals(scene.Id)));
            }
            catch
            {
                // collection changed or item not contained - do nothing
            }
        }

        /// <summary>
        /// Uses the project's own id as the entry id; the project file path is what later matching
        /// in TestRecentsContainsItem compares.
        /// </summary>
        public void AddProjectToRecents(DistoFile projectFile)
        {
            if (projectFile != null && projectFile.Content == DistoFileContents.Project && projectFile.Project != null)
            {
                var project = projectFile.Project;
                var recentsItem = new RecentsItem()
                {
                    DistoFile = projectFile,
                    FileFolderName = projectFile.LocalPath,
                    Name = projectFile.Name,
                    Id = project.Id,
                    Type = WorkManagerListType.Project
                };
                this.PushRecentsItem(recentsItem);
            }
        }

        /// <summary>
        /// A null file falls to the default branch through the null-conditional, so it is logged as
        /// a wrong content type, not thrown.
        /// </summary>
        public void AddDistoFileToRecent(DistoFile file)
        {
            switch (file?.Content)
            {
                case DistoFileContents.Plan:
                case DistoFileContents.Document:
                    AddPlanToRecents(file);
                    break;
                case DistoFileContents.Scene:
                    AddSceneToRecents(file);
                    break;
                case DistoFileContents.Project:
                    AddProjectToRecents(file);
                    break;
                default:
                    Logger.Error("Wrong contenttype on AddDistoFileToRecent");
                    break;
            }
        }

        /// <summary>
        /// Only the first record whose file has the same ContentId is updated, in place; its list
        /// position and its Name are kept.
        /// </summary>
        public void UpdateProjectRecentItems(DistoFile distoFile)
        {
            var existingEntry = _recents.FirstOrDefault(item => item.DistoFile.ContentId.Equals(distoFile.ContentId));
            if (existingEntry == null)
            {
                Logger.Error("Can't update recent, can't find old one");
                return;
            }
            existingEntry.DistoFile = distoFile;
            existingEntry.FileFolderName = distoFile.LocalPath;
        }

        /// <summary>
        /// Returns non-project files stored under the project's folder, but removes only the
        /// entries whose path equals the project file's path, so the returned items stay in the
        /// records.
        /// </summary>
        public List<DistoFile> RemoveProjectFromRecents(DistoFile project)
        {
            var projectItems = new List<DistoFile>();
            if (project.Content == DistoFileContents.Project)
            {
                try
                {
                    _recents.ForEach(item =>
                    {
                        // The folder path is trimmed of trailing separators and given exactly one,
                        // so a prefix test cannot match a sibling folder. Example: folder C:\P
                        // becomes C:\P\, which matches C:\P\s.scene but not C:\Px\s.scene.
                        if (item.DistoFile.LocalPath.StartsWith(_systemIo.GetDirectory(project.LocalPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar) &&
                            item.DistoFile.Content != DistoFileContents.Project)
                        {
                            projectItems.Add(item.DistoFile);
                        }
                    });
                    // If the ForEach above throws, this removal is skipped and the method returns
                    // whatever was collected up to that point.
                    _recents.RemoveAll(item => item.DistoFile.LocalPath == project.LocalPath);
                }
                catch
                {
                    // collection changed or item not contained - do nothing
                }
            }
            return projectItems;
        }

        /// <summary>
        /// Rebuilds the records from the display list in the same order, taking FileFolderName from
        /// each item's file path.
        /// </summary>
        public void UpdateRecents()
        {
            var recentsItems = new List<RecentsItem>();
            
            foreach(var listItem in _recentsItems)
            { 
                var recentsItem = new RecentsItem()
                {
                    DistoFile = listItem.File,
                    FileFolderName = listItem.File.LocalPath,
                    Name = listItem.Name,
                    Id = listItem.Id,
                    Type = listItem.ListType
                };
                recentsItems.Add(recentsItem);
            }

            _recents = recentsItems;
        }

        /// <summary>
        /// Reloads from disk first, so display-list changes not yet copied by UpdateRecents and
        /// saved are lost.
        /// </summary>
        public void UpdateRecentWorkManagerItems()
        {
            LoadRecents();

            var recentsItems = new List<WorkManagerListItem>();
            foreach (var item in _recents)
            {
                try
                {
                    switch (item.Type)
                    {
                        case WorkManagerListType.Project:
                            var manaProjectItem = new WorkManagerProjectListItem(item.DistoFile, _systemIo, WorkManagerListType.Project);
                            recentsItems.Add(manaProjectItem);
                            break;
                        case WorkManagerListType.Scene:
                            var sceneItem = new WorkManagerSceneListItem(item.DistoFile, _systemIo, WorkManagerListType.Scene);
                            recentsItems.Add(sceneItem);
                            break;
                        case WorkManagerListType.DraftingPlan:
                            var draftItem = new WorkManagerDocumentListItem(item.DistoFile, _systemIo, WorkManagerListType.DraftingPlan);
                            recentsItems.Add(draftItem);
                            break;
                        case WorkManagerListType.Plan:
                            var planItem = new WorkManagerDocumentListItem(item.DistoFile, _systemIo, WorkManagerListType.Plan);
                            recentsItems.Add(planItem);
                            break;
                        case WorkManagerListType.Document:
                            var docItem = new WorkManagerDocumentListItem(item.DistoFile, _systemIo, WorkManagerListType.Document);
                            recentsItems.Add(docItem);
                            break;
                        default:
                            // Thrown for OfflineMap, Regulation or any other type and caught
                            // below, so such records get no display item but stay in the records.
                            throw new ArgumentOutOfRangeException((item.Type.ToString()), @"No supported WorkManagerListType");
                    }
                }
                catch (Exception e)
                {
                    // A failure drops only that one item; the rest of the display list is still
                    // built.
                    Logger.Error("Not able to set recent items", e);
                }
            }
            // Replaced only after the whole loop, so the previous display list stays in place
            // until every item has been built.
            _recentsItems = recentsItems;
        }
    }
}
