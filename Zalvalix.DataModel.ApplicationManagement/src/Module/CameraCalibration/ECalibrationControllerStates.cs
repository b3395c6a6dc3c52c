namespace Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration
{
    /// <summary>
    /// Steps of the calibration controller: the calibration frames and their result, then the
    /// accuracy check and its result.
    /// </summary>
    public enum ECalibrationControllerStates
    {
        CalibrationFrame,
        AdjustingCalibration,
        CalibrationSuccessful,
        CalibrationFailed,
        AccuracyCheck,
        CheckingAccuracy,
        AccuracyCheckAccurate,
        AccuracyCheckInaccurate,
        AccuracyCheckFailed
    }
}
