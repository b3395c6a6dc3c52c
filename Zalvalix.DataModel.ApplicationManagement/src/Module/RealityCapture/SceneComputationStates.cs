/*
 * Holds the single-shot and multishot computation states together with the Step values in one
 * enum; Uncomputed is pinned to zero, and each later value counts up by one from it.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public enum SceneComputationStates
    {
        Uncomputed = 0,
        ComputingSingleShot,
        ComputingMultishot,
        SingleShotComputed,
        MultishotComputed,
        SingleShotFailed,
        MultishotFailed,
        StepSelect,
        StepIdle,
        StepMeasureArea,
        StepMeasurePoints,
        StepResolveConflictToolbar,
        StepUndoSplineToolbar,
        StepMeasureAreaToolbar
    }
}
