/*
 * Lets a selected sketch line on a photo be moved only when neither neighbouring line at its start
 * or end point is parallel to it. A move is accepted only while both new endpoints stay inside the
 * view bounds. The constructor passes everything on to the base line builder, and these two checks
 * are its only changes.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchOnPhotoPolygonLineBuilder : SketchPolygonLineBuilder
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="polygon">Polygon, das editiert werden soll.</param>
        /// <param name="line">Linie, die editiert werden soll.</param>
        /// <param name="coordinateConverter">Der Koordinatenkonvertierer, der die Dimensionen des kommunizierenden Controls an das Builder-Objekt übergibt.</param>
        public SketchOnPhotoPolygonLineBuilder(DrawingSketchPolygon polygon, DrawingSketchLine line, ICoordinateConverter coordinateConverter)
         : base(polygon, line, coordinateConverter) { }


        protected override bool CanMoveSelectedLine()
        {
            // A missing neighbour at an end is skipped, so a line with no neighbours can always
            // move. A parallel neighbour at either end blocks the move.
            if (_associatedLineAtStartPoint != null && IntersectLineHelper.AreParallel(_selectedLine, _associatedLineAtStartPoint)) return false;
            if (_associatedLineAtEndPoint != null && IntersectLineHelper.AreParallel(_selectedLine, _associatedLineAtEndPoint)) return false;

            return true;
        }

        protected override bool IsMovementValid(World2DPoint startPoint, World2DPoint endPoint)
        {
            // If either endpoint leaves the view, the whole movement is rejected; the points are
            // not clamped to the bounds.
            if (IntersectLineHelper.IsOutOfViewBounds(startPoint) || IntersectLineHelper.IsOutOfViewBounds(endPoint)) return false;
            else return true;
        }
    }
}
