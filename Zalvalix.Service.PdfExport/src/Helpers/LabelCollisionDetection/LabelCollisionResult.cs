/*
 * Carries whether a newly added label intersected any earlier one, together with that label's
 * container, as returned by LabelCollisionDetector.AddLabelPolygon.
 */
namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public class LabelCollisionResult
    {
        public bool IsColliding { get; private set; }
        public LabelPolygonContainer LabelLabelPolygonContainer { get; set; }

        public LabelCollisionResult(bool isColliding, LabelPolygonContainer labelLabelPolygonContainer)
        {
            IsColliding = isColliding;
            LabelLabelPolygonContainer = labelLabelPolygonContainer;
        }
    }
}
