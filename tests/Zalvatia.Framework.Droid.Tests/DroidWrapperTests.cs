/*
 * Checks the Android framework wrappers against real temp folders. LoggerProvider filters by level
 * and formats its lines. FileCompression round-trips a folder and writes password-protected zips
 * with renamed entries. SystemIo lists recent plan files, creates its data folder, leaves existing
 * files alone and finds the next free file name.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Zalvatia.Framework.Droid.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.Droid.Tests
{
    public class DroidWrapperTests
    {
        private static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "droidfw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void LoggerWritesOnlyAtOrAboveItsLevelButFatalAlways()
        {
            string dir = NewTempDir();
            // The log path is a template with a {0} slot, and Warn is the lowest level written.
            var provider = new LoggerProvider(Path.Combine(dir, "log", "Disto_{0}.txt"), LogLevel.Warn);
            ILogger logger = provider.GetLogger("Test");
            logger.Debug("debug-line");
            logger.Info("info-line");
            logger.Warn("warn-line");
            logger.Error("error-line");
            logger.Fatal("fatal-line");

            // Up to 100000 characters of the log are read back.
            string content = provider.ReadLogFileContent(100000);
            Assert.DoesNotContain("debug-line", content);
            Assert.DoesNotContain("info-line", content);
            // Lines take the form "LEVEL Disto.App:name - message".
            Assert.Contains("WARN Disto.App:Test - warn-line", content);
            Assert.Contains("ERROR Disto.App:Test - error-line", content);
            Assert.Contains("fatal-line", content);
        }

        [Fact]
        public void CompressDirectoryThenExtractAllRestoresTheFolder()
        {
            string dir = NewTempDir();
            string project = Path.Combine(dir, "Project1");
            Directory.CreateDirectory(Path.Combine(project, "Plan"));
            File.WriteAllText(Path.Combine(project, "Project.cmi"), "project");
            File.WriteAllText(Path.Combine(project, "Plan", "Room.cmi"), "room");
            // FileCompression is built over an application object that is constructed directly.
            var compression = new FileCompression(new Android.App.Application());
            string archive = Path.Combine(dir, "backup.zip");

            Assert.True(compression.CompressDirectory(project, archive));
            // The archive keeps the folder name as its root, so the files come back under
            // out/Project1.
            compression.ExtractAll(archive, Path.Combine(dir, "out"));

            Assert.Equal("project", File.ReadAllText(Path.Combine(dir, "out", "Project1", "Project.cmi")));
            Assert.Equal("room", File.ReadAllText(Path.Combine(dir, "out", "Project1", "Plan", "Room.cmi")));
        }

        [Fact]
        public void ZipWithPasswordNeedsThePasswordAndRenamesDistoEntries()
        {
            string dir = NewTempDir();
            string logFile = Path.Combine(dir, "Disto_1.txt");
            File.WriteAllText(logFile, "log content");
            // The target is given without an extension, and ".zip" is appended.
            new FileCompression(new Android.App.Application()).CreateZipFileWithPass(new[] { logFile }, Path.Combine(dir, "logs"), "secret");

            using (ZipFile zip = ZipFile.Read(Path.Combine(dir, "logs.zip")))
            {
                ZipEntry entry = zip.Entries.Single();
                // The entry sits in a folder named after the archive, and its "Disto_" prefix
                // becomes "Log_".
                Assert.Equal("logs/Log_1.txt", entry.FileName);
                // Without the password, extraction fails.
                Assert.Throws<BadPasswordException>(() => entry.Extract(new MemoryStream()));
                var stream = new MemoryStream();
                entry.ExtractWithPassword(stream, "secret");
                Assert.Equal("log content", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        [Fact]
        public void MostRecentPlanFilesListASketchInTheDataFolderOnce()
        {
            string dir = NewTempDir();
            string room = Path.Combine(dir, "Room.cmi");
            File.WriteAllText(room, "room");
            var systemIo = new SystemIo(new Android.App.Application(), "App", null);

            // The one matching file is expected exactly once.
            Assert.Equal(new[] { room }, systemIo.GetMostRecentPlanFiles(dir, "*.cmi", 0));
        }

        [Fact]
        public void SystemIoCreatesDataFolderAndFindsNextFreeNames()
        {
            // The data path is set before SystemIo is created.
            AndroidStandIn.Platform.DataPath = NewTempDir();
            var systemIo = new SystemIo(new Android.App.Application(), "App", null);
            systemIo.CreateAlrinorDirectory();

            Assert.True(systemIo.DirectoryExists(systemIo.AlrinorDataDirectory));
            Assert.Contains(Path.Combine("Documents", "Alrinor Valleren", "App", "Exports"), systemIo.RelativeAlrinorExportDirectory);

            string room = systemIo.CombinePath(systemIo.AlrinorDataDirectory, "Room.cmi");
            systemIo.Write(room, new byte[] { 1 });
            systemIo.Write(systemIo.CombinePath(systemIo.AlrinorDataDirectory, "Room(1).cmi"), new byte[] { 2 });
            // Writing to a path that already exists leaves the first content in place.
            systemIo.Write(room, new byte[] { 3, 3 });
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(room));

            string next = room;
            // Room.cmi and Room(1).cmi exist, so the next free name is Room(2).cmi.
            systemIo.GetNextAvailableCmiFilePath(ref next);
            Assert.Equal(systemIo.CombinePath(systemIo.AlrinorDataDirectory, "Room(2).cmi"), next);

            string export = systemIo.CombinePath(systemIo.AlrinorExportDirectory, "Plan.pdf");
            systemIo.Write(systemIo.CombinePath(systemIo.AlrinorExportDirectory, "Plan_03.pdf"), new byte[] { 1 });
            // With Plan_03.pdf present and the "{0}_{1}" pattern, the next name is Plan_04.pdf,
            // keeping two digits.
            systemIo.GetNextAvailableFilePathForExport(ref export, "{0}_{1}");
            Assert.Equal(systemIo.CombinePath(systemIo.AlrinorExportDirectory, "Plan_04.pdf"), export);
        }
    }
}
