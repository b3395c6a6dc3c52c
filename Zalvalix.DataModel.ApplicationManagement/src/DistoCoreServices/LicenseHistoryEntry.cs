/*
 * Public-field record of a license scope, its start and end values and an entry count.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class LicenseHistoryEntry
    {
        public ELicenseScope Scope;
        public ulong Start;
        public ulong End;
        public int NumberOfEntries;
    }
}
