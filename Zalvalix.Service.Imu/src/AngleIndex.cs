/*
 * Positions of roll, pitch and yaw in Euler-angle arrays.
 */
namespace Zalvalix.Service.Imu
{
    public class AngleIndex
    {
        public const int Roll = 0;
        public const int Pitch = 1;
        public const int Yaw = 2;
    }
}
