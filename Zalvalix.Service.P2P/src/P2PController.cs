/*
 * Coordinates point-to-point measurement into sketches: each polar measurement goes to the secure
 * station controller, the relocation controller or the current point, line or area builder, in
 * that order of priority. Finished builder geometry is merged into a local working Sketch and then
 * copied into the sketch service's active sketch. Session start indices limit that copy to items
 * added since the last Done. For Facade and 3D face sketches, an onboarding state machine keeps
 * geometry out of both sketches until its first measurements are taken. A memento is stored before
 * each measurement so Undo can roll back the local sketch, the builder and the two
 * sub-controllers, and events tell listeners to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Relocation;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Service.P2P.Utils.Enums;
using Zalvalix.Service.P2P.Utils.Events;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.P2P
{
    /// <summary>
    /// Drives both plain measuring and the secure station and relocation workflows, sharing one
    /// polar converter among the builders and the secure station controller.
    /// </summary>
    public class P2PController : IP2PController, IRelocation
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(P2PController));

        /// <summary>
        /// Built with this controller and the relocation controller, so it is created after both
        /// exist.
        /// </summary>
        private readonly P2PDrawController _drawController;

        protected PolarToCartesianConverter PolarConverter;
        /// <summary>
        /// Assigned only by CreateCoordinatorConverter and left at its default until then; builders
        /// receive the value the field holds when they are constructed.
        /// </summary>
        protected ICoordinateConverter CoordinateConverter;
        protected readonly ISketchService SketchService;
        protected P2PBuilder CurrentP2PBuilder;
        /// <summary>
        /// Local working sketch. It is replaced by Restart, UpdateWithActiveSketch and Undo, and
        /// each replacement is handed to the secure station and relocation controllers through
        /// Restart or Undo.
        /// </summary>
        protected Sketch Sketch;
        private readonly SecureStationController _secureStationController;
        private readonly RelocationController _relocationController;
        /// <summary>
        /// Index into Sketch.Points where the current session begins; UpdateActiveSketch copies
        /// only points from here on, Done moves it to the end and Restart sets it to 0.
        /// </summary>
        private int _pointIndexAtSessionStart;
        /// <summary>
        /// Same role as the point index, but for Sketch.Polygons.
        /// </summary>
        private int _polygonIndexAtSessionStart;
        /// <summary>
        /// Moves from Onboarding0 to Onboarding1 to Finished in HandlePolarMeasurement; except in
        /// Measure3DFace sketches, geometry leaves the builder only when Finished.
        /// </summary>
        private P2POnboardingState _onboardingState;
        private bool _shouldShowOnboardings;
        private readonly MementoHistory<P2PMemento> _undoStack;
        /// <summary>
        /// Passed by value to each builder when it is created, so a change reaches builders only
        /// when a new one is made; HandlePolarMeasurement also reads it for each measurement.
        /// </summary>
        private bool _p2pSnappingEnabled;

        /// <summary>
        /// Order matters: PolarConverter must exist before the default builder and the secure
        /// station controller, Sketch before both sub-controllers, and SetupBindings runs last
        /// because it subscribes to the objects created here.
        /// </summary>
        public P2PController(ISketchService sketchService)
        {
            SketchService = sketchService;
            PolarConverter = new PolarToCartesianConverter(SketchType.Plan, null);
            CurrentP2PBuilder = CreateDefaultBuilder();
            Sketch = new Sketch { SketchType = SketchType.Plan };
            _pointIndexAtSessionStart = 0;
            _polygonIndexAtSessionStart = 0;
            _onboardingState = P2POnboardingState.Finished;
            _shouldShowOnboardings = true;
            _undoStack = new MementoHistory<P2PMemento>();
            _secureStationController = new SecureStationController(PolarConverter, Sketch);
            _relocationController = new RelocationController( Sketch);
            _drawController = new P2PDrawController(this, _relocationController);
            SetupBindings();
        }

        public event EventHandler HorizontalAxesDefined;

        public event EventHandler FunctionChanged;

        public event EventHandler DataChanged;

        /// <summary>
        /// Raised from the builder's snapping callback, which is passed only while snapping is
        /// enabled; HandleP2PSnapping takes the same arguments.
        /// </summary>
        public event EventHandler<P2PSnappingEventArgs> PointToSnapFound;

        /// <summary>
        /// Carries High or Low on a successful relocation and Bad when stationing fails.
        /// </summary>
        public event EventHandler<AccuracyLevel> RelocationFinished;

        public event EventHandler SecureStationFinished;

        /// <summary>
        /// Raised by Undo when the step to undo is a finished secure station and undoing it was not
        /// forced; UndoSecurePoints performs the forced undo.
        /// </summary>
        public event EventHandler VerifyUndoSecurePoints;
        public event EventHandler StartLeveling;

        /// <summary>
        /// Line builder used at construction, after Done, in Restart and in UpdateWithActiveSketch
        /// without reset; virtual so a subclass can choose another default.
        /// </summary>
        public virtual P2PBuilder CreateDefaultBuilder()
        {
            return new P2PLineBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
        }

        public bool PointFunctionSelected => CurrentP2PBuilder.CurrentFunction == MeasurementFunction.Point;

        public bool LineFunctionSelected => CurrentP2PBuilder.CurrentFunction == MeasurementFunction.Line;

        public bool AreaFunctionSelected => CurrentP2PBuilder.CurrentFunction == MeasurementFunction.Area;

        public bool ReadOnlyMode => CurrentP2PBuilder.CurrentFunction == MeasurementFunction.ReadOnly;

        public bool CanUndoRelocation => _relocationController.IsActive && _relocationController.MeasuredPoints.Count > 0;

        public bool CanUndoSecureStation => _secureStationController.IsActive && _secureStationController.SecurePointCount > 0;

        /// <summary>
        /// True only when the line function is selected and the builder reports that a line
        /// measurement is currently available; HandleLineButton uses this to decide whether
        /// pressing the button finishes the line.
        /// </summary>
        public bool LineCanFinish
        {
            get
            {
                if (!LineFunctionSelected)
                {
                    return false;
                }

                if (CurrentP2PBuilder.GetCurrentlyAvailableMeasurement() == MeasurementFunction.Line)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same check as LineCanFinish, but for the area function.
        /// </summary>
        public bool AreaCanFinish
        {
            get
            {
                if (!AreaFunctionSelected)
                {
                    return false;
                }

                if (CurrentP2PBuilder.GetCurrentlyAvailableMeasurement() == MeasurementFunction.Area)
                {
                    return true;
                }

                return false;
            }
        }

        public bool CanDoSecureLocation => _secureStationController.SecureStationPossible;

        /// <summary>
        /// Returns -1 while the secure station is inactive, so callers can tell an inactive
        /// workflow from one with zero points.
        /// </summary>
        public int CurrentMeasuredSecurePointCount
        {
            get
            {
                if (_secureStationController.IsActive)
                {
                    return _secureStationController.SecurePointCount;
                }

                return -1;
            }
        }

        /// <summary>
        /// Returns -1 while relocation is inactive, otherwise the number of secure points measured
        /// so far.
        /// </summary>
        public int CurrentMeasuredRelocationPointCount
        {
            get
            {
                if (_relocationController.IsActive)
                {
                    return _relocationController.MeasuredSecurePoints.Count;
                }

                return -1;
            }
        }

        public bool CanDoRelocation => _relocationController.RelocationPossible;

        public bool SecurePointFunctionSelected => _secureStationController.IsActive;

        public bool SecurePointCanFinish => SecurePointFunctionSelected && _secureStationController.CanFinish;

        public bool RelocationFunctionSelected => _relocationController.IsActive;

        public P2PDrawController DrawController => _drawController;

        public bool RelocationCanFinish => RelocationFunctionSelected && _relocationController.CanFinish;

        /// <summary>
        /// Read from the service's active sketch, which can differ from the local Sketch's type
        /// until the next Restart or UpdateWithActiveSketch.
        /// </summary>
        public SketchType CurrentSketchType => SketchService.ActiveSketch.SketchType;

        public bool IsSensorPositionDefined => PolarConverter.IsSensorLocationDefined;

        public P2POnboardingState OnboardingState => _onboardingState;

        public bool ShouldShowOnboardings
        {
            get => _shouldShowOnboardings;
            set => _shouldShowOnboardings = value;
        }

        /// <summary>
        /// Looks only at the local sketch and the builder's pending values; content already in the
        /// active sketch is not counted.
        /// </summary>
        public bool IsEmpty => Sketch.Points.Count == 0 && Sketch.Polygons.Count == 0 && CurrentP2PBuilder.Values.Count == 0;

        public bool P2PSnappingEnabled
        {
            get { return _p2pSnappingEnabled; }
            set { _p2pSnappingEnabled = value; }
        }

        /// <summary>
        /// The memento is stored before routing, so secure station and relocation points are
        /// undoable as well as builder measurements.
        /// </summary>
        public virtual void HandlePolarMeasurement(MeasurePolarResult result)
        {
            StoreMemento();

            Action<P2PSnappingEventArgs> snappingEvent = null;
            if (_secureStationController.IsActive)
            {
                _secureStationController.AddSecurePoint(result);
                UpdateUi();
            }
            else if (_relocationController.IsActive)
            {
                _relocationController.AddMeasuredSecurePoint(result);
                // After recording a relocation measurement, the relocation controller moves its
                // selection to the next secure point to be measured.
                _relocationController.SelectNextPoint();
                UpdateUi();
            }
            else
            {
                if (P2PSnappingEnabled)
                {
                    // Without snapping the callback stays null and the builder receives no way to
                    // raise PointToSnapFound.
                    snappingEvent = (p2pSnapingArgs) => { PointToSnapFound?.Invoke(this, p2pSnapingArgs); };
                }

                try
                {
                    // Every point already in the local sketch, including polygon vertices, is
                    // offered to the builder as a snap candidate.
                    CurrentP2PBuilder.CheckForSnappingAndAddMeasurement(result, GetAllSketchPoints(), snappingEvent);
                }
                catch (LineNotHorizontalException)
                {
                    // Sets the onboarding state to Onboarding1 and rethrows; no UI events are
                    // raised, but the memento stored at entry remains.
                    _onboardingState = P2POnboardingState.Onboarding1;
                    _shouldShowOnboardings = true;
                    throw;
                }

                // Onboarding progression, for example for a Facade sketch after Restart: the first
                // accepted measurement moves Onboarding0 to Onboarding1, and the second moves to
                // Finished, pushes the sketch to the active sketch and raises
                // HorizontalAxesDefined. Outside Measure3DFace the builder is cleared each time,
                // so onboarding measurements do not become geometry.
                if (_onboardingState == P2POnboardingState.Onboarding0)
                {
                    _shouldShowOnboardings = true;
                    _onboardingState = P2POnboardingState.Onboarding1;
                    if (Sketch.SketchType != SketchType.Measure3DFace)
                    {
                        CurrentP2PBuilder.Clear();
                    }
                }
                else if (_onboardingState == P2POnboardingState.Onboarding1)
                {
                    _onboardingState = P2POnboardingState.Finished;
                    _shouldShowOnboardings = true;
                    if (Sketch.SketchType != SketchType.Measure3DFace)
                    {
                        CurrentP2PBuilder.Clear();
                    }

                    // Runs only after the state is set to Finished, because UpdateActiveSketch
                    // copies nothing during onboarding outside Measure3DFace.
                    UpdateActiveSketch();

                    NotifyHorizontalAxesDefined();
                }

                UpdateUi();
            }
        }

        /// <summary>
        /// A listener to PointToSnapFound answers through here, either accepting the suggested
        /// point or keeping the measured one.
        /// </summary>
        public void HandleP2PSnapping(P2PSnappingEventArgs eventArgs, bool shouldSnapping)
        {
            if (shouldSnapping)
            {
                DoSnapping(eventArgs);
            }
            else
            {
                DontSnapping(eventArgs);
            }
        }

        public void HandleSecurePointButton()
        {
            if (SecurePointFunctionSelected)
            {
                if (SecurePointCanFinish)
                {
                    Done(false);
                }
            }
        }

        /// <summary>
        /// Line function: snapping onto the builder's first point adds it and finishes the line,
        /// and snapping onto its last point adds nothing. For example, with A, B, C, snapping to A
        /// closes the line and snapping to C does nothing. Area function: snapping onto the first
        /// or last point adds nothing and never finishes. Point function: both flags stay false, so
        /// only events are raised.
        /// </summary>
        protected virtual void DoSnapping(P2PSnappingEventArgs eventArgs)
        {
            bool closeCurrentBuilder = false;
            bool addPoint = false;
            if (LineFunctionSelected)
            {
                closeCurrentBuilder = eventArgs.IsFirstPointOfCurrentBuilder;
                addPoint = !eventArgs.IsLastPointOfCurrentBuilder;
            }

            if (AreaFunctionSelected)
            {
                addPoint = !eventArgs.IsLastPointOfCurrentBuilder && !eventArgs.IsFirstPointOfCurrentBuilder;
            }

            HandleP2PSketchPointForSnapping(eventArgs.PointToSnapTo, closeCurrentBuilder, addPoint);
        }

        /// <summary>
        /// Keeps the raw measured point and always adds it; the builder is finished only when the
        /// snap candidate was both its first and last point, as with a builder holding one point.
        /// </summary>
        public void DontSnapping(P2PSnappingEventArgs eventArgs)
        {
            HandleP2PSketchPointForSnapping(eventArgs.MeasuredPoint, eventArgs.IsFirstPointOfCurrentBuilder && eventArgs.IsLastPointOfCurrentBuilder, true);
        }

        /// <summary>
        /// The point is added before finishing so it is part of the data the builder hands to the
        /// sketch; the point function is never finished here.
        /// </summary>
        public void HandleP2PSketchPointForSnapping(SketchPoint sketchPoint, bool closeCurrentBuilder, bool addPoint)
        {
            if (addPoint)
            {
                CurrentP2PBuilder.AddPoint(sketchPoint);
            }

            if (closeCurrentBuilder && !PointFunctionSelected)
            {
                FinishCurrentBuilder();
            }

            NotifyFunctionChanged();
            NotifyDataChanged();
        }

        /// <summary>
        /// Switching functions first commits and clears the old builder, so its geometry reaches
        /// the local sketch before the builder is replaced.
        /// </summary>
        public void HandlePointButton()
        {
            if (PointFunctionSelected)
            {
            }
            else
            {
                FinishCurrentBuilder();
                CurrentP2PBuilder = new P2PPointBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                NotifyFunctionChanged();
            }
        }

        /// <summary>
        /// Pressing Line while the line function is active finishes the line when possible and
        /// keeps the same, now cleared, builder; otherwise the function is switched to line.
        /// </summary>
        public void HandleLineButton()
        {
            if (LineFunctionSelected)
            {
                if (LineCanFinish)
                {
                    FinishCurrentBuilder();
                    NotifyFunctionChanged();
                }
            }
            else
            {
                FinishCurrentBuilder();
                CurrentP2PBuilder = new P2PLineBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                NotifyFunctionChanged();
            }
        }

        /// <summary>
        /// Same toggle logic as HandleLineButton, for the area function; virtual so subclasses can
        /// change it.
        /// </summary>
        public virtual void HandleAreaButton()
        {
            if (AreaFunctionSelected)
            {
                if (AreaCanFinish)
                {
                    FinishCurrentBuilder();
                    NotifyFunctionChanged();
                }
            }
            else
            {
                FinishCurrentBuilder();
                CurrentP2PBuilder = new P2PAreaBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                NotifyFunctionChanged();
            }
        }

        /// <summary>
        /// Only builders created after this call receive the new converter, because each builder
        /// got the converter reference at its construction; Measure3DFace always uses the left
        /// side.
        /// </summary>
        public void CreateCoordinatorConverter(SketchType sketchType)
        {
            if (sketchType == SketchType.Facade)
            {
                CoordinateConverter = new FacadeCoordinateConverter();
            }
            else if (sketchType == SketchType.Excavation)
            {
                CoordinateConverter = new ExcavationCoordinateConverter();
            }
            else if (sketchType == SketchType.Measure3DFace)
            {
                CoordinateConverter = new Measure3DFaceCoordinateConverter(Face.LeftSide);
            }
            else
            {
                CoordinateConverter = new DefaultCoordinateConverter();
            }
        }

        /// <summary>
        /// With resetState, the converter restarts for the active sketch type, onboarding is turned
        /// off, an empty builder is set and undo history is dropped; without it, only the default
        /// builder is recreated. Both paths then adopt the active sketch and restart the
        /// sub-controllers, resetting the coordinate system only when resetState is true.
        /// </summary>
        public void UpdateWithActiveSketch(bool resetState = true)
        {
            if (resetState)
            {
                var sketchType = SketchService.ActiveSketch.SketchType;
                Logger.Info($"Reset and UpdateWithActiveSketch with sketchType {sketchType}");

                PolarConverter.Restart(sketchType);
                _onboardingState = P2POnboardingState.Finished;
                _shouldShowOnboardings = false;
                CurrentP2PBuilder = new P2PEmptyBuilder(PolarConverter, CoordinateConverter, _p2pSnappingEnabled);
                _undoStack.ClearHistory();
            }
            else
            {
                CurrentP2PBuilder = CreateDefaultBuilder();
            }

            Sketch = SketchService.ActiveSketch;

            UpdateRelocation(resetState);
        }

        /// <summary>
        /// The builder is cleared even when the onboarding gate blocks the commit, so builder data
        /// from an unfinished onboarding is discarded.
        /// </summary>
        protected void FinishCurrentBuilder()
        {
            UpdateSketchWithCurrentP2PBuilder();
            CurrentP2PBuilder.Clear();
        }

        /// <summary>
        /// Merges builder output into the local sketch, skipping points already present at the same
        /// position and polygons whose Id already exists.
        /// </summary>
        private void UpdateSketchWithCurrentP2PBuilder()
        {
            if (_onboardingState == P2POnboardingState.Finished || Sketch.SketchType == SketchType.Measure3DFace)
            {
                Logger.Info("UpdateSketchWithCurrentP2PBuilder");

                var p2PSketch = CurrentP2PBuilder.GetData();

                foreach (SketchPoint point in p2PSketch.Points)
                {
                    if (!Sketch.Points.Any(sketchPoint => SketchPoint.IsSamePosition(sketchPoint, point)))
                    {
                        Sketch.AddPoint(point);
                    }
                }

                foreach (var polygon in p2PSketch.Polygons)
                {
                    if (!Sketch.Polygons.Any(sketchPolygon => sketchPolygon.Id.Equals(polygon.Id)))
                    {
                        Sketch.AddUpdatePolygon(polygon);
                    }
                }
            }
        }

        /// <summary>
        /// Copies session items from the local sketch into the active sketch as new point instances
        /// tagged with the converter's current sensor location Id. For example, with
        /// _pointIndexAtSessionStart 3 and five local points, only points 3 and 4 are considered,
        /// and each is skipped if the active sketch already has one at that position.
        /// </summary>
        private void UpdateActiveSketch()
        {
            if (_onboardingState == P2POnboardingState.Finished || Sketch.SketchType == SketchType.Measure3DFace)
            {
                Logger.Info("UpdateActiveSketch");
                var count = Sketch.Points.Count;
                for (int i = _pointIndexAtSessionStart; i < count; i++)
                {
                    SketchPoint point = Sketch.Points[i];
                    if (!SketchService.ActiveSketch.Points.Any(sketchPoint => SketchPoint.IsSamePosition(sketchPoint, point)))
                    {
                        SketchService.ActiveSketch.AddPoint(new SketchPoint(point.X, point.Y, point.Z) { IsMeasured = point.IsMeasured, SensorLocation = PolarConverter?.SensorLocation?.Id });
                    }
                }

                // Polygons are matched by Id, starting at the polygon session index.
                int polygonCount = Sketch.Polygons.Count;
                for (int i = _polygonIndexAtSessionStart; i < polygonCount; i++)
                {
                    SketchPolygon polygon = Sketch.Polygons[i];
                    if (!SketchService.ActiveSketch.Polygons.Any(sketchPolygon => sketchPolygon.Id.Equals(polygon.Id)))
                    {
                        // The polygon is rebuilt from copies of its line end points, so it gets a
                        // new SketchPolygon instance. It keeps the Id of the local polygon.
                        var newSketchPolygon = new SketchPolygon { Id = polygon.Id };
                        foreach (var line in polygon.PolyLines)
                        {
                            var sketchPoint1 = new SketchPoint(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z) { IsMeasured = line.StartPoint.IsMeasured, SensorLocation = PolarConverter?.SensorLocation?.Id };
                            var sketchPoint2 = new SketchPoint(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z) { IsMeasured = line.EndPoint.IsMeasured, SensorLocation = PolarConverter?.SensorLocation?.Id };

                            var sketchLine = new SketchLine(sketchPoint1, sketchPoint2);
                            newSketchPolygon.PolyLines.Add(sketchLine);
                        }

                        SketchService.ActiveSketch.AddUpdatePolygon(newSketchPolygon);
                    }
                }

                // Add excavation from P2P sketch when active sketch has no excavation
                if (SketchService.ActiveSketch.Excavation == null && Sketch.Excavation != null)
                {
                    SketchService.ActiveSketch.AddUpdateExcavation(Sketch.Excavation);
                }

                // Sensor locations are synced on every push so the copied points' SensorLocation
                // Ids can be resolved in the active sketch.
                UpdateActiveSketchSensorLocations();
            }
        }

        /// <summary>
        /// Adds local sensor locations whose Id is not yet in the active sketch.
        /// </summary>
        private void UpdateActiveSketchSensorLocations()
        {
            foreach (SensorLocation sensorLocation in Sketch.SensorLocations)
            {
                if (!SketchService.ActiveSketch.SensorLocations.Any(location => location.Id.Equals(sensorLocation.Id)))
                {
                    SketchService.ActiveSketch.AddSensorLocation(sensorLocation);
                }
            }
        }

        /// <summary>
        /// Called only after a secure station finishes; points are matched by position, not by
        /// identity.
        /// </summary>
        private void UpdateActiveSketchSecurePoints()
        {
            foreach (SketchPoint securePoint in Sketch.SecurePoints)
            {
                if (!SketchService.ActiveSketch.SecurePoints.Any(point => SketchPoint.IsSamePosition(point, securePoint)))
                {
                    SketchService.ActiveSketch.AddSecurePoint(securePoint);
                }
            }
        }

        /// <summary>
        /// Builds a new sketch for display. During onboarding, except in Measure3DFace, only the
        /// sketch type is set. Otherwise it holds the local points, local polygons reduced to fully
        /// measured lines, the builder's pending data unfiltered, the excavation outline as a
        /// polygon and the sensor locations.
        /// </summary>
        public Sketch GetSketch()
        {
            var result = new Sketch { SketchType = Sketch.SketchType };
            if (_onboardingState == P2POnboardingState.Finished || Sketch.SketchType == SketchType.Measure3DFace)
            {
                foreach (var point in Sketch.Points)
                {
                    result.AddPoint(point);
                }

                foreach (var polygon in Sketch.Polygons)
                {
                    // For example, a polygon with lines A-B and B-C where C is not measured keeps
                    // only A-B; Id and RoomHeight carry over.
                    var measuredPolygon = new SketchPolygon { Id = polygon.Id, RoomHeight = polygon.RoomHeight, PolyLines = new XmlSerializableList<SketchLine>(polygon.PolyLines.Where(line => line.StartPoint.IsMeasured && line.EndPoint.IsMeasured).ToList()) };
                    result.AddUpdatePolygon(measuredPolygon);
                }

                var p2pBuilderSketch = CurrentP2PBuilder.GetData();
                foreach (var point in p2pBuilderSketch.Points)
                {
                    result.AddPoint(point);
                }

                foreach (var polygon in p2pBuilderSketch.Polygons)
                {
                    result.AddUpdatePolygon(polygon);
                }

                if (Sketch.Excavation?.Outline != null)
                {
                    result.AddUpdatePolygon(Sketch.Excavation.Outline);
                }

                foreach (var sensorLocation in Sketch.SensorLocations)
                {
                    result.AddSensorLocation(sensorLocation);
                }

                // Secure points are shown only while the secure station or relocation is active,
                // merging the local sketch's and the controller's points by position.
                if (SecurePointFunctionSelected || RelocationFunctionSelected)
                {
                    foreach (var point in Sketch.SecurePoints)
                    {
                        result.AddSecurePoint(point);
                    }

                    foreach (var securePoint in _secureStationController.SecurePoints)
                    {
                        if (!result.SecurePoints.Any(point => SketchPoint.IsSamePosition(point, securePoint)))
                        {
                            result.AddSecurePoint(securePoint);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Commits the builder without clearing it, then pushes to the active sketch; a later
        /// commit of the same builder is deduplicated by position and Id.
        /// </summary>
        public void SaveMeasurementsToSketch()
        {
            UpdateSketchWithCurrentP2PBuilder();
            UpdateActiveSketch();
        }

        /// <summary>
        /// Dropping the history makes steps taken before this point unreachable by Undo.
        /// </summary>
        public void FinalizeRelocation()
        {
            Logger.Info("FinalizeRelocation");
            _undoStack.ClearHistory();
        }

        /// <summary>
        /// If a secure station or relocation can be finished, only that happens and the builder,
        /// session indices and converter stay as they are. Otherwise the builder is committed and
        /// pushed unless read-only, the converter restarts unless keepController, and a new session
        /// starts.
        /// </summary>
        public void Done(bool keepController = false)
        {
            Logger.Info("Done");
            var finished = FinishFunctionIfPossible();
            if (!finished)
            {
                if (!ReadOnlyMode)
                {
                    Logger.Info("Done - is not in ReadOnlyMode, finish builder and update sketch");
                    FinishCurrentBuilder();
                    UpdateActiveSketch();
                }

                if (!keepController && !ReadOnlyMode)
                {
                    Logger.Info("Done - is not in ReadOnlyMode and keepController is false, restart polar converter");
                    CurrentP2PBuilder = CreateDefaultBuilder();
                    PolarConverter.Restart(CurrentSketchType);
                }

                // For example, with seven local points, the next UpdateActiveSketch starts copying
                // at index 7.
                _pointIndexAtSessionStart = Sketch.Points.Count;
                _polygonIndexAtSessionStart = Sketch.Polygons.Count;
                _undoStack.ClearHistory();
            }
        }

        /// <summary>
        /// The secure station takes precedence; when neither workflow is active nothing happens.
        /// </summary>
        public void CancelRelocation()
        {
            if (_secureStationController.IsActive)
            {
                Logger.Info("CancelRelocation - cancel SecureStation");
                _secureStationController.Cancel();
            }
            else if (_relocationController.IsActive)
            {
                Logger.Info("CancelRelocation - cancel Relocation");
                _relocationController.Cancel();
            }
        }

        /// <summary>
        /// Finishing a secure station stores a memento flagged as a secure station, which is how
        /// Undo recognises this step. Finishing relocation drops the history.
        /// </summary>
        public bool FinishFunctionIfPossible()
        {
            Logger.Info("FinishFunctionIfPossible");
            if (_secureStationController.IsActive && _secureStationController.CanFinish)
            {
                Logger.Info("FinishFunctionIfPossible - finish SecureStation");
                StoreMemento(true);
                _secureStationController.Done();
                UpdateActiveSketchSecurePoints();
                UpdateUi();
                return true;
            }

            if (_relocationController.IsActive && _relocationController.CanFinish)
            {
                Logger.Info("FinishFunctionIfPossible - finish Relocation");
                _relocationController.Done();
                _undoStack.ClearHistory();
                UpdateUi();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts an empty local sketch of the active type. Facade and Measure3DFace sketches begin
        /// at Onboarding0 and need two measurements before geometry is kept; other types start
        /// Finished.
        /// </summary>
        public void Restart()
        {
            SketchType sketchType = SketchService.ActiveSketch.SketchType;
            Logger.Info($"Restart with sketch typ {sketchType}");

            CurrentP2PBuilder = CreateDefaultBuilder();

            Sketch = new Sketch { SketchType = sketchType };
            _pointIndexAtSessionStart = 0;
            _polygonIndexAtSessionStart = 0;
            _onboardingState = P2POnboardingState.Finished;
            if (Sketch.SketchType == SketchType.Facade || Sketch.SketchType == SketchType.Measure3DFace)
            {
                _onboardingState = P2POnboardingState.Onboarding0;
            }
            _shouldShowOnboardings = true;
            _undoStack.ClearHistory();

            UpdateRelocation();
        }

        /// <summary>
        /// Records the local sketch, builder values and function, onboarding state, sub-controller
        /// counts and selected relocation point, so Undo can rebuild the builder and reselect the
        /// point.
        /// </summary>
        private void StoreMemento(bool wasSecureStation = false)
        {
            var m = new P2PMemento();
            m._sketch = Sketch;
            m._values = CurrentP2PBuilder.Values;
            m._measurementFunction = CurrentP2PBuilder.CurrentFunction;
            m._onboardingState = _onboardingState;
            m._wasSecureStation = wasSecureStation;
            m._currentRelocationPointCount = _relocationController.MeasuredSecurePoints.Count;
            m._currentSecurePointCount = _secureStationController.SecurePointCount;
            m._lastSelectedRelocationPoint = _relocationController.SelectedPoint;
            _undoStack.StoreMemento(m);
        }

         /// <summary>
         /// Used after VerifyUndoSecurePoints to undo a finished secure station after all.
         /// </summary>
         public void UndoSecurePoints()
        {
            Undo(true);
        }
        
        /// <summary>
        /// Does nothing on empty history. An unforced undo of a finished secure station only raises
        /// VerifyUndoSecurePoints. Otherwise it removes the added secure points from the active
        /// sketch, then pops a memento and restores the sketch, the builder, onboarding and both
        /// sub-controllers.
        /// </summary>
        public void Undo(bool forceUndoSecurePoints = false)
        {
            Logger.Info($"Undo - forceUndoSecurePoints: {forceUndoSecurePoints}");
            if (_undoStack.GetHistoryCount() > 0)
            {
                var memento = _undoStack.GetActiveMemento();
                if (memento._wasSecureStation)
                {
                    if (!forceUndoSecurePoints)
                    {
                        NotifyUndoSecurePoints();
                        return;
                    }

                    // For example, if the active sketch has S1, S2 and S3 and the memento's sketch
                    // has only S1, then S2 and S3 are removed and one memento is popped for each,
                    // before the final pop below.
                    var pointsToDelete = SketchService.ActiveSketch.SecurePoints.Where(point => !memento._sketch.SecurePoints.Any(tempPoint => SketchPoint.IsSamePosition(point, tempPoint))).ToList();
                    foreach (var pointToDelete in pointsToDelete)
                    {
                        _undoStack.UndoMemento();
                        SketchService.ActiveSketch.RemoveSecurePoint(pointToDelete);
                    }
                }

                memento = _undoStack.UndoMemento();
                Sketch = memento._sketch;

                // There is no default case: for other functions the current builder is kept and
                // only its values are replaced.
                switch (memento._measurementFunction)
                {
                    case MeasurementFunction.Point:
                        CurrentP2PBuilder = new P2PPointBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                        break;
                    case MeasurementFunction.Line:
                        CurrentP2PBuilder = new P2PLineBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                        break;
                    case MeasurementFunction.Area:
                        CurrentP2PBuilder = new P2PAreaBuilder(PolarConverter, CoordinateConverter, P2PSnappingEnabled);
                        break;
                }

                CurrentP2PBuilder.Values = memento._values;

                // Onboarding is rolled back only while in Onboarding1 or in a Measure3DFace
                // sketch; a finished onboarding in other sketches stays finished.
                if (_onboardingState == P2POnboardingState.Onboarding1 || Sketch.SketchType == SketchType.Measure3DFace)
                {
                    _onboardingState = memento._onboardingState;
                    if (_onboardingState == P2POnboardingState.Onboarding0)
                    {
                        // Restart replaces the sketch and builder restored above with an empty
                        // sketch at Onboarding0.
                        Restart();
                    }
                }

                if (_secureStationController.IsActive)
                {
                    _secureStationController.Undo(Sketch);
                }
                else
                {
                    // Outside an active secure station, the controller restarts on the restored
                    // sketch without resetting the coordinate system.
                    _secureStationController.Restart(Sketch, false);
                }

                if (_relocationController.IsActive)
                {
                    _relocationController.Undo(Sketch);
                    if (memento._lastSelectedRelocationPoint != null)
                    {
                        _relocationController.SelectSecurePoint(memento._lastSelectedRelocationPoint);
                    }
                }
                else
                {
                    // The converter is stepped back only outside relocation; during relocation the
                    // relocation controller undoes its own measurement instead.
                    PolarConverter.Undo();
                    _relocationController.Restart(Sketch);
                }

                UpdateUi();
            }
        }

        private void NotifyUndoSecurePoints()
        {
            VerifyUndoSecurePoints?.Invoke(this, EventArgs.Empty);
        }

        public void StartSecureLocation()
        {
            _secureStationController.Start();
        }

        /// <summary>
        /// Relocation begins with the active sketch's first secure point, or null if it has none;
        /// the failure path of OnRelocationFinished calls this without leveling.
        /// </summary>
        public void StartRelocation(bool doLeveling = true)
        {
            if (doLeveling) NotifyStartLeveling();
            _relocationController.Start(SketchService.ActiveSketch.SecurePoints.FirstOrDefault());
        }

        public bool IsCurrentRelocationPoint(SketchPoint securePointSketchPoint)
        {
            return SketchPoint.IsSamePosition(securePointSketchPoint, _relocationController.SelectedPoint);
        }

        public bool IsMeasured(SketchPoint securePoint)
        {
            return _relocationController.IsMeasured(securePoint);
        }

        /// <summary>
        /// Both sub-controllers are pointed at the current local sketch; the coordinate system is
        /// reset only when asked.
        /// </summary>
        private void UpdateRelocation(bool resetCoordinateSystem = true)
        {
            _secureStationController.Restart(Sketch, resetCoordinateSystem);
            _relocationController.Restart(Sketch);
        }

        /// <summary>
        /// Snap candidates are free points and each polyline's start point; an open polygon also
        /// adds its last end point. For example, open A-B, B-C yields A, B, C, and a closed polygon
        /// yields start points only. Duplicates are not removed.
        /// </summary>
        private List<Point3D> GetAllSketchPoints()
        {
            var result = new List<Point3D>();
            result.AddRange(Sketch.Points.Select(p => new Point3D(p.X, p.Y, p.Z)));
            foreach (var polygon in Sketch.Polygons)
            {
                result.AddRange(polygon.PolyLines.Select(l => l.StartPoint).Select(p => new Point3D(p.X, p.Y, p.Z)));

                if (!polygon.IsClosed && polygon.PolyLines.Any())
                {
                    var lastPoint = polygon.PolyLines.Last().EndPoint;
                    result.Add(new Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z));
                }
            }

            return result;
        }

        protected void NotifyFunctionChanged()
        {
            FunctionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyHorizontalAxesDefined()
        {
            HorizontalAxesDefined?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// FunctionChanged is raised before DataChanged.
        /// </summary>
        private void UpdateUi()
        {
            NotifyFunctionChanged();
            NotifyDataChanged();
        }

        /// <summary>
        /// Subscribes to objects that live as long as this controller; PolarConverter is never
        /// replaced, so its subscription stays valid.
        /// </summary>
        private void SetupBindings()
        {
            _secureStationController.DataChanged += OnSecureStationDataChanged;
            _secureStationController.SecureStationFinished += OnSecureStationFinished;
            _relocationController.ElementsChanged += OnElementsChanged;
            _relocationController.RelocationFinished += OnRelocationFinished;
            PolarConverter.SensorLocationDefined += OnSensorLocationDefined;
        }

        private void OnRelocationFinished(object sender, SensorLocationDefinedEventArgs e)
        {
            Logger.Info($"Relocation finished - AccuracyAdapted: {e.Result.AccuracyAdapted}, StationingResult: {e.Result.StationingResult}");
            
            // On success, the converter moves to the new location, which is recorded in both
            // sketches, and the line function is armed again. On failure, relocation starts again
            // without leveling and listeners get AccuracyLevel.Bad.
            if(e.Result.StationingResult == StationingResult.OneSolution)
            {
                var sensorLocation = e.Result.Location;

                // The converter moves first, so the new location recorded below and the builder
                // created by HandleLineButton use the relocated station.
                PolarConverter.Relocate(sensorLocation);

                // Added directly to the local list, then copied to the active sketch when its Id
                // is new there.
                Sketch.SensorLocations.Add(sensorLocation);
                UpdateActiveSketchSensorLocations();

                // Finishes or replaces the current builder so measuring resumes with the line
                // function.
                HandleLineButton();
                // AccuracyAdapted true maps to Low, false to High.
                NotifyRelocationFinished(e.Result.AccuracyAdapted ? AccuracyLevel.Low : AccuracyLevel.High);
            }
            else
            {
                StartRelocation(false);
                NotifyRelocationFinished(AccuracyLevel.Bad);
            }
        }

        private void OnElementsChanged(object sender, EventArgs e)
        {
            UpdateUi();
        }

        private void OnSecureStationDataChanged(object sender, EventArgs e)
        {
            UpdateUi();
        }

        private void OnSecureStationFinished(object sender, EventArgs e)
        {
            UpdateUi();
            NotifySecureStationFinished();
        }

        /// <summary>
        /// Records the converter's new sensor location in the local sketch unless one with the same
        /// Id is already there.
        /// </summary>
        private void OnSensorLocationDefined(object sender, EventArgs e)
        {
            if (Sketch != null && !Sketch.SensorLocations.Any(location => PolarConverter.SensorLocation.Id.Equals(location.Id)))
            {
                Sketch.AddSensorLocation(PolarConverter.SensorLocation);
            }
        }

        private void NotifyRelocationFinished(AccuracyLevel level)
        {
            RelocationFinished?.Invoke(this, level);
        }

        private void NotifySecureStationFinished()
        {
            SecureStationFinished?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyStartLeveling()
        {
            StartLeveling?.Invoke(this, EventArgs.Empty);
        }
    }
}
