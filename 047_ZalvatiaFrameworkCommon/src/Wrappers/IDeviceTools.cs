namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Opens files with the apps of the device.
    /// </summary>
    public interface IDeviceTools
    {
    }
}
