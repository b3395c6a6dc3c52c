/*
 * Implements ISnapping without snapping: each snap call returns the incoming point unchanged, and
 * no state is read or restored.
 */
using Zalvalix.Utilities.Geometry;
using System.Collections.Generic;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public class NoSnapping : ISnapping
    {
        #region Constructor

        public NoSnapping()
        {
        }

        /// <summary>
        /// Accepts a serialized state so it can be built like other snapping types, but reads
        /// nothing from it.
        /// </summary>
        public NoSnapping(string serializedState)
        {
        }
        

        #endregion

        #region Interface Implementations

        public double SnappingRadius { get; set; }

        public void SetAdditionalPoints(IList<World2DPoint> previousPoints)
        {
        }

        public World2DPoint SnapPosition(World2DPoint startPoint, World2DPoint newPoint)
        {
            return newPoint;
        }

        public World2DPoint SnapPointAngle(World2DPoint startPosition, World2DPoint endPoint)
        {
            return endPoint;
        }

        public string GetSerializedState()
        {
            return string.Empty;
        }
        #endregion
    }
}
