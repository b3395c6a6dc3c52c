/*
 * Runs a three-position leveling sequence on the sensor's FTA. StartLeveling registers
 * UpdateOrientation as the per-sample callback. Each sample is checked against the inclination
 * limits, and from position 2 onward also against the rotation limit. Once values hold steady in
 * the settle checker, a measurement runs on a background task and moves the state on. _state is
 * written both by the callback and by those tasks. StateChanged reports each transition, and
 * AnglesChanged fires after every sample.
 */
using System;
using System.Threading.Tasks;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.P2P
{
    public class ArgosLevelingController
    {
        /// <summary>
        /// 0.1 grad in radians; passed with SettleTimeMs to the settle checker used while waiting
        /// for each position.
        /// </summary>
        private static readonly double InclinationTolerance = UnitConverter.GradToRad(0.1);

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ArgosLevelingController));

        /// <summary>
        /// 5 grad for each inclination axis and 7 grad (about 0.110 rad) for deviation from the
        /// rotation target, compared as absolute values by IsInRange.
        /// </summary>
        private static readonly double InclinationLimit = UnitConverter.GradToRad(5.0);
        private static readonly double RotationLimit = UnitConverter.GradToRad(7.0);

        private const int SettleTimeMs = 1000;

        private readonly IDistoSensor _sensor;

        private ELevelingControllerState _state;
        private FtaOrientation _currentOrientation;
        private double _hzStart;
        private double _rotationTarget;

        private readonly TimespanTwoValueChecker _timespanTwoValueChecker;

        public event EventHandler AnglesChanged;

        public event EventHandler StateChanged;

        public ArgosLevelingController(IDistoSensor sensor)
        {
            _sensor = sensor;

            _state = ELevelingControllerState.Idle;
            _timespanTwoValueChecker = new TimespanTwoValueChecker(SettleTimeMs, InclinationTolerance);
        }

        public FtaOrientation CurrentOrientation => _currentOrientation;

        /// <summary>
        /// Remaining turn to the current target, relative to the Hz captured at position 1.
        /// Example: with _hzStart 0.2 rad, a 90 grad target (1.571 rad) and current Hz 1.7 rad, the
        /// result is 0.071 rad, which is inside RotationLimit.
        /// </summary>
        public double CurrentRotation => Angle.NormalRelative(_hzStart + _rotationTarget - _currentOrientation.Angles.Hz);

        public bool IsInclinationInRange => IsLongitudinalInclinationInRange && IsTransverseInclinationInRange;

        public bool IsLongitudinalInclinationInRange => IsInRange(_currentOrientation.Inclination.Longitudinal, InclinationLimit);

        public bool IsTransverseInclinationInRange => IsInRange(_currentOrientation.Inclination.Transverse, InclinationLimit);

        public bool IsRotationInRange => IsInRange(CurrentRotation, RotationLimit);

        public ELevelingControllerState State => _state;

        private bool IsInRange(double angle, double limit)
        {
            // Inclusive bound, so a value exactly equal to the limit counts as in range.
            return Math.Abs(angle) <= limit;
        }

        /// <summary>
        /// Returns silently when the FTA is not commanded. Tracking starts before _state is set, so
        /// samples arriving in between fall through the switch. Exceptions are only logged, so the
        /// state may already read WaitingForPosition1 even if StartFtaLeveling throws.
        /// </summary>
        public void StartLeveling()
        {
            if (!CheckConnectionState())
            {
                return;
            }

            Logger.Info("Start FTA leveling");

            try
            {
                _sensor.StartFtaOrientationTracking(UpdateOrientation);

                _state = ELevelingControllerState.WaitingForPosition1;

                _sensor.StartFtaLeveling();

                NotifyStateChanged();
            }
            catch (Exception e)
            {
                Logger.Warn("Error during StartLeveling()", e);
            }
        }

        /// <summary>
        /// Restarts the sequence at position 1 without restarting orientation tracking, so it
        /// depends on tracking started earlier by StartLeveling. _hzStart and _rotationTarget keep
        /// their old values until MeasurePosition1 runs again.
        /// </summary>
        public void ContinueLeveling()
        {
            if (!CheckConnectionState())
            {
                return;
            }

            Logger.Info("Continue FTA leveling");

            try
            {
                _state = ELevelingControllerState.WaitingForPosition1;

                _sensor.ResetFtaLeveling();
                _sensor.StartFtaLeveling();

                NotifyStateChanged();
            }
            catch (Exception e)
            {
                Logger.Warn("Error during ContinueLeveling()", e);
            }
        }

        /// <summary>
        /// Only stops tracking; _state is left as it was and StateChanged is not raised.
        /// </summary>
        public void StopLeveling()
        {
            try
            {
                _sensor.StopFtaOrientationTracking();
            }
            catch (Exception e)
            {
                Logger.Warn("Error during StopLeveling()", e);
            }
        }

        /// <summary>
        /// Only the two commanded states count as connected, and any exception while reading the
        /// state yields false.
        /// </summary>
        public bool CheckConnectionState()
        {
            try
            {
                var state = _sensor.GetFtaConnectionState();

                return state == EFtaConnectionStates.DeviceOnAndCommanded || state == EFtaConnectionStates.AlreadyCommanded;
            }
            catch (Exception e)
            {
                Logger.Warn("Error during DistoSensor.GetFtaConnectionState()", e);
            }

            return false;
        }

        /// <summary>
        /// Sensor callback for each orientation sample. Any failure in a step sets Error.
        /// AnglesChanged is still raised afterward, even in that case.
        /// </summary>
        private void UpdateOrientation(FtaOrientation orientation)
        {
            _currentOrientation = orientation;

            try
            {
                switch (_state)
                {
                    // Watches both inclinations. Leaving range resets the checker, so the settle
                    // period starts over.
                    case ELevelingControllerState.WaitingForPosition1:
                        if (IsInclinationInRange)
                        {
                            if (_timespanTwoValueChecker.Check(_currentOrientation.Inclination.Transverse, _currentOrientation.Inclination.Longitudinal))
                            {
                                // Switching to a Settling state before the task starts makes later
                                // samples fall through the switch, so the measurement is not
                                // started twice.
                                _state = ELevelingControllerState.SettlingPosition1;
                                NotifyStateChanged();

                                SettlePosition(MeasurePosition1);
                            }
                        }
                        else
                        {
                            _timespanTwoValueChecker.Reset();
                        }

                        break;

                    // Watches rotation against a constant 0, but both rotation and inclination
                    // must stay in range.
                    case ELevelingControllerState.WaitingForPosition2:
                        if (IsRotationInRange && IsInclinationInRange)
                        {
                            if (_timespanTwoValueChecker.Check(CurrentRotation, 0.0))
                            {
                                _state = ELevelingControllerState.SettlingPosition2;
                                NotifyStateChanged();

                                SettlePosition(MeasurePosition2);
                            }
                        }
                        else
                        {
                            _timespanTwoValueChecker.Reset();
                        }

                        break;

                    case ELevelingControllerState.WaitingForPosition3:
                        if (IsRotationInRange && IsInclinationInRange)
                        {
                            if (_timespanTwoValueChecker.Check(CurrentRotation, 0.0))
                            {
                                _state = ELevelingControllerState.SettlingPosition3;
                                NotifyStateChanged();

                                SettlePosition(MeasurePosition3);
                            }
                        }
                        else
                        {
                            _timespanTwoValueChecker.Reset();
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Error during leveling, step: " + _state, e);

                _state = ELevelingControllerState.Error;
                NotifyStateChanged();
            }

            NotifyAnglesChanged();
        }

        /// <summary>
        /// Runs the measurement off the callback thread. On failure it sets Error and raises
        /// StateChanged from the task's thread.
        /// </summary>
        private void SettlePosition(Action measureAction)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    measureAction();
                }
                catch (Exception e)
                {
                    Logger.Warn("Error during leveling, step: " + _state, e);

                    _state = ELevelingControllerState.Error;
                    NotifyStateChanged();
                }
            });
        }

        /// <summary>
        /// Captures the current Hz as the rotation reference and sets a 90 grad target, so position
        /// 2 lies 90 grad from position 1.
        /// </summary>
        private void MeasurePosition1()
        {
            _sensor.MeasureFtaPosition1();

            ResetRotationOffset();
            _rotationTarget = UnitConverter.GradToRad(90.0);

            _state = ELevelingControllerState.WaitingForPosition2;

            NotifyStateChanged();
        }

        private void MeasurePosition2()
        {
            _sensor.MeasureFtaPosition2();

            // Does not reset the reference, so position 3 lies 180 grad from position 1, not from
            // position 2.
            _rotationTarget = UnitConverter.GradToRad(180.0);

            _state = ELevelingControllerState.WaitingForPosition3;

            NotifyStateChanged();
        }

        private void MeasurePosition3()
        {
            _sensor.MeasureFtaPosition3();

            // Completed is not handled by the switch, so later samples only raise AnglesChanged.
            _state = ELevelingControllerState.Completed;

            NotifyStateChanged();
        }

        private void ResetRotationOffset()
        {
            _hzStart = _currentOrientation.Angles.Hz;
        }

        /// <summary>
        /// Invoked synchronously on whichever thread changed the state, either the sensor callback
        /// or a measurement task.
        /// </summary>
        private void NotifyStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyAnglesChanged()
        {
            if (AnglesChanged != null)
            {
                AnglesChanged(this, EventArgs.Empty);
            }
        }
    }
}
