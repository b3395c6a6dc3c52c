/*
 * Receives errors wrapped in WrappedErrorEventArgs; installed through SetErrorListener on IDevice
 * and on IDistoDeviceAbstraction.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDistoErrorListener
    {
        void OnError(WrappedErrorEventArgs args);
    }
}
