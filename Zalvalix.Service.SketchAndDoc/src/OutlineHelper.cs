using System.Collections.Generic;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.SketchAndDoc
{
    /// <summary>
    /// Area of a closed 3D outline that may be sloped (P2P measured polygons).
    /// </summary>
    public static class OutlineHelper
    {
        /// <summary>
        /// The vertices are projected into the plane through the first three of them and measured
        /// there, so a tilted 2x3 rectangle still gives 6. Fewer than three vertices, or three that
        /// give no plane, fall back to the horizontal plane (the area of the outline in XY).
        /// </summary>
        public static double GetSlopeArea(IList<IPoint3D> vertices)
        {
            Plane plane;
            try
            {
                plane = new Triangle(vertices[0], vertices[1], vertices[2]).GetPlane();
            }
            catch
            {
                plane = new Plane(new Vector(0.0, 0.0, 1.0), 0.0);
            }

            Projection projection = plane.GetProjection();
            Point2D[] projectedVertices = new Point2D[vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                projectedVertices[i] = projection.Transform(vertices[i]);
            }

            return new CPolygon2D(projectedVertices).GetPolygonArea();
        }
    }
}
