/*
 * Immutable event data for a change notification: which kind of file item changed and what kind of
 * data within it changed, both fixed at construction.
 */
using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class DataChangeEventArgs : EventArgs
	{
		private readonly ChangedDataType _dataType;
		private readonly EFileItemType _fileItemType;

		public ChangedDataType DataType
		{
			get { return _dataType; }
		}

		public EFileItemType FileItemType
		{
			get { return _fileItemType; }
		}

		public DataChangeEventArgs(EFileItemType fileItemType, ChangedDataType dataType)
		{
			this._fileItemType = fileItemType;
			this._dataType = dataType;
		}
	}
}
