/*
 * Walks a user through a queue of ambiguous point conflicts one at a time. The conflict at the
 * head of the list is current, and FirstPoint and SecondPoint expose its first two candidate
 * solutions. A caller sets SelectedAmbiguousPointSolution and then calls Done, which records the
 * chosen candidate as a HandledConflict and removes the conflict from the queue. PositionChanged
 * is raised when another conflict becomes current, so views can move to the new pair of pictures.
 */
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class AmbiguousPointController
    {
        public event EventHandler PositionChanged;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AmbiguousPointController));

        /// <summary>
        /// Conflicts still waiting to be resolved; index 0 is always the current one.
        /// </summary>
        private readonly List<AmbiguousConflict> _conflicts;

        /// <summary>
        /// Resolved conflicts, in the order Done handled them.
        /// </summary>
        private readonly List<HandledConflict> _resolvedConflicts;
        /// <summary>
        /// Zoom levels start as NaN until a caller assigns them; nothing in this class reads them.
        /// </summary>
        private double _firstPointZoom;
        private double _secondPointZoom;

        public AmbiguousPointController(IList<AmbiguousConflict> conflicts)
        {
            // The constructor copies the items into its own list, so removing solved conflicts
            // never changes the caller's list.
            _conflicts = new List<AmbiguousConflict>();
            _conflicts.AddRange(conflicts);
            _resolvedConflicts = new List<HandledConflict>();
            _firstPointZoom = double.NaN;
            _secondPointZoom = double.NaN;
            _selectedAmbiguousPointSolution = EAmbiguousPointSolution.NotSpecified;
            NotifyPositionChanged();
        }

        public int SolvedConflictCount => _resolvedConflicts.Count;

        /// <summary>
        /// This stays constant, because Done moves each conflict from one list to the other; with 3
        /// conflicts and one Done, SolvedConflictCount is 1 and TotalConflictCount is still 3.
        /// </summary>
        public int TotalConflictCount => _resolvedConflicts.Count + _conflicts.Count;

        /// <summary>
        /// This and the other FirstPoint- and SecondPoint-based shortcuts throw
        /// NullReferenceException when the point is null, so callers must make sure a current
        /// conflict with enough solutions exists.
        /// </summary>
        public int FirstConflictFrameIndex => FirstPoint.PictureIndex;

        public int SecondConflictFrameIndex => SecondPoint.PictureIndex;

        public StereoViewPoint SecondViewPoint => SecondPoint.ViewPoint;

        /// <summary>
        /// Returns the second candidate of the current conflict, or logs an error and returns null
        /// when there is no conflict or it has fewer than two candidates.
        /// </summary>
        public PicturePoint SecondPoint
        {
            get
            {
                if (CurrentConflict != null && CurrentConflict.AmbiguousSolutions.Count > 1)
                {
                    return CurrentConflict.AmbiguousSolutions[1];
                }
                Logger.Error("Not enough Ambiguous solutions");
                return null;
            }
        }

        public StereoViewPoint FirstViewPoint => FirstPoint.ViewPoint;

        /// <summary>
        /// Returns the first candidate of the current conflict, or logs an error and returns null
        /// when there is no conflict or it has no candidates.
        /// </summary>
        public PicturePoint FirstPoint
        {
            get
            {
                if (CurrentConflict != null && CurrentConflict.AmbiguousSolutions.Count > 0)
                {
                    return CurrentConflict.AmbiguousSolutions[0];
                }
                Logger.Error("Not enough Ambiguous solutions");
                return null;
            }
        }

        private AmbiguousConflict CurrentConflict =>
            _conflicts.FirstOrDefault();

        private EAmbiguousPointSolution _selectedAmbiguousPointSolution;

        /// <summary>
        /// Done does not reset this selection, so it carries over to the next conflict unless the
        /// caller changes it.
        /// </summary>
        public EAmbiguousPointSolution SelectedAmbiguousPointSolution
        {
            get => _selectedAmbiguousPointSolution;
            set => _selectedAmbiguousPointSolution = value;
        }

        public bool AllConflictsSolved => !_conflicts.Any();

        public List<HandledConflict> ResolvedConflicts => _resolvedConflicts;

        public double FirstPointZoom
        {
            get { return _firstPointZoom; }
            set { _firstPointZoom = value; }
        }

        public double SecondPointZoom
        {
            get { return _secondPointZoom; }
            set { _secondPointZoom = value; }
        }

        public void Done()
        {
            // Done needs both a pending conflict and a selection other than NotSpecified;
            // otherwise it only logs an error and changes nothing.
            if (_conflicts.Any() && _selectedAmbiguousPointSolution != EAmbiguousPointSolution.NotSpecified)
            {
                var current = _conflicts.First();
                MatchingPoint solvedConflict;
                // Any selection other than FirstSolution (after NotSpecified is ruled out) takes
                // the second candidate.
                if (_selectedAmbiguousPointSolution == EAmbiguousPointSolution.FirstSolution)
                {
                    solvedConflict = ConvertToMatchingPoint(FirstPoint);
                }
                else
                {
                    solvedConflict = ConvertToMatchingPoint(SecondPoint);
                }
                // The HandledConflict keeps the index and position of the original conflict and a
                // list with just the chosen point.
                _resolvedConflicts.Add(new HandledConflict(current.Index, current.Position,
                    new List<MatchingPoint>() {solvedConflict}));
                _conflicts.Remove(current);
                // The event is raised only when another conflict is now current; solving the last
                // one raises nothing, and callers check AllConflictsSolved instead.
                if (!AllConflictsSolved)
                {
                    NotifyPositionChanged();
                }
            }
            else
            {
                Logger.Error("There was no conflict or the selected point was not set");
            }
        }

        /// <summary>
        /// Copies the picture index, view point and X/Y coordinates into a new MatchingPoint.
        /// </summary>
        private MatchingPoint ConvertToMatchingPoint(PicturePoint point)
        {
            var result = new MatchingPoint
            {
                PictureIndex = point.PictureIndex,
                ViewPoint = point.ViewPoint,
                X = point.X,
                Y = point.Y
            };
            return result;
        }

        private void NotifyPositionChanged()
        {
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
