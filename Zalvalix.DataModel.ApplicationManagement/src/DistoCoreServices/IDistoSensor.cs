/*
 * Extends the IImuSensor laser and orientation contract with the lateral laser, tracked distance
 * measurements, FTA state queries and change events, FTA leveling and point-to-point measurement.
 */
using Zalvalix.Core.DistoMath;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoSensor : IImuSensor
	{
		event EventHandler FtaConnectionChanged;
		event EventHandler FtaLevelPlaneChanged;
		event EventHandler FreeFallDetected;

		void LateralLaserOn();

		void GetLateralLaserOffset(out double dx, out double dy);

		/// <summary>
		/// The callback receives tracking measurements; offset and edmPosition pick the distance
		/// reference point and the measuring unit position, as in PerformTrackingMeasurement.
		/// </summary>
		void StartTracking(Action<DistoCoreEdmMeasurement> callback, ELaserDistanceOffset offset, EEdmPosition edmPosition);

		void StopTracking();

		DistoCoreEdmMeasurement PerformTrackingMeasurement(ELaserDistanceOffset offset, EEdmPosition edmPosition);

		FtaOrientation GetFtaOrientation();

		EFtaConnectionStates GetFtaConnectionState();

		EFtaLevelPlaneStates GetFtaLevelPlaneState();

		void StartListeningForFtaEvents();

		void StopListening();

		void StartFtaOrientationTracking(Action<FtaOrientation> callback);

		void StopFtaOrientationTracking();

		/// <summary>
		/// StartFtaLeveling, MeasureFtaPosition1 to 3 and ResetFtaLeveling form the leveling calls;
		/// the resulting state reads back through GetFtaLevelPlaneState.
		/// </summary>
		void StartFtaLeveling();

		void MeasureFtaPosition1();

		void MeasureFtaPosition2();

		void MeasureFtaPosition3();

		void ResetFtaLeveling();

		P2PMeasurement PerformP2PMeasurement();

		DateTime GetLastFreeFall();
	}
}
