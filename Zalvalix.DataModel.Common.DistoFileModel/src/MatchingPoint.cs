namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// A point picked on one image of a stereo pair, located in pixel coordinates.
	/// </summary>
	public class MatchingPoint
	{
		private double _x;
		private double _y;
		private int _pictureIndex;
		/// <summary>
		/// Indicates whether the point belongs to the left or the right image.
		/// </summary>
		private StereoViewPoint _viewPoint;

		/// <summary>
		/// X is the pixel position of this point on the x-axis on its corresponding image (right or left). Note that it is not in [0..1] !
		/// </summary>
		public double X
		{
			get { return _x; }
			set { _x = value; }
		}

		/// <summary>
		/// Y is the pixel position of this point on the y-axis on its corresponding image (right or left). Note that it is not in [0..1] !
		/// </summary>
		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}

		/// <summary>
		/// Index of the image from the source image array to which this particular matching point belongs to.
		/// </summary>
		public int PictureIndex
		{
			get { return _pictureIndex; }
			set { _pictureIndex = value; }
		}

		/// <summary>
		/// Used to identify whether this matching point belongs to the right or left image
		/// </summary>
		public StereoViewPoint ViewPoint
		{
			get { return _viewPoint; }
			set { _viewPoint = value; }
		}
	}
}
