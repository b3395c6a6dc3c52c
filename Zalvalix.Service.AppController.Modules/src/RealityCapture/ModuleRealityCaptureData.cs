/*
 * Empty data holder for the reality capture module, with no state.
 */
namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class ModuleRealityCaptureData
    {
        public ModuleRealityCaptureData()
        {
        }
    }
}
