/*
 * Implements zip archive operations on Android with the DotNetZip library: packing a directory or
 * file, adding, copying, deleting and listing entries, extracting all or part of an archive, and
 * building a password-protected log archive. Each call opens an archive with ZipFile.Read or
 * creates a new one, changes it in memory and writes it back through SaveZipFile. SaveZipFile logs
 * the save and, once writing completes, schedules a delayed media scan of the archive. ExtractAll
 * also asks the media scanner to index the extracted files. Folders are selected by plain string
 * matching on entry names: by prefix when deleting and by substring when extracting or copying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using Android.Net;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using Ionic.Zip;
using Ionic.Zlib;
using Java.Lang;
using Path = System.IO.Path;

namespace Zalvatia.Framework.Droid.Wrappers
{
    public class FileCompression : IFileInZipCompression, IFileCompression
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(FileCompression));

        /// <summary>
        /// Text that RenameZipFile replaces with "Log" in entry names.
        /// </summary>
        private const string DistoName = "Disto";
        /// <summary>
        /// Application context handed to the media scanner.
        /// </summary>
        private readonly Application _context;

        public FileCompression(Application context)
        {
            _context = context;
        }

        /// <summary>
        /// Adds directoryPath to destinationFile, creating the archive when it does not exist, with
        /// entries stored uncompressed. A plain file is added or replaced through UpdateFile.
        /// Returns true whenever it finishes without throwing.
        /// </summary>
        public bool CompressDirectory(string directoryPath, string destinationFile)
        {
            using (ZipFile archive = LoadOrCreateZipFile(destinationFile))
            {
                archive.CompressionLevel = CompressionLevel.None;
                FileAttributes attr = File.GetAttributes(directoryPath);
                if (attr.HasFlag(FileAttributes.Directory))
                {
                    var directoryName = Path.GetFileName(directoryPath);
                    // An earlier copy of the folder is removed first, so entries for files since
                    // deleted on disk do not survive the re-add.
                    if (archive.ContainsEntry(directoryName+"/"))
                    {
                        DeleteDirectoryContent(directoryName + "/", archive);
                    }
                    archive.AddDirectory(directoryPath, directoryName);
                }
                else
                {
                    archive.UpdateFile(directoryPath);
                }
                SaveZipFile(archive);
            }
            return true;
        }

        private void SaveZipFile(ZipFile archive)
        {
            // Every save goes through here so the completion handler is attached and the archive
            // later reaches the media scanner.
            Logger.Info("++++++++++++++++++ Save: " + archive.Name);
            archive.SaveProgress += FileOnSaveProgress;
            archive.Save();
        }

        private void FileOnSaveProgress(object sender, SaveProgressEventArgs eventArgs)
        {
            // Only the final completion event triggers a scan; it runs on a background task after
            // a 10-second pause, so the save call itself is not held up.
            if (eventArgs.EventType == ZipProgressEventType.Saving_Completed)
            {
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(10000);
                    Logger.Info("++++++++++++++++++ ScanFile: " + eventArgs.ArchiveName);
                    ScanFile(eventArgs.ArchiveName);
                });
            }
        }

        /// <summary>
        /// Opens an existing archive or starts an empty one bound to that file name, which is
        /// written on the first save.
        /// </summary>
        private ZipFile LoadOrCreateZipFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                return ZipFile.Read(fileName);
            }
            return new ZipFile(fileName);
        }

        /// <summary>
        /// Creates the target directory if needed and extracts every entry, overwriting existing
        /// files. It then hands every file now under the directory to the media scanner, including
        /// files that were already there.
        /// </summary>
        public void ExtractAll(string compressedFilePath, string destinationDirectory)
        {
            Directory.CreateDirectory(destinationDirectory);
            using (ZipFile archive = ZipFile.Read(compressedFilePath))
            {
                archive.ExtractAll(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
            NotifyNewFiles(destinationDirectory);
        }

        public void ExtractFolder(string compressedFilePath, string compressedFolderPath, string destinationDirectory)
        {
            using (ZipFile archive = ZipFile.Read(compressedFilePath))
            {
                foreach (var zipEntry in archive)
                {
                    // Substring match: any entry whose name contains compressedFolderPath anywhere
                    // is extracted, not only those starting with it. No media scan follows.
                    if (zipEntry.FileName.Contains(compressedFolderPath))
                    {
                        zipEntry.Extract(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);    
                    }
                }
            } 
        }

        /// <summary>
        /// Both archives must already exist; matching entries are copied from sourceFile into
        /// destinationFile, which CopyFolder saves.
        /// </summary>
        public void CopyCompressedFolder(string sourceFile, string folderPath, string destinationFile)
        {
            using (ZipFile sourceArchive = ZipFile.Read(sourceFile))
            {
                using (ZipFile destinationArchive = ZipFile.Read(destinationFile))
                {
                    CopyFolder(sourceArchive, folderPath, destinationArchive);
                }
            }
        }

        /// <summary>
        /// Keys are source archive paths and values the folder names to copy from each. The
        /// destination stays open throughout and is saved after each folder is copied.
        /// </summary>
        public void CopyCompressedFolders(IDictionary<string, IList<string>> filesWithFolderList, string destinationFile)
        {
            using (ZipFile destinationArchive = ZipFile.Read(destinationFile))
            {
                foreach (var entry in filesWithFolderList)
                {
                    var sourceFile = entry.Key;
                    using (ZipFile sourceArchive = ZipFile.Read(sourceFile))
                    {
                        foreach (var folderPath in entry.Value)
                        {
                            CopyFolder(sourceArchive, folderPath, destinationArchive);    
                        }
                    }
                }
            }
        }

        private void CopyFolder(ZipFile source, string folderName, ZipFile destination)
        {
            // Each extracted entry's stream stays open until after the save, because the
            // destination archive reads added entry streams only when it is written. All of them
            // are disposed in the finally block, even when a step fails.
            IList<Stream> streams = new List<Stream>();
            try
            {
                foreach (var zipEntry in source)
                {
                    if (zipEntry.FileName.Contains(folderName))
                    {
                        Stream zipStream = new MemoryStream();
                        streams.Add(zipStream);
                        zipEntry.Extract(zipStream);
                        // Rewinds after extraction so the destination reads the entry from its
                        // first byte rather than from the end.
                        zipStream.Position = 0;
                        destination.AddEntry(zipEntry.FileName, zipStream);
                    }
                }
                SaveZipFile(destination);
            }
            finally
            {
                foreach (Stream zipStream in streams)
                {
                    zipStream.Dispose();
                }
            }
            
        }

        public void ExtractFile(string compressedFilePath, string fileName, string destinationDirectory)
        {
            using (ZipFile archive = ZipFile.Read(compressedFilePath))
            {
                // First throws InvalidOperationException when no entry has exactly this name, so
                // the caller gets an exception rather than a silent no-op.
                ZipEntry foundEntry = archive.Entries.First(e => e.FileName == fileName);
                foundEntry.Extract(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        public void ExtractFile(string compressedFilePath, string fileName, Stream stream)
        {
            using (ZipFile archive = ZipFile.Read(compressedFilePath))
            {
                ZipEntry foundEntry = archive.Entries.First(e => e.FileName == fileName);
                // Writes the entry's content into the caller's stream, which is left open for the
                // caller.
                foundEntry.Extract(stream);
            }
        }

        /// <summary>
        /// Adds a file from disk to an existing archive under the part of its directory path that
        /// lies below the archive's directory, or at the root otherwise. For example, archive
        /// /data/a.zip and file /data/x/b.txt give the archive folder /x. A same-named entry in
        /// that folder is removed first, then the archive is saved.
        /// </summary>
        public void AddFile(string file, string archive)
        {
            using (ZipFile zipFile = ZipFile.Read(archive))
            {
                string localDirName = System.IO.Path.GetDirectoryName(file);
                string archiveName = System.IO.Path.GetDirectoryName(archive);

                string localDir = string.Empty; // add in the root
                if (!string.IsNullOrEmpty(archiveName) && !string.IsNullOrEmpty(localDirName) && localDirName.StartsWith(archiveName))
                {
                    localDir = localDirName.Substring(archiveName.Length);
                }
                
                RemoveIfExists(zipFile, file, localDir);
                zipFile.AddFile(file, localDir);
                SaveZipFile(zipFile);
            }
        }

        /// <summary>
        /// Creates a new archive or updates the existing one, depending on whether the archive file
        /// is on disk; the entry name is localDir combined with fileName.
        /// </summary>
        public void AddFile(string fileName, string localDir, Stream fileStream, string archive)
        {
            if (!File.Exists(archive))
            {
                AddIntoNewFile(fileName, localDir, fileStream, archive);
            }
            else
            {
                AddIntoExistingFile(fileName, localDir, fileStream, archive);
            }  
        }

        /// <summary>
        /// Builds a new archive named logFolder plus .zip, with every listed file under a logs
        /// folder. The password is set before the files are added, so their entries are encrypted.
        /// After saving, the archive is reopened so entry names can be rewritten and saved again.
        /// </summary>
        public void CreateZipFileWithPass(IList<string> logFiles, string logFolder, string password)
        {
            using (ZipFile zip = new ZipFile())
            {
                zip.Password = password;
                foreach (var logFile in logFiles)
                {
                    zip.AddFile(logFile, "logs");
                }
                zip.Name = logFolder + ".zip";
                SaveZipFile(zip);
                RenameZipFile(zip);
            }
        }

        private void RenameZipFile(ZipFile zip)
        {
            using (ZipFile archive = ZipFile.Read(zip.Name))
            {
                // Walks a ToList snapshot so renaming entries does not alter the sequence being
                // enumerated.
                foreach (ZipEntry zipEntry in archive.Entries.ToList())
                {
                    if (zipEntry.FileName.Contains(DistoName))
                    {
                        string newName = zipEntry.FileName.Replace(DistoName, "Log");
                        zipEntry.FileName = newName;
                    }
                }
                archive.Save();
                
            }
        }

        /// <summary>
        /// New archives store the entry without compression; AddIntoExistingFile leaves an existing
        /// archive's setting unchanged.
        /// </summary>
        private void AddIntoNewFile(string fileName, string localDir, Stream fileStream, string archive)
        {
            using (ZipFile zipFile = new ZipFile())
            {
                string file = Path.Combine(localDir, fileName);
                zipFile.Name = archive;
                zipFile.CompressionLevel = CompressionLevel.None;
                zipFile.AddEntry(file, fileStream);
                SaveZipFile(zipFile);
            }
        }

        private void AddIntoExistingFile(string fileName, string localDir, Stream fileStream, string archive)
        {
            using (ZipFile zipFile = ZipFile.Read(archive))
            {
                string file = Path.Combine(localDir, fileName);
                // Removing a same-named entry first lets the stream replace an earlier version of
                // that entry.
                RemoveIfExists(zipFile, file);
                zipFile.AddEntry(file, fileStream);
                SaveZipFile(zipFile);
            }
        }

        /// <summary>
        /// Reduces file to its bare name and looks for it inside localDir. A path with no file
        /// name, such as one ending in a separator, removes nothing.
        /// </summary>
        private void RemoveIfExists(ZipFile zipFile, string file, string localDir)
        {
            string fileName = System.IO.Path.GetFileName(file);
            if (!string.IsNullOrEmpty(fileName))
            {
                string entryName = Path.Combine(localDir, fileName);
                RemoveIfExists(zipFile, entryName);
            }
        }

        private void RemoveIfExists(ZipFile zipFile, string entryName)
        {
            if (zipFile.ContainsEntry(entryName))
            {
                zipFile.RemoveEntry(entryName);
            }
        }

        private void NotifyNewFiles(string directory)
        {
            // Lists the files in the whole tree below directory, so nested extracted files are
            // scanned too.
            var files = System.IO.Directory.GetFiles(directory,"*",SearchOption.AllDirectories);
            ScanFiles(files);
        }

        public void DeleteDirectory(string archive, string directoryPath)
        {
            using (ZipFile zipFile = ZipFile.Read(archive))
            {
                DeleteDirectoryContent(directoryPath, zipFile);
                SaveZipFile(zipFile);
            }
        }

        /// <summary>
        /// Removes every entry whose name starts with directoryPath. The matches are collected into
        /// a list first, so the archive is not modified while it is being enumerated.
        /// </summary>
        private void DeleteDirectoryContent(string directoryPath, ZipFile archive)
        {
            var entries = GetFolderEntries(archive, directoryPath);
            foreach (ZipEntry zipEntry in entries)
            {
                archive.RemoveEntry(zipEntry);
            }
        }

        public void DeleteFile(string archive, string filePath)
        {
            using (ZipFile zipFile = ZipFile.Read(archive))
            {
                RemoveIfExists(zipFile, filePath);
                SaveZipFile(zipFile);
            }
        }

        /// <summary>
        /// Prefix match on entry names, so "a" also matches "ab/..."; a trailing slash limits the
        /// match to one folder.
        /// </summary>
        private IList<ZipEntry> GetFolderEntries(ZipFile archive, string folderPath)
        {
            IList<ZipEntry> entries = new List<ZipEntry>();
            foreach (ZipEntry entry in archive)
            {
                if (entry.FileName.StartsWith(folderPath))
                {
                    entries.Add(entry);
                }
            }
            return entries;
        }

        /// <summary>
        /// gets root entries - folders only. Files will be ignored
        /// </summary>
        /// <param name="archivePath">path to archive</param>
        /// <returns>folders path</returns>
        public IList<string> GetRootFolders(string archivePath)
        {
            IList<string> entries = new List<string>();
            
            using (ZipFile archive = ZipFile.Read(archivePath))
            {
                foreach (var entry in archive.Entries)
                {
                    if (entry.IsDirectory && IsRootFolder(entry.FileName))
                    {
                        entries.Add(entry.FileName);
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// True when the first slash is the last character and not the first. "docs/" has it at
        /// index 4 of length 5 and counts; "docs/sub/" has it at index 4 of length 9 and does not;
        /// "/x/" has it at index 0 and does not.
        /// </summary>
        private bool IsRootFolder(string name)
        {
            var seperatorPosition = name.IndexOf("/", System.StringComparison.Ordinal);
            return seperatorPosition > 0 && seperatorPosition == name.Length - 1;
        }

        private void ScanFile(string path)
        {
            ScanFiles(new string[] { path });
        }

        private void ScanFiles(string[] paths)
        {
            // Every path is passed with the single MIME type image/jpg; completion goes to a
            // listener that ignores it.
            MediaScannerConnection.ScanFile(_context, paths, new string[] { "image/jpg" }, new OnScanCompletedListener());
        }

        /// <summary>
        /// The Java.Lang.Object base lets this class implement the Java listener interface; its
        /// callback does nothing.
        /// </summary>
        private class OnScanCompletedListener : Java.Lang.Object, MediaScannerConnection.IOnScanCompletedListener
        {
            public void OnScanCompleted(string path, Android.Net.Uri uri)
            {}
        }
    }
}
