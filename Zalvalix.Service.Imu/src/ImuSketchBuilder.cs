/*
 * Collects EDM measurements with their IMU orientation, sorts them into horizontal lines and
 * height readings, and turns the lines into a 2D SketchPolygon. Until a first line exists, each
 * incoming measurement resets a yaw offset so that the first line's direction becomes zero and
 * later lines are measured relative to it. EstimateSigns and ClosePolygon share sign estimates
 * from LineDirectionAdjuster, cached in _signResults and cleared whenever the measurement list
 * changes. Closing builds a rectangle-like shape from two lines, or flips line directions and fits
 * angles with the solver for three or more, then lays the lines head to tail from the origin.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.Imu
{
    class ImuSketchBuilder
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ImuSketchBuilder));
        /// <summary>
        /// Fraction of the summed horizontal line lengths that the closing gap must stay below. For
        /// example, lines totalling 12 m allow a gap under 1.2 m.
        /// </summary>
        private const double MissingMeasurementThreshold = 0.1;

        /// <summary>
        /// Cap on horizontal lines; once reached, only height measurements are still accepted.
        /// </summary>
        private readonly double _maxLineCount;
        private readonly ICeresSolver _solver;
        private readonly List<ImuSketchMeasurement> _measurements;
        /// <summary>
        /// Cached sign estimates; null means they must be recomputed. Reset, AddMeasurement and
        /// RemoveLastMeasurement all clear it, because any change to the lines makes it stale.
        /// </summary>
        private IList<AdjustSignResult> _signResults;

        /// <summary>
        /// Negated yaw of the measurement that opened the sketch, applied to every later
        /// measurement.
        /// </summary>
        private double _yawOffset;

        public ImuSketchBuilder(ICeresSolver solver, double maxLineCount)
        {
            _solver = solver;
            _maxLineCount = maxLineCount;
            _measurements = new List<ImuSketchMeasurement>();
        }

        public List<ImuSketchMeasurement> Measurements
        {
            get { return _measurements; }
        }

        public double YawOffset
        {
            get { return _yawOffset; }
        }

        public int LineCount
        {
            get { return _measurements.Count(m => m.IsLine); }
        }

        public bool ContainsHeightMeasurement
        {
            get { return _measurements.Any(m => m.IsHeight); }
        }

        public ImuSketchMeasurement LastHeightMeasurement
        {
            // Last throws InvalidOperationException when there is no height measurement, so
            // callers check ContainsHeightMeasurement first.
            get { return _measurements.Last(m => m.IsHeight); }
        }

        public void Reset()
        {
            _measurements.Clear();
            _signResults = null;
        }

        public void AddMeasurement(DistoCoreEdmMeasurement measurement)
        {
            if (measurement == null)
            {
                return;
            }

            // An uncalibrated reading is only logged; the measurement is still processed and
            // added.
            if (!measurement.ImuData.IsValid)
            {
                Logger.Warn("Received not calibrated IMU Quaternion! This should not happen, can't prove for correct calculations");
            }

            _signResults = null;
            var lastLine = GetLastLineMeasurement();

            // While no line exists, the offset is the negated yaw of this reading. For example,
            // yaw 0.3 rad gives an offset of -0.3 rad, so this line's direction becomes 0.
            if (lastLine == null && measurement.ImuData != null)
            {
                _yawOffset = -measurement.ImuData.ToEuler(Quaternion.RotSequence.ZYX)[AngleIndex.Yaw];
            }

            // The last line becomes this measurement's previous line, which AngleToPrevious and
            // SnapVector use.
            var imu = new ImuSketchMeasurement(measurement, lastLine, _yawOffset);
            // LineCount is taken before the add, so lines beyond the cap are dropped silently
            // while heights are always kept.
            if (LineCount < _maxLineCount || imu.IsHeight)
            {
                // Locking the previous entry means RemoveLastMeasurement can undo only the newest
                // measurement, and only one step back.
                RemoveCanBeDeletedFlagFromLastMeasurent();
                Logger.Info("Add measurement " + imu);
                _measurements.Add(imu);
            }
        }

        private void RemoveCanBeDeletedFlagFromLastMeasurent()
        {
            if (_measurements.Count > 0)
            {
                if (_measurements[_measurements.Count - 1] != null)
                {
                    _measurements[_measurements.Count - 1].CanBeDeleted = false;
                }
            }
        }

        private ImuSketchMeasurement GetLastLineMeasurement()
        {
            int i = _measurements.Count - 1;
            while (i >= 0)
            {
                if (_measurements[i].IsLine)
                {
                    return _measurements[i];
                }
                i--;
            }
            return null;
        }

        public void RemoveLastMeasurement()
        {
            // This fails on an empty list, or when the last entry is locked because a later add
            // once followed it.
            if (_measurements.Count < 1 || !_measurements[_measurements.Count - 1].CanBeDeleted)
            {
                throw new InvalidOperationException();
            }
            _measurements.RemoveAt(_measurements.Count - 1);
            _signResults = null;
        }

        internal SketchPolygon ClosePolygon(bool useHeight, bool lastPointOnFirstPoint)
        {
            // A new list is used, so appended inverted copies never reach _measurements, but
            // snapping and angle adjustment change the shared measurement objects themselves.
            var lines = Measurements.Where(m => m.IsLine).ToList();
            bool firstLineInverted = false;

            // With zero or one line there is nothing to close, and the lines are drawn as they
            // are.
            if (lines.Count == 2)
            {
                BuildParallelogram(lines, rectangle: true);
            }
            else if (lines.Count >= 3)
            {
                ClosePolygon(lines, out firstLineInverted);
            }

            var sketchPolygon = BuildSketchPolygon(lines, lastPointOnFirstPoint, firstLineInverted);

            if (useHeight && ContainsHeightMeasurement)
            {
                // The room height comes from the most recent height measurement only.
                sketchPolygon.RoomHeight = LastHeightMeasurement.GetHeight();
            }

            return sketchPolygon;
        }

        /// <summary>
        /// Snaps the second line's angle to the first, then appends inverted copies of both lines
        /// so the four sides return to the start point.
        /// </summary>
        private static void BuildParallelogram(IList<ImuSketchMeasurement> lines, bool rectangle)
        {
            if (rectangle)
            {
                // Snap to rectangle
                lines[1].SnapVector();
            }
            // The inverted copies share their quaternions with the originals; only the line vector
            // is negated.
            lines.Add(lines[0].GetInverted());
            lines.Add(lines[1].GetInverted());
        }

        public void EstimateSigns(out bool validDisplayOrientation, out bool validClosingDistance)
        {
            var lines = Measurements.Where(m => m.IsLine).ToList();

            // With two or fewer lines there are no signs to estimate, so both checks report valid.
            if (lines.Count <= 2)
            {
                validDisplayOrientation = true;
                validClosingDistance = true;
                return;
            }

            if (_signResults == null)
            {
                LineDirectionAdjuster adjuster = new LineDirectionAdjuster();
                _signResults = adjuster.EstimateUnknownLineSigns(lines);
            }

            if (_signResults != null && _signResults.Count > 0)
            {
                // The first sign result is the one used, here and by ClosePolygon; a
                // DisplayTestResult of zero means the orientation is valid.
                validDisplayOrientation = _signResults[0].DisplayTestResult == 0;
                // The horizontal lengths do not depend on the signs, so the limit is the same
                // before and after the signs are applied.
                var limit = GetSumDistance(lines) * MissingMeasurementThreshold;
                validClosingDistance = _signResults[0].CloseDistance < limit;
            }
            else
            {
                validClosingDistance = true;
                validDisplayOrientation = true;
            }
        }

        /// <summary>
        /// The steps run in this order: apply the cached or new sign estimate, pass the signed
        /// vectors to the solver, then rotate each line by its angle correction relative to the
        /// first. This needs at least one sign result.
        /// </summary>
        private void ClosePolygon(IList<ImuSketchMeasurement> lines, out bool firstLineInverted)
        {
            LogLines("Close polygon:", lines);
            // The vectors are taken before ApplySigns, which receives both this array and the
            // lines, so the solver sees the signed directions.
            var vectors = lines.Select(l => l.LineVector).ToArray();

            if (_signResults == null)
            {
                LineDirectionAdjuster adjuster = new LineDirectionAdjuster();
                _signResults = adjuster.EstimateUnknownLineSigns(lines);
            }
            LineDirectionAdjuster.ApplySigns(_signResults[0], vectors, lines, out firstLineInverted);
            Logger.Info("FirstLineInverted=" + firstLineInverted);

            LogLines("After line direction adjustment:", lines);
            LogLines("Lines for solver: ", lines);
            var solverResult = _solver.ClosePolygonByFittingAngles(vectors, true);
            LogSolverResult(solverResult);
            AdjustLines(lines, true, solverResult);

            LogLines("After angle adjustment:", lines);
        }

        /// <summary>
        /// Sums only the XY lengths, so inclination shortens a line's share of the total.
        /// </summary>
        private double GetSumDistance(IList<ImuSketchMeasurement> lines)
        {
            var sumDistance = 0.0;

            for (int i = 0; i < lines.Count; i++)
            {
                sumDistance += lines[i].GetLineVector2D().Length;
            }
            return sumDistance;
        }

        private void LogLines(string text, IList<ImuSketchMeasurement> lines)
        {
            Logger.Info(text);
            foreach (var line in lines)
            {
                Logger.Info(string.Format("   line: d={0}, imu: {1}, vector: {2}", line.Distance, line.ImuQuaternion, line.LineVector));
            }
            // Logs the XY gap between the chained lines' start and end, as computed by
            // GetEndsDistance.
            Logger.Info("Closing distance: " + GetEndsDistance(lines));
        }

        private static void LogSolverResult(SolverResult result)
        {
            Logger.Info(string.Format("Solver result lastLineScale={0} Cost={1}", result.LastLineScale, result.Cost));
            for (int i = 0; i < result.AngleCorrections.Length; i++)
            {
                Logger.Info(string.Format("   angle {0}: {1}", i, result.AngleCorrections[i]));
            }
        }

        /// <summary>
        /// Chains the lines head to tail from the origin, with each end point becoming the next
        /// line's start point object. The marked point is the origin unless the first line was
        /// inverted; in that case the first line's end point is marked instead.
        /// </summary>
        private SketchPolygon BuildSketchPolygon(IList<ImuSketchMeasurement> lines, bool lastPointOnFirstPoint, bool firstLineInverted)
        {
            var sketchPolygon = new SketchPolygon();

            // set position to 0,0
            var startPoint = new SketchPoint(0, 0, 0);
            if (!firstLineInverted)
            {
                // color for start point
                startPoint.PointStyle.PointColor = ColorConverter.GetColorString(4);
            }

            for (int i = 0; i < lines.Count; i++)
            {
                var measurement = lines[i];
                var line = new SketchLine();
                line.StartPoint = startPoint;
                line.EndPoint = GetEndPoint(startPoint, measurement);

                if (i == 0 && firstLineInverted)
                {
                    // color for start point
                    line.EndPoint.PointStyle.PointColor = ColorConverter.GetColorString(4);
                }
                // The shown measurement is the horizontal length, not the raw EDM distance.
                line.Measurement = measurement.GetLineVector2D().Length;
                sketchPolygon.PolyLines.Add(line);
                startPoint = line.EndPoint;
            }

            // Replaces the last end point with the first start point so the outline closes
            // exactly. The last line's measurement is then recomputed from the moved segment, so
            // any remaining gap is absorbed into that side.
            if (lastPointOnFirstPoint && sketchPolygon.PolyLines.Count > 0)
            {
                var firstPoint = sketchPolygon.PolyLines[0].StartPoint;
                sketchPolygon.PolyLines[sketchPolygon.PolyLines.Count - 1].EndPoint = firstPoint;
                var projectedLength = sketchPolygon.PolyLines[sketchPolygon.PolyLines.Count - 1].GetProjectedLength(new DefaultCoordinateConverter());
                sketchPolygon.PolyLines[sketchPolygon.PolyLines.Count - 1].Measurement = projectedLength;
            }

            return sketchPolygon;
        }

        /// <summary>
        /// When the last line is not measured, it is rebuilt from its distance scaled by
        /// LastLineScale, with the line before it as its previous line; this needs at least two
        /// lines. The corrections are then applied relative to the first line, which keeps its
        /// orientation. For example, corrections 0.02, 0.05 and -0.01 rotate the lines by 0, 0.03
        /// and -0.03. AdjustAngle replaces any earlier correction.
        /// </summary>
        private void AdjustLines(IList<ImuSketchMeasurement> lines, bool lastLineMeasured, SolverResult correction)
        {
            // last line is computed
            if (!lastLineMeasured)
            {
                var lastLine = lines[lines.Count - 1];
                var distance = lastLine.Distance * correction.LastLineScale;
                var computedEdmValues = new ComputedEdmValues(distance, lastLine.ImuQuaternion);
                lines[lines.Count - 1] = new ImuSketchMeasurement(computedEdmValues, lines[lines.Count - 2], _yawOffset);
            }

            var firstAngle = correction.AngleCorrections[0];

            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].AdjustAngle(correction.AngleCorrections[i] - firstAngle);
            }
        }

        public double GetEndsDistance()
        {
            return GetEndsDistance(_measurements.Where(m => m.IsLine).ToList());
        }

        /// <summary>
        /// Sums the XY parts of all line vectors, so a closed outline gives 0. For example, (3,0),
        /// (0,4) and (-3,-4) sum to a gap of 0.
        /// </summary>
        private double GetEndsDistance(IList<ImuSketchMeasurement> lines)
        {
            var gap = new Vector2D(0, 0);
            foreach (var l in lines)
            {
                gap += new Vector2D(l.LineVector.X, l.LineVector.Y);
            }
            return gap.Length;
        }

        private SketchPoint GetEndPoint(SketchPoint startPoint,  ImuSketchMeasurement measurement)
        {
            var v = measurement.GetLineVector2D();
            // Sketch points are flat; the Z value is always 0.
            return new SketchPoint(startPoint.X + v.X, startPoint.Y + v.Y, 0);
        }
    }
}
