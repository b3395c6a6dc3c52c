/*
 * Moves one point of a drawn polygon while it is being edited, and keeps measured geometry fixed.
 * At construction, the point's neighbour is recorded as an anchor when exactly one line touches
 * the point; that anchor is the other end of that line. A move first checks that the point is
 * unmeasured. It then counts the measured and unmeasured lines attached to the point and hands the
 * position to the base overload together with the lines that qualify. SetSnappedPointPosition
 * snaps the result in one of two ways. For a measured line it keeps the measured length and only
 * adjusts the angle. Otherwise it snaps freely relative to the anchor, or relative to the position
 * the point had when the move started.
 */
using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchDrawPolygonPointBuilder : SketchPolygonPointBuilder
    {
        private readonly DrawingSketchPoint _startPoint;


        public SketchDrawPolygonPointBuilder(DrawingSketchPolygon polygon, DrawingSketchPoint point, ISnapping snapping)
            : base(polygon, point, snapping)
        {
            _startPoint = GetStartPoint(point);
        }

        /// <summary>
        /// Returns the far end of the only line attached to the point, or null when zero lines or
        /// two or more lines touch it. For example, a point on line A→B that is point B yields A.
        /// </summary>
        private DrawingSketchPoint GetStartPoint(DrawingSketchPoint point)
        {
            var lines = GetAssociatedLines(point);

            if (lines.Count == 1)
            {
                var line = lines.First();

                if (line.StartPoint.Id.Equals(point.Id))
                {
                    return line.EndPoint;
                }

                return line.StartPoint;
            }

            return null;
        }

        /// <summary>
        /// Drags follow the finger without snapping (applySnapping false), and only while the point
        /// is unmeasured and the state is Moving.
        /// </summary>
        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            if (!_selectedPoint.IsMeasured && State == PolygonPointBuilderState.Moving)
            {
                MoveSelectedPoint(position, false);
            }
        }

        protected override bool CanMakeSingleMove()
        {
            return !_selectedPoint.IsMeasured && State == PolygonPointBuilderState.Moving;
        }

        protected override bool CanMoveSelectedPoint()
        {
            var moveable = !_selectedPoint.IsMeasured;

            if (!moveable)
            {
                Logger.Warn("A point which is measured can not be moved.");
            }

            return moveable;
        }

        /// <summary>
        /// Measured branch: the angle is snapped around the fixed neighbour, then the point is
        /// placed at exactly the measured distance along that direction. Free branch: the crosshair
        /// is always updated, even when applySnapping is false, so the snap target is shown without
        /// being applied.
        /// </summary>
        protected override World2DPoint SetSnappedPointPosition(DrawingSketchPoint pointToSet, DrawingSketchPoint pointToIgnore, World2DPoint newPosition, bool isMeasured, double measurement, bool applySnapping)
        {
            if (isMeasured)
            {
                var length = measurement;

                newPosition = _snapping.SnapPointAngle(pointToIgnore.Position, newPosition);

                pointToSet.Position = LineCalculationHelper.GetPointOnLineRadius(pointToIgnore.Position, newPosition, length);

                newPosition = pointToSet.Position;
            }
            else
            {
                // Falls back to the position the point had when the move began if the point has no
                // single-line neighbour.
                var startPosition = _startPoint?.Position ?? _startPositionMovedPoint;
                var snappedPos = _snapping.SnapPosition(startPosition, newPosition);

                _snappingCrosshair.SetPosition(snappedPos, startPosition);

                if (applySnapping)
                { 
                    newPosition = snappedPos;
                }

                pointToSet.Position = newPosition;
            }

            return newPosition;
        }

        protected override void MoveSelectedPoint(World2DPoint newPosition, bool applySnapping)
        {
            if (!CanMoveSelectedPoint())
            { 
                return;
            }

            // Gives the snapper the current polygon points as extra targets before any snapping
            // happens.
            _snapping.SetAdditionalPoints(GetCurrentPoints(false));

            var linesAssociatedToPoint = GetAssociatedLines(_selectedPoint).ToList();
            var measuredLines = linesAssociatedToPoint.Count(x => x.IsMeasured);
            var allLines = linesAssociatedToPoint.Count();

            // True when at least one attached line is unmeasured. For example, two lines with one
            // measured gives 1 != 2, so the point moves; two measured lines give 2 == 2, so it
            // does not. With no attached lines both counts are 0, and the point is left where it
            // is.
            var onlyOneMeasuredInPolygon = measuredLines != allLines;
            var onlyOneLineInPolygon = measuredLines == 1 && allLines == 1;
            if (onlyOneMeasuredInPolygon || onlyOneLineInPolygon)
            {
                // These are lines, not points: the first line that starts at the selected point
                // and the first line that ends at it. Either can be null.
                var pointToIgnore = linesAssociatedToPoint.FirstOrDefault(l => l.StartPoint.Id == _selectedPoint.Id);
                var pointToSet = linesAssociatedToPoint.FirstOrDefault(l => l.EndPoint.Id == _selectedPoint.Id);

                var measuredLine = linesAssociatedToPoint.FirstOrDefault(l => l.IsMeasured);

                if (measuredLine != null)
                {
                    // Passes the measured line first and whichever of the two lines is not the
                    // measured one as the companion.
                    var other = (measuredLine.Equals(pointToIgnore) ? pointToSet : pointToIgnore);
                    newPosition = MoveSelectedPoint(newPosition, measuredLine, other, applySnapping);
                }
                else
                {
                    // With no measured line, prefers the line starting at the point. The ending
                    // line is passed as companion only when a starting line exists, so the same
                    // line is never passed twice.
                    var figureOut = pointToIgnore ?? pointToSet;
                    var other = pointToIgnore == null ? null : pointToSet;
                    newPosition = MoveSelectedPoint(newPosition, figureOut, other, applySnapping);
                }

                _selectedPoint.Position = newPosition;

                _stateManager.SetPositionChanged();
            }
        }
    }
}
