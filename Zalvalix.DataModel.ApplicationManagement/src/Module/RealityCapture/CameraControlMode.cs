/*
 * Settable camera options for white balance and flash mode, with nested enums that list the
 * allowed values.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CameraControlMode
    {
        /// <summary>
        /// Differs from a new instance in flash mode: Default uses Auto, while the constructor sets
        /// Off. Both use Auto white balance.
        /// </summary>
        public static readonly CameraControlMode Default = new CameraControlMode {FlashMode = EFlashMode.Auto, WhiteBalance = EWhiteBalance.Auto};

        private EWhiteBalance _whiteBalance;
        private EFlashMode _flashMode;

        public CameraControlMode()
        {
            _whiteBalance = EWhiteBalance.Auto;
            _flashMode = EFlashMode.Off;
        }

        public enum EWhiteBalance
        {
            Auto,
            DayLight,
            Cloudy,
            Twilight,
            Shade,
        }

        public EWhiteBalance WhiteBalance
        {
            get { return _whiteBalance; }
            set { _whiteBalance = value; }
        }

        /// <summary>
        /// Off is the first member, so a field of this type left at its default value reads as Off.
        /// </summary>
        public enum EFlashMode
        {
            Off,
            Auto,
            On,
        }

        public EFlashMode FlashMode
        {
            get { return _flashMode; }
            set { _flashMode = value; }
        }
    }
}
