/*
 * Describes an excavation by a bottom height, a slope angle and three polygons: the outline plus
 * separate inner-line sets for 3D and 2D sketch use. It also turns the outline's line start points
 * into vertex arrays. Sketch.AddUpdatePolygon calls Contains so these polygons are not also added
 * to the sketch's own list.
 */
using Zalvalix.Core.DistoMath;
using System.Linq;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class SketchExcavation
	{
		public double BottomZ { get; set; }
		public double SlopeAngleDegrees { get; set; }

		public SketchPolygon Outline { get; set; }

		public SketchPolygon InnerLines3D { get; set; }

		public SketchPolygon InnerLinesSketch2D { get; set; }

		public XmlSerializableList<SketchPolygon> Polygons3D
		{
			// A new list is built on every read, so changes to it never reach the excavation, and
			// unset polygons appear as null entries.
			get { return new XmlSerializableList<SketchPolygon>() { Outline, InnerLines3D }; }
		}

		public XmlSerializableList<SketchPolygon> PolygonsSketch2D
		{
			get { return new XmlSerializableList<SketchPolygon>() { Outline, InnerLinesSketch2D }; }
		}

		public double[][] GetOutlineVertices()
		{
			// Each line gives its start point, so an outline of n lines yields n vertices; the
			// result is null when Outline is null or has no lines.
			var vertices = Outline?.PolyLines.Select(l => l.StartPoint);
			var xs = vertices?.Select(v => v.X).ToArray();
			var ys = vertices?.Select(v => v.Y).ToArray();
			var zs = vertices?.Select(v => v.Z).ToArray();

			double[][] outlineVertices = null;
			if (xs != null && ys != null && zs != null
				&& xs.Length > 0 && ys.Length > 0 && zs.Length > 0)
			{
				outlineVertices = new[] { xs, ys, zs };
			}
			return outlineVertices;
		}

		public EPolygonDirection GetOutLineDirection(Point2D[] vertices)
		{
			return CPolygon2D.GetPointsDirection(vertices);
		}

		public Point2D[] GetVertices2D()
		{
			return Outline?.PolyLines.Select(tl => tl.StartPoint).Select(p => new Point2D(p.X, p.Y)).ToArray();
		}

		public bool Contains(SketchPolygon polygon)
		{
			return Outline == polygon || InnerLines3D == polygon || InnerLinesSketch2D == polygon;
		}

	}
}
