/*
 * Keeps one reusable point and one reusable line segment on a drawing layer and republishes them
 * on request. Update empties the layer's element list and copies new coordinates into the point
 * and line objects made in the constructor. It then adds the point back, adds the line only when
 * both endpoints are given, and raises the layer-changed notification. UpdatePosition moves just
 * the point and raises SelectedPositionChanged instead, leaving the element list and the
 * intersections alone.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingMatchingPointLayer : DrawingLayer
	{
		#region Fields

		private readonly DrawingScenePoint _scenePoint;
		private readonly DrawingSceneLine _epiPolarLine;

		private SceneLineImageIntersections _intersections;

		#endregion Fields

		#region Events

		public event EventHandler SelectedPositionChanged;

		#endregion Events

		#region Constructors

		public DrawingMatchingPointLayer()
		{
			// The point starts hidden at the origin, and neither Update nor UpdatePosition changes
			// IsVisible.
			_scenePoint = new DrawingScenePoint("matchingPoint", new World2DPoint(0, 0), SnappingType.No);
			_scenePoint.IsVisible = false;

			_epiPolarLine = new DrawingSceneLine(new World2DPoint(),
				new World2DPoint(),
				"epiPolarLine");
		}

		#endregion Constructors

		#region Properties

		public ElementCollection Elements => DrawingElements;

		public World2DPoint MatchingPosition => _scenePoint.Position;

		public DrawingSceneLine EpiPolarLine => _epiPolarLine;

		public SceneLineImageIntersections Intersections => _intersections;

		#endregion Properties

		#region Methods

		public void Update(World2DPoint position, World2DPoint epiPolarLineStartPoint, World2DPoint epiPolarLineEndPoint, SceneLineImageIntersections intersections)
		{
			// Clearing first keeps repeated calls from adding the point twice, and lets a call
			// with a null endpoint drop the line from the layer.
			DrawingElements.Clear();
			_intersections = intersections;

			SetPosition(_scenePoint, position);

			DrawingElements.Add(_scenePoint);

			if (epiPolarLineStartPoint != null && epiPolarLineEndPoint != null)
			{
				SetPosition(_epiPolarLine.StartPoint, epiPolarLineStartPoint);
				SetPosition(_epiPolarLine.EndPoint, epiPolarLineEndPoint);

				DrawingElements.Add(_epiPolarLine);
			}

			NotifyLayerChanged();
		}

		/// <summary>
		/// Copies the coordinates into the existing point instead of assigning a new position.
		/// </summary>
		private void SetPosition(DrawingScenePoint scenePoint, World2DPoint position)
		{
			scenePoint.Position.X = position.X;
			scenePoint.Position.Y = position.Y;
		}

		private void NotifyPositionChanged()
		{
			SelectedPositionChanged?.Invoke(this, EventArgs.Empty);
		}

		public void UpdatePosition(World2DPoint position)
		{
			_scenePoint.Position.X = position.X;
			_scenePoint.Position.Y = position.Y;

			NotifyPositionChanged();
		}

		#endregion Methods
	}
}
