/*
 * Sets up the Alrinor SDK and its DeviceManager, then runs device discovery, receiver registration
 * and error reporting through that manager. Devices go back to the app as WrappedDevice objects.
 * Initialize must run first, because every method except ConnectedDevices dereferences the manager
 * it creates. Listeners from the app are wrapped so that SDK callbacks reach the app's interfaces.
 */
using Android.Content;
using CH.Alrinor.Sdk;
using CH.Alrinor.Sdk.Devices;
using Zalvalix.DataModel.GarnoRix;
using Zalvatia.Framework.Logging;
using System.Collections.Generic;

namespace Zalvalix.GarnoRix.Wrapper
{
    public class DistoDeviceAbstraction : Java.Lang.Object, IDistoDeviceAbstraction
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistoDeviceAbstraction));

        private Context _context;
        private DeviceManager _deviceManager;

        public IList<IDevice> ConnectedDevices()
        {
            // Before Initialize there is no manager, so an empty array is returned instead of
            // querying the SDK.
            if (_deviceManager != null)
            {
                return WrappDevices(_deviceManager.ConnectedDevices);
            }
            return new IDevice[0];
        }

        public void Initialize(Context context, string alrinorRealKey, string updateRealKey)
        {
            _context = context;
            // The SDK is initialised before the scan settings, licenses and manager instance are
            // set up.
            AlrinorSdk.InitObject initObject = new AlrinorSdk.InitObject("commands.json");
            AlrinorSdk.Init(_context, initObject);

            AlrinorSdk.SetScanConfig(true, true, true, false);

            AppLicenses appLicenses = new AppLicenses(alrinorRealKey, updateRealKey);
            AlrinorSdk.SetLicenses(appLicenses.Licenses);
            _deviceManager = DeviceManager.GetInstance(_context);
        }

        public void RegisterReceivers()
        {
            Logger.Debug("DistoDeviceAbstraction RegisterReceivers");
            _deviceManager.RegisterReceivers(_context);
        }

        public void UnregisterReceivers()
        {
            Logger.Debug("DistoDeviceAbstraction UnregisterReceivers");
            _deviceManager.UnregisterReceivers();
        }

        public void FindAvailableDevices(IDistoDeviceListener deviceListener)
        {
            Logger.Debug("DistoDeviceAbstraction FindAvailableDevices");
            // The listener is installed before the scan starts so that no found device is missed.
            // Each call replaces the previous listener.
            _deviceManager.SetFoundAvailableDeviceListener(new DeviceListenerWrapper(deviceListener));
            // Wi-Fi and BLE scanning are switched on before every scan, whatever the scan
            // configuration held earlier.
            AlrinorSdk.ScanConfig.WifiAdapterOn = true;
            AlrinorSdk.ScanConfig.BleAdapterOn = true;
            _deviceManager.FindAvailableDevices(_context);
        }

        public void StopFindingDevices()
        {
            Logger.Debug("DistofDeviceAbstraction StopFindingDevices");
            _deviceManager.StopFindingDevices();
        }

        /// <summary>
        /// Each call builds new wrapper objects, so listeners set on wrappers from an earlier call
        /// do not carry over.
        /// </summary>
        private IList<IDevice> WrappDevices(IList<Device> devices)
        {
            IList<IDevice> wrappedDevices = new List<IDevice>(devices.Count);
            foreach (Device d in devices)
            {
                wrappedDevices.Add(new WrappedDevice(d));
            }
            return wrappedDevices;
        }

        public void SetErrorListener(IDistoErrorListener errorListener)
        {
            // Passing null clears the manager's error listener instead of wrapping null.
            _deviceManager.ErrorListener = errorListener != null ? new ErrorListenerWrapper(errorListener) : null;
        }
    }
}
