/*
 * Represents a polyline or polygon as an ordered list of sketch lines with a room height and an
 * id. Its flags summarize the lines: whether all are measured, whether any is linked, and whether
 * the chain closes on itself.
 */
using System.Linq;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class SketchPolygon
	{
		#region Members
		private double _roomHeight;
		private XmlSerializableList<SketchLine> _polyLines;
		private IdType _id;

		#endregion
		public SketchPolygon()
		{
			_polyLines = new XmlSerializableList<SketchLine>();
			_id = new IdType();
		}
		/// <summary>
		/// Height of the room on whick wall is being measured.
		/// </summary>
		public double RoomHeight
		{
			get { return _roomHeight; }
			set { _roomHeight = value; }
		}
		/// <summary>
		/// Collection of the lines defining this polyline
		/// </summary>
		public XmlSerializableList<SketchLine> PolyLines
		{
			get { return _polyLines; }
			set { _polyLines = value; }
		}

		public bool IsMeasured
		{
			get
			{
				// True only when the list is non-empty and every line counts as measured.
				var x = _polyLines.Where(p => p.IsMeasured).ToList().Count;
				return _polyLines.Any() && x == _polyLines.Count;
			}
		}

		public bool HasLinkedLines
		{
			get
			{
				return _polyLines.Any(line => line.IsLinked);
			}
		}

		public bool IsSingleLine => _polyLines.Count == 1;

	    public bool IsClosed
		{
			get
			{
				if (_polyLines.Count < 2)
				{
					return false;
				}
				// Compares each line's end with the next line's start, wrapping from the last line
				// to the first. For three lines it checks 0→1, 1→2 and 2→0, within 1e-08 on each
				// axis.
				for (int i = 0; i < _polyLines.Count; i++)
				{
					SketchPoint lastPoint = _polyLines[i].EndPoint;
					SketchPoint nextFirstPoint = _polyLines[(i + 1) % _polyLines.Count].StartPoint;
					if (!SketchPoint.IsSamePosition(nextFirstPoint, lastPoint))
					{
						return false;
					}
				}
				return true;
			}
		}
		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public bool IsExcavationInnerLines { get; set; }
	}

}
