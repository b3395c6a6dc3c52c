/*
 * Adapts the polygon point builder for sketching on photos: a selected point may always move, and
 * a single move is allowed only in the Moving state. When the point is moved, the snapping targets
 * are refreshed first. Its adjacent lines are then split into the line that starts at the point
 * and the line that ends there, with a measured line put first if there is one. The base overload
 * computes the new position from these two lines. That position is then written to the point, and
 * the state manager is told of the change.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchOnPhotoPolygonPointBuilder : SketchPolygonPointBuilder
    {
        public SketchOnPhotoPolygonPointBuilder(DrawingSketchPolygon polygon, DrawingSketchPoint point, ISnapping snapping) : base(polygon, point, snapping) { }

        /// <summary>
        /// Ein einzelner Move ist nur im Modus Point.Moving möglich. In allen anderen Modi (Crosshair...) gibt es zwei Moves,
        /// da die Punkte entweder auf Koordinaten oder Measures parametriert sind.
        /// </summary>
        protected override bool CanMakeSingleMove()
        {
            return State == PolygonPointBuilderState.Moving;
        }

        protected override bool CanMoveSelectedPoint()
        {
            return true;
        }

        protected override World2DPoint SetSnappedPointPosition(DrawingSketchPoint pointToSet, DrawingSketchPoint pointToIgnore, World2DPoint newPosition, bool isMeasured, double measurement, bool applySnapping)
        {
            // Snapping always runs, so the crosshair shows the snapped spot even when
            // applySnapping is false; the flag only decides whether the point takes that position.
            var snappedPosition = _snapping.SnapPosition(null, newPosition);
            _snappingCrosshair.SetPosition(snappedPosition, null);
            if (applySnapping) newPosition = snappedPosition;

            pointToSet.Position = newPosition;
            return newPosition;
        }

        /// <summary>
        /// Den neuen Punkt an eine zuvor am Ende der Methode NotifyMouseMove gesnappte Position setzen.
        /// </summary>
        /// <param name="newPosition">Neue Position für den Punkt.</param>
        /// <param name="applySnapping">Soll der Punkt gesnappt werden?</param>
        protected override void MoveSelectedPoint(World2DPoint newPosition, bool applySnapping)
        {
            if (!CanMoveSelectedPoint()) return;

            // Refreshes the snapping candidates from the current points before the new position is
            // worked out.
            _snapping.SetAdditionalPoints(GetCurrentPoints(false));
            var associatedLines = GetAssociatedLines(_selectedPoint).ToList();
            var numMeasured = associatedLines.Where(x => x.IsMeasured).Count();
            var numAll = associatedLines.Count();
            var startLine = associatedLines.FirstOrDefault(l => l.StartPoint.Id == _selectedPoint.Id);
            var endLine = associatedLines.FirstOrDefault(l => l.EndPoint.Id == _selectedPoint.Id);
            var isSelectedPointAssociatedToMeasuredLine = associatedLines.FirstOrDefault(l => l.IsMeasured);

            if (isSelectedPointAssociatedToMeasuredLine != null)
            {
                // For example, if the point ends measured line A and starts line B, then startLine
                // is B and otherLine becomes B. If the point starts A instead, otherLine becomes
                // the line ending at the point.
                var otherLine = Equals(isSelectedPointAssociatedToMeasuredLine, startLine) ? endLine : startLine;
                newPosition = MoveSelectedPoint(newPosition, isSelectedPointAssociatedToMeasuredLine, otherLine, applySnapping);
            }
            else
            {
                var firstLine = startLine ?? endLine;
                // When only an end line exists, firstLine already holds it, so secondLine stays
                // null rather than passing the same line twice.
                var secondLine = startLine == null ? null : endLine;
                newPosition = MoveSelectedPoint(newPosition, firstLine, secondLine, applySnapping);
            }

            // Stores the position returned by the base overload, then marks the position as
            // changed.
            _selectedPoint.Position = newPosition;
            _stateManager.SetPositionChanged();
        }
    }
}
