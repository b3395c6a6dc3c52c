/*
 * Builds export file names and paths on top of an ISystemIo: names come from the settable Format
 * string or a fixed .pdf pattern, full paths sit in the export directory, and relative paths are
 * cut out of full ones.
 */
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Persistence
{
	public class ExportIo
	{
		private readonly ISystemIo _systemIo;

		public ExportIo(ISystemIo systemIo)
		{
			_systemIo = systemIo;
		}

		/// <summary>
		/// Composite format string with a {0} slot for the name; GetFileName and
		/// GetLargeDocumentFileName need it set, as string.Format throws on null.
		/// </summary>
		public string Format { get; set; }

        public string RelativePathExportDirectory
        {
            get { return _systemIo.RelativeAlrinorExportDirectory; }
        }

		public string TempCacheDirectory => _systemIo.CombinePath(_systemIo.AppStoragePath, "TempExport");

		public string GetFullFileName(string fileName)
		{
			return _systemIo.CombinePath(_systemIo.AlrinorExportDirectory, fileName);
		}

        public string GetRelativeDirectoryPath(string fullFileName)
        {
            var completePath = GetRelativePathToFileOrDirectory(fullFileName);
            return _systemIo.GetDirectory(completePath);
        }

        public string GetRelativePathToFileOrDirectory(string fullFileName)
        {
            // Ordinal search for the first occurrence; if the folder name is absent the input
            // comes back unchanged, otherwise the text from that occurrence on.
            var index = fullFileName.IndexOf(_systemIo.AlrinorFolderName, System.StringComparison.Ordinal);
            return index < 0 ? fullFileName : fullFileName.Substring(index);
        }

		public string GetDistoFileName(string name)
		{
			return string.Format("{0}.pdf", name);
		}

		public string GetLargeDocumentFileName(string name, int index)
		{
			// The index is zero-based but the suffix one-based: name "Plan" with index 0 gives
			// "Plan-1", and Format is applied afterwards.
			var indexedName = name + "-" + (1 + index);
			return string.Format(Format, indexedName);
		}

		public string GetFileName(string name)
		{
			return string.Format(Format, name);
		}

		public string GetNextAvailableFilePath(string fileName)
		{
			var path = GetFullFileName(fileName);
			CheckDirectory(path);
			_systemIo.GetNextAvailableFilePathForExport(ref path, "{0}_{1:D2}");

			return path;
		}

		private void CheckDirectory(string distoFilePath)
		{
			var directory = _systemIo.GetDirectory(distoFilePath);
			if (!_systemIo.DirectoryExists(directory))
				_systemIo.CreateFolder(directory);
		}
	}
}
