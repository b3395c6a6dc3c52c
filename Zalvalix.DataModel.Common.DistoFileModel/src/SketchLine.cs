using Zalvalix.Core.DistoMath;
using System.Linq;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	/// <summary>
	/// Segment of a polygon. A NaN Measurement or WallThickness means no value was entered.
	/// </summary>
	public class SketchLine
	{
		#region Members
		private IdType _id;
		private XmlSerializableList<SketchWallOpening> _wallOpening;
		private XmlSerializableList<IdType> _linkedLines;
		private SketchPoint _startPoint;
		private SketchPoint _endPoint;
		private SketchLineStyle _sketchLineStyle;
		private double _measurement;
		private double _wallThickness;
		private string _description;

		#endregion
		#region Properties
		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Startpoint of the line
		/// </summary>
		public SketchPoint StartPoint
		{
			get { return _startPoint; }
			set { _startPoint = value; }
		}
		/// <summary>
		/// Endpoint of the line
		/// </summary>
		public SketchPoint EndPoint
		{
			get { return _endPoint; }
			set { _endPoint = value; }
		}

		/// <summary>
		/// WallOpening of this collection
		/// </summary>
		public XmlSerializableList<SketchWallOpening> WallOpening
		{
			get { return _wallOpening; }
			set { _wallOpening = value; }
		}

		/// <summary>
		/// Lines to which wall opening
		/// should be linked in projection.
		/// This is used when lines are projecting to straight lines.
		/// </summary>
		public XmlSerializableList<IdType> LinkedLines
		{
			get { return _linkedLines; }
			set { _linkedLines = value; }
		}
		/// <summary>
		/// Horizontaldistance measured
		/// </summary>
		[XmlAttribute]
		public double Measurement
		{
			get { return _measurement; }
			// Zero or negative values are stored as NaN, so 0 can never mean a measured length.
			set { _measurement = value <= 0.0 ? double.NaN : value; }
		}
		/// <summary>
		/// Wallthickness of the line
		/// </summary>
		[XmlAttribute]
		public double WallThickness
		{
			get { return _wallThickness; }
			// The constructor taking a thickness writes the field directly and skips this rule, so
			// it can keep 0 or negative values.
			set { _wallThickness = value <= 0.0 ? double.NaN : value; }
		}
		/// <summary>
		/// Returns the summed area of all wall openings with a valid area
		/// </summary>
		public double GetOpeningArea()
		{
			double area = 0.0;
			// Openings with NaN area, where width or height is missing, are skipped. A line with
			// no openings gives 0.
			foreach (var opening in WallOpening)
			{
				if (!double.IsNaN(opening.Area))
				{
					area += opening.Area;
				}
			}
			return area;
		}
		/// <summary>
		/// Ture if line is measured.
		/// </summary>
		public bool IsMeasured
		{
			get
			{
				// Counts as measured either when both endpoints were measured or when a length was
				// entered by hand.
				if (EndPoint.IsMeasured && StartPoint.IsMeasured)
				{
					return true;
				}
				if (!double.IsNaN(_measurement))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Line can be linked to other lines for wall opening projection.
		/// where projection is a straight line forming the page.
		/// </summary>
		public bool IsLinked
		{
			get { return _linkedLines != null && _linkedLines.Any(); }
		}

		public SketchLine()
		{
			_id = new IdType();
			_measurement = double.NaN;
			_wallOpening = new XmlSerializableList<SketchWallOpening>();
			_linkedLines = new XmlSerializableList<IdType>();
			_startPoint = new SketchPoint();
			_endPoint = new SketchPoint();
			_sketchLineStyle = new SketchLineStyle();
		}
		public SketchLine(double wallThickness) : this()
		{
            _wallThickness = wallThickness;
		}
		/// <summary>
		/// The given points are stored as passed, not copied, so lines can share point objects.
		/// </summary>
		public SketchLine(SketchPoint startPoint, SketchPoint endPoint)
		{
			_id = new IdType();
			_measurement = double.NaN;
			_wallOpening = new XmlSerializableList<SketchWallOpening>();
			_linkedLines = new XmlSerializableList<IdType>();
			_startPoint = startPoint;
			_endPoint = endPoint;
			_sketchLineStyle = new SketchLineStyle();
		}
		public SketchLineStyle LineStyle
		{
			get { return _sketchLineStyle; }
			set { _sketchLineStyle = value; }
		}

		public string Description
		{
			get => _description;
			set => _description = value;
		}

		/// <summary>
		/// Swaps the start and end points. The id, opening list, linked lines and style are shared
		/// with the source line, not copied. The openings keep their old distances, so their Invert
		/// must be called separately.
		/// </summary>
		public static SketchLine GetInvertedSketchLine(SketchLine sketchLine)
		{
			return new SketchLine
			{
				_id = sketchLine.Id,
				_wallOpening = sketchLine._wallOpening,
				_linkedLines = sketchLine._linkedLines,
				_wallThickness = sketchLine._wallThickness,
				_startPoint = sketchLine._endPoint,
				_endPoint = sketchLine._startPoint,
				_sketchLineStyle = sketchLine._sketchLineStyle,
				_measurement = sketchLine._measurement,
				_description = sketchLine._description
			};
		}

		#endregion
	}
}
