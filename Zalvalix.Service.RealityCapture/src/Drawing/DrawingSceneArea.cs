/*
 * Builds an editable closed polygon of drawing points and edge lines from a SceneArea. The
 * constructor converts each stored vertex to drawing coordinates and attaches any computed point
 * with the same index. It then links consecutive vertices into edges, wraps the last vertex back
 * to the first, and copies computed lengths onto the edges. Vertices and edges live both in their
 * own lists and in NestedElements, next to each edge's label and the one area label. AddVertice,
 * Remove and the private helpers keep these collections in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingSceneArea : DrawingElement
	{
		#region Constants

		public const int MinPoinCount = 3;
		#endregion Constants

		#region Fields

		private readonly SceneArea _sceneArea;
		private readonly IList<DrawingScenePoint> _vertices;
		private readonly IList<DrawingAreaLine> _lines;

		private readonly DrawingSceneAreaLabel _label;

		#endregion Fields

		#region Constructors

		public DrawingSceneArea(SceneArea area)
		{
			_sceneArea = area;
			_vertices = new List<DrawingScenePoint>();
			_lines = new List<DrawingAreaLine>();

			// This id prefixes every point, edge and label id, e.g. "<Id>_p1" or "<Id>_l_0".
			Id = area.Id.Id.ToString();

			for (int i = 0; i < area.Vertices.Count; i++)
			{
				var preciseVertix = area.Vertices[i];
				var point = CoordinateConverter.Convert(preciseVertix);
				var computedPoint = TryGetScenePointForVertex(i);

				// Loaded vertices start hidden, and each one gets the computed point at the same
				// index, or null when there is none.
				AddPoint(point.Position, false, preciseVertix.SnappingType, computedPoint);
			}

			// With exactly two vertices the wrap-around edge v1→v0 would repeat v0→v1, so the loop
			// stops after the first edge. Three vertices give v0→v1, v1→v2 and v2→v0, and a single
			// vertex gives no edge.
			var singleLine = _vertices.Count == 2;

			for (int i = 0; i < _vertices.Count; i++)
			{
				if (_vertices.Count > 1)
				{
					var line = AddLine(_vertices[i], _vertices[(i + 1) % _vertices.Count]);
					// Computed lengths are matched to edges by index; a missing entry or a null
					// Length leaves ComputedLength unset.
					if (_sceneArea.LinesComputationResult.Count > i && _sceneArea.LinesComputationResult[i].Length != null)
						line.ComputedLength = _sceneArea.LinesComputationResult[i].Length.Value;

					if (singleLine)
						break;
				}
			}

			_label = new DrawingSceneAreaLabel(this, Id + "_label");
			NestedElements.Add(_label);
		}

		#endregion Constructors

		#region Properties

		public IList<DrawingScenePoint> Vertices => _vertices;

		public SceneArea SceneArea => _sceneArea;

		public IList<DrawingAreaLine> Lines => _lines;

		public DrawingSceneAreaLabel Label => _label;

		#endregion Properties

		#region Public methods

		public bool IsValidArea()
		{
			// Counts the points in NestedElements, so after Clear this returns false even though
			// Vertices still holds entries.
			return NestedElements.GetElements<DrawingScenePoint>().Count >= MinPoinCount;
		}

		/// <summary>
		/// Keeps the ring closed while points are added. The second vertex adds v0→v1, and the
		/// third adds v1→v2 plus the closing v2→v0. From the fourth on, the last (closing) edge is
		/// repointed, e.g. v2→v0 becomes v2→v3, and a new closing edge v3→v0 is appended.
		/// </summary>
		public DrawingScenePoint AddVertice(World2DPoint position, bool isVisible, SnappingType snappingType, ScenePoint scenePoint)
		{
			var point = AddPoint(position, isVisible, snappingType, scenePoint);
			if (_vertices.Count > 1 && _vertices.Count <= 3)
			{
				AddLine(_vertices[_vertices.Count - 2], _vertices[_vertices.Count - 1]);
			}

			if (_vertices.Count == 3)
			{
				AddLine(_vertices[_vertices.Count - 1], _vertices[0]);
			}

			if (_vertices.Count > 3)
			{
				var line = _lines.Last();
				line.StartPoint = _vertices[_vertices.Count - 2];
				line.EndPoint = _vertices[_vertices.Count - 1];

				AddLine(_vertices[_vertices.Count - 1], _vertices[0]);
			}

			return point;
		}

		private string GetPointId(int index)
		{
			return $"{Id}_p{index}";
		}

		public void SetPointVisibility(bool visible)
		{
			foreach (var vertex in NestedElements.GetElements<DrawingScenePoint>())
			{
				vertex.IsVisible = visible;
			}
		}

		/// <summary>
		/// Only NestedElements is emptied, which also drops the area label; _vertices and _lines
		/// keep their entries.
		/// </summary>
		public void Clear()
		{
			NestedElements.Clear();
		}

		public World2DPoint CalculateCenterPosition()
		{
			var points = GetVertices();
			var centroidPoint = CPolygon2D.GetCentroid(points);
			return new World2DPoint(centroidPoint.X, centroidPoint.Y);
		}

		/// <summary>
		/// The edges are rebuilt from scratch once the point has left both collections, so edge ids
		/// restart at "_l_0" and computed lengths are not carried over.
		/// </summary>
		public void Remove(DrawingScenePoint selectedPoint)
		{
			NestedElements.Remove(selectedPoint);
			_vertices.Remove(selectedPoint);
			UpdateLines();
		}

		/// <summary>
		/// Matches each edge's StartPoint and EndPoint against the given point object.
		/// </summary>
		public IList<DrawingElement> GetAssociatedLines(DrawingScenePoint point)
		{
			IList<DrawingElement> lines = new List<DrawingElement>();
			foreach (var line in _lines)
			{
				if (line.StartPoint == point || line.EndPoint == point)
				{
					lines.Add(line);
				}
			}

			return lines;
		}

		#endregion Public methods

		#region Private methods

		private DrawingScenePoint AddPoint(World2DPoint position, bool isVisible, SnappingType snappingType, ScenePoint scenePoint)
		{
			// The number in the new id is one more than the count of points already in
			// NestedElements, so the first point is "<Id>_p1".
			var index = NestedElements.GetElements<DrawingScenePoint>().Count;
			var point = new DrawingScenePoint(GetPointId(index + 1), position, snappingType) { IsVisible = isVisible, ScenePoint = scenePoint };
			_vertices.Add(point);

			NestedElements.Add(point);

			return point;
		}

		private DrawingAreaLine AddLine(DrawingScenePoint start, DrawingScenePoint end)
		{
			// The id suffix is the edge count before this edge is added, e.g. the third edge gets
			// "<Id>_l_2"; the edge's label joins NestedElements with it.
			var line = new DrawingAreaLine(Id + "_l_" + _lines.Count)
			{
				StartPoint = start,
				EndPoint = end
			};

			_lines.Add(line);
			NestedElements.Add(line);
			NestedElements.Add(line.Label);

			return line;
		}

		private ScenePoint TryGetScenePointForVertex(int index)
		{
			if (_sceneArea.ComputationResult != null &&
				_sceneArea.ComputationResult.Vertices.Count > index)
			{
				return _sceneArea.ComputationResult.Vertices[index];
			}

			return null;
		}

		private void UpdateLines()
		{
			// Old edges and their labels must leave NestedElements before _lines is cleared, or
			// they would stay among the nested elements with no way to reach them through Lines.
			foreach (var line in Lines)
			{
				NestedElements.Remove(line);
				NestedElements.Remove(line.Label);
			}
			_lines.Clear();

			for (var i = 0; i < _vertices.Count; i++)
			{
				if (_vertices.Count > 1)
				{
					AddLine(_vertices[i], _vertices[(i + 1) % _vertices.Count]);
				}
			}
		}

		private Point2D[] GetVertices()
		{
			// Copies the positions in vertex order, which is the order CalculateCenterPosition
			// passes to the centroid routine.
			Point2D[] points = new Point2D[_vertices.Count];
			for (int i = 0; i < _vertices.Count; i++)
			{
				points[i] = new Point2D(_vertices[i].Position.X, _vertices[i].Position.Y);
			}

			return points;
		}

		#endregion Private methods
	}
}
