/*
 * Models a door, window or plain opening on a sketch line. It is placed by one of three exclusive
 * values: a distance from the line start, a distance from the line end, or a relative position
 * from 0 to 1. NaN marks a value as unset, and each setter that accepts a value clears the other
 * two. The GetCorrect methods turn whichever placement is set into distances for a given projected
 * line length.
 */
using Zalvalix.Core.DistoMath;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class SketchWallOpening
    {
        public const double WindowDepthMeter = 0.2;
        public const double OpeningDepthMeter = 0.2;

		private WallOpeningType _wallOpeningType;
		private DoorOpeningDirectionType _doorDirectionType;
		private double _distanceFromGround;
		private double _distanceFromStart;
		private double _distanceFromEnd;
		private double _width;
		private double _height;
		private double _positionOnLine;
		private IdType _id;

		/// <summary>
		/// New openings default to an inside-right door centred on the line, with size and ground
		/// distance unset.
		/// </summary>
		public SketchWallOpening()
		{
			_wallOpeningType = WallOpeningType.Door;
			_doorDirectionType = DoorOpeningDirectionType.InsideRight;
			_distanceFromGround = double.NaN;
			_distanceFromStart = double.NaN;
			_distanceFromEnd = double.NaN;
			_width = double.NaN;
			_height = double.NaN;
			_positionOnLine = 0.5;
			_id = new IdType();
		}

		#region Members

		/// <summary>
		/// Determines what type of opening it is (door, wall ...)
		/// </summary>
		[XmlAttribute]
		public WallOpeningType WallOpeningType
		{
			get { return _wallOpeningType; }
			set { _wallOpeningType = value; }
		}

		[XmlAttribute]
		public DoorOpeningDirectionType DoorDirectionType
		{
			get { return _doorDirectionType; }
			set { _doorDirectionType = value; }
		}
		/// <summary>
		/// Horizontal distance from ground of the opening - If is NaN, then wall opening starts from the ground
		/// </summary>
		[XmlAttribute]
		public double DistanceFromGround
		{
			get { return _distanceFromGround; }
			set { _distanceFromGround = value; }
		}
		/// <summary>
		///Distance from startpoint measured to the beginning (left) of the wallopening
		/// </summary>
		[XmlAttribute]
		public double DistanceFromStart
		{
			get { return _distanceFromStart; }
			set
			{
				// NaN is ignored, so assigning NaN cannot clear the distance; switching placement
				// means setting another of the three.
				if (!double.IsNaN(value))
				{
					_distanceFromStart = value;
					_distanceFromEnd = double.NaN;
					_positionOnLine = double.NaN;
				}
			}
		}
		/// <summary>
		///Distance from endpoint measured to  the endpoint side of the wallopening
		/// </summary>
		[XmlAttribute]
		public double DistanceFromEnd
		{
			get { return _distanceFromEnd; }
			set
			{
				if (!double.IsNaN(value))
				{
					_distanceFromEnd = value;
					_distanceFromStart = double.NaN;
					_positionOnLine = double.NaN;
				}
            }
		}
		[XmlAttribute]
		public double Width
		{
			get => _width;
			set => _width = value;
		}
		[XmlAttribute]
		public double Height
		{
			get => _height;
			set => _height = value;
		}
		public double Area
		{
			get
			{
				// Area is NaN unless both width and height are positive, which lets
				// SketchLine.GetOpeningArea skip incomplete openings.
				if (IsLengthValid(_width) && (IsLengthValid(_height)))
				{
					return _width * _height;
				}
				return double.NaN;
			}
		}
		/// <summary>
		/// Position of the oppening on the line measured from 0 to 1 where 1 is at end and 0 is at start
		/// </summary>
		[XmlAttribute]
		public double PositionOnLine
		{
			get { return _positionOnLine; }
			set
			{
				// NaN or values outside 0 to 1 are ignored and leave the current placement
				// unchanged.
				if (!double.IsNaN(value) && value >= 0 && value <= 1)
				{
					_positionOnLine = value;
					_distanceFromStart = double.NaN;
					_distanceFromEnd = double.NaN;
				}
			}
		}

		#endregion

		public SketchWallOpening Copy()
		{
			// Setters rebuild the same placement because only one of the three values is not NaN;
			// the copy gets a new Id from the constructor.
			return new SketchWallOpening
			{
				Width = Width,
				DistanceFromStart = DistanceFromStart,
				DistanceFromEnd = DistanceFromEnd,
				DistanceFromGround = DistanceFromGround,
				PositionOnLine = PositionOnLine,
				Height = Height,
				WallOpeningType = WallOpeningType,
				DoorDirectionType = DoorDirectionType,
            };
		}

		public void Invert()
		{
			// A start distance of 1.5 becomes an end distance of 1.5, and a relative position of
			// 0.3 becomes 0.7.
			if (IsDistanceFromStartMeasured)
			{
				DistanceFromEnd = DistanceFromStart;
			}
			else if (IsDistanceFromEndMeasured)
			{
				DistanceFromStart = DistanceFromEnd;
			}
			else
			{
				PositionOnLine = 1 - PositionOnLine;
			}
			SwitchSides();
		}

		public void SwitchSides()
		{
			// Swaps inside and outside while keeping left or right; any other value stays as it
			// is.
			switch (DoorDirectionType)
			{
				default:
					break;
				case DoorOpeningDirectionType.InsideLeft:
					DoorDirectionType = DoorOpeningDirectionType.OutsideLeft;
					break;
				case DoorOpeningDirectionType.InsideRight:
					DoorDirectionType = DoorOpeningDirectionType.OutsideRight;
					break;
				case DoorOpeningDirectionType.OutsideLeft:
					DoorDirectionType = DoorOpeningDirectionType.InsideLeft;
					break;
				case DoorOpeningDirectionType.OutsideRight:
					DoorDirectionType = DoorOpeningDirectionType.InsideRight;
					break;
			}
		}

		private bool IsLengthValid(double length)
		{
			return (!double.IsNaN(length) && (length > 0.0));
		}
		/// <summary>
		/// Returns the width to be used in UI calculations
		/// </summary>
		public double DrawingWidth
		{
			get
			{
				// An unset width falls back to a per-type default, and for any other type NaN is
				// returned.
				if (double.IsNaN(Width))
				{
					switch (WallOpeningType)
					{
						case WallOpeningType.Door:
							return 1.0;
						case WallOpeningType.Window:
							return 1.2;
						case WallOpeningType.WallOpening:
							return 1.0;
						default:
							break;
					}
				}
				return Width;
			}
		}

		public bool IsMeasured
		{
			get
			{
				return (IsDistanceFromStartMeasured || IsDistanceFromEndMeasured);
			}
		}
		public bool IsDistanceFromStartMeasured
		{
			get { return !double.IsNaN(DistanceFromStart); }
		}
		public bool IsDistanceFromEndMeasured
		{
			get { return !double.IsNaN(DistanceFromEnd); }
		}

		public IdType Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public double GetCorrectDistanceFromStart(double projectedLineLength)
		{
			if (IsDistanceFromStartMeasured)
			{
				return DistanceFromStart;
			}
			if (IsDistanceFromEndMeasured)
			{
				// With length 5, drawing width 1 and end distance 1, this gives 5 - 1 - 1 = 3.
				// With position 0.5 it gives 2.5 - 0.5 = 2, since the position marks the opening's
				// centre.
				return projectedLineLength - DistanceFromEnd - DrawingWidth;
			}
			return projectedLineLength * PositionOnLine - (DrawingWidth / 2);
		}
		public double GetCorrectDistanceFromEnd(double projectedLineLength)
		{
			if (IsDistanceFromEndMeasured)
			{
				return DistanceFromEnd;
			}
			if (IsDistanceFromStartMeasured)
			{
				return projectedLineLength - DistanceFromStart - DrawingWidth;
			}
			return projectedLineLength - (projectedLineLength * PositionOnLine) - (DrawingWidth / 2);
		}

		/// <summary>
		/// Ensures that if measured distance exceeds projected length, it's adjusted
		/// </summary>
		/// <param name="projectedLineLength">Projected line length.</param>
		public void RemoveDistanceMeasurement(double projectedLineLength)
		{
			// The distance is clamped so the opening fits, then converted to its centre's relative
			// position, which clears the distance. For example, length 4, width 1 and start 3.5
			// clamp to 3 and become 0.875. If that position falls outside 0 to 1, the setter
			// ignores it and the distance stays.
			if (IsDistanceFromStartMeasured)
			{
				if (DistanceFromStart + DrawingWidth > projectedLineLength)
				{
					DistanceFromStart = projectedLineLength - DrawingWidth;
				}
				PositionOnLine = (DistanceFromStart + DrawingWidth / 2) / projectedLineLength;
			}
			if (IsDistanceFromEndMeasured)
			{
				if (DistanceFromEnd + DrawingWidth > projectedLineLength)
				{
					DistanceFromEnd = projectedLineLength - DrawingWidth;
				}
				PositionOnLine = 1 - (DistanceFromEnd + DrawingWidth / 2) / projectedLineLength;
			}
		}


		public int GetOffsetDirection(bool isPolygonClosed, EPolygonDirection polygonDirection)
		{
			// Starts at 1, flips for a closed counter-clockwise polygon, then flips again for any
			// type but WallOpening facing inside-left or outside-right. A closed counter-clockwise
			// inside-left door therefore gives 1.
			int offsetDirection = 1;
			if (isPolygonClosed && (polygonDirection == EPolygonDirection.CounterClockwise))
			{
				offsetDirection *= -1;
			}
			if (WallOpeningType != WallOpeningType.WallOpening)
			{
				if (
					(DoorDirectionType == DoorOpeningDirectionType.InsideLeft)
					|| (DoorDirectionType == DoorOpeningDirectionType.OutsideRight)
					)
				{
					offsetDirection *= -1;
				}
			}
			return offsetDirection;
		}
    }
}
