/*
 * Settable holder for a firmware update's major, minor and patch level numbers, its size and its
 * update condition.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class Blk3DFirmwareUpdateInfo
    {
        public int Major { get; set; }
        public int Minor { get; set; }

        public int PatchLevel { get; set; }

        public int Size { get; set; }

        public EFirmwareUpdateCondition EFirmwareUpdateCondition { get; set; }
    }
}
