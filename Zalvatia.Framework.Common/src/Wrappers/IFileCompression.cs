/*
 * Zip operations on archives given by file path: packing a directory, extracting everything, one
 * folder or one file, adding a file from a stream, and removing a directory inside an archive.
 */
using System.IO;

namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Zip archive operations used for the project files.
    /// </summary>
    public interface IFileCompression
    {
        bool CompressDirectory(string directoryPath, string destinationFile);
        void ExtractAll(string compressedFilePath, string destinationDirectory);
        void ExtractFolder(string compressedFilePath, string compressedFolderPath, string destinationDirectory);
        void ExtractFile(string compressedFilePath, string fileName, Stream stream);
        void AddFile(string fileName, string localDir, Stream fileStream, string archive);
        void DeleteDirectory(string archive, string directoryPath);
    }
}
