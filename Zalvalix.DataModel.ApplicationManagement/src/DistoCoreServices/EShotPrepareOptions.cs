/*
 * Options passed to PrepareShot on the stereo interfaces, numbered from zero.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public enum EShotPrepareOptions
    {
        NoMeasurement,
        
        Measurement,

        Tracking,
        PowerLed
    }
}
