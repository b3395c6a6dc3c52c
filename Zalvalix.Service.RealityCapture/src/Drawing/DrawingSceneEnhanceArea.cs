/*
 * Draws a four-cornered region as a polyline through its corner points, with a grid of divider
 * lines inside. Each constructor first creates the polyline. SetPoints then creates the four
 * corners, adds each to NestedElements and to the polyline, and calls UpdateSpacing, which removes
 * the existing divider lines and adds new ones between opposite edges at roughly _spacing
 * intervals. Corners, polyline and dividers all sit in NestedElements and are told apart by type.
 * Update rebuilds the polyline vertices from the current points, and UpdateDivider recomputes the
 * grid from the four stored corners.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingSceneEnhanceArea : DrawingElement
	{
		private readonly SceneEnhanceArea _sceneArea;

		private DrawingScenePoint _dP1;
		private DrawingScenePoint _dP2;
		private DrawingScenePoint _dP3;
		private DrawingScenePoint _dP4;

		/// <summary>
		/// The target gap between dividers; its ratio to the shorter of two opposite edges,
		/// truncated, sets how many dividers fit.
		/// </summary>
		private readonly int _spacing;
		private const string AreaWithoutSceneArea = "TEMP";

		private readonly DrawingScenePolyLine _polyLine;

		#region Constructors

		public DrawingSceneEnhanceArea(World2DPoint p1, World2DPoint p2, World2DPoint p3, World2DPoint p4, int spacing)
		{
			// Id has to be set before SetPoints, because corner and divider ids are built from it,
			// e.g. "TEMP_p1" and "TEMP_h1".
			NestedElements = new ElementCollection();
			Id = AreaWithoutSceneArea;
			_polyLine = new DrawingScenePolyLine();
			NestedElements.Add(_polyLine);

			_spacing = spacing;
			SetPoints(p1, p2, p3, p4);
		}

		/// <summary>
		/// Reads only the first four vertices of the scene area, so the area needs at least four;
		/// unlike the other constructor, this one leaves its corners hidden.
		/// </summary>
		public DrawingSceneEnhanceArea(SceneEnhanceArea sceneArea, int spacing)
		{
			_sceneArea = sceneArea;
			NestedElements = new ElementCollection();
			Id = "TODO_area_Id";
			_polyLine = new DrawingScenePolyLine();
			_polyLine.Id = "TODO_area_Id";
			NestedElements.Add(_polyLine);

			_spacing = spacing;

			var p1 = CoordinateConverter.Convert(_sceneArea.Vertices[0]);
			var p2 = CoordinateConverter.Convert(_sceneArea.Vertices[1]);
			var p3 = CoordinateConverter.Convert(_sceneArea.Vertices[2]);
			var p4 = CoordinateConverter.Convert(_sceneArea.Vertices[3]);
			SetPoints(p1.Position, p2.Position, p3.Position, p4.Position);
			SetPointVisibility(false);
		}

		#endregion Constructors

		#region Properties

		public SceneEnhanceArea SceneArea => _sceneArea;

		public DrawingScenePolyLine PolyLine => _polyLine;

		#endregion Properties


		/// <summary>
		/// Euclidean distance as a float, e.g. (0,0) to (3,4) gives 5.
		/// </summary>
		public static float GetDistance(World2DPoint p1, World2DPoint p2)
		{
			var dx = p2.X - p1.X;
			var dy = p2.Y - p1.Y;
			var d = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
			return (float)d;
		}

		public void SetDividerVisibility(bool visible)
		{
			var lines = NestedElements.GetElements<DrawingSceneLine>();
			foreach (var dividerLine in lines)
			{
				dividerLine.IsVisible = visible;
			}
		}

		/// <summary>
		/// Rebuilds the grid from the four corner points kept by SetPoints, so moving those points
		/// and then calling this realigns the dividers.
		/// </summary>
		public void UpdateDivider()
		{
			UpdateSpacing(_dP1.Position, _dP2.Position, _dP3.Position, _dP4.Position);
		}

		/// <summary>
		/// A point added here is made visible and joins the polyline, but the grid still follows
		/// only the four stored corners.
		/// </summary>
		public void AddPoint(DrawingScenePoint point)
		{
			point.IsVisible = true;
			_polyLine.Vertices.Add(point.Position);
			NestedElements.Add(point);
		}

		public void SetPointVisibility(bool visible)
		{
			foreach (var vertex in NestedElements.GetElements<DrawingScenePoint>())
			{
				vertex.IsVisible = visible;
			}
		}

		/// <summary>
		/// The polyline vertices follow the order of the points in NestedElements.
		/// </summary>
		public void Update()
		{
			_polyLine.Vertices.Clear();

			foreach (var vertex in NestedElements.GetElements<DrawingScenePoint>())
			{
				_polyLine.Vertices.Add(vertex.Position);
			}
		}

		/// <summary>
		/// Removes the corners and dividers but puts the emptied polyline back, so PolyLine stays
		/// in NestedElements; the corner fields still hold the old points.
		/// </summary>
		public void Clear()
		{
			_polyLine.Vertices.Clear();
			NestedElements.Clear();
			NestedElements.Add(_polyLine);
		}

		/// <summary>
		/// Find y position of line (p1, p2) for a given x
		/// </summary>
		public static double GetYPosition(World2DPoint p1, World2DPoint p2, double x)
		{
			// p1 and p2 must differ in X, or the slope divides by zero; e.g. p1 (0,0), p2 (10,20)
			// and x 4 give 8.
			return (p1.Y + (((p2.Y - p1.Y) / (p2.X - p1.X)) * (x - p1.X)));
		}
		public static double GetXPosition(World2DPoint p1, World2DPoint p2, double y)
		{
			// The mirror of GetYPosition, solving for X, so p1 and p2 must differ in Y.
			return (p1.X + (((p2.X - p1.X) / (p2.Y - p1.Y)) * (y - p1.Y)));
		}

		private string GetId(string suffix)
		{
			return $"{Id}_{suffix}";
		}

		private void UpdateSpacing(World2DPoint p1, World2DPoint p2, World2DPoint p3, World2DPoint p4)
		{
			var dividerLines = NestedElements.GetElements<DrawingSceneLine>();
			foreach (var line in dividerLines)
			{
				NestedElements.Remove(line);
			}

			var lengthP1P2 = GetDistance(p1, p2);
			var lengthP2P3 = GetDistance(p2, p3);
			var lengthP3P4 = GetDistance(p3, p4);
			var lengthP4P1 = GetDistance(p4, p1);

			// Counts come from the shorter edge of each opposite pair. E.g. edges of 100 and 95
			// with spacing 20: 95/20 = 4.75 truncates to 4, and minus 1 gives 3 lines cutting the
			// edge into 4 parts. An edge shorter than the spacing gives -1, so no lines are drawn.
			var totalLength = Math.Min(lengthP1P2, lengthP3P4);
			var totalHeight = Math.Min(lengthP2P3, lengthP4P1);

			var numOfHorizontalLines = (int)(totalLength / _spacing) - 1;
			var numOfVerticalLines = (int)(totalHeight / _spacing) - 1;

			// Steps are added to the starting coordinate as positive amounts, so the points land
			// on the edges only when p2.X > p1.X, p3.X > p4.X, p3.Y > p2.Y and p4.Y > p1.Y. With
			// p1 (0,0), p2 (100,0) and 3 lines the step is 25, which gives x = 25, 50 and 75.
			var horizontalSpacing = Math.Abs(p2.X - p1.X) / (numOfHorizontalLines + 1);
			var horizontalSpacing2 = Math.Abs(p4.X - p3.X) / (numOfHorizontalLines + 1);
			var verticallSpacing = Math.Abs(p3.Y - p2.Y) / (numOfVerticalLines + 1);
			var verticalSpacing2 = Math.Abs(p1.Y - p4.Y) / (numOfVerticalLines + 1);

			// Each "h" line joins a point on edge p1–p2 to the point at the same step along edge
			// p4–p3, with both coordinates truncated to int.
			for (var i = 0; i < numOfHorizontalLines; i++)
			{
				var newPointP1X = p1.X + ((i + 1) * horizontalSpacing);
				var newPointP1Y = GetYPosition(p1, p2, newPointP1X);
				var newPoint1 = new World2DPoint((int)newPointP1X, (int)newPointP1Y);

				var newPointP4X = p4.X + ((i + 1) * horizontalSpacing2);
				var newPointP4Y = GetYPosition(p3, p4, newPointP4X);
				var newPoint2 = new World2DPoint((int)newPointP4X, (int)newPointP4Y);

				NestedElements.Add(new DrawingSceneLine(newPoint1, newPoint2, GetId("h" + (i + 1))));
			}

			// Each "v" line joins a point stepped along edge p2–p3 from p2 to the point at the
			// same step along edge p1–p4 from p1. The stepped Y goes in as the second constructor
			// argument and the solved X as the first.
			for (var i = 0; i < numOfVerticalLines; i++)
			{
				var newPoint1X = p2.Y + ((i + 1) * verticallSpacing);
				var newPoint1Y = GetXPosition(p2, p3, newPoint1X);
				var newPoint1 = new World2DPoint((int)newPoint1Y, (int)newPoint1X);

				var newPoint2X = p1.Y + ((i + 1) * verticalSpacing2);
				var newPoint2Y = GetXPosition(p4, p1, newPoint2X);
				var newPoint2 = new World2DPoint((int)newPoint2Y, (int)newPoint2X);

				NestedElements.Add(new DrawingSceneLine(newPoint1, newPoint2, GetId("v" + (i + 1))));
			}
		}

		/// <summary>
		/// Runs once from each constructor, so the corners are polyline vertices before the first
		/// grid is drawn.
		/// </summary>
		private void SetPoints(World2DPoint p1, World2DPoint p2, World2DPoint p3, World2DPoint p4)
		{
			_dP1 = new DrawingScenePoint(GetId("p1"), p1, SnappingType.No);
			_dP2 = new DrawingScenePoint(GetId("p2"), p2, SnappingType.No);
			_dP3 = new DrawingScenePoint(GetId("p3"), p3, SnappingType.No);
			_dP4 = new DrawingScenePoint(GetId("p4"), p4, SnappingType.No);

			AddPoint(_dP1);
			AddPoint(_dP2);
			AddPoint(_dP3);
			AddPoint(_dP4);

			UpdateSpacing(p1, p2, p3, p4);
		}
	}
}
