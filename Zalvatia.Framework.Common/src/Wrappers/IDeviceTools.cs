namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Opens files with the apps of the device.
    /// </summary>
    public interface IDeviceTools
    {
        void OpenPdf(string fullFileName);
        void OpenDwg(string fullFileName);
        void OpenJpg(string fullFileName);
        void StoreLocatLog(string fullFilePath);
    }
}
