/*
 * Steps a user through a queue of conflicts in which a point falls in an unmeasurable area. The
 * first pending conflict is always the current one. The pose index selects one of that conflict's
 * candidate picture points, and NextFrame cycles through them. Done records the candidate at the
 * current pose index as the match, moves the conflict to the resolved list and resets the pose
 * index. Epipolar data is not used by this controller.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture;
using Zalvalix.Service.RealityCapture;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class UnmeasurableAreaPointController : IConflictController
    {
        /// <summary>
        /// These are the pending conflicts, copied from the constructor argument so that removing
        /// them does not change the caller's list.
        /// </summary>
        private readonly List<PointInUnmeasurableAreaConflict> _conflicts;
        private readonly List<HandledConflict> _resolvedConflicts;
        /// <summary>
        /// Index into the current conflict's PointsInUnmeasurableArea. It is reset to 0 whenever a
        /// conflict is resolved.
        /// </summary>
        private int _poseIndex;
        private double _fixedPointZoom;
        private double _matchedPointZoom;

        public event EventHandler ImageIndexChanged;
        public event EventHandler PositionChanged;

        public UnmeasurableAreaPointController(IList<PointInUnmeasurableAreaConflict> conflicts)
        {
            _conflicts = new List<PointInUnmeasurableAreaConflict>();
            _conflicts.AddRange(conflicts);
            _resolvedConflicts = new List<HandledConflict>();
            // Both zoom values start as NaN and keep whatever a caller last set.
            _fixedPointZoom = double.NaN;
            _matchedPointZoom = double.NaN;
            _poseIndex = 0;
            NotifyImageIndexChanged();
            NotifyPositionChanged();
        }

        public int SolvedConflictCount
        {
            get { return _resolvedConflicts.Count; }
        }

        public int TotalConflictCount
        {
            // The total stays constant as conflicts move from pending to resolved. For example, 2
            // resolved plus 3 pending gives 5.
            get { return _resolvedConflicts.Count + _conflicts.Count; }
        }

        private PointInUnmeasurableAreaConflict CurrentConflict
        {
            get { return _conflicts.FirstOrDefault(); }
        }

        /// <summary>
        /// This and MatchedViewPoint read through MatchedPoint, which is null once every conflict
        /// is solved, so both require a current conflict.
        /// </summary>
        public int FrameIndex
        {
            get { return MatchedPoint.PictureIndex; }
        }

        public StereoViewPoint MatchedViewPoint
        {
            get { return MatchedPoint.ViewPoint; }
        }

        public PicturePoint MatchedPoint
        {
            // Returns null when no conflict remains. Otherwise it returns the current conflict's
            // candidate at the current pose index.
            get { return CurrentConflict?.PointsInUnmeasurableArea[_poseIndex]; }
        }

        public PicturePoint FixedPoint
        {
            // Needs a current conflict. With an empty queue, CurrentConflict is null and this
            // throws.
            get { return CurrentConflict.Position; }
        }

        public bool AllConflictsSolved
        {
            get { return CurrentConflict == null; }
        }

        public List<HandledConflict> ResolvedConflicts
        {
            get { return _resolvedConflicts; }
        }

        public SceneLineImageIntersections Intersections
        {
            // No epipolar line or image intersections exist for these conflicts, so this property
            // and both line end points always return null.
            get { return null; }
        }

        public PicturePoint EpiPolarLineEndPoint
        {
            get { return null; }
        }

        public PicturePoint EpiPolarLineStartPoint
        {
            get { return null; }
        }

        public bool IsLastConflict
        {
            // True when exactly one conflict remains, including just before the last Done.
            get { return _conflicts.Count == 1; }
        }

        public double FixedPointZoom
        {
            get { return _fixedPointZoom; }
            set { _fixedPointZoom = value; }
        }

        public double MatchedPointZoom
        {
            get { return _matchedPointZoom; }
            set { _matchedPointZoom = value; }
        }

        public bool HasMultipleFrames
        {
            get { return PoseCount > 1; }
        }

        public int PoseCount
        {
            // Counts the current conflict's candidates, so it also requires a current conflict.
            get { return PointsInUnmeasurableArea.Count; }
        }

        public int PoseIndex
        {
            get { return _poseIndex; }
        }

        /// <summary>
        /// Only the image-index event is raised; the fixed point does not change when the frame
        /// changes.
        /// </summary>
        public void NextFrame()
        {
            IncrementPoseIndex();
            NotifyImageIndexChanged();
        }

        /// <summary>
        /// The recorded match is the candidate at the current pose index, converted to a
        /// MatchingPoint, and it is stored with the conflict's index and position. With no
        /// conflicts left, the call does nothing.
        /// </summary>
        public void Done(PicturePoint position)
        {
            if (CurrentConflict != null)
            {
                MatchingPoint convertedPoint = ConvertToMatchingPoint(MatchedPoint); 
                _resolvedConflicts.Add(new HandledConflict(CurrentConflict.Index, CurrentConflict.Position, new List<MatchingPoint> { convertedPoint }));
                // Removal makes the next conflict current. The pose index then restarts at its
                // first candidate.
                _conflicts.Remove(CurrentConflict);
                _poseIndex = 0;
            }
        }

        private IList<PicturePoint> PointsInUnmeasurableArea
        {
            get { return CurrentConflict.PointsInUnmeasurableArea; }
        }

        private void IncrementPoseIndex()
        {
            // Wraps around. With 3 candidates, index 2 becomes 0. A conflict with no candidates
            // would divide by zero here.
            _poseIndex = (++_poseIndex) % PointsInUnmeasurableArea.Count;
        }

        /// <summary>
        /// Copies the picture index, view point and X/Y coordinates into a new MatchingPoint.
        /// </summary>
        private MatchingPoint ConvertToMatchingPoint(PicturePoint point)
        {
            return new MatchingPoint()
            {
                PictureIndex = point.PictureIndex,
                ViewPoint = point.ViewPoint,
                X = point.X,
                Y = point.Y
            };
        }

        private void NotifyPositionChanged()
        {
            // Raised only when a handler is attached.
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyImageIndexChanged()
        {
            ImageIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
