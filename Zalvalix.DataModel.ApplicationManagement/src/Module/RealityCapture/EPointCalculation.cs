/*
 * Tracks the status of a point calculation, starting from Uncalculated, the zero default value.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public enum EPointCalculation
    {
        Uncalculated,
        Computing,
        Successful,
        Failed,
        AmbiguousSolution,
        PointInUnmeasurableArea
    }
}
