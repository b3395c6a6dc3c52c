/*
 * Snaps a moving 2D point to nearby reference points, to lines through those points, or to allowed
 * angles from a start point. SnapPosition tries these options in a fixed order of priority. First
 * it looks for an exact snapping point within SnappingRadius. Next it tries crossings of the
 * horizontal and vertical lines through nearby points, and crossings of those lines with a ray at
 * an allowed angle from the start. Last it falls back to a plain angle snap. All settings live in
 * one SnappingCalculatorState, which can be written to XML and read back to rebuild an equal
 * calculator.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileSerialization;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using MathNet.Numerics.LinearAlgebra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public class SnappingCalculator : ISnapping
    {
        private static readonly ILogger Logger = Zalvatia.Framework.Logging.LogManager.GetLogger(typeof(SnappingCalculator));

        /// <summary>
        /// This is the only mutable state. Both constructors fill it, and GetSerializedState writes
        /// it out, so any new setting must be a property of SnappingCalculatorState to survive a
        /// round trip.
        /// </summary>
        private readonly SnappingCalculatorState _state;

        /// <summary>
        /// Points and SnappingPoints are two separate lists. Later calls to SetAdditionalPoints can
        /// then rebuild SnappingPoints from Points. SnappingRadius stays 0 until it is set, and
        /// with 0 only snapping points at exactly the same position match.
        /// </summary>
        public SnappingCalculator(double[] allowedAngles, IList<World2DPoint> points)
        {
            _state = new SnappingCalculatorState();

            _state.AllowedAngles = new List<double>(allowedAngles);
            _state.Points = new List<World2DPoint>(points);
            _state.SnappingPoints = new List<World2DPoint>(points);
        }

        /// <summary>
        /// Restores a state made by GetSerializedState.
        /// </summary>
        public SnappingCalculator(string serializedState)
        {
            var serializer = new XmlSerializer(typeof(SnappingCalculatorState));
            _state = XmlSerializerHelper.Deserialize<SnappingCalculatorState>(serializer, serializedState);
        }

        /// <summary>
        /// This type is public, with public get and set properties, which XmlSerializer needs in
        /// order to write and read it.
        /// </summary>
        public class SnappingCalculatorState
        {
            public List<double> AllowedAngles { get; set; }
            public List<World2DPoint> Points { get; set; }
            public double SnappingRadius { get; set; }
            public List<World2DPoint> SnappingPoints { get; set; }
        }

        public double SnappingRadius
        {
            get { return _state.SnappingRadius; }
            set { _state.SnappingRadius = value; }
        }

        /// <summary>
        /// SnappingPoints is rebuilt from Points each time, so a second call replaces the earlier
        /// extra points instead of adding to them.
        /// </summary>
        public void SetAdditionalPoints(IList<World2DPoint> additionalPoints)
        {
            _state.SnappingPoints = new List<World2DPoint>(_state.Points);
            _state.SnappingPoints.AddRange(additionalPoints);
        }

        public World2DPoint SnapPosition(World2DPoint startPoint, World2DPoint newPoint)
        {
            // Without a position there is nothing to snap.
            if (newPoint == null)
                return null;

            if (_state.SnappingPoints == null || _state.SnappingPoints.Count == 0)
                return newPoint;

            // A nearby existing point always wins over line or angle snapping. Every candidate
            // here is within the radius, so the nearest one is never rejected.
            var candidates = GetPointCandidates(newPoint);

            if (candidates.Count > 0)
                return FindNearestValidPoint(candidates, newPoint);

            // Horizontal snappings are Y values of nearby points and vertical snappings are X
            // values. Pairing each Y with each X gives the grid crossings near the cursor.
            var horSnappings = GetHorizontalSnappings(newPoint);
            var vertSnappings = GetVerticalSnappings(newPoint);
            candidates.AddRange(GetRectangularCandidates(horSnappings, vertSnappings));

            // When no start point is given, the nearest point whose X or Y is within the radius of
            // the cursor serves as the angle origin. If there is none, the start point stays null
            // and no angle snapping happens.
            if (startPoint == null)
            {
                var anchorPointCandidates = GetHorizontalSnappingPoints(newPoint);
                anchorPointCandidates.AddRange(GetVerticalSnappingPoints(newPoint));

                startPoint = anchorPointCandidates
                    .OrderBy(p => GetDistance(p, newPoint))
                    .FirstOrDefault();
            }

            // gives result  - intersection with a line on previous point
            if (startPoint != null)
            {
                bool isVertical;
                bool isHorizontal;
                // The ray from the start at the snapped angle is crossed with the nearby lines.
                // Example: start (0,0), slope 1, horizontal line y=2 gives (2,2), and vertical
                // line x=3 gives (3,3).
                var slope = GetSnappedAngleSlope(startPoint, newPoint, out isVertical, out isHorizontal);

                // A horizontal ray is parallel to horizontal lines and the slope divides there, so
                // those crossings are skipped.
                if (!isHorizontal)
                {
                    candidates.AddRange(GetHorIntersections(horSnappings, startPoint, slope));
                }

                // A near-vertical ray has a huge slope, and multiplying by it would give far-off Y
                // values, so crossings with vertical lines are skipped.
                if (!isVertical)
                {
                    candidates.AddRange(GetVertIntersections(vertSnappings, startPoint, slope));
                }
            }

            World2DPoint optimalPoint = null;
            if (candidates.Count > 0)
            {
                optimalPoint = FindNearestValidPoint(candidates, newPoint);
            }

            // If no candidate lies within the radius, the point is snapped only by angle.
            // SnapPointAngle returns newPoint unchanged when there is still no start point.
            if (optimalPoint == null)
            {
                var snappedPoint = SnapPointAngle(startPoint, newPoint);
                optimalPoint = snappedPoint;
            }

            return optimalPoint;
        }

        private IList<World2DPoint> GetRectangularCandidates(IList<double> horSnappings, IList<double> vertSnappings)
        {
            var candidates = new List<World2DPoint>();

            foreach (var horValue in horSnappings)
            {
                foreach (var vertValue in vertSnappings)
                {
                    // X comes from a vertical line and Y from a horizontal line, which gives the
                    // crossing of the two.
                    candidates.Add(new World2DPoint
                    {
                        X = vertValue,
                        Y = horValue
                    });
                }
            }

            return candidates;
        }

        private List<World2DPoint> GetPointCandidates(World2DPoint newPoint)
        {
            var candidates = new List<World2DPoint>();
            foreach (var point in _state.SnappingPoints)
            {
                // The comparison is inclusive, so a point exactly on the radius still counts.
                var distance = GetDistance(point, newPoint);
                if (distance > _state.SnappingRadius)
                    continue;

                candidates.Add(point);
            }

            return candidates;
        }

        /// <summary>
        /// Atan2 gives radians, and the snapped angle goes to Math.Tan, so AllowedAngles must also
        /// be in radians.
        /// </summary>
        private double GetSnappedAngleSlope(World2DPoint startPoint, World2DPoint point, out bool isVertical,
            out bool isHorizontal)
        {
            var x = point.X - startPoint.X;
            var y = point.Y - startPoint.Y;
            var newAngle = Math.Atan2(y, x);

            newAngle = Angle.NormalAbsolute(newAngle);

            var snappedAngle = newAngle.Snap(_state.AllowedAngles.ToArray());
            var slope = Math.Tan(snappedAngle);

            // Tan never gives an exact infinity or zero for angles in floating point, so the
            // thresholds treat near-vertical and near-horizontal slopes as exact.
            isVertical = Math.Abs(slope) > 1E+08;
            isHorizontal = Math.Abs(slope) < 1E-08;

            return slope;
        }

        /// <summary>
        /// Takes startPoint and snapped angle to calculate 
        /// intersections with horizontal snappings
        /// </summary>
        /// <param name="horSnappings"></param>
        /// <param name="startPoint"></param>
        /// <param name="slope"></param>
        /// <returns></returns>
        private static IList<World2DPoint> GetHorIntersections(IList<double> horSnappings, World2DPoint startPoint,
            double slope)
        {
            IList<World2DPoint> candidates = new List<World2DPoint>();
            foreach (var horValue in horSnappings)
            {
                // Solves y = startY + slope·(x − startX) for x on the line y = horValue.
                var y = horValue - startPoint.Y;
                var cx = startPoint.X + y / slope;

                candidates.Add(new World2DPoint(cx, horValue));
            }

            return candidates;
        }

        /// <summary>
        /// Takes startPoint and snapped angle to calculate 
        /// intersection with vertical snappings
        /// </summary>
        /// <param name="vertSnappings"></param>
        /// <param name="startPoint"></param>
        /// <param name="slope"></param>
        /// <returns></returns>
        private static IList<World2DPoint> GetVertIntersections(IList<double> vertSnappings, World2DPoint startPoint,
            double slope)
        {
            IList<World2DPoint> candidates = new List<World2DPoint>();
            foreach (var verValue in vertSnappings)
            {
                // Solves the same line equation for y on the line x = verValue.
                var x = verValue - startPoint.X;
                var cy = startPoint.Y + x * slope;

                candidates.Add(new World2DPoint(verValue, cy));
            }

            return candidates;
        }

        /// <summary>
        /// Callers pass only non-empty lists. An empty list would give a null nearest point, which
        /// GetDistance would then read.
        /// </summary>
        private World2DPoint FindNearestValidPoint(IList<World2DPoint> list, World2DPoint newPoint)
        {
            var nearestPoint = list
                .OrderBy(p => GetDistance(p, newPoint))
                .FirstOrDefault();

            var distanceFromMouseTipToPoint = GetDistance(nearestPoint, newPoint);

            // Line crossings can lie far from the cursor even when the lines themselves are close,
            // so the nearest crossing is checked against the radius again.
            if (distanceFromMouseTipToPoint > _state.SnappingRadius)
                return null;

            return nearestPoint;
        }

        private static double GetDistance(World2DPoint p1, World2DPoint p2)
        {
            var x = p2.X - p1.X;
            var y = p2.Y - p1.Y;
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Turns the start-to-end vector onto the snapped angle and keeps its length. Example:
        /// start (0,0), end (3,4): r=5, and if the snapped angle is 45° the result is about (3.54,
        /// 3.54).
        /// </summary>
        public World2DPoint SnapPointAngle(World2DPoint startPosition, World2DPoint endPoint)
        {
            if (startPosition == null)
                return endPoint;

            var cx = startPosition.X;
            var cy = startPosition.Y;

            var x = endPoint.X - cx;
            var y = endPoint.Y - cy;
            // Polar form: length and direction are taken apart so that only the direction is
            // snapped.
            var r = Math.Sqrt(x * x + y * y);
            var newAngle = Math.Atan2(y, x);

            newAngle = Angle.NormalAbsolute(newAngle);

            var snappedAngle = newAngle.Snap(_state.AllowedAngles.ToArray());

            var newX = r * Math.Cos(snappedAngle);
            var newY = r * Math.Sin(snappedAngle);

            var snappedX = newX + cx;
            var snappedY = newY + cy;

            return new World2DPoint(snappedX, snappedY);
        }

        private IList<double> GetVerticalSnappings(World2DPoint point)
        {
            IList<double> snappingPoints = new List<double>();
            foreach (var anchorPoint in _state.SnappingPoints)
            {
                // A line that already passes exactly through the cursor is skipped, so every
                // returned X differs from the cursor's X. Each X appears only once, even when
                // several points share it.
                if (anchorPoint.X != point.X && IsInRange(anchorPoint.X, point.X, _state.SnappingRadius))
                {
                    if (!snappingPoints.Contains(anchorPoint.X))
                        snappingPoints.Add(anchorPoint.X);
                }
            }

            return snappingPoints;
        }

        private List<World2DPoint> GetVerticalSnappingPoints(World2DPoint point)
        {
            var snappingPoints = new List<World2DPoint>();
            foreach (var anchorPoint in _state.SnappingPoints)
            {
                if (anchorPoint.X != point.X && IsInRange(anchorPoint.X, point.X, _state.SnappingRadius))
                {
                    if (!snappingPoints.Contains(anchorPoint))
                        snappingPoints.Add(anchorPoint);
                }
            }

            return snappingPoints;
        }

        private IList<double> GetHorizontalSnappings(World2DPoint point)
        {
            IList<double> snappingPoints = new List<double>();
            foreach (var anchorPoint in _state.SnappingPoints)
            {
                // Mirrors the vertical case on Y values. Duplicate Y values are dropped, so each
                // horizontal line is counted once.
                if (anchorPoint.Y != point.Y && IsInRange(anchorPoint.Y, point.Y, _state.SnappingRadius))
                {
                    if (!snappingPoints.Contains(anchorPoint.Y))
                    {
                        snappingPoints.Add(anchorPoint.Y);
                    }
                }
            }

            return snappingPoints;
        }

        private List<World2DPoint> GetHorizontalSnappingPoints(World2DPoint point)
        {
            var snappingPoints = new List<World2DPoint>();
            foreach (var anchorPoint in _state.SnappingPoints)
            {
                if (anchorPoint.Y != point.Y && IsInRange(anchorPoint.Y, point.Y, _state.SnappingRadius))
                {
                    if (!snappingPoints.Contains(anchorPoint))
                    {
                        snappingPoints.Add(anchorPoint);
                    }
                }
            }

            return snappingPoints;
        }

        /// <summary>
        /// The range is inclusive. The same radius applies to one axis here and to the full
        /// distance in GetPointCandidates.
        /// </summary>
        private static bool IsInRange(double pointValue, double anchorPointValue, double radius)
        {
            return Math.Abs(pointValue - anchorPointValue) <= radius;
        }

        /// <summary>
        /// Writes the same state that the string constructor reads, without XML namespaces.
        /// </summary>
        public string GetSerializedState()
        {
            var serializer = new XmlSerializer(typeof(SnappingCalculatorState));
            return XmlSerializerHelper.SerializeWithoutNamespace(serializer, _state);
        }
    }
}
