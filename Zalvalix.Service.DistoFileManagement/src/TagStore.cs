/*
 * Keeps a shared list of tag strings and turns the tags of projects, scenes and documents into
 * TagItem lists marked with their context. Adding a tag to a project, scene or document also adds
 * it to the shared list, but removing it from one leaves the shared list unchanged.
 * StartSetupGlobalTagCollection fills the shared list once on a background task from files read
 * through a caller-supplied function. It moves State from NotInitialized through Initiliazing to
 * Initalized and then sets FinishedInitEvent. The two multiple-tag methods split the tags of
 * several items into those every item has and the rest, which they flag IsDifferent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.DistoFileManagement
{
    public class TagStore
    {
        /// <summary>
        /// Holds each tag at most once as long as tags come in through the add methods, which check
        /// List.Contains first. That check uses case-sensitive string equality, so "Door" and
        /// "door" are both kept.
        /// </summary>
        private readonly List<string> _globalTagCollection;
        /// <summary>
        /// Created unsignaled and set only when background setup finishes. Being a manual-reset
        /// event, it stays signaled, so any wait after that returns at once.
        /// </summary>
        private readonly ManualResetEvent _finishedInitEvent;
        private TagStoreState _state; 
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TagStore));
        

        public TagStore()
        {
            _globalTagCollection = new List<string>();
            _state = TagStoreState.NotInitialized;
            _finishedInitEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller's changes to it change
        /// the store.
        /// </summary>
        public List<string> GlobalTagCollection => _globalTagCollection;

        public TagStoreState State => _state;

        /// <summary>
        /// Can be used to wait for the global tag collection to be fully initialized.
        /// Do not wait on this event too early. Ensure that the tag store is in an initializing state!
        /// </summary>
        public ManualResetEvent FinishedInitEvent => _finishedInitEvent;

        /// <summary>
        /// Unlike the scene and document versions, there is no null guard here, so project and
        /// project.Tags must not be null.
        /// </summary>
        public List<TagItem> GetProjectTags(Project project)
        {
            return CreateListForTagsAndContext(project.Tags, TagItemContext.Project);
        }
        
        /// <summary>
        /// Scene tags come first, then project tags, and duplicates are not merged. For a scene {a}
        /// and a project {a,b}, the result is a(Scene), a(Project), b(Project).
        /// </summary>
        public List<TagItem> GetSceneAndProjectTags(Project project, Scene scene)
        {
            var tags = GetSceneTags(scene);
            tags.AddRange(GetProjectTags(project));
            return tags;
        }
        
        public List<TagItem> GetSceneTags(Scene scene)
        {
            // A null scene or null Tags gives an empty list instead of throwing.
            return scene?.Tags != null ? CreateListForTagsAndContext(scene.Tags, TagItemContext.Scene) : new List<TagItem>();
        }
        
        public List<TagItem> GetDocumentAndProjectTags(Project project, Document document)
        {
            var tags = GetDocumentTags(document);
            tags.AddRange(GetProjectTags(project));
            return tags;
        }
        public List<TagItem> GetDocumentTags(Document document)
        {
            return document?.Tags != null ? CreateListForTagsAndContext(document.Tags, TagItemContext.Document) : new List<TagItem>();
        }

        /// <summary>
        /// Matches substrings with case-sensitive comparison, so "door" finds "indoor" and "doors"
        /// but not "Door". A null argument throws.
        /// </summary>
        public List<string> SearchGlobalTagCollectionForString(string tag)
        {
            return _globalTagCollection.Where(t => t.Contains(tag)).ToList();
        }

        public void AddGlobalTag(string tag)
        {
            if (!_globalTagCollection.Contains(tag))
            {
                _globalTagCollection.Add(tag);
            }
        }
        
        /// <summary>
        /// Each tag goes through AddGlobalTag, so repeats within fileTags are added only once.
        /// </summary>
        public void AddRangeToGlobalTags(List<string> fileTags)
        {
            foreach (var tag in fileTags)
            {
                AddGlobalTag(tag);
            }
        }

        public void RemoveGlobalTag(string tag)
        {
            // Drops only the shared entry; tags already on projects, scenes or documents stay.
            _globalTagCollection.Remove(tag);
        }
      
        public void AddTagToProject(string tag, Project project)
        {
            // Checked first so the project never gets the same tag twice through this method.
            if (!project.Tags.Contains(tag))
            {
                project.AddTag(tag);
            }
            if (!_globalTagCollection.Contains(tag))
            {
                _globalTagCollection.Add(tag);
            }
        }

        public void RemoveTagFromProject(string tag, Project project)
        {
            // The tag stays in the shared list.
            project.RemoveTag(tag);
        }
        
        public void AddTagToScene(string tag, Scene scene)
        {
            if (!scene.Tags.Contains(tag))
            {
                scene.AddTag(tag);
            }
            if (!_globalTagCollection.Contains(tag))
            {
                _globalTagCollection.Add(tag);
            }
        }

        public void RemoveTagFromScene(string tag, Scene scene)
        {
            scene.RemoveTag(tag);
        }
        
        public void AddTagToDocument(string tag, Document document)
        {
            if (!document.Tags.Contains(tag))
            {
                document.AddTag(tag);
            }
            if (!_globalTagCollection.Contains(tag))
            {
                _globalTagCollection.Add(tag);
            }
        }

        public void RemoveTagFromDocument(string tag, Document document)
        {
            document.RemoveTag(tag);
        }
        
        private List<TagItem> CreateListForTagsAndContext(List<string> tags, TagItemContext context)
        {
            var globalTagCollectionList = new List<TagItem>();
            foreach (var t in tags)
            {
                // Each call builds new TagItem instances with IsSelected true. Later changes such
                // as IsDifferent therefore touch only the list they belong to.
                globalTagCollectionList.Add(new TagItem { Context = context, Tag = t, IsSelected = true });
            }
            
            return globalTagCollectionList;
        }

        public void StartSetupGlobalTagCollection(IList<string> cmiPaths, Func<string, DistoFile> extractDistoFile)
        {
            // Only the first call does anything; any later call returns at once and its paths are
            // ignored. State changes before the task starts, so a second call can't start a second
            // load.
            if (_state != TagStoreState.NotInitialized)
            {
                return;
            }

            _state = TagStoreState.Initiliazing;
            Task.Factory.StartNew(() =>
            {
                foreach (var cmiPath in cmiPaths)
                {
                    try
                    {
                        var distoFile = extractDistoFile.Invoke(cmiPath);
                        // Adds a 20 ms pause for each path, so 100 paths take at least 2 seconds
                        // longer.
                        Thread.Sleep(20);
                        // A null file or null ContentTags skips that file's scenes and documents
                        // as well. A null Scenes, Documents or Tags throws into the catch below.
                        // Tags already added from that file stay, and its remaining tags are lost.
                        if (distoFile?.ContentTags?.ToList() != null)
                        {
                            AddRangeToGlobalTags(distoFile.ContentTags.ToList());
                            foreach(var scene in distoFile.Scenes)
                            {
                                AddRangeToGlobalTags(scene.Tags.ToList());
                            }
                            foreach(var document in distoFile.Documents)
                            {
                                AddRangeToGlobalTags(document.Tags.ToList());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is logged and the loop goes on to the next path.
                        Logger.Error($"Failed to get tags from {cmiPath}", e);
                    }
                }
                // Runs even if every path failed, so Initalized means the load has ended, not that
                // it succeeded.
                _state = TagStoreState.Initalized;
                FinishedInitEvent.Set();
            });
        }

        /// <summary>
        /// Returns multiple item tags. 
        /// "SameItemTags" contains the tags that are available in all items.
        /// "DifferentItemTags" contains tags that are not available in all items
        /// </summary>
        public void GetMultipleItemTags(IList<Document> documents, IList<Scene> scenes, out IList<TagItem> sameItemTags, out IList<TagItem> differentItemTags)
        {
            // Holds one tag list per item, documents first and then scenes. A null item adds an
            // empty list.
            IList<IList<TagItem>> listWithAllItemTags =new List<IList<TagItem>>();

            foreach (var document in documents)
            {
                listWithAllItemTags.Add(GetDocumentTags(document));
            }
            foreach (var scene in scenes)
            {
                listWithAllItemTags.Add(GetSceneTags(scene));
            }
            
            // search for same item tags
            sameItemTags = new List<TagItem>();
            for (int i = 0; i < listWithAllItemTags.Count; i++)
            {
                foreach (var tagItem in listWithAllItemTags[i])
                {
                    var currentTag = tagItem.Tag;
                    
                    // A tag counts as shared only if every item's list holds it. The first TagItem
                    // seen for it is kept. Any item with no tags makes every tag fail this test,
                    // so sameItemTags ends up empty. Example: document {x,y} and scene {x} give
                    // shared {x} and different {y}.
                    if (sameItemTags.All(item => item.Tag != currentTag) && listWithAllItemTags.All(items => items.Any(item => string.Equals(item.Tag, currentTag))))
                    {
                        sameItemTags.Add(tagItem);
                    }
                }
            }

            // search for different item tags
            var allDifferentItemTags = listWithAllItemTags.SelectMany(x => x).ToList();
            
            // Keeps one TagItem per tag, the first one met, so a tag found on several items shows
            // up once.
            allDifferentItemTags = allDifferentItemTags
                .GroupBy(item => item.Tag)
                .Select(group => group.First())
                .ToList();

            foreach (var sameItemTag in sameItemTags)
            {
                allDifferentItemTags.RemoveAll(item => item.Tag == sameItemTag.Tag);
            }

            foreach (var item in allDifferentItemTags)
            {
                // Marks only the TagItem instances built in this call, because
                // CreateListForTagsAndContext makes new ones each time.
                item.IsDifferent = true;
            }
            
            differentItemTags = allDifferentItemTags;
        }
        
        /// <summary>
        /// Returns multiple Projects tags. 
        /// "SameProjectTags" contains the tags that are available in all projects.
        /// "DifferenProjectTags" contains tags that are not available in all projects
        /// </summary>
        public void GetMultipleProjectTags(IList<Project> projects, out IList<TagItem> sameProjectTags, out IList<TagItem> differenProjectTags)
        {
            // Uses the same steps as GetMultipleItemTags, applied to projects. A project with null
            // Tags throws, because GetProjectTags has no null guard.
            IList<IList<TagItem>> listWithAllItemTags =new List<IList<TagItem>>();

            foreach (var project in projects)
            {
                listWithAllItemTags.Add(GetProjectTags(project));
            }
            
            // search for same item tags
            sameProjectTags = new List<TagItem>();
            for (int i = 0; i < listWithAllItemTags.Count; i++)
            {
                foreach (var tagItem in listWithAllItemTags[i])
                {
                    var currentTag = tagItem.Tag;
                    
                    // A tag is shared only when every project's list holds it. The first TagItem
                    // for each shared tag is kept once.
                    if (sameProjectTags.All(item => item.Tag != currentTag) && listWithAllItemTags.All(items => items.Any(item => string.Equals(item.Tag, currentTag))))
                    {
                        sameProjectTags.Add(tagItem);
                    }
                }
            }

            // search for different item tags
            var allDifferentProjectTags = listWithAllItemTags.SelectMany(x => x).ToList();
            
            // Removes repeated tags, keeping the first TagItem of each, before the shared tags are
            // taken out below.
            allDifferentProjectTags = allDifferentProjectTags
                .GroupBy(item => item.Tag)
                .Select(group => group.First())
                .ToList();

            foreach (var sameProjectTag in sameProjectTags)
            {
                allDifferentProjectTags.RemoveAll(item => item.Tag == sameProjectTag.Tag);
            }

            foreach (var item in allDifferentProjectTags)
            {
                item.IsDifferent = true;
            }
            
            differenProjectTags = allDifferentProjectTags;
        }
    }
}
