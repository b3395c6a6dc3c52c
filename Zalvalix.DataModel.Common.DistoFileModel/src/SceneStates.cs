/*
 * Scene states numbered from 0, so Captured is the default; ComputedFrame0 to ComputedFrame6 are 1
 * to 7.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SceneStates
    {
        Captured,
        ComputedFrame0,
        ComputedFrame1,
        ComputedFrame2,
        ComputedFrame3,
        ComputedFrame4,
        ComputedFrame5,
        ComputedFrame6,
        Empty,
        Multishot,
        ComputationOfAllCaptures
    }
}
