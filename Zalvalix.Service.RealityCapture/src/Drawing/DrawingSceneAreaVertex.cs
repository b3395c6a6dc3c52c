/*
 * Pairs an area with one of its points and reuses the area's Id. Index is looked up on every read,
 * so it gives the point's current place in the area's vertex list, or -1 once the point is gone.
 * Vertices returns the area's own list, not a copy.
 */
using System.Collections.Generic;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
	public class DrawingSceneAreaVertex : DrawingElement
	{
		#region Constructors

		public DrawingSceneAreaVertex(DrawingSceneArea area, DrawingScenePoint selectedVertex)
		{
			Id = area.Id;
			_area = area;
			_selectedVertex = selectedVertex;
		}

		#endregion Constructors

		#region Fields

		private readonly DrawingSceneArea _area;

		private readonly DrawingScenePoint _selectedVertex;

		#endregion Fields

		#region Properties

		public DrawingScenePoint SelectedVertex => _selectedVertex;

		public int Index => _area.Vertices.IndexOf(_selectedVertex);

		public IList<DrawingScenePoint> Vertices => _area.Vertices;

		#endregion Properties
	}
}
