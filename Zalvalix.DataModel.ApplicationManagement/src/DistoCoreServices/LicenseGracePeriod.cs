/*
 * Settable remaining and total duration of a license grace period, with its current phase.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class LicenseGracePeriod
    {
        public int RemainingTime { get; set; }
        public int CompleteDuration { get; set; }
        public ELicensePhaseOfGracePeriod Phase { get; set; }
    }
}
