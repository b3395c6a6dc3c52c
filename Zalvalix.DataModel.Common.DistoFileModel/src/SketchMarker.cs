/*
 * Holds a sketch marker: a position, a description and an id.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class SketchMarker
	{
		#region Members
		private SketchPoint _position;
		private string _description = string.Empty;
		private IdType _id;

		#endregion

		/// <summary>
		/// Only the id is created here, so Position stays null until assigned, unlike SketchLabel,
		/// and Description starts empty.
		/// </summary>
		public SketchMarker()
		{
			_id = new IdType();
		}

		/// <summary>
		/// Position of the marker
		/// </summary>
		public SketchPoint Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Description of this marker
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}
	}
}
