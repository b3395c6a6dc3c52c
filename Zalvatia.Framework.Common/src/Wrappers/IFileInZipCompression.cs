using System.Collections.Generic;

namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Packs files into a password protected zip archive.
    /// </summary>
    public interface IFileInZipCompression
    {
        void CreateZipFileWithPass(IList<string> logFiles, string logFolder, string password);
    }
}
