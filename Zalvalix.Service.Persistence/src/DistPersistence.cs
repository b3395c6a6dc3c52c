/*
 * Writes the data context's disto item containers as XML to a file in app storage and reads them
 * back, all through the injected ISystemIo. Failures are logged, not thrown, and loading always
 * leaves the context with a list, empty when nothing usable was read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.Service.Persistence
{
	public class DistPersistence
	{
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistPersistence));

		private const string FileName = "Dist.xml";
		private readonly ISystemIo _systemIo;
		private readonly DataContext _dataContext;
		private readonly string _filePath;
		private readonly System.Xml.Serialization.XmlSerializer _serializer;

		internal string FilePath
		{
			get { return _filePath; }
		}

		public DistPersistence(ISystemIo systemIo, DataContext dataContext)
		{
			_systemIo = systemIo;
			_dataContext = dataContext;
			_filePath = _systemIo.CombinePath(_systemIo.AppStoragePath, FileName);
			// The serializer is built from the runtime type of the list present at construction,
			// so DistoItemContainers must be non-null here.
			_serializer = new System.Xml.Serialization.XmlSerializer(dataContext.DistoItemContainers.GetType());
		}

		/// <summary>
		/// Saves the data context.
		/// </summary>
		public void SaveDataContext()
		{
			try
			{
				using (var stream = _systemIo.CreateFile(_filePath))
				{
					_serializer.Serialize(stream, _dataContext.DistoItemContainers);
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged, so callers get no sign that the file was not written.
				Logger.Error("Failed to save data context", ex);
			}
		}

		/// <summary>
		/// Loads the data context.
		/// </summary>
		public void LoadDataContext()
		{
			object data = null;

			if (_systemIo.FileExists(_filePath))
			{
				try
				{
					using (var stream = _systemIo.OpenFile(_filePath))
					{
						data = _serializer.Deserialize(stream);
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Failed to load data context", ex);
				}
			}

			// A missing file or failed read leaves data null, and a result of any other type also
			// becomes null here.
			var dists = data as List<DistoItemContainer>;

			_dataContext.DistoItemContainers = dists ?? new List<DistoItemContainer>();
		}
	}
}
