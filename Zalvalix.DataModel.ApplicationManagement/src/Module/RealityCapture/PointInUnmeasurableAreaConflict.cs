/*
 * Unresolved conflict that adds, to the index, position and scene point kept by its base, the list
 * of picture points that lie in an unmeasurable area. The list is stored as passed, not copied.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class PointInUnmeasurableAreaConflict : UnresolvedConflict
    {
        private readonly IList<PicturePoint> _pointsInUnmeasurableArea;

        public PointInUnmeasurableAreaConflict(int index, PicturePoint position, ScenePoint scenePoint, IList<PicturePoint> pointsInUnmeasurableArea)
            : base(index, position, scenePoint)
        {
            _pointsInUnmeasurableArea = pointsInUnmeasurableArea;
        }

        public IList<PicturePoint> PointsInUnmeasurableArea
        {
            get { return _pointsInUnmeasurableArea; }
        }
    }
}
