using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A polygon in the plane given by its vertices in order; the closing edge from the last to
    /// the first vertex is implied.
    /// </summary>
    public class CPolygon2D
    {
        public CPolygon2D(Point2D[] vertices)
        {
            Vertices = vertices;
        }

        public Point2D[] Vertices { get; private set; }

        /// <summary>
        /// Enclosed area, always positive
        /// </summary>
        public double GetPolygonArea()
        {
            return Math.Abs(PolygonArea(Vertices));
        }

        public EPolygonDirection GetVerticesDirection()
        {
            return GetPointsDirection(Vertices);
        }

        /// <summary>
        /// Reverses the order of the vertices, turning the direction over
        /// </summary>
        public void ReverseVerticesDirection()
        {
            Array.Reverse(Vertices);
        }

        #region Static

        /// <summary>
        /// Signed area by the shoelace formula: positive for counter-clockwise vertices, negative
        /// for clockwise ones, e.g. (0,0) (2,0) (2,3) (0,3) gives 6.
        /// </summary>
        public static double PolygonArea(Point2D[] points)
        {
            double doubleArea = 0;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                doubleArea += points[j].X * points[i].Y - points[i].X * points[j].Y;
            }
            return doubleArea / 2;
        }

        /// <summary>
        /// Direction from the sign of the area; Unknown when the points enclose no area.
        /// </summary>
        public static EPolygonDirection GetPointsDirection(Point2D[] points)
        {
            double area = PolygonArea(points);
            if (area > 0)
                return EPolygonDirection.CounterClockwise;
            if (area < 0)
                return EPolygonDirection.Clockwise;
            return EPolygonDirection.Unknown;
        }

        /// <summary>
        /// Centre of gravity of the enclosed area; for points enclosing no area, the mean of the
        /// points.
        /// </summary>
        public static Point2D GetCentroid(Point2D[] points)
        {
            double doubleArea = 0, cx = 0, cy = 0;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                double cross = points[j].X * points[i].Y - points[i].X * points[j].Y;
                doubleArea += cross;
                cx += (points[j].X + points[i].X) * cross;
                cy += (points[j].Y + points[i].Y) * cross;
            }

            if (Math.Abs(doubleArea) < 1e-12)
            {
                double sumX = 0, sumY = 0;
                foreach (Point2D point in points)
                {
                    sumX += point.X;
                    sumY += point.Y;
                }
                return new Point2D(sumX / points.Length, sumY / points.Length);
            }

            return new Point2D(cx / (3 * doubleArea), cy / (3 * doubleArea));
        }

        #endregion
    }
}
