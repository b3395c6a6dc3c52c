/*
 * Tests cmi persistence end to end on a per-instance root directory: saving and loading projects
 * and sketches, failing project creation, the recents list and the tag store. The constructor
 * builds one settings service and one CmiPersistence. The other services in each test are built
 * over these same io wrappers, so all of them see the same files on disk. The user name set in the
 * settings is expected back as the creator of loaded files.
 */
using System.IO;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.Settings;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Tests
{
    public class PersistenceTests
    {
        /// <summary>
        /// Every io wrapper and every path in these tests is rooted here.
        /// </summary>
        private readonly string _root = TestIo.NewRoot();
        private readonly ISystemIo _io;
        private readonly CmiPersistence _cmi;

        public PersistenceTests()
        {
            _io = TestIo.Create<ISystemIo>(_root);
            var settings = new SettingsService(new SettingsPersistence(_io));
            // Each key of UserToMeta is registered with an empty default before the user name is
            // set.
            foreach (var id in SettingsConstants.UserToMeta.Keys)
                settings.RegisterSetting(id, string.Empty);
            settings.SetSettingValue("user.user_name", "Ann");
            _cmi = new CmiPersistence(_io, TestIo.Create<IFileCompression>(_root), new DataContext(), settings, null);
        }

        /// <summary>
        /// Saves a plan file with one document holding a plan sketch and one content tag. It
        /// returns the in-memory object so tests can compare its ids, paths and tags with what
        /// loads back.
        /// </summary>
        private DistoFile SaveSketch(string name, string tag)
        {
            var sketch = new DistoFile { Content = DistoFileContents.Plan };
            sketch.Documents.Add(new Document(name) { Sketch = new Sketch { SketchType = SketchType.Plan } });
            sketch.ContentTags.Add(tag);
            _cmi.SaveDistoFile(sketch);
            return sketch;
        }

        [Fact]
        public void ProjectAndSketchSavedToCmiLoadAgainWithUserData()
        {
            var project = _cmi.CreateProject("Site A");
            project.Project.AddTag("roof");
            _cmi.SaveDistoFile(project);
            var sketch = SaveSketch("Kitchen", "tiles");

            // The project is loaded by its path, while the sketch below is loaded by file name
            // alone; a path with no file behind it must give null rather than an exception.
            var loadedProject = _cmi.LoadDistoFile(project.LocalPath);
            Assert.Equal("Site A", loadedProject.Name);
            Assert.Equal(new[] { "roof" }, loadedProject.ContentTags);
            Assert.Equal("Ann", loadedProject.CreatedBy);
            var loadedSketch = _cmi.LoadDistoFileForName("Kitchen.cmi");
            Assert.Equal(sketch.Document.Id, loadedSketch.Document.Id);
            Assert.False(loadedSketch.ReferencedByProject);
            Assert.Null(_cmi.LoadDistoFile(Path.Combine(_root, "missing.cmi")));
        }

        [Fact]
        public void ProjectFileThatCannotBeWrittenFailsTheCreateInsteadOfLoadingNothing()
        {
            var service = new DistoFileService(_cmi, new RecentsPersistence(_io, _cmi), new DataContext());
            Directory.CreateDirectory(Path.Combine(_root, "Site A"));
            // The file is held open with FileShare.None, so the create cannot write Project.cmi;
            // the IOException is expected to reach the caller.
            using (File.Open(Path.Combine(_root, "Site A", "Project.cmi"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                Assert.Throws<IOException>(() => service.CreateProject("Site A"));
        }

        [Fact]
        public void RecentsKeepSixNewestFirstAcrossRestartAndDropFilesThatAreGone()
        {
            var recents = new RecentsPersistence(_io, _cmi);
            // Seven sketches, S0 to S6. Adding all of them and then re-adding S3 moves S3 to the
            // front, and the cap of six drops the oldest, S0, giving S3, S6, S5, S4, S2, S1.
            var files = Enumerable.Range(0, 7).Select(i => SaveSketch("S" + i, "t")).ToList();
            files.ForEach(recents.AddDistoFileToRecent);
            recents.AddDistoFileToRecent(files[3]);
            recents.SaveRecents();

            // A new instance must read the list from what SaveRecents stored.
            var restarted = new RecentsPersistence(_io, _cmi);
            Assert.Equal(new[] { "S3", "S6", "S5", "S4", "S2", "S1" }, restarted.LoadRecentsList().Select(r => r.Name));

            File.Delete(files[1].LocalPath);
            // A third instance still sees the list without S1, so the test expects LoadRecents to
            // write the pruned list back, not only filter it in memory.
            restarted.LoadRecents();
            Assert.Equal(new[] { "S3", "S6", "S5", "S4", "S2" }, new RecentsPersistence(_io, _cmi).LoadRecentsList().Select(r => r.Name));
        }

        [Fact]
        public void TagStoreCollectsTagsOfAllCmiFilesAndSplitsSharedFromDifferentTags()
        {
            var a = SaveSketch("A", "roof");
            var b = SaveSketch("B", "wall");
            // This tag is added after the save, so B's file on disk holds only 'wall'; the global
            // tags still come out as roof and wall because A supplies roof.
            b.ContentTags.Add("roof");
            var service = new DistoFileService(_cmi, new RecentsPersistence(_io, _cmi), new DataContext());

            service.WaitForTagStoreInit(() => { });
            Assert.True(service.IsTagStoreInitialized);
            Assert.Equal(new[] { "roof", "wall" }, service.GetGlobalTags().OrderBy(t => t));

            // No scenes are passed, so only the two documents are compared: tags on both count as
            // the same, tags on one count as different.
            service.GetMultipleItemTags(new[] { a.Document, b.Document }, new Scene[0], out var same, out var different);
            Assert.Equal(new[] { "roof" }, same.Select(t => t.Tag));
            Assert.Equal(new[] { "wall" }, different.Select(t => t.Tag));
            Assert.True(different[0].IsDifferent);
        }
    }
}
