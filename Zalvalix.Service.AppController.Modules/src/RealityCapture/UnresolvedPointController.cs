/*
 * Steps a user through unresolved point conflicts, one at a time. For each conflict the user
 * cycles through the stereo poses reported by the service. For the current pose, the service
 * supplies the epipolar line of the conflict's fixed point, and the line is intersected with the
 * image borders for display. Done stores the caller's chosen position as the match and moves on to
 * the next conflict. It then restarts at the first pose and recomputes the line. Pose data is
 * fetched once and shared by all conflicts.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class UnresolvedPointController : IConflictController
    {
        private readonly IStereoService _service;
        private readonly List<UnresolvedConflict> _conflicts;
        private readonly List<HandledConflict> _resolvedConflicts;
        private int _poseIndex;
        /// <summary>
        /// These are the pose infos read once in the constructor. _poseIndex indexes this array for
        /// the frame and view point of the matched image.
        /// </summary>
        private readonly PoseInfo[] _poseInfo;
        /// <summary>
        /// The two end points and _intersections describe the current pose's epipolar line. All
        /// three are null after a failed computation.
        /// </summary>
        private PicturePoint _epiPolarLineStartPoint;
        private PicturePoint _epiPolarLineEndPoint;
        private SceneLineImageIntersections _intersections;
        private double _fixedPointZoom;
        private double _matchedPointZoom;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(UnresolvedPointController));
        public event EventHandler ImageIndexChanged;

        public event EventHandler PositionChanged;

        public UnresolvedPointController(IStereoService service, IList<UnresolvedConflict> conflicts)
        {
            _service = service;
            _conflicts = new List<UnresolvedConflict>();
            _conflicts.AddRange(conflicts);
            _resolvedConflicts = new List<HandledConflict>();
            _fixedPointZoom = double.NaN;
            _matchedPointZoom = double.NaN;
            _poseIndex = 0;
            // Must be loaded before TryGetEpipolarLine, which reads the frame and view point from
            // this array.
            _poseInfo = _service.GetPoseInfos();
            // With an empty conflict list, FixedPoint throws inside every attempt. Each pose is
            // then tried and fails, the index wraps back to 0, and the line fields stay null.
            TryGetEpipolarLine();
            NotifyImageIndexChanged();
            NotifyPositionChanged();
        }

        public int SolvedConflictCount
        {
            get { return _resolvedConflicts.Count; }
        }

        public int TotalConflictCount
        {
            get { return _resolvedConflicts.Count + _conflicts.Count; }
        }

        /// <summary>
        /// Both values come from the pose table. An empty pose array makes them throw.
        /// </summary>
        public int FrameIndex
        {
            get { return _poseInfo[_poseIndex].Frame; }
        }

        public StereoViewPoint MatchedViewPoint
        {
            get { return _poseInfo[_poseIndex].ViewPoint; }
        }

        public PicturePoint MatchedPoint
        {
            get
            {
                if (_conflicts.Any())
                {
                    var firstConflict = _conflicts.First();
                    // Looks for a picture point of the conflict's scene point that lies in the
                    // current frame and view point. If there is no such point, or no scene point,
                    // the conflict's own position is used instead.
                    PicturePoint point = firstConflict.ScenePoint?.PicturePoints.FirstOrDefault(p => p.PictureIndex == this.FrameIndex && p.ViewPoint == this.MatchedViewPoint);
                    if (point != null)
                        return point;
                    return firstConflict.Position;
                }
                return null;
            }
        }

        public PicturePoint FixedPoint
        {
            // Throws InvalidOperationException once all conflicts are solved.
            get { return _conflicts.First().Position; }
        }

        public bool AllConflictsSolved
        {
            get { return !_conflicts.Any(); }
        }

        public List<HandledConflict> ResolvedConflicts
        {
            get { return _resolvedConflicts; }
        }

        public SceneLineImageIntersections Intersections
        {
            get { return _intersections; }
        }

        public PicturePoint EpiPolarLineEndPoint
        {
            get { return _epiPolarLineEndPoint; }
        }

        public PicturePoint EpiPolarLineStartPoint
        {
            get { return _epiPolarLineStartPoint; }
        }

        public bool IsLastConflict
        {
            get { return _conflicts.Count == 1; }
        }

        public double FixedPointZoom
        {
            get
            {
                return _fixedPointZoom;
            }

            set
            {
                _fixedPointZoom = value;
            }
        }

        public double MatchedPointZoom
        {
            get
            {
                return _matchedPointZoom;
            }

            set
            {
                _matchedPointZoom = value;
            }
        }

        public bool HasMultipleFrames
        {
            // Depends only on the service's poses, not on the current conflict.
            get { return _poseInfo.Length > 1; }
        }

        public int PoseCount
        {
            get { return _poseInfo.Length; }
        }


        public int PoseIndex
        {
            get { return _poseIndex; }
        }

        /// <summary>
        /// After advancing, the search continues forward from the new pose, so poses whose line
        /// cannot be computed are skipped.
        /// </summary>
        public void NextFrame()
        {
            IncrementPoseIndex();
            TryGetEpipolarLine();
            NotifyImageIndexChanged();
        }

        /// <summary>
        /// Unlike the position-independent case, the stored match is the position passed in. When
        /// the last conflict is solved, the pose and line state are left as they were and no events
        /// are raised.
        /// </summary>
        public void Done(PicturePoint position)
        {
            if (_conflicts.Any())
            {
                UnresolvedConflict conflict = _conflicts.First();
                MatchingPoint convertedPoint = ConvertToMatchingPoint(position);
                _resolvedConflicts.Add(new HandledConflict(conflict.Index, conflict.Position, new List<MatchingPoint> { convertedPoint }));
                _conflicts.Remove(conflict);
                if (!AllConflictsSolved)
                {
                    _poseIndex = 0;
                    TryGetEpipolarLine();
                    NotifyPositionChanged();
                    NotifyImageIndexChanged();
                }
            }
        }

        /// <summary>
        /// Each pose is tried at most once, starting from the current one. For example, with 4
        /// poses and the index at 1: if poses 1 and 2 fail and 3 succeeds, the index ends at 3. If
        /// all 4 fail, the index is back at 1 and the line is null.
        /// </summary>
        private void TryGetEpipolarLine()
        {
            for (var i = 0; i < _poseInfo.Length; i++)
            {
                try
                {
                    GetEpipolarLine();
                    break;
                }
                catch
                {
                    IncrementPoseIndex();
                }
            }
        }

        private void IncrementPoseIndex()
        {
            // Wraps around. With 3 poses, index 2 becomes 0. An empty pose array would divide by
            // zero.
            _poseIndex = (++_poseIndex) % _poseInfo.Length;
        }

        private SceneLineImageIntersections GetIntersections()
        {
            // Requires both epipolar end points. They are set only when the service call has just
            // succeeded.
            Line2D line = new Line2D(new Point2D(_epiPolarLineStartPoint.X, _epiPolarLineStartPoint.Y), new Point2D(_epiPolarLineEndPoint.X, _epiPolarLineEndPoint.Y));
            int imageHeight = _service.Info.ImageHeight;
            int imageWidth = _service.Info.ImageWidth;
            // The image border is built as four Line2D edges running through the corners (0,0),
            // (0,h), (w,h) and (w,0), where h and w are the image height and width from the
            // service. The epipolar line is intersected with each edge.
            Line2D leftImageBounds = new Line2D(new Point2D(0, 0), new Point2D(0, imageHeight));
            Line2D bottomImageBounds = new Line2D(new Point2D(0, imageHeight), new Point2D(imageWidth, imageHeight));
            Line2D rightImageBounds = new Line2D(new Point2D(imageWidth, imageHeight), new Point2D(imageWidth, 0));
            Line2D topImageBounds = new Line2D(new Point2D(imageWidth, 0), new Point2D(0, 0));
            var result = new SceneLineImageIntersections();
            result.LeftIntersection = Convert(line.IntersectionWith(leftImageBounds));
            result.TopIntersection = Convert(line.IntersectionWith(topImageBounds));
            result.RightIntersection = Convert(line.IntersectionWith(rightImageBounds));
            result.BottomIntersection = Convert(line.IntersectionWith(bottomImageBounds));
            return result;
        }

        private DrawingScenePoint Convert(Point2D point)
        {
            // Only X and Y are set before the point is passed to CoordinateConverter for drawing
            // coordinates.
            PicturePoint scenePoint = new PicturePoint() { X = point.X, Y = point.Y };
            return CoordinateConverter.Convert(scenePoint);
        }

        private void GetEpipolarLine()
        {
            try
            {
                Logger.Info("Get epipolar line");
                // Uses the current conflict's fixed point and the current pose's frame and view
                // point. The out parameters write straight into the line fields.
                _service.GetEpipolarLine(FixedPoint, FrameIndex, MatchedViewPoint, out _epiPolarLineStartPoint, out _epiPolarLineEndPoint);
                _intersections = GetIntersections();
            }
            catch(Exception e)
            {
                Logger.Error("Failed to get epipolar line", e);
                // Clearing these fields means a failed pose never shows the previous pose's line.
                // The exception is rethrown so that TryGetEpipolarLine moves on to the next pose.
                _epiPolarLineStartPoint = null;
                _epiPolarLineEndPoint = null;
                _intersections = null;
                var error = _service.GetErrorMessage(200001);
                Logger.Error(error);
                throw;
            }
        }

        /// <summary>
        /// Copies the picture index, view point and X/Y coordinates of the chosen point into a new
        /// MatchingPoint.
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
            // Events are raised only when a handler is attached.
            if (PositionChanged != null)
            {
                PositionChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyImageIndexChanged()
        {
            if (ImageIndexChanged != null)
            {
                ImageIndexChanged(this, EventArgs.Empty);
            }
        }
    }
}
