/*
 * Settable roll, pitch and yaw values; no units or ranges are enforced.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class EulerAngle
    {
        public double Roll { get; set; }
        public double Pitch { get; set; }
        public double Yaw { get; set; }
    }
}
