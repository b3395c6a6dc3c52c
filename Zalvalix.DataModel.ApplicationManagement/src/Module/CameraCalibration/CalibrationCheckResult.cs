/*
 * Immutable result of a calibration check: an accurate/inaccurate verdict and an accuracy figure,
 * stored as given with no check that the two agree.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration
{
    public class CalibrationCheckResult
    {
        private readonly bool _isAccurate;
        private readonly double _accuracy;

        public CalibrationCheckResult(bool isAccurate, double accuracy)
        {
            _isAccurate = isAccurate;
            _accuracy = accuracy;
        }

        public bool IsAccurate
        {
            get { return _isAccurate; }
        }

        public double Accuracy
        {
            get { return _accuracy; }
        }
    }
}
