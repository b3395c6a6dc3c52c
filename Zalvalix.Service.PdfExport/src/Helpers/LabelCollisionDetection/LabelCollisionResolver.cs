/*
 * Moves a label that collides with another label until the two no longer intersect. It first
 * slides the label along its referenced scene line and, if that fails, flips one of the two
 * labels. ResolveCollision snapshots the moving label's vertices and line endpoints into instance
 * fields. TryResolveCollisionWithDisplacement and RevertLabelPolygonToOriginal read that snapshot,
 * so each attempt starts from the original position. A successful slide is kept only if it also
 * misses every other label, apart from those already in the moving label's collision list or
 * sharing its name.
 */
using Zalvalix.Core.DistoMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public class LabelCollisionResolver
    {
        /// <summary>
        /// This is the starting offset for the first slide attempt; ResolveCollision grows it by 1
        /// each round.
        /// </summary>
        private const double DesiredDisplacementMagnitude = 1.0;
        /// <summary>
        /// Snapshot of the moving label taken at the start of ResolveCollision. Reverts copy from
        /// it, so it must be filled before RevertLabelPolygonToOriginal or a slide attempt runs.
        /// </summary>
        private readonly List<Point2D> _movingLabelOriginalVertices = new List<Point2D>();
        /// <summary>
        /// The original line endpoints are kept as clones, so sliding the live endpoints leaves
        /// them unchanged. They also fix the extent that slide attempts are tested against.
        /// </summary>
        private Point2D _originalStartPoint;
        private Point2D _originalEndPoint;

        public bool ResolveCollision(LabelPolygonContainer movingLabelPolygonContainer,
            LabelPolygonContainer targetLabelPolygonContainer,
            List<LabelPolygonContainer> allLabelPolygons)
        {
            double displacementMagnitude = DesiredDisplacementMagnitude;

            // Store the original start and end points
            _originalStartPoint = movingLabelPolygonContainer.ReferencedSceneLineStartPoint.Clone();
            _originalEndPoint = movingLabelPolygonContainer.ReferencedSceneLineEndPoint.Clone();

            _movingLabelOriginalVertices.Clear();
            foreach (var v in movingLabelPolygonContainer.Vertices)
            {
                _movingLabelOriginalVertices.Add(v.Clone());
            }

            // These are the labels the final position is checked against. They exclude the labels
            // already recorded as colliding with the moving one (compared with Equals) and any
            // label with the same name, which removes the moving label itself when it is in the
            // list.
            List<LabelPolygonContainer> allHorizontalPolygons = allLabelPolygons.Except(movingLabelPolygonContainer.CollidingPolygons)
                .Where(p => p.LabelName != movingLabelPolygonContainer.LabelName).ToList();
            bool collision = false;
            double displacementMagnitudeStep = 1;
            // Tries offsets of ±1 up to ±35 along the line, in steps of 1. Each try moves the
            // label from its original position.
            for (int i = 0; i < 35; i++)
            {
                // The negative offset is tried only when the positive one fails, because of
                // short-circuiting. Both tries start from the original position because each one
                // reverts first. A try succeeds when the moved label clears the target alone;
                // other labels are checked afterwards.
                if (TryResolveCollisionWithDisplacement(movingLabelPolygonContainer,
                    targetLabelPolygonContainer,
                    displacementMagnitude)
                 || TryResolveCollisionWithDisplacement(movingLabelPolygonContainer,
                    targetLabelPolygonContainer,
                    -displacementMagnitude))
                {
                    // If the final position is also colliding, revert back to the original position

                    collision = allHorizontalPolygons.Any(polygon => polygon.IsPolygonsIntersecting(movingLabelPolygonContainer));
                    // Clearing the target but landing on another label ends the whole resolution
                    // with false instead of trying the next offset.
                    if (collision)
                    {
                        RevertLabelPolygonToOriginal(movingLabelPolygonContainer);
                        return false;
                    }

                    // If we reach here, it means there are no collisions at the final position
                    movingLabelPolygonContainer.RemoveFromCollidingPolygon(targetLabelPolygonContainer);
                    // The target leaves the moving label's collision list only on this path, after
                    // the position has cleared every checked label.
                    return true;
                }
                displacementMagnitude += displacementMagnitudeStep;
            }

            // no collision found with normal and reverse vector jump
            // revert labels back before jump
            RevertLabelPolygonToOriginal(movingLabelPolygonContainer);

            // try resolve by flipping
            bool flipresolved = ResolveCollisionByFlipping(movingLabelPolygonContainer, targetLabelPolygonContainer,
                movingLabelPolygonContainer.ReferencedSceneLineStartPoint, movingLabelPolygonContainer.ReferencedSceneLineEndPoint);
            // A successful flip is checked against the same set of other labels as a slide.
            if (flipresolved)
            {
                collision = allHorizontalPolygons.Any(polygon => polygon.IsPolygonsIntersecting(movingLabelPolygonContainer));

                if (collision)

                    RevertLabelPolygonToOriginal(movingLabelPolygonContainer);

                return true;
            }

            return !collision && flipresolved;
        }
        /// <summary>
        /// Restores the moving label to the ResolveCollision snapshot. Vertices are replaced by
        /// fresh clones, so the snapshot stays intact for later attempts. The line endpoints are
        /// overwritten in place, keeping the same point objects.
        /// </summary>
        public void RevertLabelPolygonToOriginal(LabelPolygonContainer labelPolygonContainer)
        {
            labelPolygonContainer.UpdateVertices(_movingLabelOriginalVertices.Select(v => v.Clone()).ToList());
            // Recomputed because the vertex list was just replaced.
            labelPolygonContainer.EvaluateBoundingBox();

            labelPolygonContainer.ReferencedSceneLineStartPoint.X = _originalStartPoint.X;
            labelPolygonContainer.ReferencedSceneLineStartPoint.Y = _originalStartPoint.Y;
            labelPolygonContainer.ReferencedSceneLineEndPoint.X = _originalEndPoint.X;
            labelPolygonContainer.ReferencedSceneLineEndPoint.Y = _originalEndPoint.Y;
        }

        /// <summary>
        /// Tries a single flip: first the moving label and, if it still intersects, the other label
        /// instead. On success the moving label is marked flipped, so later calls return false at
        /// once, and the other label is removed from its collision list. On failure both labels'
        /// vertices and line endpoints are restored.
        /// </summary>
        public bool ResolveCollisionByFlipping(LabelPolygonContainer movingLabelPolygonContainer,
                                              LabelPolygonContainer otherLabelPolygonContainer, Point2D startPoint, Point2D endpoint)
        {
            if (movingLabelPolygonContainer.IsFlipped)
                return false;

            List<Point2D> movingLabelPolyGonOriginalVertices = movingLabelPolygonContainer.Vertices.ToList();
            List<Point2D> otherLabelPolyGonOriginalVertices = otherLabelPolygonContainer.Vertices.ToList();

            Point2D movingLabelPolyGonOriginalStartPoint = movingLabelPolygonContainer.ReferencedSceneLineStartPoint.Clone();
            Point2D movingLabelPolyGonOriginalEndPoint = movingLabelPolygonContainer.ReferencedSceneLineEndPoint.Clone();
            Point2D otherLabelPolyGonOriginalStartPoint = otherLabelPolygonContainer.ReferencedSceneLineStartPoint.Clone();
            Point2D otherLabelPolyGonOriginalEndPoint = otherLabelPolygonContainer.ReferencedSceneLineEndPoint.Clone();

            // The dominant axis of the passed line chooses both the flip method and which endpoint
            // coordinate is shifted.
            AxisReference closerToAxis = CloserToAxis(startPoint, endpoint);
            // The sign rule gives the same value for both labels. An angle of 30 gives -16 on an
            // X-dominant line and 16 on a Y-dominant one. An angle of 0 gives -16 on either axis,
            // since both angle tests hold. An angle of -30 gives 16 on X and -16 on Y.
            double flipMagnitude = (movingLabelPolygonContainer.PointedAngle <= 0 && closerToAxis == AxisReference.Y) ||
                (movingLabelPolygonContainer.PointedAngle >= 0 && closerToAxis == AxisReference.X) ? -16 : 16;

            double otherFlipMagnitude = (movingLabelPolygonContainer.PointedAngle <= 0 && closerToAxis == AxisReference.Y) ||
                (movingLabelPolygonContainer.PointedAngle >= 0 && closerToAxis == AxisReference.X) ? -16 : 16;

            // Flip the resource label
            Point2D[] newVerticesResource = closerToAxis == AxisReference.X ? movingLabelPolygonContainer.FlipHorizontally(movingLabelPolygonContainer.Vertices.ToArray(), flipMagnitude)
                 : movingLabelPolygonContainer.FlipVertically(movingLabelPolygonContainer.Vertices.ToArray(), flipMagnitude);

            movingLabelPolygonContainer.UpdateVertices(newVerticesResource.ToList());

            // check Intersection
            var noIntersect = movingLabelPolygonContainer.IsPolygonsIntersecting(otherLabelPolygonContainer);
            // False here means the flipped label no longer meets the other label, which is the
            // success case.
            if (noIntersect == false)
            {
                // The referenced line follows the flip by the same amount: Y moves for an
                // X-dominant line, and X moves for a Y-dominant one.
                if (closerToAxis == AxisReference.X)
                {
                    movingLabelPolygonContainer.ReferencedSceneLineStartPoint.Y += flipMagnitude;
                    movingLabelPolygonContainer.ReferencedSceneLineEndPoint.Y += flipMagnitude;
                }
                else
                {
                    movingLabelPolygonContainer.ReferencedSceneLineStartPoint.X += flipMagnitude;
                    movingLabelPolygonContainer.ReferencedSceneLineEndPoint.X += flipMagnitude;
                }
                movingLabelPolygonContainer.IsFlipped = true;
                movingLabelPolygonContainer.RemoveFromCollidingPolygon(otherLabelPolygonContainer);
                return true;
            }
            else
            {
                // revert
                movingLabelPolygonContainer.UpdateVertices(movingLabelPolyGonOriginalVertices);

                // The moving label's vertex list has just been restored; its line endpoints had
                // not been shifted yet. The second attempt flips the other label with the same
                // axis choice and magnitude, and leaves the moving label where it was.
                Point2D[] newVerticesRoot = closerToAxis == AxisReference.X ? otherLabelPolygonContainer.FlipHorizontally(otherLabelPolygonContainer.Vertices.ToArray(), otherFlipMagnitude)
                     : otherLabelPolygonContainer.FlipVertically(otherLabelPolygonContainer.Vertices.ToArray(), otherFlipMagnitude);
                otherLabelPolygonContainer.UpdateVertices(newVerticesRoot.ToList());
                noIntersect = movingLabelPolygonContainer.IsPolygonsIntersecting(otherLabelPolygonContainer);
                if (noIntersect == false)
                {
                    if (closerToAxis == AxisReference.X)
                    {
                        otherLabelPolygonContainer.ReferencedSceneLineStartPoint.Y += otherFlipMagnitude;
                        otherLabelPolygonContainer.ReferencedSceneLineEndPoint.Y += otherFlipMagnitude;
                    }
                    else
                    {
                        otherLabelPolygonContainer.ReferencedSceneLineStartPoint.X += otherFlipMagnitude;
                        otherLabelPolygonContainer.ReferencedSceneLineEndPoint.X += otherFlipMagnitude;
                    }

                    // The moving label is marked flipped even though the other label moved, so the
                    // moving label gets no further flip attempt.
                    movingLabelPolygonContainer.IsFlipped = true;
                    movingLabelPolygonContainer.RemoveFromCollidingPolygon(otherLabelPolygonContainer);
                    return true;
                }
                // revert changes
                movingLabelPolygonContainer.UpdateVertices(movingLabelPolyGonOriginalVertices);
                otherLabelPolygonContainer.UpdateVertices(otherLabelPolyGonOriginalVertices);
                // Line endpoints are restored by assigning clones of the snapshots. This replaces
                // the point objects, unlike RevertLabelPolygonToOriginal, which writes into them.
                movingLabelPolygonContainer.ReferencedSceneLineStartPoint = movingLabelPolyGonOriginalStartPoint.Clone();
                movingLabelPolygonContainer.ReferencedSceneLineEndPoint = movingLabelPolyGonOriginalEndPoint.Clone();
                otherLabelPolygonContainer.ReferencedSceneLineStartPoint = otherLabelPolyGonOriginalStartPoint.Clone();
                otherLabelPolygonContainer.ReferencedSceneLineEndPoint = otherLabelPolyGonOriginalEndPoint.Clone();
            }
            return false;
        }
        /// <summary>
        /// Puts the label back to its original position, then moves it only if at least one moved
        /// vertex stays within the original line's extent along its dominant axis. Returns true
        /// only when the move clears the target.
        /// </summary>
        private bool TryResolveCollisionWithDisplacement(LabelPolygonContainer movingLabelPolygonContainer,
            LabelPolygonContainer targetLabelPolygonContainer, double displacementMagnitude)
        {
            // Reverting first makes each try independent of the previous offset. The displacement
            // is then taken along the restored line's direction.
            RevertLabelPolygonToOriginal(movingLabelPolygonContainer);
            Point2D displacementVector = CalculateDisplacement(
                movingLabelPolygonContainer.ReferencedSceneLineStartPoint,
                movingLabelPolygonContainer.ReferencedSceneLineEndPoint,
                displacementMagnitude);
            bool changedPosition = false;

            // Iterate over each vertex of the label rectangle
            foreach (Point2D vertex in movingLabelPolygonContainer.Vertices)
            {
                // Calculate the new position of the vertex
                double newVertexX = vertex.X + displacementVector.X;
                double newVertexY = vertex.Y + displacementVector.Y;

                // Determine the bounding box of the original start and end points
                double bboxXMin = Math.Min(_originalStartPoint.X, _originalEndPoint.X);
                double bboxXMax = Math.Max(_originalStartPoint.X, _originalEndPoint.X);
                double bboxYMin = Math.Min(_originalStartPoint.Y, _originalEndPoint.Y);
                double bboxYMax = Math.Max(_originalStartPoint.Y, _originalEndPoint.Y);

                // Determine the axis closer to the line
                var closerToAxis = CloserToAxis(_originalStartPoint, _originalEndPoint);

                // Check if the vertex is within the bounding box along the X or Y axis
                if ((closerToAxis == AxisReference.X && IsBetween(bboxXMin, bboxXMax, newVertexX)) ||
                    (closerToAxis == AxisReference.Y && IsBetween(bboxYMin, bboxYMax, newVertexY)))
                {
                    // One vertex in range is enough, and the loop does not stop early. Example:
                    // the original line (0,0) to (10,2) is X-dominant with an X range of 0 to 10,
                    // and offset 3 gives about (2.94, 0.59). A vertex at x 5 moves to 7.94, inside
                    // the range, so the label moves; a lone vertex at x 8 would reach 10.94 and
                    // would not.
                    changedPosition = true;
                }
            }

            // If a vertex stays within the line's extent, translate the resource label by the displacement vector
            if (changedPosition)
            {
                foreach (Point2D vertex in movingLabelPolygonContainer.Vertices)
                {
                    vertex.X += displacementVector.X;
                    vertex.Y += displacementVector.Y;
                }
                // Refreshed after the in-place vertex moves, as the revert does after replacing
                // them.
                movingLabelPolygonContainer.EvaluateBoundingBox();

                // The referenced line moves with the label, so an accepted slide leaves the label
                // and its line in step.
                movingLabelPolygonContainer.ReferencedSceneLineStartPoint.X += displacementVector.X;
                movingLabelPolygonContainer.ReferencedSceneLineStartPoint.Y += displacementVector.Y;
                movingLabelPolygonContainer.ReferencedSceneLineEndPoint.X += displacementVector.X;
                movingLabelPolygonContainer.ReferencedSceneLineEndPoint.Y += displacementVector.Y;

                // Success is judged against the target only.
                return !LabelCollisionDetector.IsLabelPolygonOverlapping(movingLabelPolygonContainer, targetLabelPolygonContainer);
            }
            // This is also reached when the displacement is NaN: comparisons with NaN are false,
            // so no vertex counts as in range.
            return false;
        }

        /// <summary>
        /// Returns X only when the horizontal extent is strictly larger; a tie such as (0,0) to
        /// (3,3) gives Y.
        /// </summary>
        private static AxisReference CloserToAxis(Point2D point1, Point2D point2)
        {
            // Calculate absolute differences along the X and Y axis
            double dx = Math.Abs(point1.X - point2.X);
            double dy = Math.Abs(point1.Y - point2.Y);

            // Compare the absolute differences to determine which axis is closer
            if (dx > dy)
            {
                return AxisReference.X;
            }
            return AxisReference.Y;
        }
        /// <summary>
        /// Inclusive at both ends.
        /// </summary>
        private static bool IsBetween(double min, double max, double value)
        {
            return value >= min && value <= max;
        }

        private static Point2D CalculateDisplacement(Point2D gradientStart, Point2D gradientEnd, double displacementMagnitude)
        {
            // Calculate the direction vector of the gradient line
            Point2D direction = new Point2D(gradientEnd.X - gradientStart.X, gradientEnd.Y - gradientStart.Y);

            // Normalize the direction vector to obtain a unit vector
            double magnitude = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
            // A zero-length line gives 0/0 here, so both components are NaN and the slide try then
            // moves nothing.
            Point2D unitDirection = new Point2D(direction.X / magnitude, direction.Y / magnitude);

            // Calculate the displacement vector by scaling the unit direction vector by the displacement magnitude
            return new Point2D(unitDirection.X * displacementMagnitude, unitDirection.Y * displacementMagnitude);
        }
    }
}
