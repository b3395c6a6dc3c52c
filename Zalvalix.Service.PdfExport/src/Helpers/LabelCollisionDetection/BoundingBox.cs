/*
 * An axis-aligned rectangle given by its minimum and maximum X and Y, with an overlap test between
 * two such boxes and a helper that scans a list of points for their extremes.
 */
using Zalvalix.Core.DistoMath;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public class BoundingBox
    {
        public double XMin { get; }
        public double YMin { get; }
        public double XMax { get; }
        public double YMax { get; }

        public BoundingBox(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
        }

        public bool IsBoundingBoxOverlapping(BoundingBox other)
        {
            // Two boxes are apart only when one lies strictly beyond the other on some axis, so
            // touching edges count as overlap: an XMax of 5 against another box's XMin of 5
            // returns true.
            if (XMax < other.XMin || other.XMax < XMin || YMax < other.YMin || other.YMax < YMin)
                return false;
            return true;
        }

        public static void FindMinMax(List<Point2D> vertices, out double minX, out double maxX, out double minY, out double maxY)
        {
            // An empty list throws ArgumentException before any out value is set.
            if (vertices.Count == 0)
                throw new ArgumentException("The list of points is empty.");

            minX = maxX = vertices[0].X;
            minY = maxY = vertices[0].Y;

            for (int i = 1; i < vertices.Count; i++)
            {
                minX = Math.Min(minX, vertices[i].X);
                maxX = Math.Max(maxX, vertices[i].X);
                minY = Math.Min(minY, vertices[i].Y);
                maxY = Math.Max(maxY, vertices[i].Y);
            }
        }
    }
}
