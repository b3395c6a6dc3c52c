/*
 * Writes exports into the export folder through caller-supplied callbacks. Each DistoFile overload
 * turns the file's name into a file name via Format and wraps its callback into a stream-only
 * action for the string overload. That overload picks a free path, lets the callback fill a new
 * file and schedules a delayed index refresh. Large documents are split into scene ranges with one
 * file each, and CAD exports hand the callback a path instead of a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Persistence
{
	public class ExportPersistence
	{
		#region Member

		private static readonly ILogger Logger
			= LogManager.GetLogger(typeof(ExportPersistence));

		private readonly ISystemIo        _systemIo;
		private readonly ExportIo _exportIo;

		/// <summary>
		/// Each split portion covers at most this many scenes, and portion i starts at scene i*50.
		/// </summary>
		private const int MaxNumberOfScenesPerPdf = 50;

        #endregion

		#region Ctor

		public ExportPersistence(ISystemIo systemIo)
		{
			_systemIo = systemIo;
			// ExportIo shares the same ISystemIo, so names, directories and file creation all use
			// one backend.
			_exportIo = new ExportIo(systemIo);
		}

        #endregion

		#region Properties

        public string Format
		{
			get { return _exportIo.Format; }
			set { _exportIo.Format = value; }
		}

		public string SaveExportToFolder(DistoFile file, Action<Stream> export)
		{
			var fileName = _exportIo.GetFileName(file.Name);
			return SaveExportToFolder(fileName, export);
		}

        public string SaveExportToFolder(DistoFile file, JpgImage image, Action<DistoFile, JpgImage, Stream> export)
        {
            var fileName = _exportIo.GetFileName(file.Name);
            return SaveExportToFolder(fileName, s => export(file, image, s));
        }

        public string SaveExportToFolder(DistoFile file, Action<DistoFile, Stream> export)
		{
			var fileName = _exportIo.GetFileName(file.Name);
			return SaveExportToFolder(fileName, s => export(file, s));
		}

		public string SaveExportToFolder(DistoFile file, ExportConfig exportConfig, Action<DistoFile, Stream, ExportConfig> export)
		{
			var fileName = _exportIo.GetFileName(file.Name);
			return SaveExportToFolder(fileName, s => export(file, s, exportConfig));
		}

		public string SaveExportToFolder(DistoFile file, JpgImage foto, ExportConfig exportConfig, Action<DistoFile, JpgImage, Stream, ExportConfig> export)
		{
			var fileName = _exportIo.GetFileName(file.Name);
			return SaveExportToFolder(fileName, s => export(file, foto, s, exportConfig));
		}

        public void CreateTempPdfExport(DistoFile file, Action<DistoFile, Stream> export)
        {
            CreateTempPdfExport(s => export(file, s));
        }
        
        /// <summary>
        /// The other stream-based save overloads end up here. The stream is disposed before the
        /// index refresh is scheduled, and if export throws, the exception propagates with no
        /// refresh and no path returned.
        /// </summary>
        public string SaveExportToFolder(string fileName, Action<Stream> export)
		{
            var path = _exportIo.GetNextAvailableFilePath(fileName);

			using (var stream = _systemIo.CreateFile(path))
			{
				export(stream);
			}

			RefreshFileIndex(path);
			return path;
		}

		private void CreateTempPdfExport(Action<Stream> export)
		{
			// The name is fixed within the temp cache directory, so each call replaces the
			// previous temporary PDF. The old file is deleted first, then the directory is created
			// if it is absent.
			var path = Path.Combine(_exportIo.TempCacheDirectory, "Temp.pdf");
			if (File.Exists(path))
				File.Delete(path);

			if (!Directory.Exists(_exportIo.TempCacheDirectory))
				Directory.CreateDirectory(_exportIo.TempCacheDirectory);

			using (var stream = _systemIo.CreateFile(path))
			{
				export(stream);
			}

			RefreshFileIndex(path);
		}
		
		/// <summary>
		/// Fire-and-forget: the caller returns at once, and the task waits three seconds before
		/// asking ISystemIo to refresh the index for this single path.
		/// </summary>
		private void RefreshFileIndex(string path)
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				//Add delay to allow any software to load the shared file cache after the exports becomes available.
				//Otherwise the file might load partly or not at all.
				Thread.Sleep(3000);
				_systemIo.RefreshFileIndex(new[] { path });
			});
		}

		public List<string> SplitAndSaveExportToFolder(DistoFile file, JpgImage image, Action<DistoFile, JpgImage, Stream, int, int> export)
		{
			return SplitAndSaveExportToFolder(file, (d, s, startIndex, endIndex) => export(d, image, s, startIndex, endIndex));
		}

		public List<string> SplitAndSaveExportToFolder(DistoFile file, JpgImage image, ExportConfig exportConfig, Action<DistoFile, JpgImage, Stream, int, int, ExportConfig> export)
		{
			return SplitAndSaveExportToFolder(file, (d, s, startIndex, endIndex) => export(d, image, s, startIndex, endIndex, exportConfig));
		}

		public List<string> SplitAndSaveExportToFolder(DistoFile file, Action<DistoFile, Stream, int, int> export)
		{
			// The portion count comes from ExportTimeCalculator. Each portion i becomes its own
			// file, in order, and the returned list holds the paths in that same order.
			var numberOfScenes = file.Document.NumberOfScenes;
			var numberOfPdfs = ExportTimeCalculator.CalcNumberOfPdfs(numberOfScenes);

			var list = new List<string>();
			for (int i = 0; i < numberOfPdfs; i++)
				list.Add(SaveExportPortion(file, export, i, numberOfScenes));

			return list;
		}

		private string SaveExportPortion(DistoFile file, Action<DistoFile, Stream, int, int> export, int index, int numberOfScenes)
		{
			// For 120 scenes, index 0 covers 0 to 49, index 1 covers 50 to 99 and index 2 covers
			// 100 to 119, because the end is capped at the last scene.
			var startIndex = index * MaxNumberOfScenesPerPdf;
			var endIndex = CalcEndIndex(index, numberOfScenes);

			var fileName = _exportIo.GetLargeDocumentFileName(file.Name, index);
            
			return SaveExportToFolder(fileName, s => export(file, s, startIndex, endIndex));
		}

		private int CalcEndIndex(int index, int numberOfScenes)
		{
			// With no scenes the end index is 0, the same as the start of portion 0, so the
			// callback is still given the inclusive range 0 to 0.
			if (numberOfScenes < 1)
				return 0;

			return Math.Min((index + 1) * MaxNumberOfScenesPerPdf, numberOfScenes) - 1;
		}

		/// <summary>
		/// Unlike the stream overloads, the callback gets the free path and writes the file itself;
		/// the directory already exists because GetNextAvailableFilePath creates it.
		/// </summary>
		public string InitializeCadExport(Action<DistoFile, string> export, DistoFile file)
		{
			var fileName = _exportIo.GetFileName(file.Name);
			var path     = _exportIo.GetNextAvailableFilePath(fileName);
			export(file, path);
			RefreshFileIndex(path);
			return path;
		}

		public string InitializeCadExport(Action<DistoFile, Sketch3D, string> export, DistoFile file, Sketch3D sketch3D)
		{
			return InitializeCadExport((d, s) => export(d, sketch3D, s), file);
		}

        /// <summary>
        /// These are plain forwarders to ExportIo, so both classes give the same relative-path and
        /// PDF-name results.
        /// </summary>
        public string GetRelativeDirectoryPath(string fullFileName)
        {
            return _exportIo.GetRelativeDirectoryPath(fullFileName);
        }

        public string GetRelativePathToFileOrDirectory(string fullFileName)
        {
            return _exportIo.GetRelativePathToFileOrDirectory(fullFileName);
        }

		public string GetDistoFileName(string name)
		{
			return _exportIo.GetDistoFileName(name);
		}

		#endregion
	}
}
