/*
 * Runs a laser-and-IMU measuring session that builds a sketch polygon from front distance
 * measurements. Start clears the sketch builder, turns the front laser on and can start an
 * ImuTracker, whose callback updates the current angle and decides whether a measurement may be
 * taken. Each HandleDistPressed takes one front measurement and hands it to the builder. Finish
 * closes the polygon and passes it to the sketch service, while Abort discards everything. A state
 * field records the session phase, and the MeasurementChanged and ImuDataChanged events tell
 * listeners about builder changes and new IMU samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Imu
{
    public class ImuController : IImuController
    {
        /// <summary>
        /// Passed to the sketch builder when it is constructed.
        /// </summary>
        public const int MaxLineCount = 20;

        private readonly IImuSensor _sensor;
        private readonly ImuSketchBuilder _sketchBuilder;
        private readonly ISketchService _sketchService;
        /// <summary>
        /// Null when tracking was not requested at Start, or after StopImuTracking; Pause and
        /// Resume check for null before using it.
        /// </summary>
        private ImuTracker _tracker;

        private ImuControllerState _state;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (ImuController));
        /// <summary>
        /// One instance, changed in place by HandleImuData; CurrentImuAngle returns this same
        /// object.
        /// </summary>
        private readonly EulerAngle _currentImuAngle = new EulerAngle();
        /// <summary>
        /// Starts false. Start sets it to true when tracking is off; otherwise only IMU samples set
        /// it, so HandleDistPressed throws until a sample with a valid orientation arrives.
        /// </summary>
        private bool _isMeasurementAllowed;
        private ELaserDistanceOffset _laserDistanceOffset;

        public event EventHandler MeasurementChanged;
        public event EventHandler ImuDataChanged;

        public ImuController(IImuSensor sensor, ICeresSolver solver, ISketchService sketchService)
        {
            _sensor = sensor;
            _sketchService = sketchService;
            _sketchBuilder = new ImuSketchBuilder(solver, MaxLineCount);
            // Default offset; it is passed to every front measurement and can be changed through
            // LaserDistanceOffset.
            _laserDistanceOffset = ELaserDistanceOffset.SecondSight;
        }

        public IList<ImuSketchMeasurement> Measurements
        {
            get { return _sketchBuilder.Measurements; }
        }

        public int LineCount
        {
            get { return _sketchBuilder.LineCount; }
        }

        public double YawOffset
        {
            get { return _sketchBuilder.YawOffset; }
        }

        public bool IsHeightMeasured
        {
            get { return _sketchBuilder.ContainsHeightMeasurement; }
        }

        /// <summary>
        /// Sets the state to CheckingMeasurements, which Continue can leave. The closing-distance
        /// result comes from the builder's EstimateSigns; its angle result is not passed on. The
        /// display result comes from checking the stored orientations in AreOrientationsValid.
        /// </summary>
        public void HasDeviceOrientationViolation(out bool validDisplayOrientation, out bool validClosingDistance)
        {
            _state = ImuControllerState.CheckingMeasurements;
            bool validAngle;
            _sketchBuilder.EstimateSigns(out validAngle, out validClosingDistance);
            validDisplayOrientation = AreOrientationsValid();
        }

        public ImuSketchMeasurement LastHeightMeasurement
        {
            get
            {
                return _sketchBuilder.LastHeightMeasurement;
            }
        }

        public ImuControllerState State
        {
            get { return _state; }
        }

        internal ImuSketchBuilder SketchBuilder
        {
            get { return _sketchBuilder; }
        }

        public EulerAngle CurrentImuAngle
        {
            get { return _currentImuAngle; }
        }

        public bool IsMeasurementAllowed
        {
            get { return _isMeasurementAllowed; }
        }

        public ELaserDistanceOffset LaserDistanceOffset
        {
            get
            {
                return _laserDistanceOffset;
            }
            set
            {
                _laserDistanceOffset = value;
            }
        }

        /// <summary>
        /// The order matters: the builder is reset and listeners are notified before tracking
        /// starts, so they see an empty measurement list. Each call with tracking creates a new
        /// tracker.
        /// </summary>
        public void Start(bool imuTracking)
        {
            _sketchBuilder.Reset();
            LaserOn();
            _state = ImuControllerState.StartedIdle;
            NotifyMeasurementChanged();
            if (imuTracking)
            {
                _tracker = new ImuTracker(_sensor);
                _tracker.Start(HandleImuData);
            }
            else
            {
                _isMeasurementAllowed = true;
            }
        }

        /// <summary>
        /// Valid when the absolute pitch exceeds GradToRad(75), or when the absolute roll lies
        /// between π/4 and 3π/4 inclusive. For example, roll = π/2 ≈ 1.571 is valid at any pitch,
        /// while roll = 0 with pitch = 0 is not.
        /// </summary>
        internal static bool IsDisplayOrientationValid(double roll, double pitch)
        {
            var maxPitch = UnitConverter.GradToRad(75);
            return Math.Abs(pitch) > maxPitch || (roll >= Math.PI / 4 && roll <= Math.PI / 4 * 3) || (-roll >= Math.PI / 4 && -roll <= Math.PI / 4 * 3);
        }

        /// <summary>
        /// Uses the room height only if a height measurement exists, and joins the last point onto
        /// the first.
        /// </summary>
        public void Finish()
        {
            _state = ImuControllerState.CreatingSketch;
            Finish(IsHeightMeasured, true);
        }

        /// <summary>
        /// Tracking is stopped before the laser is turned off. The state becomes Ready only after
        /// the polygon has been built and handed to the service; if ClosePolygon throws, the state
        /// stays CreatingSketch.
        /// </summary>
        internal void Finish(bool useRoomHeight, bool lastPointOnFirstPoint)
        {
            StopImuTracking();
            LaserOff();
            SketchPolygon polygon = _sketchBuilder.ClosePolygon(useRoomHeight, lastPointOnFirstPoint);
            _sketchService.AddUpdatePolygon(polygon);
            NotifyMeasurementChanged();
            _state = ImuControllerState.Ready;
        }

        /// <summary>
        /// Failures are only logged, so Finish and Abort still go on to their remaining steps.
        /// </summary>
        public void LaserOff()
        {
            try
            {
                _sensor.LaserOff();
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to turn laser off!", e);
            }
        }

        /// <summary>
        /// Discards all measurements without sending a polygon to the sketch service.
        /// </summary>
        public void Abort()
        {
            StopImuTracking();
            LaserOff();
            _sketchBuilder.Reset();
            NotifyMeasurementChanged();
            _state = ImuControllerState.Ready;
        }

        public void AddMeasurement(DistoCoreEdmMeasurement measurement)
        {
            _sketchBuilder.AddMeasurement(measurement);
            NotifyMeasurementChanged();
        }

        /// <summary>
        /// Throws before any state change when measuring is not allowed. A failed measurement is
        /// logged and rethrown, but the finally block still turns the laser back on and returns to
        /// StartedIdle.
        /// </summary>
        public void HandleDistPressed()
        {
            if (!_isMeasurementAllowed)
            {
                throw new InvalidOperationException();
            }

            try
            {
                _state = ImuControllerState.Measuring;
                DistoCoreEdmMeasurement measurement = _sensor.PerformFrontMeasurement(_laserDistanceOffset);
                AddMeasurement(measurement);
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to perform measurement!", e);
                throw;
            }
            finally
            {
                LaserOn();
                _state = ImuControllerState.StartedIdle;
            }
        }

        public void RemoveLastMeasurement()
        {
            _sketchBuilder.RemoveLastMeasurement();
            NotifyMeasurementChanged();
        }

        /// <summary>
        /// Only acts after a check or a finish attempt. It returns to StartedIdle first so that
        /// Resume's state test passes.
        /// </summary>
        public void Continue()
        {
            if (_state == ImuControllerState.CheckingMeasurements ||
                _state == ImuControllerState.CreatingSketch)
            {
                _state = ImuControllerState.StartedIdle;
                Resume();
            }
        }

        /// <summary>
        /// Restarts the existing tracker with the same callback. After Finish or Abort the tracker
        /// is null, so this does nothing.
        /// </summary>
        public void Resume()
        {
            if (_state == ImuControllerState.StartedIdle ||
                _state == ImuControllerState.Measuring)
            {
                if (_tracker != null)
                {
                    LaserOn();
                    _tracker.Start(HandleImuData);
                }
            }
        }

        /// <summary>
        /// Keeps the tracker reference so Resume can restart it; the laser is left as it is.
        /// </summary>
        public void Pause()
        {
            if (_tracker != null)
            {
                _tracker.Stop();
            }
        }

        /// <summary>
        /// Height measurements are skipped, so the logged number counts only non-height
        /// measurements. For the sequence [wall, height, bad wall] the log says "2. measurement".
        /// With no measurements the result is true.
        /// </summary>
        private bool AreOrientationsValid()
        {
            bool valid = true;

            var validOrientations = new List<bool>(Measurements.Count);
            foreach (ImuSketchMeasurement measurement in Measurements)
            {
                if (measurement.IsHeight) continue;
                // For this sequence, index 0 is read as roll and index 1 as pitch, the same as in
                // HandleImuData.
                double[] angles = measurement.ImuQuaternion.ToEuler(Quaternion.RotSequence.XYZ);
                double pitch = angles[1];
                double roll = angles[0];

                validOrientations.Add(IsDisplayOrientationValid(roll, pitch));
            }
            for (int i = 0; i < validOrientations.Count; i++)
            {
                bool validOrientation = validOrientations[i];
                if (!validOrientation)
                {
                    valid = false;
                    Logger.Info(String.Format("{0}. measurement has an orientation violation", i + 1));
                }
            }

            return valid;
        }

        /// <summary>
        /// Tracker callback for each sample: it stores yaw, pitch and roll, recomputes whether
        /// measuring is allowed, then notifies listeners.
        /// </summary>
        private void HandleImuData(Quaternion imuQuaternion)
        {
            Logger.Info(String.Format("IMU: {0}", imuQuaternion));

            double[] angles = imuQuaternion.ToEuler(Quaternion.RotSequence.XYZ);
            Logger.Info(String.Format("Angles: roll={0}, pitch={1}, yaw={2}", angles[0], angles[1], angles[2]));

            _currentImuAngle.Yaw = angles[2];
            _currentImuAngle.Pitch = angles[1];
            _currentImuAngle.Roll = angles[0];

            _isMeasurementAllowed = IsDisplayOrientationValid(_currentImuAngle.Roll, _currentImuAngle.Pitch);

            NotifyImuDataChanged();
        }

        private void LaserOn()
        {
            try
            {
                _sensor.FrontLaserOn();
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to turn laser on!", e);
            }
        }

        /// <summary>
        /// Clearing the reference makes later Pause and Resume calls do nothing until Start creates
        /// a new tracker.
        /// </summary>
        private void StopImuTracking()
        {
            if (_tracker != null)
            {
                _tracker.Stop();
                _tracker = null;
            }
        }

        /// <summary>
        /// Raised only when there is a subscriber, with empty event arguments.
        /// </summary>
        private void NotifyImuDataChanged()
        {
            if (ImuDataChanged != null)
            {
                ImuDataChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyMeasurementChanged()
        {
            if (MeasurementChanged != null)
            {
                MeasurementChanged(this, EventArgs.Empty);
            }
        }
    }
}
