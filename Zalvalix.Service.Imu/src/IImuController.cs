/*
 * Declares the contract for a controller that turns distance measurements into an IMU-tracked
 * sketch. It exposes the collected ImuSketchMeasurement list, height and yaw data, and a State
 * taken from ImuControllerState. It raises MeasurementChanged and ImuDataChanged, and is driven
 * through Start, Pause, Resume, Continue, Finish and Abort.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;


#endregion

namespace Zalvalix.Service.Imu
{
    public interface IImuController
    {
        IList<ImuSketchMeasurement> Measurements { get; }

        int LineCount { get; }

        double YawOffset { get; }

        /// <summary>
        /// Gets a value indicating whether height is measured during imu sketch.
        /// </summary> 
        bool IsHeightMeasured { get; }

        /// <summary>
        /// Gets the last height measurement.
        /// </summary>
        ImuSketchMeasurement LastHeightMeasurement { get; }

        ImuControllerState State { get; }

        EulerAngle CurrentImuAngle { get; }

        bool IsMeasurementAllowed { get; }

        ELaserDistanceOffset LaserDistanceOffset { get; set; }

        event EventHandler MeasurementChanged;

        event EventHandler ImuDataChanged;

        void Abort();

        /// <summary>
        /// Add single distance measurement.
        /// </summary>
        void AddMeasurement(DistoCoreEdmMeasurement measurement);

        void Continue();

        void Finish();
        
        void HandleDistPressed();

        /// <summary>
        /// Returns two separate checks through out parameters instead of a return value, so a
        /// caller reads both flags after one call.
        /// </summary>
        void HasDeviceOrientationViolation(out bool validDisplayOrientation, out bool validClosingDistance);

        void LaserOff();

        void Pause();

        void RemoveLastMeasurement();
        
        void Resume();

        void Start(bool imuTracking);
    }

    /// <summary>
    /// The values IImuController.State can report; Ready is declared first, so it is the default
    /// value 0.
    /// </summary>
    public enum ImuControllerState
    {
        Ready,
        StartedIdle,
        Measuring,
        CheckingMeasurements,
        CreatingSketch,
    }
}
