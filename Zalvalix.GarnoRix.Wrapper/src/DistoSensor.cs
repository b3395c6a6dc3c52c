/*
 * Implements IDistoSensor and IImuSensor with no hardware behind them. The IDistoSensor laser
 * members do nothing and report zero or default values, so callers can use them without checks.
 * The measurement, tracking, FTA, P2P, free-fall and IImuSensor offset methods throw
 * NotImplementedException on every call.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System;

namespace Zalvalix.GarnoRix.Wrapper
{
    public class DistoSensor : IDistoSensor, IImuSensor
    {
        #region IDistoSensor

        /// <summary>
        /// No-op. No laser state is kept, so LaserStatus is unaffected.
        /// </summary>
        public void FrontLaserOn()
        {
        }

        public void LaserOff()
        {
        }

        /// <summary>
        /// Returns default(DistoCoreLaserStatus), the enum's zero value, on every read.
        /// </summary>
        public DistoCoreLaserStatus LaserStatus => default;

        /// <summary>
        /// Reports no offset: both outputs are always zero.
        /// </summary>
        public void GetFrontLaserOffset(out int dx, out int dy)
        {
            dx = 0;
            dy = 0;
        }

        /// <summary>
        /// The callback is not stored or invoked, so a caller waiting for position updates receives
        /// none.
        /// </summary>
        public void StartFrontLaserPositionTracking(Action<LaserOffset> callback)
        {
        }

        /// <summary>
        /// No-op, matching StartFrontLaserPositionTracking, which starts nothing.
        /// </summary>
        public void StopLaserPositionTracking()
        {
        }
        #endregion

        #region not used
        /// <summary>
        /// Every method in this region throws NotImplementedException, so callers must not reach
        /// these methods through this class.
        /// </summary>
        public DistoCoreEdmMeasurement PerformFrontMeasurement(ELaserDistanceOffset offset)
        {
            throw new NotImplementedException();
        }

        public Quaternion GetQuaternion()
        {
            throw new NotImplementedException();
        }

        public event EventHandler FtaConnectionChanged;
        public event EventHandler FtaLevelPlaneChanged;
        public event EventHandler FreeFallDetected;

        public void LateralLaserOn()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This is the integer overload of the lateral offset. Unlike GetFrontLaserOffset(out int,
        /// out int), it throws instead of returning zeros.
        /// </summary>
        public void GetLateralLaserOffset(out int dx, out int dy)
        {
            throw new NotImplementedException();
        }

        public void StartTracking(Action<DistoCoreEdmMeasurement> callback, ELaserDistanceOffset offset, EEdmPosition edmPosition)
        {
            throw new NotImplementedException();
        }

        public void StartTracking(Action<DistoCoreEdmMeasurement> callback)
        {
            throw new NotImplementedException();
        }

        public void StopTracking()
        {
            throw new NotImplementedException();
        }

        public DistoCoreEdmMeasurement PerformTrackingMeasurement(ELaserDistanceOffset offset, EEdmPosition edmPosition)
        {
            throw new NotImplementedException();
        }

        public DistoCoreEdmMeasurement PerformTrackingMeasurement()
        {
            throw new NotImplementedException();
        }

        public FtaOrientation GetFtaOrientation()
        {
            throw new NotImplementedException();
        }

        public EFtaConnectionStates GetFtaConnectionState()
        {
            throw new NotImplementedException();
        }

        public EFtaLevelPlaneStates GetFtaLevelPlaneState()
        {
            throw new NotImplementedException();
        }

        public void StartListeningForFtaEvents()
        {
            throw new NotImplementedException();
        }

        public void StopListening()
        {
            throw new NotImplementedException();
        }

        public void StartFtaOrientationTracking(Action<FtaOrientation> callback)
        {
            throw new NotImplementedException();
        }

        public void StopFtaOrientationTracking()
        {
            throw new NotImplementedException();
        }

        public void StartFtaLeveling()
        {
            throw new NotImplementedException();
        }

        public void MeasureFtaPosition1()
        {
            throw new NotImplementedException();
        }

        public void MeasureFtaPosition2()
        {
            throw new NotImplementedException();
        }

        public void MeasureFtaPosition3()
        {
            throw new NotImplementedException();
        }

        public void ResetFtaLeveling()
        {
            throw new NotImplementedException();
        }

        public P2PMeasurement PerformP2PMeasurement()
        {
            throw new NotImplementedException();
        }

        public DateTime GetLastFreeFall()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IImuSensor

        /// <summary>
        /// The double overloads come from IImuSensor and also throw, so only the int front-laser
        /// offset yields values.
        /// </summary>
        public void GetLateralLaserOffset(out double dx, out double dy)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This has the same name as the int overload but a different signature. Which one runs
        /// depends on the types of the out variables the caller passes.
        /// </summary>
        public void GetFrontLaserOffset(out double dx, out double dy)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
