/*
 * Settable longitudinal and transverse inclination values.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class FtaInclination
    {
        public double Longitudinal { get; set; }

        public double Transverse { get; set; }
    }
}
