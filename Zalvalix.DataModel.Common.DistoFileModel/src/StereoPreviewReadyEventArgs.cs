using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// Raised when the preview for one frame is ready.
	/// </summary>
	public class StereoPreviewReadyEventArgs : EventArgs
	{
		private readonly int _frame;

		public StereoPreviewReadyEventArgs(int frame)
		{
			_frame = frame;
		}

		/// <summary>
		/// Returns the frame (marker) number whichn has been taken.
		/// </summary>
		public int Frame
		{
			get { return _frame; }
		}


	}
}
