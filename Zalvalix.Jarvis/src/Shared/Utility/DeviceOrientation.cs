/*
 * Orientations a device can report; Unknown is the default value 0.
 */
namespace Zalvalix.Jarvis.Shared.Utility
{
    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        LandscapeLeft,
        LandscapeRight
    }
}
