using System.IO;

namespace Zalvalix.Service.DistoFileManagement
{
	public partial class DistoFileService
	{
        /// <summary>
        /// Starts filling the global tag list in the background from every cmi file the
        /// persistence knows; the tag store ignores the call once it has left NotInitialized.
        /// </summary>
        public void InitializeTagStore()
        {
            _tagStore.StartSetupGlobalTagCollection(_cmiPersistence.GetCmiFilePaths(), LoadDistoFile);
        }

        /// <summary>
        /// Returns the scratch folder for export engines, emptied of what an earlier run left.
        /// </summary>
        public string GetAndClearTempFolder()
        {
            var tempFolder = Path.Combine(Path.GetTempPath(), "Temp");
            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }

            Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }
	}
}
