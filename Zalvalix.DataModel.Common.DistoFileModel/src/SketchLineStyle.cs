using System;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// Drawing style of a line. The thickness defaults to 2 pixels and the colour stays null until
	/// it is set.
	/// </summary>
	public class SketchLineStyle
	{
		#region Members

		private int _lineThickness = 2;
		private String _lineColor;
		private LineEndStyle _startLineStyle;
		private LineEndStyle _endLineStyle;
		#endregion
		#region Properties
		/// <summary>
		/// Thickness of the line in pixels
		/// </summary>
		[XmlAttribute]
		public int LineThickness
		{
			get { return _lineThickness; }
			set { _lineThickness = value; }
		}

		/// <summary>
		/// Hex color of the line
		/// Hex bytes flow in the order: Alpha-Red-Green-Blue.
		/// </summary>
		[XmlAttribute]
		public string LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}
		[XmlAttribute]
		public LineEndStyle StartLineStyle
		{
			get { return _startLineStyle; }
			set { _startLineStyle = value; }
		}
		[XmlAttribute]
		public LineEndStyle EndLineStyle
		{
			get { return _endLineStyle; }
			set { _endLineStyle = value; }
		}
		#endregion


	}
}
