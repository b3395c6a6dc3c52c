/*
 * Keeps a sketch point's colour and description as plain strings.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class SketchPointStyle
	{
		#region Members
		private string _pointColor;
		private string _description;

		#endregion
		#region Properties

		public SketchPointStyle()
		{
			// The default colour is the text of MeasPoint.None rather than null, and the
			// description starts empty instead of null.
			_pointColor = MeasPoint.None.ToString();
			_description = string.Empty;
		}

		public SketchPointStyle(string pointColor, string description)
		{
			_pointColor = pointColor;
			_description = description;
		}
		/// <summary>
		/// Shon as string because XmlSerializableList does not serialize enum
		/// </summary>
		public string PointColor
		{
			get { return _pointColor; }
			set { _pointColor = value; }
		}
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		#endregion
	}
}
