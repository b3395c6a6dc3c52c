/*
 * Wraps a SketchPolygon as a 3D drawing element with Id "polygon{index}", exposing its vertices
 * and a center computed from them.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public class DrawingSketchPolygon3D : DrawingElement
	{
		private readonly int _polygonIndex;
		private readonly SketchPolygon _polygon;

		public DrawingSketchPolygon3D(int polygonIndex, SketchPolygon polygon)
		{
			_polygon = polygon;
			_polygonIndex = polygonIndex;
			Id = GetPolygonId();
		}

		public SketchPolygon Polygon => _polygon;
		/// <summary>
		/// One vertex per polyline, taken from each line's start, so a closing end that equals the
		/// first start is not repeated; the list is rebuilt on every read, and so is CenterPoint.
		/// </summary>
		public List<World3DPoint> Vertices => _polygon
			.PolyLines
			.Select(line => new World3DPoint(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z))
			.ToList();

		public World3DPoint CenterPoint => DrawingCalculationHelper.GetPolygonCenter(Vertices);

		private string GetPolygonId() => $"polygon{_polygonIndex}";
	}
}
