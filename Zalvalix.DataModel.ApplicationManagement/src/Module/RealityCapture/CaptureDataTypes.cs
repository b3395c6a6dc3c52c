/*
 * Enumerates the kinds of capture data; SingleScene is zero, the default.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public enum CaptureDataTypes
    {
        SingleScene,
        Project,
        Document,
        Lantatec,
        SingleSceneMultishot
    }
}
