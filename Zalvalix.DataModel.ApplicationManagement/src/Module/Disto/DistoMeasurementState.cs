/*
 * Names the states of a measurement; Inactive is zero, the default value.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.Disto
{
    public enum DistoMeasurementState
    {
        Inactive,
        Previewing,
        Measuring,
        Reviewing,
        Tracking,
        Selected
    }
}
