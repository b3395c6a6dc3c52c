namespace Zalvatia.Framework.Common
{
    /// <summary>
    /// Facts about the device and the installed app, for support mails and logs.
    /// </summary>
    public interface IDeviceInfoHelper
    {
        string Brand { get; }
        string Model { get; }
        string OSVersion { get; }
        string ApplicationVersionName();
        int ApplicationVersionCode();
        string ToExtendedString();
    }
}
