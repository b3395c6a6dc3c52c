/*
 * Receives the SDK's found-device callbacks and hands each device to the app's listener, wrapped
 * in a new WrappedDevice.
 */
using CH.Alrinor.Sdk.Devices;
using Zalvalix.DataModel.GarnoRix;
using Zalvatia.Framework.Logging;
using Java.Lang;
using Java.Util;

namespace Zalvalix.GarnoRix.Wrapper
{
    public class DeviceListenerWrapper : Java.Lang.Object, DeviceManager.IFoundAvailableDeviceListener
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DeviceListenerWrapper));

        private readonly IDistoDeviceListener _clientListener;

        public DeviceListenerWrapper(IDistoDeviceListener clientListener)
        {
            _clientListener = clientListener;
        }

        public void OnAvailableDeviceFound(Device device)
        {
            Logger.Debug("DeviceListenerWrapper OnAvailableDeviceFound device.DeviceID = " + device.DeviceID);
            // A null client listener is allowed, and the found device is then only logged.
            _clientListener?.OnAvailableDeviceFound(new WrappedDevice(device));
        }
    }
}
