/*
 * Turns a SketchPolygon into a drawable element whose NestedElements hold points, lines, line
 * measurement labels and per-line wall openings, plus a polygon area in the first constructor.
 * Both constructors run SetupDrawingPolygon, which walks the polylines in order and lets lines
 * whose ends meet share one point object. Point and line ids come from the counters _pointIndex
 * and _lineIndex, prefixed with the polygon Id, so the Id has to be set before any of them is
 * taken. The public AddPoint and AddPolyLine let callers grow the polygon later using the same
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Service.SketchAndDoc.Helper;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public class DrawingSketchPolygon : DrawingElement
	{
		/// <summary>
		/// Minimum count used both for lines in IsPolygonClosed and for points in
		/// IsValidSketchPolygon.
		/// </summary>
		private const int MinPoinCount = 2;
		private readonly SketchPolygon _sketchPolygon;
		private readonly int _polygonIndex;
		private bool _isSketchScaled;
		private int _lineIndex;
		private int _pointIndex;
		private readonly ICoordinateConverter _coordinateConverter;
		private readonly bool _shouldLabelsBeOutside;

		/// <summary>
		/// Leaves _shouldLabelsBeOutside false, so the measurement labels built here are never
		/// inverted.
		/// </summary>
		public DrawingSketchPolygon(SketchPolygon polygon, int polygonIndex, bool isSketchScaled, ICoordinateConverter coordinateConverter)
		{
			_sketchPolygon = polygon;
			_polygonIndex = polygonIndex;
			_isSketchScaled = isSketchScaled;
			_coordinateConverter = coordinateConverter;

			SetupDrawingPolygon(_sketchPolygon, true);

			// The area is added after setup because SetupDrawingPolygon replaces NestedElements
			// with a new collection, which would drop anything added earlier.
			var sketchPolygon = new SketchPolygonCalculator(_coordinateConverter, isSketchScaled);
			var polygonArea = new DrawingPolygonArea(this, sketchPolygon);
			NestedElements.Add(polygonArea);
		}

		public DrawingSketchPolygon(SketchPolygon polygon,bool isSketchScaled, ICoordinateConverter coordinateConverter, bool shouldLabelsBeOutside)
		{
			_shouldLabelsBeOutside = shouldLabelsBeOutside;
			_sketchPolygon = polygon;
			// Inner excavation lines get index 1 and Id "poly1", everything else index 0 and
			// "poly0"; inner lines are built without points or measurement labels, and no polygon
			// area is added here.
			_polygonIndex = Convert.ToInt32(polygon.IsExcavationInnerLines);
			_isSketchScaled = isSketchScaled;
			_coordinateConverter = coordinateConverter;

			SetupDrawingPolygon(_sketchPolygon, !polygon.IsExcavationInnerLines);
		}

		public SketchPolygon SketchPolygon => _sketchPolygon;
		public bool IsPolygonClosed
		{
			get
			{
				var lines = NestedElements.GetElements<DrawingSketchLine>();
				var points = NestedElements.GetElements<DrawingSketchPoint>();

                if (lines.Count < MinPoinCount)
                    return false;

                var firstPoint = lines.First().StartPoint;
				var lastPoint = lines.Last().EndPoint;

				// A loop of four joined lines shares four points and passes when the first start
				// and last end coincide; an open chain of three lines has four points and fails.
				// When points were never stored in the collection, the count check fails too.
				return lines.Count == points.Count && World2DPoint.IsSamePosition(firstPoint.Position, lastPoint.Position);
			}
		}

		public World2DPoint CenterPoint
		{
			get
			{
				// Uses the vertices of the underlying SketchPolygon, not the nested drawing
				// points.
				var vertices = GetVertices();

				var points = new Point2D[vertices.Count];
				for (var i = 0; i < vertices.Count; i++)
				{
					points[i] = new Point2D(vertices[i].X, vertices[i].Y);
				}

				var centroid = CPolygon2D.GetCentroid(points);
				return new World2DPoint(centroid.X, centroid.Y);
			}
		}

		public int PolygonIndex => _polygonIndex;

		public int AddPoint(World2DPoint position, bool isVisible)
		{
			var index = -1;

			var point = new DrawingSketchPoint(GetNextPointId(), position)
			{
				IsVisible = isVisible,
				Selected = true
			};

			// Returns the index at which the new selected point was stored, or -1 only when there
			// is no collection.
			if (NestedElements != null)
			{
				return NestedElements.AddGetIndex(point);
			}

			return index;
		}

		public DrawingSketchLine AddPolyLine(DrawingSketchPoint startPoint, DrawingSketchPoint endPoint, ICoordinateConverter coordinateConverter)
		{
			// Resets _lineIndex to the current line count, so the id taken below ends in that
			// count, e.g. "poly0_l3" when three lines exist, and the counter then moves on by one.
			var lineIndex = NestedElements?.GetElements<DrawingSketchLine>().Count() ?? 0;
			_lineIndex = lineIndex;

			var drawingSketchLine = new SketchLine();
			drawingSketchLine.StartPoint = coordinateConverter.Convert(startPoint.Position);
			drawingSketchLine.EndPoint = coordinateConverter.Convert(endPoint.Position);
			var drawingLine = new DrawingSketchLine(drawingSketchLine, startPoint, endPoint, _lineIndex, GetNextLineId(), coordinateConverter, EPolygonDirection.Unknown)
			{
				Selected = true,
				IsVisible = true
			};

			// The label stays hidden and is not added to the collection, and the two end points
			// are not added here, so the caller must add them.
			drawingLine.LineMeasurementLabel.IsVisible = false;

			NestedElements.Add(drawingLine);

			return drawingLine;
		}

		private void SetupDrawingPolygon(SketchPolygon polygon, bool havePointsAndMeasurements)
		{
			NestedElements = new ElementCollection();

			Id = GetPolygonId();

			SketchPoint previousEndPoint = null;
			SketchPoint firstStartPoint = null;
			if (polygon.PolyLines.Any())
			{
				firstStartPoint = polygon.PolyLines.First().StartPoint;
			}

			var polygonDirection = polygon.GetPolygonDirection(_coordinateConverter);
			
			DrawingSketchPoint drawingStartPoint = null;
			DrawingSketchPoint drawingEndPoint = null;
			for (var i = 0; i < polygon.PolyLines.Count; i++)
			{
				var sketchLine = polygon.PolyLines[i];

				DrawingSketchPoint firstPoint;
				// A new start point is made for the first line or when there is a gap after the
				// previous line's end; otherwise the previous line's end point object is reused.
				if (i == 0 || !SketchPoint.IsSamePosition(previousEndPoint, sketchLine.StartPoint))
				{
					firstPoint = new DrawingSketchPoint(GetNextPointId(), sketchLine.StartPoint, _coordinateConverter)
					{
						IsVisible = true
					};
					// Points are always created, so point ids keep advancing, but they are stored
					// only when havePointsAndMeasurements is true.
					AddPoint(firstPoint, havePointsAndMeasurements);
					
					// Keeps the very first point created, so the last line can close the loop onto
					// it.
					if (drawingEndPoint == null)
					{
						drawingEndPoint = firstPoint;
					}
				}
				else
				{
					firstPoint = drawingStartPoint;
				}

				DrawingSketchPoint secondPoint;
				// Only the last line can reuse that first point, and only if its end matches the
				// first start; this keeps a closed loop from getting a duplicate point.
				if (i == polygon.PolyLines.Count - 1 && SketchPoint.IsSamePosition(firstStartPoint, sketchLine.EndPoint))
				{
					secondPoint = drawingEndPoint;
				}
				else
				{
					secondPoint = new DrawingSketchPoint(GetNextPointId(), sketchLine.EndPoint, _coordinateConverter)
					{
						IsVisible = true
					};
					AddPoint(secondPoint, havePointsAndMeasurements);
				}

				previousEndPoint = sketchLine.EndPoint;
				drawingStartPoint = secondPoint;

				// _lineIndex is read before GetNextLineId increments it, so the index and the id
				// match: the first line gets index 0 and id "poly0_l0".
				AddPolyLine(
					sketchLine,
					_lineIndex,
					GetNextLineId(),
					firstPoint,
					secondPoint,
					_coordinateConverter,
					polygonDirection,
					havePointsAndMeasurements);
			}
		}

		private void AddPoint(DrawingSketchPoint point, bool isNeeded)
		{
			if(isNeeded)
				NestedElements.Add(point);
		}

		private void AddPolyLine(
			SketchLine line,
			int lineIndex,
			string id,
			DrawingSketchPoint startPoint,
			DrawingSketchPoint endPoint,
			ICoordinateConverter coordinateConverter,
			EPolygonDirection polygonDirection,
			bool haveMeasurementLabel)
		{
			var drawingLine = new DrawingSketchLine(line, startPoint, endPoint, lineIndex, id, coordinateConverter,polygonDirection);
			// Each wall opening becomes a child of its line, indexed by its place in
			// line.WallOpening.
			for (var index = 0; index < line.WallOpening.Count; index++)
			{
				var wallOpening = line.WallOpening[index];

				var wallOpeningInCentimeterCoordinates = new DrawingSketchWallOpening(index, this, wallOpening, drawingLine,
					coordinateConverter, _isSketchScaled);
				drawingLine.NestedElements?.Add(wallOpeningInCentimeterCoordinates);
			}

			NestedElements.Add(drawingLine);

			if (haveMeasurementLabel)
			{
				drawingLine.LineMeasurementLabel.InvertedText = _shouldLabelsBeOutside;
				NestedElements.Add(drawingLine.LineMeasurementLabel);
			}
		}

		public bool IsValidSketchPolygon()
		{
			if (NestedElements == null)
				return false;

			var sketchPoints = NestedElements.GetElements<DrawingSketchPoint>();
			if (sketchPoints.Count < MinPoinCount)
				return false;

			return true;
		}

		public IList<World2DPoint> GetVertices()
		{
			return _sketchPolygon.GetVertices(_coordinateConverter);
		}

		public void Clear()
		{
			// Removes every nested element, including the polygon area, while the id counters keep
			// their values.
			NestedElements.Clear();
		}

		public IList<DrawingSketchLine> GetAssociatedLines(DrawingSketchPoint point)
		{
			// Returns an empty list when the point is not in this polygon's collection; otherwise
			// every line that starts or ends at that point id.
			return NestedElements.GetElement(point.Id) != null
				? NestedElements.GetElements<DrawingSketchLine>()
					.Where(x => x.StartPoint.Id == point.Id || x.EndPoint.Id == point.Id)
					.ToList()
				: new List<DrawingSketchLine>();
		}

		private string GetPolygonId() => $"poly{PolygonIndex}";

		private string GetNextLineId() => $"{Id}_l{_lineIndex++}";

		private string GetNextPointId() => $"{Id}_p{_pointIndex++}";
	}
}
