/*
 * Decides whether the selected line of a drawn sketch polygon may be moved, overriding the base
 * builder's check with a series of refusal tests.
 */
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchDrawPolygonLineBuilder : SketchPolygonLineBuilder
    {
        #region constructor

        public SketchDrawPolygonLineBuilder(DrawingSketchPolygon polygon, DrawingSketchLine line, ICoordinateConverter coordinateConverter)
            : base(polygon, line, coordinateConverter)
        {
        }

        #endregion constructor

        /// <summary>
        /// Returns false at the first failing test, so a line is movable only when it, its two
        /// points and any adjacent lines are unmeasured, and no adjacent line is parallel to it.
        /// </summary>
        protected override bool CanMoveSelectedLine()
        {
            // cannot move measured lines
            if (_selectedLine.IsMeasured)
                return false;
            // A null neighbour at either end is skipped rather than blocking the move.
            if (_associatedLineAtStartPoint != null && _associatedLineAtStartPoint.IsMeasured)
                return false;
            if (_associatedLineAtEndPoint != null && _associatedLineAtEndPoint.IsMeasured)
                return false;

            // cannot move line with measured points
            if (_selectedLine.StartPoint.IsMeasured || _selectedLine.EndPoint.IsMeasured)
                return false;

            // cannot move line if it is parallel to an adjacent line
            if (_associatedLineAtStartPoint != null && IntersectLineHelper.AreParallel(_selectedLine, _associatedLineAtStartPoint))
                return false;
            if (_associatedLineAtEndPoint != null && IntersectLineHelper.AreParallel(_selectedLine, _associatedLineAtEndPoint))
                return false;
            // A line with no neighbours passes whenever it and its points are unmeasured.
            return true;
        }
    }
}
