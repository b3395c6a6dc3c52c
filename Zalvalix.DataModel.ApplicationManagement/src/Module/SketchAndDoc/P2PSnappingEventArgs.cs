/*
 * Snapping payload naming the measured sketch point and the point to snap to, plus flags for first
 * and last point of the current builder. Private setters fix all values at construction, and the
 * class does not derive from EventArgs.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class P2PSnappingEventArgs
    {
        public SketchPoint MeasuredPoint { get; private set; }

        public SketchPoint PointToSnapTo { get; private set; }
        public bool IsFirstPointOfCurrentBuilder { get; private set; }
        public bool IsLastPointOfCurrentBuilder { get; private set; }

        public P2PSnappingEventArgs(SketchPoint measuredPoint, SketchPoint pointToSnapTo, bool isFirstPointOfCurrentBuilder, bool isLastPointOfCurrentBuilder)
        {
            MeasuredPoint = measuredPoint;
            PointToSnapTo = pointToSnapTo;
            IsFirstPointOfCurrentBuilder = isFirstPointOfCurrentBuilder;
            IsLastPointOfCurrentBuilder = isLastPointOfCurrentBuilder;
        }
    }
}
