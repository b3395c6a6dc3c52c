using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.Service.Imu;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// The live IMU state the smart-room dialog shows.
    /// </summary>
    public interface ISmartRoomDialogModel
    {
        IList<ImuSketchMeasurement> Measurements { get; }

        int LineCount { get; }

        EulerAngle ImuData { get; }

        bool IsMeasurementAllowed { get; }
    }
}
