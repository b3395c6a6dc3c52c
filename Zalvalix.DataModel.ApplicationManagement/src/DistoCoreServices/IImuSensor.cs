/*
 * Front laser control, laser position tracking through a callback, current laser status,
 * orientation as a quaternion, and a front distance measurement referenced by the given offset.
 */
using Zalvalix.Core.DistoMath;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IImuSensor
	{
		void FrontLaserOn();

		void LaserOff();

		DistoCoreLaserStatus LaserStatus { get; }

		void GetFrontLaserOffset(out double dx, out double dy);

		void StartFrontLaserPositionTracking(Action<LaserOffset> callback);

		void StopLaserPositionTracking();

		Quaternion GetQuaternion();

		DistoCoreEdmMeasurement PerformFrontMeasurement(ELaserDistanceOffset offset);
	}
}
