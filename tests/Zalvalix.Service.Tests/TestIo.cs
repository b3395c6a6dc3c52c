/*
 * Answers calls through DispatchProxy by switching on the invoked member's name. Path and file
 * calls go to System.IO under Root, and the archive calls go to System.IO.Compression zip files.
 * Members not listed return null.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Tests
{
    /// <summary>
    /// Test host for ISystemIo (the app's is Zalvatia.Framework.Droid SystemIo on Android) and IFileCompression
    /// (Zalvatia.Framework.Droid FileCompression): plain System.IO in a fresh temp folder, .cmi as a zip.
    /// </summary>
    public class TestIo : DispatchProxy
    {
        public string Root;

        /// <summary>
        /// A proxy can only be created without arguments, so Root is set right after creation,
        /// before any call that needs it.
        /// </summary>
        public static T Create<T>(string root)
        {
            var io = Create<T, TestIo>();
            ((TestIo)(object)io).Root = root;
            return io;
        }

        public static string NewRoot() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        protected override object Invoke(MethodInfo method, object[] a)
        {
            // The first argument is taken as a path when it is a string, and otherwise p is null.
            string p = a.Length > 0 ? a[0] as string : null;
            switch (method.Name)
            {
                // Both storage locations resolve to the same test folder.
                case "get_AppStoragePath": case "get_AlrinorDataDirectory": return Root;
                case "CombinePath": return Path.Combine(a.Cast<string>().ToArray());
                case "GetDirectory": return Path.GetDirectoryName(p);
                case "GetName": return Path.GetFileName(p);
                case "FileExists": return File.Exists(p);
                case "DirectoryExists": return Directory.Exists(p);
                case "CreateFolder": Directory.CreateDirectory(p); return null;
                case "CreateFile": return File.Create(p);
                case "OpenFile": return File.OpenRead(p);
                case "Delete": File.Delete(p); return null;
                // The byte length is returned as a double.
                case "FileSize": return (double)new FileInfo(p).Length;
                case "GetInvalidFileNameChars": return Path.GetInvalidFileNameChars();
                // The search includes subfolders, with the second argument as the search pattern.
                case "GetAllMostRecentFiles": return Directory.GetFiles(p, (string)a[1], SearchOption.AllDirectories).ToList();
                case "AddFile":
                    // The arguments are the entry name, its folder inside the archive, the source
                    // stream and the archive path. Any existing entry of that name is deleted
                    // first, so adding again replaces it instead of leaving a duplicate.
                    using (var zip = ZipFile.Open((string)a[3], ZipArchiveMode.Update))
                    {
                        var name = Path.Combine((string)a[1], (string)a[0]);
                        zip.GetEntry(name)?.Delete();
                        using (var entry = zip.CreateEntry(name).Open()) ((Stream)a[2]).CopyTo(entry);
                    }
                    return null;
                case "ExtractFile":
                    using (var zip = ZipFile.OpenRead(p))
                    using (var entry = zip.GetEntry((string)a[1]).Open()) entry.CopyTo((Stream)a[2]);
                    return null;
                default: return null;
            }
        }
    }
}
