/*
 * Names the preset camera orientations that PerspectiveFactory turns into pitch and yaw angles.
 */
namespace Telrenex.Api.Service.DataModel.Camera
{
    public enum EPredefinedPerspectives
    {
        Home,
        Front,
        Side,
        Top
    }
}
