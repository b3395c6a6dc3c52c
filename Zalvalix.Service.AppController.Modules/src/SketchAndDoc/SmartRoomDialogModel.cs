using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.Service.Imu;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Exposes the IMU controller's measurements, line count, current angle and measurement
    /// permission to a dialog, reading each from the controller on every access rather than
    /// caching. The dist button runs the injected action only while measuring is allowed.
    /// </summary>
    public class SmartRoomDialogModel : ISmartRoomDialogModel
    {
        private readonly IImuController _controller;
        private readonly Action _distAction;

        public SmartRoomDialogModel(IImuController controller, Action distAction)
        {
            _controller = controller;
            _distAction = distAction;
        }

        public IList<ImuSketchMeasurement> Measurements
        {
            get { return _controller.Measurements; }
        }

        public int LineCount
        {
            get { return _controller.LineCount; }
        }

        public EulerAngle ImuData
        {
            get { return _controller.CurrentImuAngle; }
        }

        public bool IsMeasurementAllowed
        {
            get { return _controller.IsMeasurementAllowed; }
        }

        public void HandleDistButton()
        {
            // Permission is read from the controller at call time; callers should check
            // IsMeasurementAllowed first, because a refusal throws InvalidOperationException.
            if (IsMeasurementAllowed)
            {
                _distAction();
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
    }
}
