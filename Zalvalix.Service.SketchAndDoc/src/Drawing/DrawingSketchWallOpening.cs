/*
 * Places a wall opening, such as a window or door, along one polygon line and builds the selection
 * lines and labels drawn beside it. The line's endpoints, projected length, closed flag and
 * polygon direction are copied once at construction, while size and distance values are read and
 * written straight through to the wrapped SketchWallOpening. SetSelectionLines derives the
 * geometry from those values. The constructor runs it once, and the setters do not, so after
 * changing width, distances or position callers must call UpdateSelectionLines. Move turns a touch
 * position into a fractional PositionOnLine for openings that are not measured.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Service.SketchAndDoc.Helper;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public enum EIconAlignment
	{
		Center,
		TopCenter,
		LeftCenter,
		BottomCenter,
		RightCenter
	}

	public class DrawingSketchWallOpening : DrawingElement
	{
		private readonly int _wallOpeningIndex;
		private readonly bool _isPolygonClosed;
		private readonly EPolygonDirection _polygonDirection;
		private readonly double _lineProjectedLength;
		private readonly World2DPoint _lineStartPoint;
		private readonly World2DPoint _lineEndPoint;
		private readonly SketchWallOpening _sketchWallOpening;
		private readonly DrawingSelectionLine _leftSelectionLine;
		private readonly DrawingSelectionLine _rightSelectionLine;
		private readonly DrawingSelectionLine _leftSelectionLineEnding;
		private readonly DrawingSelectionLine _rightSelectionLineEnding;

		private readonly DrawingSelectionLabel _leftSelectionLabel;
		private readonly DrawingSelectionLabel _rightSelectionLabel;

		public DrawingSketchWallOpening(int wallOpeningIndex, bool isPolygonClosed, EPolygonDirection polygonDirection,
			double lineProjectedLength, World2DPoint lineStartPoint, World2DPoint lineEndPoint, string lineId,
			SketchWallOpening wallOpening, bool isSketchScaled)
		{
			_wallOpeningIndex = wallOpeningIndex;
			_isPolygonClosed = isPolygonClosed;
			_polygonDirection = polygonDirection;
			_lineProjectedLength = lineProjectedLength;
			_lineStartPoint = lineStartPoint;
			_lineEndPoint = lineEndPoint;
			// _wallOpeningIndex must be assigned before GetWallOpeningId runs, and Id before the
			// selection elements whose ids extend it, e.g. "poly0_l2_wp0_left".
			Id = GetWallOpeningId(lineId);
			_sketchWallOpening = wallOpening;
			_leftSelectionLine = new DrawingSelectionLine(Id + "_left");
			_rightSelectionLine = new DrawingSelectionLine(Id + "_right");
			_leftSelectionLineEnding = new DrawingSelectionLine(Id +"_left_end");
			_rightSelectionLineEnding = new DrawingSelectionLine(Id + "_right_end");
			_leftSelectionLabel = new DrawingSelectionLabel(Id + "_left_label", isSketchScaled);
			_rightSelectionLabel = new DrawingSelectionLabel(Id + "_right_label", isSketchScaled);

			UpdateSelectionLines();
		}

		/// <summary>
		/// Reads the closed flag and direction from the parent polygon and the length, endpoints
		/// and id from the line at this moment; later changes to the line are not seen.
		/// </summary>
		public DrawingSketchWallOpening(int wallOpeningIndex, DrawingSketchPolygon drawingSketchPolygon,
			SketchWallOpening sketchWallOpening, DrawingSketchLine drawingSketchLine, ICoordinateConverter coordinateConverter, bool isSketchScaled)
		: this(wallOpeningIndex, drawingSketchPolygon.SketchPolygon.IsClosed,
			drawingSketchPolygon.SketchPolygon.GetPolygonDirection(coordinateConverter),
			drawingSketchLine.ProjectedLength, drawingSketchLine.StartPoint.Position,
			drawingSketchLine.EndPoint.Position, drawingSketchLine.Id, sketchWallOpening, isSketchScaled)
		{
		}

		public int WallOpeningIndex => _wallOpeningIndex;

		public World2DPoint LineStartPoint => _lineStartPoint;
		public World2DPoint LineEndPoint => _lineEndPoint;

		public DrawingSelectionLine LeftSelectionLine => _leftSelectionLine;
		public DrawingSelectionLine RightSelectionLine => _rightSelectionLine;

		public DrawingSelectionLine LeftSelectionLineEnding => _leftSelectionLineEnding;
		public DrawingSelectionLine RightSelectionLineEnding => _rightSelectionLineEnding;

		public DrawingSelectionLabel LeftSelectionLabel => _leftSelectionLabel;
		public DrawingSelectionLabel RightSelectionLabel => _rightSelectionLabel;

		/// <summary>
		/// Recomputed on each read from the stored closed flag and direction, then passed as the
		/// side argument to the perpendicular and label calculations in SetSelectionLines.
		/// </summary>
		public int OffsetDirection => _sketchWallOpening.GetOffsetDirection(_isPolygonClosed, _polygonDirection);

		public WallOpeningType WallOpeningType
		{
			get { return _sketchWallOpening.WallOpeningType; }
			set { _sketchWallOpening.WallOpeningType = value; }
		}

		public DoorOpeningDirectionType WallDirectionType
		{
			get { return _sketchWallOpening.DoorDirectionType; }
			set { _sketchWallOpening.DoorDirectionType = value; }
		}

		public double DistanceFromGround
		{
			get { return _sketchWallOpening.DistanceFromGround; }
			set { _sketchWallOpening.DistanceFromGround = value; }
		}

		public double DrawingWidth => _sketchWallOpening.DrawingWidth;

		public double Width
		{
			get { return _sketchWallOpening.Width; }
			set { _sketchWallOpening.Width = value; }
		}

		public double Height
		{
			get { return _sketchWallOpening.Height; }
			set { _sketchWallOpening.Height = value; }
		}

		public double DistanceFromStart
		{
			get { return _sketchWallOpening.DistanceFromStart; }
			set { _sketchWallOpening.DistanceFromStart = value; }
		}

		public double DistanceFromEnd
		{
			get { return _sketchWallOpening.DistanceFromEnd; }
			set { _sketchWallOpening.DistanceFromEnd = value; }
		}

		public bool IsMeasured => _sketchWallOpening.IsMeasured;

		/// <summary>
		/// Both depend on the projected length captured at construction.
		/// </summary>
		public double CorrectDistanceFromStart => _sketchWallOpening.GetCorrectDistanceFromStart(_lineProjectedLength);
		public double CorrectDistanceFromEnd => _sketchWallOpening.GetCorrectDistanceFromEnd(_lineProjectedLength);

		public double PositionOnLine
		{
			get { return _sketchWallOpening.PositionOnLine; }
			set { _sketchWallOpening.PositionOnLine = value; }
		}


		private string GetWallOpeningId(string lineId) => $"{lineId}_wp{_wallOpeningIndex}";

		/// <summary>
		/// Half of a per-type width: a window with DrawingWidth 0.3 gives 0.15, doors and double
		/// doors give 0.1, and any other type gives 0, which leaves the selection lines on the wall
		/// line.
		/// </summary>
		private double GetSelectionLineOffset()
		{
			var offset = 0d;
			switch (WallOpeningType)
			{
				case WallOpeningType.Window:
					offset = DrawingWidth;
					break;
				case WallOpeningType.DoubleDoor:
					offset = 0.2;
					break;
				case WallOpeningType.Door:
					offset = 0.2;
					break;
			}

			return offset / 2;
		}

		/// <summary>
		/// Measured openings ignore moves. Otherwise the clamped point's distance from the line
		/// start is stored as a fraction: on a line of length 4, a point 1 from the start gives
		/// PositionOnLine 0.25.
		/// </summary>
		public void Move(World2DPoint newPosition)
		{
			if (!IsMeasured)
			{
				var newPoint = GetOpeningPositionOnLine(newPosition);
				var lengthNew = _lineStartPoint.GetDistance(newPoint);
				PositionOnLine = lengthNew / _lineProjectedLength;
			}
		}

		private World2DPoint GetOpeningPositionOnLine(World2DPoint touchPosition)
		{
			touchPosition = SketchLineCalculationHelper.GetTouchPointOnLine(_lineStartPoint, _lineEndPoint, touchPosition);
			var startDistance = SketchLineCalculationHelper.CalculateLineLength(_lineStartPoint, touchPosition);
			var endDistance = SketchLineCalculationHelper.CalculateLineLength(_lineEndPoint, touchPosition);
			var offset = DrawingWidth / 2;

			// Accepts the projected touch point only if half the drawing width fits on both sides.
			// Example: length 4, DrawingWidth 1 so offset 0.5, touch 0.2 from the start: 0.2 + 0.5
			// < 4 but 3.8 + 0.5 is not, so the branch below takes the call anchored at the line
			// start.
			if (startDistance + offset < _lineProjectedLength && endDistance + offset < _lineProjectedLength)
			{
				return touchPosition;
			}

			return startDistance + offset < _lineProjectedLength
				? LineCalculationHelper.GetPointOnLineRadius(_lineStartPoint, _lineEndPoint, offset)
				: LineCalculationHelper.GetPointOnLineRadius(_lineEndPoint, _lineStartPoint, offset);
		}

		public void RemoveDistanceMeasurement()
		{
			_sketchWallOpening.RemoveDistanceMeasurement(_lineProjectedLength);
		}

		public void UpdateSelectionLines()
		{
			SetSelectionLines();
		}

		/// <summary>
		/// Returns the wrapped instance itself, so changes made through it show up in this
		/// element's properties.
		/// </summary>
		public SketchWallOpening GetSketchWallOpening()
		{
			return _sketchWallOpening;
		}

		private void SetSelectionLines()
		{
			var offset = GetSelectionLineOffset();
			var positionOrigin = OffsetDirection;

			// Both line ends are shifted sideways by the offset. The left segment runs from the
			// shifted start to CorrectDistanceFromStart along it, the right from
			// CorrectDistanceFromEnd before the shifted end up to that end, and the two endings
			// join the shifted points back to the real line ends.
			var endPoint = LineCalculationHelper.GetPerpendicularPoint(_lineStartPoint, _lineEndPoint, _lineEndPoint,
				positionOrigin, offset);
			var startPoint = LineCalculationHelper.GetPerpendicularPoint(_lineStartPoint, _lineEndPoint,
				_lineStartPoint, positionOrigin, offset);

			var distanceStart = CorrectDistanceFromStart;
			var startPositionOnLine = LineCalculationHelper.GetPointOnLineRadius(startPoint, endPoint, distanceStart);

			var distanceEnd = CorrectDistanceFromEnd;
			var endPositionOnLine = LineCalculationHelper.GetPointOnLineRadius(endPoint, startPoint, distanceEnd);

			LeftSelectionLine.Update(startPoint, startPositionOnLine);
			RightSelectionLine.Update(endPositionOnLine, endPoint);
			LeftSelectionLabel.Update(startPoint, startPositionOnLine, positionOrigin);
			RightSelectionLabel.Update(endPositionOnLine, endPoint, positionOrigin);
			LeftSelectionLineEnding.Update(startPoint, _lineStartPoint);
			RightSelectionLineEnding.Update(_lineEndPoint, endPoint);
		}
	}
}
