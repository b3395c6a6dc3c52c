/*
 * Drives relocation of a sensor in an existing sketch: the user picks secure points already stored
 * in the sketch, measures each one with a polar measurement, and the controller computes a free
 * station from the matched pairs. Start must come first; it resets state, requires at least three
 * secure points in the sketch, activates the controller and selects the first point. Each
 * AddMeasuredSecurePoint pairs a measurement with the current selection and, from the second pair
 * on, validates the stationing with progressively looser tolerances. Done solves the free station,
 * raises RelocationFinished with position and height offsets to the sketch's last sensor location,
 * and resets. ElementsChanged signals selection and list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Service.P2P.Utils.Enums;
using Zalvalix.Service.P2P.Utils.Events;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvalix.Service.P2P.Utils.Helper;

using Zalvatia.Framework.Logging;

using Math = System.Math;

namespace Zalvalix.Service.P2P.Relocation
{
    public class RelocationController {
     // Fields
        private const int MaxTriesForAdaptAccuracy = 3;
        public event EventHandler<SensorLocationDefinedEventArgs> RelocationFinished;
        public event EventHandler ElementsChanged;
        /// <summary>
        /// Start, Done, RelocationPossible and CanFinish all use this threshold, on the sketch's
        /// secure points or on the measured pairs.
        /// </summary>
        public const int MinSecurePointsForStationing = 3;
        public const int MaxSecurePointsForStationing = 5;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (RelocationController));
        /// <summary>
        /// Current target secure point; SelectSecurePoint sets it only when that position is not
        /// yet measured, and adding a measurement does not clear it.
        /// </summary>
        private SketchPoint _selectedPoint;
        private readonly FreeStation _freeStation;
        private bool _isActive;
        private Sketch _sketch;
        /// <summary>
        /// Parallel to _measuredSecurePoints: the entry at index i is the polar measurement of the
        /// secure point at index i. Both are appended and removed together, so their counts stay
        /// equal.
        /// </summary>
        private readonly List<MeasurePolarResult> _measuredPoints;
        private readonly List<SketchPoint> _measuredSecurePoints;
        /// <summary>
        /// Set once any tolerance was loosened during validation; it stays set until
        /// ResetValidationResult and is folded into the adapted flag of every result.
        /// </summary>
        private bool _accuracyAdpted;
        /// <summary>
        /// Set when validation in AddMeasuredSecurePoint ended without one solution; while it is
        /// set, Done skips the free station calculation and reports NoSolution.
        /// </summary>
        private bool _noSolutionFound;
    
    // Constructors
        public RelocationController(Sketch sketch)
        {
            this._freeStation = new FreeStation();
            this._measuredPoints = new List<MeasurePolarResult>();
            this._measuredSecurePoints = new List<SketchPoint>();
            this._sketch = sketch;
        }
    
    // Properties
        public bool RelocationPossible
        {
            get {
                return ((this._sketch.SecurePoints ).Count >= MinSecurePointsForStationing);
            }
        }
    
        public bool IsActive
        {
            get {
                return this._isActive;
            }
        }
    
        public SketchPoint SelectedPoint
        {
            get {
                return this._selectedPoint;
            }
        }
    
        public List<SketchPoint> MeasuredSecurePoints
        {
            get {
                // Returns a copy, so callers cannot alter the controller's list; MeasuredPoints
                // below exposes the live list instead.
                return this._measuredSecurePoints.ToList();
            }
        }
    
        public bool CanFinish
        {
            get {
            
                // Mirrors the count check in Done, so Done passes when this is true and the
                // controller is active.
                return this._measuredPoints.Count >= MinSecurePointsForStationing;

            }
        }

        public Sketch Sketch
        {
            get {
                return this._sketch;
            }
        }
    
        public List<MeasurePolarResult> MeasuredPoints
        {
            get {
                return this._measuredPoints;
            }
        }
    
    
        /// <summary> Starts this instance. </summary>
        public void Start(SketchPoint firstPoint)
        {
            Logger.Info("Start");
            // Reset runs before the count check, so a failed Start still leaves the controller
            // inactive with empty lists.
            this.Reset();
            if ((this._sketch.SecurePoints).Count < MinSecurePointsForStationing)
            {
                throw new NotEnoughSecurePointsException(MinSecurePointsForStationing, (this._sketch.SecurePoints).Count);
            }

            this._isActive = true;
            // Throws SecurePointNotFoundException if the first point is not a secure point of the
            // sketch, after the controller has already been marked active.
            this.SelectSecurePoint(firstPoint);
        }

        /// <summary> Selects the secure point. </summary>
        /// <param name="pointToSelect">  Type: SketchPoint<para/></param>
        public void SelectSecurePoint(SketchPoint pointToSelect)
        {
            Logger.Info("SelectSecurePoint");
            if (!this.IsActive)
            {
                throw new ControllerNotActiveException();
            }
            // Points are matched by position, not by reference, so a point rebuilt from the same
            // coordinates is accepted.
            if (!(this._sketch.SecurePoints ).Any((SketchPoint sketchPoint) => SketchPoint.IsSamePosition(pointToSelect, sketchPoint)))
            {
                throw new SecurePointNotFoundException();
            }
            // Choosing an already measured point leaves the previous selection in place, but
            // ElementsChanged is still raised.
            if (!(this._measuredSecurePoints ).Any((SketchPoint point) => SketchPoint.IsSamePosition(point, pointToSelect)))
            {
                this._selectedPoint = pointToSelect;
            }
            this.NotifyElementsChanged();
        }


        /// <summary> Adds the measured secure point. </summary>
        /// <param name="result"> The measurement result.. <para/></param>
        public RelocationResult AddMeasuredSecurePoint(MeasurePolarResult result)
        {
            Logger.Info("AddMeasuredSecurePoint");
            if (!this.IsActive)
            {
                throw new ControllerNotActiveException();
            }

            if (this._selectedPoint == null)
            {
                throw new NoPointSelectedException();
            }
 
            // Because the selection survives a successful add, a second call without selecting
            // another point throws here.
            if ((this._measuredSecurePoints).Any((SketchPoint point) => SketchPoint.IsSamePosition(point, this._selectedPoint)))
            {
                throw new PointAlreadyMeasuredException();
            }
  
            // Both lists are appended before validation, so a failed validation still keeps the
            // pair; Undo removes it.
            this._measuredPoints.Add(result);
 
            this._measuredSecurePoints.Add(this._selectedPoint);
 
            // Validation needs at least two pairs; with a single pair the method returns
            // NoSolution without setting _noSolutionFound.
            if (this._measuredPoints.Count > 1)
            {
                // Starting tolerance is the mean distance from the sketch's last sensor location
                // to the measured secure points, mapped by AccuracyHelper to an accuracy value.
                double tolerance = AccuracyHelper.MapToAccuracy(AccuracyHelper.CalculateAverageDistanceToPoints(_sketch.SensorLocations.Last(), this._measuredSecurePoints));
                StationingResult validateStationingResult = StationingResult.NoSolution;
                SensorLocation validatedInitialSensorLocation = null;
                bool[] measurementIndicesToRemove = null;
                // Retries with a looser tolerance while the result is NoSolution; the loop ends on
                // one solution with a location, on any result other than NoSolution, or when
                // GetNextAllowedAccuracy throws.
                while (validateStationingResult == StationingResult.NoSolution)
                {
                    validateStationingResult = this._freeStation.ValidateStationing((
                        from point in this._measuredSecurePoints
                        select PointHelper.ToPoint3D(point)
                        ).ToArray(), this._measuredPoints.ToArray(), tolerance, out validatedInitialSensorLocation, out measurementIndicesToRemove);
                    if ((validateStationingResult == StationingResult.OneSolution) & (validatedInitialSensorLocation != null))
                    {
                        break;
                    }
                    // Reached only after an attempt without a located solution, so the flag means
                    // at least one retry was prepared.
                    this._accuracyAdpted = true;
                    try
                    {
                        tolerance = AccuracyHelper.GetNextAllowedAccuracy(tolerance);
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }

                // When the loop broke on a located solution, the tolerance returned is the one
                // that produced it.
                if (validateStationingResult == StationingResult.OneSolution)
                {
                    return new RelocationResult(validateStationingResult, validatedInitialSensorLocation, tolerance, true, this._accuracyAdpted);
                }
                // Remembered so that Done does not compute a station from this set of pairs.
                this._noSolutionFound = true;
            }
            return new RelocationResult(StationingResult.NoSolution, true, this._accuracyAdpted);
        }


        /// <summary> Finishes the relocation and calculates the free station. </summary>
        public void Done()
        {
            Logger.Info("Done");
            if (!this.IsActive)
            {
                throw new ControllerNotActiveException();
            }
            if (this._measuredPoints.Count < MinSecurePointsForStationing)
            {
                throw new NotEnoughSecurePointsException(MinSecurePointsForStationing, this._measuredPoints.Count);
            }

            // Same starting accuracy as the validation in AddMeasuredSecurePoint, computed on a
            // copy of the measured secure points.
            double accuracy = AccuracyHelper.MapToAccuracy(AccuracyHelper.CalculateAverageDistanceToPoints(_sketch.SensorLocations.Last(), this.MeasuredSecurePoints));
            StationingResult freeStationResult = StationingResult.NoSolution;
            SensorLocation sensorLocation = null;
            ResidualT[] dirResiduals = null;
            ResidualT[] distResiduals = null;
            ResidualT[] heightResiduals = null;
            // Counts attempts from 1: three failures raise it to 2, 3 and 4, and the check below
            // stops the loop after the third calculation, so at most MaxTriesForAdaptAccuracy
            // calculations run.
            int retryCounter = 1;
            // Skipped entirely when validation already found no solution, leaving the result
            // NoSolution and the location null.
            while (freeStationResult == StationingResult.NoSolution && !this._noSolutionFound)
            {
                freeStationResult = this._freeStation.CalcFreeStation((
                    from point in this._measuredSecurePoints
                    select PointHelper.ToPoint3D(point)
                    ).ToArray(), this._measuredPoints.ToArray(), accuracy, out sensorLocation, out dirResiduals, out distResiduals, out heightResiduals);

                // OneSolution without a location is treated as a failure and loosens the accuracy;
                // the loop still ends because the while condition only repeats on NoSolution.
                if (freeStationResult != StationingResult.OneSolution || sensorLocation == null)
                {
                    retryCounter++;
                    try
                    {
                        accuracy = AccuracyHelper.GetNextAllowedAccuracy(accuracy);
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }

                // On success the counter is unchanged and continue re-tests the while condition,
                // which then exits.
                if (retryCounter <= MaxTriesForAdaptAccuracy)
                {
                    continue;
                }
                break;
            }
           
            // NaN marks unknown offsets when no location was found.
            double delatH = double.NaN;
            double deltaP = double.NaN;
            if (sensorLocation != null)
            {
                this.CalculateDeltaToLastLocation(sensorLocation, out deltaP, out delatH);
            }
            // The adapted flag is true if Done retried or if validation had already loosened the
            // tolerance.
            this.NotifyRelocationFinished(new RelocationResult(freeStationResult, sensorLocation, accuracy, deltaP, delatH, retryCounter > 1 || this._accuracyAdpted));
            // Reset runs after notifying, so handlers still see the measured lists and the active
            // state.
            this.Reset();
        }

        /// <summary> Restarts this instance. </summary>
        /// <param name="sketch">  Type: Sketch<para/></param>
        public void Restart(Sketch sketch)
        {
            Logger.Info("Restart");
            // Unlike Reset, the measured lists and the selection are kept; only activity and
            // validation flags are cleared, and a later Start clears the rest.
            this._sketch = sketch;
            this._isActive = false;
            this.ResetValidationResult();
        }

        /// <summary> Determines whether the specified secure point is measured. </summary>
        /// <param name="securePoint">  Type: SketchPoint<para/></param>
        /// <returns>The result of the operation..</returns>
        public bool IsMeasured(SketchPoint securePoint)
        {
            return this._measuredSecurePoints.Any(point => SketchPoint.IsSamePosition(point, securePoint));
        }   

        /// <summary> Selects the next point. </summary>
        public void SelectNextPoint()
        {
            Logger.Info("SelectNextPoint");
            // When no secure point matches the selection, IndexOf yields -1 for the missing point,
            // so the scan below starts at the first secure point.
            SketchPoint firstOrDefault = this._sketch.SecurePoints.FirstOrDefault(point => SketchPoint.IsSamePosition(point, this.SelectedPoint));
            int selectedPointIndex = this._sketch.SecurePoints .IndexOf(firstOrDefault);
            // Skips measured points in sketch order; example: secure points A, B, C, D with A
            // selected and B measured ends with C selected.
            while (selectedPointIndex < (this._sketch.SecurePoints ).Count - 1 && this.IsMeasured(this._sketch.SecurePoints[selectedPointIndex + 1]))
            {
                selectedPointIndex++;
            }
            if (selectedPointIndex < (this._sketch.SecurePoints ).Count - 1)
            {
                this.SelectSecurePoint(this._sketch.SecurePoints[selectedPointIndex + 1]);
                return;
            }

            // No wrap-around: when the last point is selected or every later point is measured,
            // the selection stays and only a warning is logged.
            Logger.Warn("Next secure point not available");
        }


        /// <summary> Un-dos this instance. </summary>
        /// <remarks> The removed point is selected again if measured points remain after removing the last point from lists. <para/></remarks>
        /// <param name="sketch">  Type: Sketch<para/></param>
        public void Undo(Sketch sketch)
        {
            Logger.Info("Undo");
            if (!this._isActive)
            {
                throw new ControllerNotActiveException();
            }
            // The new sketch is used when reselecting below, so the removed point must still be a
            // secure point of it or SelectSecurePoint throws.
            this._sketch = sketch;
            this.ResetValidationResult();

            // Both lists shrink together, keeping them parallel.
            if (this._measuredPoints.Any() && this._measuredSecurePoints.Any())
            {
                SketchPoint validatedOnSelectedPoint = this._measuredSecurePoints.Last();
                this._measuredPoints.Remove(this._measuredPoints.Last());
                this._measuredSecurePoints.Remove(validatedOnSelectedPoint);
                if (this._measuredPoints.Any() && this._measuredSecurePoints.Any())
                {
                    // Reselection succeeds because the point was just removed from the measured
                    // list; SelectSecurePoint raises ElementsChanged itself.
                    this.SelectSecurePoint(validatedOnSelectedPoint);
                    return;
                }
                // When no pairs remain, the selection is left unchanged and only the change event
                // is raised.
                this.NotifyElementsChanged();
            }
        }

        /// <summary> Cancels this instance. </summary>
        public void Cancel()
        {
            Logger.Info("Cancel");
            // Reset raises no events, so Cancel raises ElementsChanged itself.
            this.Reset();
            this.NotifyElementsChanged();
        }

        /// <summary> Resets this instance. </summary>
        private void Reset()
        {
            this._selectedPoint = null;
            this._measuredSecurePoints.Clear();
            this._measuredPoints.Clear();
            this._isActive = false;
            this.ResetValidationResult();
        }

        /// <summary> Calculates the delta to last location. </summary>
        /// <param name="newSensorLocation">  Type: SensorLocation<para/></param>
        /// <param name="deltaP">             The delta p. <para/></param>
        /// <param name="deltaH">             The delta h. <para/></param>
        private void CalculateDeltaToLastLocation(SensorLocation newSensorLocation, out double deltaP, out double deltaH)
        {
            // Compares against the last sensor location of the current sketch; deltaP is the
            // horizontal length from the X and Y components. Example: last (0, 0, 0) and new (3,
            // 4, 1) give deltaP 5 and deltaH 1.
            SensorLocation lastSensorLocation = _sketch.SensorLocations.Last();
            Vector diff = new Vector(lastSensorLocation.Location, newSensorLocation.Location);
            deltaP = Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y);
            // Signed: positive when the new location is higher than the last one.
            deltaH = newSensorLocation.Location.Z - lastSensorLocation.Location.Z;
        }

        /// <summary> Notifies the relocation finished. </summary>
        /// <param name="result">  Type: RelocationResult<para/></param>
        private void NotifyRelocationFinished(RelocationResult result)
        {
            // Copying the delegate before the null check keeps an unsubscription between check and
            // call from causing a null invocation.
            EventHandler<SensorLocationDefinedEventArgs> relocationFinished = this.RelocationFinished;
            if (relocationFinished == null)
            {
                return;
            }
            relocationFinished(this, new SensorLocationDefinedEventArgs(result));
        }


        /// <summary> Notifies the elements changed. </summary>
        private void NotifyElementsChanged()
        {
            var elementsChanged = this.ElementsChanged;
            elementsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> Logs the residuals. </summary>
        /// <param name="dirResiduals">     Type: ResidualT[]<para/></param>
        /// <param name="distResiduals">    Type: ResidualT[]<para/></param>
        /// <param name="heightResiduals">  Type: ResidualT[]<para/></param>
        private static void LogResiduals(ResidualT[] dirResiduals, ResidualT[] distResiduals, ResidualT[] heightResiduals)
        {

            // Writes the outlier flag and value of each residual at debug level, in the order
            // directions, distances, heights; each array must be non-null for its loop to run.
            Logger.Debug("dirResiduals: ");
            {
                foreach (ResidualT dirResidual in dirResiduals)
                {
                    Logger.Debug($"dirResidual.Outlier: {dirResidual.Outlier}");
                    Logger.Debug($"dirResidual.Value: {dirResidual.Value}");
                }
            }

            Logger.Debug("distResiduals: ");
            foreach (ResidualT distResidual in distResiduals)
            {
                Logger.Debug($"distResidual.Outlier: {distResidual.Outlier}");
                Logger.Debug($"distResidual.Value: {distResidual.Value}");
            }

            Logger.Debug("heightResiduals: ");

            foreach (ResidualT heightResidual in heightResiduals)
            {
                Logger.Debug($"heightResidual.Outlier: {heightResidual.Outlier}");
                Logger.Debug($"heightResidual.Value: {heightResidual.Value}");
            }
        }

        /// <summary> Resets the validation result. </summary>
        private void ResetValidationResult()
        {
            // Called by Reset, Restart and Undo so that a new attempt starts without earlier
            // validation outcomes.
            this._noSolutionFound = false;
            this._accuracyAdpted = false;
        }
    }
}
