/*
 * Removes old temporary folders from a working directory.
 */
using Zalvatia.Framework.Logging;
using System;
using System.IO;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public static class StereoDataHelper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(StereoDataHelper));
        public static void CleanupTemporaryData(string directory, int nrOfDaysToKeepData)
        {
            // A directory that does not exist is skipped without error. Only its immediate
            // subdirectories are examined, and loose files are left in place.
            if (Directory.Exists(directory))
            {
                var workingDir = new DirectoryInfo(directory);
                var dirInfo = workingDir.GetDirectories();
                // For example, with 3 days and the time now being noon, a subfolder last written
                // at noon three days ago or earlier is deleted. One written at 1 pm three days ago
                // is kept.
                var deleteUntil = DateTime.Now.Subtract(new TimeSpan(nrOfDaysToKeepData, 0, 0, 0));
                foreach (var temporaryDir in dirInfo)
                {
                    if (temporaryDir.LastWriteTime <= deleteUntil)
                    {
                        try
                        {
                            // Each folder is deleted recursively. A failure is logged, and the
                            // loop goes on to the next folder.
                            Directory.Delete(temporaryDir.FullName, true);
                        }
                        catch (Exception e)
                        {
                            Logger.Error("Faield to remove folder", e);
                        }
                    }
                }
            }
        }
    }
}
