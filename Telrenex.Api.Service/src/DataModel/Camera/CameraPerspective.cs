/*
 * Plain pitch and yaw pair; nothing here converts or clamps the angles.
 */
namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraPerspective
    {
        public double Pitch { get; set; }
        public double Yaw { get; set; }
    }
}
