/*
 * Adapts SDK error callbacks to the app's IDistoErrorListener by turning each ErrorObject into
 * WrappedErrorEventArgs that carry the code, message and affected device.
 */
using CH.Alrinor.Sdk.Devices;
using CH.Alrinor.Sdk.ErrorHandling;
using CH.Alrinor.Sdk.Listeners;
using Zalvalix.DataModel.GarnoRix;
using Zalvatia.Framework.Logging;

namespace Zalvalix.GarnoRix.Wrapper
{
    public class ErrorListenerWrapper : Java.Lang.Object, IErrorListener
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ErrorListenerWrapper));

        private readonly IDistoErrorListener _clientListener;

        public ErrorListenerWrapper(IDistoErrorListener clientListener)
        {
            _clientListener = clientListener;
        }

        public void OnError(ErrorObject errorObject)
        {
            // Errors that have no device are forwarded with a null device.
            OnError(errorObject, null);
        }

        public void OnError(ErrorObject errorObject, Device device)
        {
            Logger.Debug($"ErrorListenerWrapper OnError errorObject.ErrorCode = {errorObject.ErrorCode}, errorObject.ErrorMessage = {errorObject.ErrorMessage}, device.ModelNAme = {device?.ModelName}");
            // A null device is still wrapped, so the client gets a WrappedDevice whose Id is null.
            // The client listener is not null-checked, and DistoDeviceAbstraction only creates
            // this wrapper for a non-null listener.
            _clientListener.OnError(new WrappedErrorEventArgs(errorObject.ErrorCode, errorObject.ErrorMessage, new WrappedDevice(device)));
        }
    }
}
