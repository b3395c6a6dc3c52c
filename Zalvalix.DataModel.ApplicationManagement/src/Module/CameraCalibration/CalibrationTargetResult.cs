/*
 * Lists the possible outcomes of checking a camera calibration target; TargetOk comes first, so it
 * is the zero default.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration
{
    public enum CalibrationTargetResult
    {
        TargetOk,
        TargetDetectionFailed,
        TargetFeaturesNotDetected,
        TargetWrongDistance,
        TargetNotInFrame
    }
}
