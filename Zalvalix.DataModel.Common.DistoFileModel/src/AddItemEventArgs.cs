/*
 * Immutable event data that carries the position of an added item, fixed when the object is
 * constructed.
 */
using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class AddItemEventArgs : EventArgs
	{
		private readonly int _itemPositon;

		public AddItemEventArgs(int itemPosition)
		{
			this._itemPositon = itemPosition;
		}

		public int ItemPositon
		{
			get { return _itemPositon; }
		}
	}
}
