/*
 * Adds no members; its type alone marks these activation args.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class NewRealityCaptureActivationArgs : ActivationArgs
    {
    }
}
