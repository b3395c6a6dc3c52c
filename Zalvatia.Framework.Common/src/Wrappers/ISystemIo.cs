using System.Collections.Generic;
using System.IO;

namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// File system access of the platform: app storage, the Alrinor data and export folders, and
    /// the file operations the services use.
    /// </summary>
    public interface ISystemIo
    {
        string AppStoragePath { get; }
        string ExternalStoragePath { get; }
        string AlrinorFolderName { get; }
        string AlrinorDataDirectory { get; }
        string AlrinorExportDirectory { get; }
        string RelativeAlrinorExportDirectory { get; }

        void CreateAlrinorDirectory();
        void CopyFolder(string sourceDirectory, string destinationDirectory);
        void CopyFile(string sourcePath, string destinationPath);
        IList<string> GetDirectories(string path, string searchPattern);
        IList<string> GetFiles(string path, string searchPattern);
        IList<string> GetMostRecentProjects(string path, string searchPattern, int count);
        IList<string> GetMostRecentPlanFiles(string basePath, string cmiFileSearchPattern, int count);
        IList<string> GetAllMostRecentFiles(string path, string searchPattern, int count);
        IList<string> GetMostRecentDirectoryContentFiles(string path, string searchPattern, int count);
        IList<string> GetMostRecentSingleCmiFiles(string path, string searchPattern, int count);
        string GetName(string path);
        string GetDirectory(string path);
        string GetLastDirectoryName(string filePath);
        string CombinePath(string path1, string path2);
        string CombinePath(string path1, string path2, string path3);
        string ChangeExtension(string path, string extension);
        string GetExtension(string path);

        /// <summary>
        /// Changes fullPath to the next .cmi file path that does not exist yet.
        /// </summary>
        void GetNextAvailableCmiFilePath(ref string fullPath);

        /// <summary>
        /// Changes fullPath to the next free export file path; format must contain "{0}_{1}".
        /// </summary>
        void GetNextAvailableFilePathForExport(ref string fullPath, string format);

        /// <summary>
        /// Changes fullPath to the next directory path that does not exist yet, named by format
        /// from the original name and a counter.
        /// </summary>
        void GetNextAvailableDirectoryPath(ref string fullPath, string format);

        void Rename(string originalPath, string newPath);
        void Delete(string path);
        void DeleteDirectory(string path);
        Stream CreateFile(string path);
        void CreateFolder(string path);
        Stream OpenFile(string path);

        /// <summary>
        /// Makes the given files visible to other apps (media index).
        /// </summary>
        void RefreshFileIndex(string[] paths);

        bool FileExists(string path);
        bool DirectoryExists(string path);
        double FileSize(string path);
        char[] GetInvalidFileNameChars();
    }
}
