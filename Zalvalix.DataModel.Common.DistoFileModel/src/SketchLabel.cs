/*
 * Holds a text label placed at a sketch point, with an id; Sketch keeps these in its Labels list.
 */
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class SketchLabel
	{
		#region Members
		private string _labelText;

		private SketchPoint _position;
		private IdType _id;

		#endregion

		#region Properties
		/// <summary>
		/// Position starts as a new point at the origin, and the text stays null until set.
		/// </summary>
		public SketchLabel()
		{
			_position = new SketchPoint();
			_id = new IdType();
		}

		/// <summary>
		/// Position of the label
		/// </summary>
		public SketchPoint Position
		{
			get { return _position; }
			set { _position = value; }
		}
		/// <summary>
		/// Text content of the label
		/// </summary>
		[XmlAttribute]
		public string LabelText
		{
			get { return _labelText; }
			set { _labelText = value; }
		}

		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		#endregion
	}
}
