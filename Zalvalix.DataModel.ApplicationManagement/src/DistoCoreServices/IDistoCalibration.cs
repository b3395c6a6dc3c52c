/*
 * Camera calibration calls: a run starts from a directory and returns execution data, takes left
 * and right image buffers with timestamps per target index, and reports a check result, an
 * adjustment value and the calibration date.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public interface IDistoCalibration
    {
        CalibrationExecutionData StartCalibration(string directory);

        void StopCalibration();

        CalibrationTargetResult AddTargetImage(int targetIndex, int width, int height, byte[] leftData, byte[] rightData, long leftTimestamp, long rightTimestamp);

        CalibrationCheckResult CheckCalibration();

        double AdjustCalibration();

        DateTime GetCalibrationDate();

        void ResetCalibration();

        void CalibrationShotPrepare();
    }
}
