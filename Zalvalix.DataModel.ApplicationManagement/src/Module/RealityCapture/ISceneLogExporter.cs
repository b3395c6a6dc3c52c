/*
 * Declares a single parameterless operation that exports scene logs and returns nothing.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public interface ISceneLogExporter
    {
        void ExportLogs();
    }
}
