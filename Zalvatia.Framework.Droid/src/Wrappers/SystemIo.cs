/*
 * Provides Android file-system services behind ISystemIo. Most methods are thin System.IO calls
 * that log failures and rethrow. GetFiles, OpenFile and Write instead swallow errors and return an
 * empty list, null or nothing. Recent-file queries walk a folder layout in which a folder holding
 * Project.cmi marks a project and Plan.cmi marks a plan. Results are sorted newest first by write
 * time. Other helpers derive free file, export and directory names. New files are handed to the
 * media scanner. All app directories hang off the public Documents directory, the configured
 * folder name and the app folder name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using File = System.IO.File;

namespace Zalvatia.Framework.Droid.Wrappers
{
	/// <summary>
	/// Implementation of the ISystemIo interface for the android plattform.
	/// </summary>
	public class SystemIo : ISystemIo
	{
		/// <summary>
		/// Used as the top-level folder when the constructor's folderName is null or empty.
		/// </summary>
		private const string AlrinorFolder = "Alrinor Valleren";
		private const string DataFolder = "Data";
		private const string ExportFolder = "Exports";

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(SystemIo));

		private readonly Context _context;
		private readonly string _appFolder;
		private readonly string _alrinorFolder;

		private const string CmiFilePattern = "*.cmi";

		/// <summary>
		/// Constructor with application context.
		/// </summary>
		public SystemIo(Context context, string directoryName, string folderName)
		{
			_context = context;
			_appFolder = directoryName;
			_alrinorFolder = string.IsNullOrEmpty(folderName) ? AlrinorFolder : folderName;
		}


		/// <inheritdoc />
		public void CreateAlrinorDirectory()
		{
			// Only acts when the data directory is missing, so an existing directory is never
			// rescanned. The folder must exist before it is scanned and before the .nomedia file
			// is created inside it.
			if (!DirectoryExists(AlrinorDataDirectory))
			{
				CreateFolder(AlrinorDataDirectory);
				RefreshFileIndices(AlrinorDataDirectory);
				CreateNomediaFile();
			}
		}

		/// <inheritdoc />
		public void CopyFolder(string sourceDirectory, string destinationDirectory)
		{
			try
			{
				var sourceInfo = new System.IO.DirectoryInfo(sourceDirectory);
				var targetInfo = new System.IO.DirectoryInfo(destinationDirectory);

				// Any failure in the recursive copy is logged with both paths and rethrown.
				CopyFileAndFolder(sourceInfo, targetInfo);
			}
			catch (Exception ex)
			{
				Logger.Error($"Failed to copy folder {sourceDirectory} to {destinationDirectory}", ex);
				throw;
			}
		}

		/// <summary>
		/// Creates the target (nothing happens if it exists), copies the files in this level, then
		/// recurses into each subdirectory. Example: src/a.txt and src/sub/b.txt become
		/// target/a.txt and target/sub/b.txt.
		/// </summary>
		private static void CopyFileAndFolder(System.IO.DirectoryInfo sourceInfo, System.IO.DirectoryInfo targetInfo)
		{
			System.IO.Directory.CreateDirectory(targetInfo.FullName);

			foreach (var file in sourceInfo.GetFiles())
			{
				var copyLogger = LogManager.GetLogger("Folder copy");
				copyLogger.Info($"Copying {targetInfo.FullName} \\ {file.Name}");
				// Passing true overwrites a same-named file already in the target.
				file.CopyTo(System.IO.Path.Combine(targetInfo.FullName, file.Name), true);
			}

			foreach (var diSourceSubDir in sourceInfo.GetDirectories())
			{
				var nextTargetSubDir = targetInfo.CreateSubdirectory(diSourceSubDir.Name);
				CopyFileAndFolder(diSourceSubDir, nextTargetSubDir);
			}

			
		}

		/// <inheritdoc />
		public void CopyFile(string sourcePath, string destinationPath)
		{
			try
			{
				DotNetZip.FileHelper.CopyFile(sourcePath, destinationPath);
			}
			catch (Exception ex)
			{
				Logger.Error($"Failed to copy file {sourcePath} to {destinationPath}", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public IList<string> GetDirectories(string path)
		{
			try
			{
				// Returns full paths of direct children only.
				return System.IO.Directory.GetDirectories(path);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to get directories", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public IList<string> GetDirectories(string path, string searchPattern)
		{
			try
			{
				// AllDirectories makes this recursive, so folders nested at any depth that match
				// the pattern are returned.
				return System.IO.Directory.GetDirectories(path, searchPattern, System.IO.SearchOption.AllDirectories);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to get directories", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public IList<string> GetFileSystemEntries(string path, string searchPattern)
		{
			try
			{
				// Top level only; failures are logged as warnings and rethrown.
				return System.IO.Directory.GetFileSystemEntries(path, searchPattern,
					System.IO.SearchOption.TopDirectoryOnly);
			}
			catch (Exception ex)
			{
				Logger.Warn("Failed to get file system entries", ex);
				throw;
			}
		}

		/// <summary>
		/// Recursive .cmi search that inherits GetFiles' empty result on failure.
		/// </summary>
		public IList<string> GetCmiFiles(string path)
		{
			return GetFiles(path, CmiFilePattern);
		}

	
		public IList<string> GetFiles(string path, string searchPattern)
		{
			try
			{
				// Recursive search returning full paths.
				return System.IO.Directory.GetFiles(path, searchPattern, System.IO.SearchOption.AllDirectories);
			}
			catch (Exception ex)
			{
				Logger.Warn("Failed to get files", ex);
				// Unlike the other listing wrappers, a failure yields an empty list. Callers
				// cannot tell a missing directory from an empty one.
				return new List<string>();
			}
		}

		/// <summary>
		/// Takes matching files only from direct subfolders that contain Project.cmi; files
		/// directly under path are ignored. Results are newest first, and a count of zero or less
		/// returns all. Example: with 5 files found, count 3 returns the 3 newest and count 0
		/// returns all 5.
		/// </summary>
		public IList<string> GetMostRecentProjects(string path, string searchPattern, int count)
		{
			var directory = new System.IO.DirectoryInfo(path);
			var directories = directory.GetDirectories();
			List<System.IO.FileInfo> foundFiles = new List<System.IO.FileInfo>();


			//loop folders
			foreach (System.IO.DirectoryInfo dir in directories)
			{
				System.IO.FileInfo[] files = dir.GetFiles(searchPattern);
				// The check runs on the pattern-filtered list, so Project.cmi marks a folder only
				// if it matches searchPattern. The name comparison is case-sensitive.
				if (files.Any(info => info.Name == "Project.cmi"))
				{
					foreach (System.IO.FileInfo file in dir.GetFiles(searchPattern))
					{
						foundFiles.Add(file);
					}
				}
			}

			List<System.IO.FileInfo> orderedFiles =
				foundFiles.OrderByDescending(fi => fi.LastWriteTime).ToList();

			// Same trimming rule as OrderAndTrimFilePathList.
			if (count <= 0)
			{
				count = orderedFiles.Count;
			}
			
			int fileCount = Math.Min(count, orderedFiles.Count);
			IList<string> filePaths = new List<string>();
			for(int i = 0; i < fileCount; i++ )
			{
				filePaths.Add(orderedFiles[i].FullName);
			}
			return filePaths;
		}

		/// <inheritdoc />
		public void Write(string path, byte[] data)
		{
			try
			{
				string directory = System.IO.Path.GetDirectoryName(path);
				if (!System.IO.Directory.Exists(directory))
				{
					// The parent directory is created first so the stream can open.
					System.IO.Directory.CreateDirectory(directory);
				}

				// CreateNew throws if the file already exists. The catch below only logs, so the
				// caller gets no signal and the old file stays unchanged.
				using (var stream = new System.IO.FileStream(path, System.IO.FileMode.CreateNew))
				{
					stream.Write(data, 0, data.Length);
				}

				// The media scanner is told only after the write succeeded.
				RefreshFileIndex(new string[] { path });
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to write data", ex);
			}
		}


		/// <remarks>Plan files are every pjtname\Plan\*.cmi and any other .cmi at the same level with a pjtname folder.</remarks>
		public IList<string> GetMostRecentPlanFiles(string basePath, string cmiFileSearchPattern, int count)
		{
			// Example: base/x.cmi, base/A/Project.cmi, base/A/Plan/Plan.cmi and base/B/Plan.cmi
			// are all collected, then ordered newest first. A folder without Project.cmi
			// contributes only its own Plan.cmi.
			var directory = new System.IO.DirectoryInfo(basePath);

			var foundFiles = directory.GetFiles(cmiFileSearchPattern).ToList();

			//loop folders
			foreach (System.IO.DirectoryInfo dir in directory.GetDirectories())
			{
				System.IO.FileInfo[] files = dir.GetFiles(cmiFileSearchPattern);
				if (files.Any(info => info.Name == "Project.cmi"))
				{
					foreach (System.IO.FileInfo file in files)
					{
						foundFiles.Add(file);
					}

					foreach (System.IO.DirectoryInfo subDirectory in dir.GetDirectories())
					{
						System.IO.FileInfo[] filesInSubFolder = subDirectory.GetFiles(cmiFileSearchPattern);
						if (filesInSubFolder.Any(info => info.Name == "Plan.cmi"))
						{
							foundFiles.Add(filesInSubFolder.First(info => info.Name == "Plan.cmi"));
						}
					}
				}
				else if (files.Any(info => info.Name == "Plan.cmi"))
				{
					foundFiles.Add(files.First(info => info.Name == "Plan.cmi"));
				}
			}
			return OrderAndTrimFilePathList(count, foundFiles);
		}

		
		public IList<string> GetAllMostRecentFiles(string path, string searchPattern, int count)
		{
			// Searches three levels. It takes matching files in path and every matching file in
			// each direct subfolder. In second-level folders it takes their files only when the
			// folder holds Plan.cmi.
			var directory = new System.IO.DirectoryInfo(path);
		
			var foundFiles = directory.GetFiles(searchPattern).ToList();

			System.IO.DirectoryInfo[] directories = directory.GetDirectories();

			//loop folders
			foreach (System.IO.DirectoryInfo dir in directories)
			{
				foreach (var file in dir.GetFiles(searchPattern))
				{
					foundFiles.Add(file);
				}
				
				foreach (System.IO.DirectoryInfo dir2 in dir.GetDirectories())
				{
					System.IO.FileInfo[] files = dir2.GetFiles(searchPattern);
					if (files.Any(info => info.Name == "Plan.cmi"))
					{
						foreach (System.IO.FileInfo file in files)
						{
							foundFiles.Add(file);
						}
					}
				}
			}

			return OrderAndTrimFilePathList(count, foundFiles);
		}

		/// <inheritdoc />
		public IList<string> GetMostRecentDirectoryContentFiles(string path, string searchPattern, int count)
		{
			// Searches from the parent of path, so passing a file path lists around the folder
			// that contains it.
			return GetAllMostRecentFiles(GetDirectory(path), searchPattern, count);
		}

		/// <summary>
		/// Only files directly in path are considered.
		/// </summary>
		public IList<string> GetMostRecentSingleCmiFiles(string path, string searchPattern, int count)
		{
			var directory = new System.IO.DirectoryInfo(path);
			var foundFiles = directory.GetFiles(searchPattern).ToList();
			return OrderAndTrimFilePathList(count, foundFiles);
		}

		/// <summary>
		/// Sorts by LastWriteTime descending. A count of zero or less, or one larger than the list,
		/// returns every path. Duplicates are kept.
		/// </summary>
		private static IList<string> OrderAndTrimFilePathList(int count, List<System.IO.FileInfo> fileInfos)
		{
			var orderedByWriteTime = fileInfos.OrderByDescending(fi => fi.LastWriteTime).ToList();

			if (count <= 0)
			{
				count = orderedByWriteTime.Count;
			}
			
			int fileCount = Math.Min(count, orderedByWriteTime.Count);
			IList<string> filePaths = new List<string>();
			for (int i = 0; i < fileCount; i++)
			{
				filePaths.Add(orderedByWriteTime[i].FullName);
			}

			return filePaths;
		}

		/// <inheritdoc />
		public string GetName(string path)
		{
			try
			{
				// For a directory path without a trailing separator, this is the folder name.
				return System.IO.Path.GetFileName(path);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to get directories", ex);
				throw;
			}
		}

		/// <summary>
		/// No logging wrapper; exceptions from Path pass straight to the caller.
		/// </summary>
		public string GetDirectory(string path)
		{
			return System.IO.Path.GetDirectoryName(path);
		}

		/// <inheritdoc />
		public string CombinePath(string path1, string path2)
		{
			try
			{
				return System.IO.Path.Combine(path1, path2);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to combine path", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public string CombinePath(string path1, string path2, string path3)
		{
			try
			{
				return System.IO.Path.Combine(path1, path2, path3);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to combine path", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public string CombinePath(string path1, string path2, string path3, string path4)
		{
			try
			{
				return System.IO.Path.Combine(path1, path2, path3, path4);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to combine path", ex);
				throw;
			}
		}

		public string ChangeExtension(string path, string extension)
		{
			return System.IO.Path.ChangeExtension(path, extension);
		}

		public string GetExtension(string path)
		{
			return System.IO.Path.GetExtension(path);
		}

		public void GetNextAvailableCmiFilePath(ref string fullPath)
		{
			// Example: plan.cmi becomes plan(1).cmi, or plan(2).cmi if that is also taken.
			GetNextAvailableFilePath(ref fullPath, CmiFilePattern, "{0}({1})");
		}

		/// <inheritdoc />
		public void GetNextAvailableFilePath(ref string fullPath, string format)
		{
			string extension = System.IO.Path.GetExtension(fullPath);
			// Builds the search pattern from the extension, for example ".pdf" becomes "*.pdf".
			string searchPattern = string.Format("{0}{1}", "*", extension);
			GetNextAvailableFilePath(ref fullPath, searchPattern, format);
		}

		/// <summary>
		/// get next available filepath
		/// </summary>
		/// <param name="fullPath"></param>
		/// <param name="format" >string must contain "{0}_{1}" for correct export file naming </param>
		public void GetNextAvailableFilePathForExport(ref string fullPath, string format)
		{
			string extension = System.IO.Path.GetExtension(fullPath);
			string searchPattern = string.Format("{0}{1}", "*", extension);
			GetNextAvailableFilePathForExport(ref fullPath, searchPattern, format);
		}

		public void GetNextAvailableFilePathForExport(ref string fullPath, string searchPattern, string format)
		{
			// Finds the highest N among existing "<name>_<N><ext>" files and uses N+1, padded to
			// two digits. Without numbered files it uses "01" only if fullPath exists; otherwise
			// fullPath is left unchanged. Example: with report_01.pdf and report_07.pdf present,
			// format "{0}_{1}" gives report_08.pdf.
			string filename = System.IO.Path.GetFileNameWithoutExtension(fullPath);
			string extension = System.IO.Path.GetExtension(fullPath);
			string directory = System.IO.Path.GetDirectoryName(fullPath);

			IList<string> existingFiles = GetFiles(directory, searchPattern);

			//default for 'fullPath'
			int? counter = null;

			foreach (var s in existingFiles)
			{
				// The name and extension are regex-escaped. The pattern is unanchored and is
				// matched against each full path.
				string currentFilePatternString = $@"(\.*)({Regex.Escape(filename)}_)(\d+)({Regex.Escape(extension)})";
				System.Text.RegularExpressions.Match match = Regex.Match(s, currentFilePatternString);

				
				// Groups.Count reflects the pattern's groups, so this holds even for a failed
				// match. Group 3 is then empty, TryParse gives 0, and 0 never exceeds the current
				// counter.
				if (match.Groups.Count > 2)
				{
					Int32.TryParse(match.Groups[3].ToString(), out int num);
					if (num > counter.GetValueOrDefault())
						counter = num;
				}
			}

			string counterString = string.Empty;
			if (counter.HasValue)
			{
				// Example: 7 becomes "08" and 9 becomes "10"; values of 100 or more get no
				// padding.
				counterString = (counter + 1).ToString().PadLeft(2, '0');
			}
			else if (File.Exists(fullPath))
			{
				counterString = "01";
			}
			
			if (counterString != string.Empty)
			{
				string completeFileName = string.Format(format, filename, counterString);
				fullPath = System.IO.Path.Combine(directory, completeFileName + extension);
			}

		}

		/// <inheritdoc />
		public void GetNextAvailableFilePath(ref string fullPath, string searchPattern, string format)
		{
			// The existing list is read once, recursively. The loop compares exact, case-sensitive
			// strings, so fullPath must match the form GetFiles returns. Each candidate reuses the
			// original name: a.cmi, then a(1).cmi, then a(2).cmi.
			int counter = 1;
			string filename = System.IO.Path.GetFileNameWithoutExtension(fullPath);
			string extension = System.IO.Path.GetExtension(fullPath);
			string directory = System.IO.Path.GetDirectoryName(fullPath);

			IList<string> existingFiles = GetFiles(directory, searchPattern);
			while (existingFiles.Contains(fullPath))
			{
				string completeFileName = string.Format(format, filename, counter++);
				fullPath = System.IO.Path.Combine(directory, completeFileName + extension);
			}
		}

		/// <inheritdoc />
		public void GetNextAvailableDirectoryPath(ref string fullPath, string format)
		{
			// The whole fullPath is passed as {0}. For a rooted path, Path.Combine returns the
			// formatted value unchanged, so /docs/Proj becomes /docs/Proj(1). A null parent leaves
			// fullPath unchanged.
			int counter = 1;
			string path = System.IO.Path.GetDirectoryName(fullPath);
			if (path != null)
			{
				IList<string> existingFiles = GetDirectories(path);
				while (existingFiles.Contains(fullPath))
				{
					string completeFileName = string.Format(format, fullPath, counter++);
					fullPath = System.IO.Path.Combine(path, completeFileName);
				}
			}
		}

		/// <inheritdoc />
		public void Rename(string originalPath, string newPath)
		{
			// GetAttributes throws if originalPath does not exist.
			if (IsDirectory(originalPath))
			{
				// When the paths differ only in case, the item is moved to a free temporary name
				// and then to newPath, so the case-only rename becomes two moves.
				if (string.Equals(originalPath, newPath, StringComparison.InvariantCultureIgnoreCase))
				{
					string originalPathTemp = originalPath;
					GetNextAvailableDirectoryPath(ref originalPathTemp, "{0}({1})");
					DotNetZip.FileHelper.MoveFile(originalPath, originalPathTemp);
					DotNetZip.FileHelper.MoveFile(originalPathTemp, newPath);
				}
				else
				{
					System.IO.Directory.Move(originalPath, newPath);
				}
			}
			else
			{
				if (string.Equals(originalPath, newPath, StringComparison.InvariantCultureIgnoreCase))
				{
					string originalPathTemp = originalPath;
					// The temporary name is chosen among .cmi files found recursively in the same
					// folder.
					GetNextAvailableCmiFilePath(ref originalPathTemp);
					DotNetZip.FileHelper.MoveFile(originalPath, originalPathTemp);
					DotNetZip.FileHelper.MoveFile(originalPathTemp, newPath);
				}
				else
				{
					try
					{
						DotNetZip.FileHelper.MoveFile(originalPath, newPath);
					}
					catch (System.IO.IOException ex)
					{
						// Only IOException is logged here before being rethrown; other exceptions
						// pass through unlogged.
						Logger.Error("Failed to create folder " + ex);
						throw;
					}
				}
			}
		}

		private bool IsDirectory(string path)
		{
			System.IO.FileAttributes attributes = System.IO.File.GetAttributes(path);
			return attributes.HasFlag(System.IO.FileAttributes.Directory);
		}

		/// <inheritdoc />
		public void Delete(string path)
		{
			// A missing path returns silently. Directories are deleted recursively.
			if (!File.Exists(path) && !System.IO.Directory.Exists(path)) return;

			if (IsDirectory(path))
			{
				System.IO.Directory.Delete(path, true);
			}
			else
			{
				System.IO.File.Delete(path);
			}
		}

		public void DeleteDirectory(string path)
		{
			// There is no existence check, so a missing path throws from GetAttributes; a file
			// path is left untouched.
			if (IsDirectory(path))
			{
				System.IO.Directory.Delete(path, true);
			}
		}

		/// <inheritdoc />
		public System.IO.Stream CreateFile(string path)
		{
			// Deletes any existing file and creates an empty one, then opens it read-write. The
			// caller owns and must dispose the returned stream.
			Java.IO.File file = new Java.IO.File(path);

			if (file.Exists())
			{
				file.Delete();
			}

			file.CreateNewFile();

			return new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
		}

		/// <inheritdoc />
		public void CreateFolder(string path)
		{
			try
			{
				System.IO.Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to create folder", ex);
				throw;
			}
		}

		/// <inheritdoc />
		public System.IO.Stream OpenFile(string path)
		{
			try
			{
				// Failures return null instead of throwing, so callers must check the result.
				return System.IO.File.OpenRead(path);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to open path = " + path, ex);
				return null;
			}
		}

		/// <inheritdoc />
		public string AppStoragePath => System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

		/// <inheritdoc />
		public string ExternalStoragePath => _context.GetExternalFilesDir(null).AbsolutePath;

		/// <inheritdoc />
		public void RefreshFileIndices(string folderDirectory)
		{
			try
			{
				// Collects every file at any depth for the scanner. A failure only logs a warning,
				// and the exception is dropped.
				string[] fileArray = System.IO.Directory.GetFiles(folderDirectory, "*", System.IO.SearchOption.AllDirectories);
				RefreshFileIndex(fileArray);
			}
			catch (Exception)
			{
				Logger.Warn("Failed to refresh file index");
			}
		}

		/// <inheritdoc />
		public void RefreshFileIndex(string[] paths)
		{
			// No MIME types and no completion callback are passed, so the call does not report
			// when scanning finishes.
			MediaScannerConnection.ScanFile(_context, paths, null, null);
		}

		public bool FileExists(string path)
		{
			return System.IO.File.Exists(path);
		}

		public bool DirectoryExists(string path)
		{
			return System.IO.Directory.Exists(path);
		}

		/// <inheritdoc />
		public double FileSize(string path)
		{
			System.IO.FileInfo file = new System.IO.FileInfo(path);
			// Returns kibibytes; for example 2048 bytes gives 2.0. FileInfo.Length throws if the
			// file is missing.
			return file.Length / 1024.0;
		}

		/// <inheritdoc />
		public string FileSizeAsString(long bytes)
		{
			// Picks the unit from the magnitude, shifts the value into the next smaller unit, then
			// divides by 1024. Example: 1572864 bytes is at least 0x100000, so it is MB; shifting
			// by 10 gives 1536, and dividing by 1024 gives "1.5 MB". The sign comes from the
			// original bytes.
			var positiveBytes = bytes < 0 ? -bytes : bytes;

			string suffix;
			double readable;
			if (positiveBytes >= 0x1000000000000000) // Exabyte
			{
				suffix = "EB";
				readable = (bytes >> 50);
			}
			else if (positiveBytes >= 0x4000000000000) // Petabyte
			{
				suffix = "PB";
				readable = (bytes >> 40);
			}
			else if (positiveBytes >= 0x10000000000) // Terabyte
			{
				suffix = "TB";
				readable = (bytes >> 30);
			}
			else if (positiveBytes >= 0x40000000) // Gigabyte
			{
				suffix = "GB";
				readable = (bytes >> 20);
			}
			else if (positiveBytes >= 0x100000) // Megabyte
			{
				suffix = "MB";
				readable = (bytes >> 10);
			}
			else if (positiveBytes >= 0x400) // Kilobyte
			{
				suffix = "KB";
				readable = bytes;
			}
			else
			{
				// Values below 1024 are shown whole, for example "512 B".
				return bytes.ToString(@"0 B");
			}

			readable = (readable / 1024);

			// Return formatted number with suffix
			return readable.ToString(@"0.### ") + suffix;
		}

		/// <inheritdoc />
		public char[] GetInvalidFileNameChars()
		{
			return System.IO.Path.GetInvalidFileNameChars();
		}

		/// <inheritdoc />
		public string AlrinorFolderName => _alrinorFolder;

		/// <inheritdoc />
		public string AlrinorDataDirectory => System.IO.Path.Combine(AlrinorDirectory, DataFolder);

		/// <inheritdoc />
		public string AlrinorExportDirectory => System.IO.Path.Combine(AlrinorDirectory, ExportFolder);

		/// <inheritdoc />
		public string RelativeAlrinorExportDirectory
		{
			get
			{
				var exportDirectory = AlrinorExportDirectory;
				// DirectoryDocuments is "Documents", so ".../0/Documents/Alrinor
				// Valleren/App/Exports" becomes "Documents/Alrinor Valleren/App/Exports". Without
				// that segment, the full path is returned.
				var startIndex = exportDirectory.IndexOf(Android.OS.Environment.DirectoryDocuments, StringComparison.Ordinal);
				if (startIndex < 0)
				{
					return exportDirectory;
				}
				else
				{
					return exportDirectory.Substring(startIndex);
				}
			}
		}

		/// <summary>
		/// Every data and export path derives from this. Changing the folder name or app folder
		/// moves all of them.
		/// </summary>
		private string AlrinorDirectory => System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath, _alrinorFolder, _appFolder);

		/// <inheritdoc />
		public Zalvalix.DataModel.Disto.JpgImage LoadImage(string imagePath)
		{
			// Decodes the bytes only to read the width and height, then recycles the bitmap and
			// keeps the original bytes as the image data. If the bytes cannot be decoded,
			// BitmapFactory returns null and reading Width throws.
			byte[] data = File.ReadAllBytes(imagePath);
			Zalvalix.DataModel.Disto.JpgImage image = new Zalvalix.DataModel.Disto.JpgImage();
			using (var bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length))
			{
				image.Width = bitmap.Width;
				image.Height = bitmap.Height;
				bitmap.Recycle();
				image.Data = data;
				return image;
			}
		}

		public string GetLastDirectoryName(string filePath)
		{
			// Example: /a/b/c.cmi gives "b".
			return System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(filePath));
		}

		public static byte[] GetColors(int[] data)
		{
			// Emits four bytes per int, reversed from BitConverter's order. On a little-endian
			// runtime 0x11223344 becomes 11 22 33 44.
			byte[] buffer = new byte[data.Length * 4];
			int index = 0;
			for (int i = 0; i < data.Length; i++)
			{
				var bytes = BitConverter.GetBytes(data[i]);
				buffer[index++] = bytes[3];
				buffer[index++] = bytes[2];
				buffer[index++] = bytes[1];
				buffer[index++] = bytes[0];
			}

			return buffer;
		}

		/// <inheritdoc />
		public string ExecuteSync(string program, string arguments, string workingDirectory)
		{
			// Runtime.exec splits this joined string on whitespace, so arguments are not kept
			// together by quoting.
			var fullCommand = string.Format("{0} {1}", program, arguments);
			var file = new Java.IO.File(workingDirectory);
			var process = Java.Lang.Runtime.GetRuntime().Exec(fullCommand, null, file);
			// Stderr is drained on another task while stdout is read here, so neither pipe can
			// fill and stall the child process.
			var errorTask = System.Threading.Tasks.Task.Run(() =>
			{
				using (System.IO.TextReader errorReader = new System.IO.StreamReader(process.ErrorStream))
				{
					return errorReader.ReadToEnd();
				}
			});
			string output;
			using (System.IO.TextReader reader = new System.IO.StreamReader(process.InputStream))
			{
				output = reader.ReadToEnd();
			}
			// Both the exit and the stderr reader must finish before ExitValue is read. The stderr
			// text is collected but not returned.
			process.WaitFor();
			errorTask.Wait();

			// A non-zero exit yields an empty string; standard output is returned only on success.
			if (process.ExitValue() != 0)
			{
				return string.Empty;
			}

			return output;
		}

		private void CreateNomediaFile()
		{
			try
			{
				Java.IO.File nomediaFile = new Java.IO.File(AlrinorDataDirectory, ".nomedia");
				// CreateNewFile returns false when the file already exists; the result is unused.
				// Failures are logged only at Debug.
				bool created = nomediaFile.CreateNewFile();
			}
			catch (Exception ex)
			{
				Logger.Debug($"Failed to create .nomedia file: {ex.Message}");
			}
		}
	}
}
