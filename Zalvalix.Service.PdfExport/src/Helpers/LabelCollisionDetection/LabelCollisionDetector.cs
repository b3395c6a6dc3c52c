/*
 * Keeps a running list of label polygons and checks each newly added one against all labels added
 * before it. AddLabelPolygon builds the container, records in it each earlier label it intersects,
 * stores it unless an equal container is already listed, and reports whether any intersection was
 * found. The static overload is a single pairwise test, which the resolver uses.
 */
using Zalvalix.Core.DistoMath;
using System.Collections.Generic;
using System.Linq;
namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public class LabelCollisionDetector
    {
        public List<LabelPolygonContainer> LabelPolygons { get; }

        public LabelCollisionDetector()
        {
            LabelPolygons = new List<LabelPolygonContainer>();
        }

        public LabelCollisionResult AddLabelPolygon(List<Point2D> vertices, string labelName,
                                                    Point2D startPoint, Point2D endPoint, double pointedAngle, bool isAreaLabel)
        {
            LabelPolygonContainer labelPolygon = LabelPolygonContainer.Create(vertices, labelName, startPoint, endPoint, pointedAngle, isAreaLabel);

            // The check runs before the add, so the new container is never compared with itself.
            bool overlapping = IsLabelPolygonOverlapping(labelPolygon);

            // A duplicate is not stored, but the returned result still carries the new container
            // rather than the one already listed.
            if (!LabelPolygons.Any(p => p.Equals(labelPolygon)))
            {
                LabelPolygons.Add(labelPolygon);
            }
            if (overlapping)
                return new LabelCollisionResult(true, labelPolygon);

            return new LabelCollisionResult(false, labelPolygon);
        }

        /// <summary>
        /// Checks if the specified label polygon (and its referenced scene line) is overlapping with any of the polygons in the label polygon list
        /// </summary>
        /// <param name="otherLabelPolygonContainer"></param>
        /// <returns></returns>
        private bool IsLabelPolygonOverlapping(LabelPolygonContainer otherLabelPolygonContainer)
        {
            bool overlapping = false;
            var queriedLabelPolygonList = LabelPolygons.Where(l => otherLabelPolygonContainer.IsPolygonsIntersecting(l));

            foreach (var labelPolygon in queriedLabelPolygonList)
            {
                // Collisions are recorded on the incoming container, once for each intersecting
                // earlier label.
                otherLabelPolygonContainer.AddCollidingPolygon(labelPolygon);
                overlapping = true;
            }
            return overlapping;
        }

        public static bool IsLabelPolygonOverlapping(LabelPolygonContainer labelLabelPolygonContainer, LabelPolygonContainer other)
        {
            return labelLabelPolygonContainer.IsPolygonsIntersecting(other);
        }
    }
}
