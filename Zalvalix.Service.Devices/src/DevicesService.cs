/*
 * Keeps the app's view of laser measuring devices by merging entries saved through
 * IDevicesPersistence with devices that AvailableDevicesController discovers. It re-raises the
 * controller's found, connection, error and pairing events, and passes commands to the
 * controller's current device. It also acts as that device's listener, so distance, area, volume,
 * quaternion, IMU and P2P callbacks come back here and are raised again as events. Three pieces of
 * state are shared across calls: the lazily loaded saved-device cache, the device from the latest
 * connection-state event, and a set of ids with a connect or disconnect in progress. That set
 * blocks repeated requests until a state-change or error event clears the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Devices
{
    public class DevicesService : DataModel.Common.Devices.IDevicesService, IDistanceRecived, IImuConnectionStateListener, IP2PConnectionStateListener
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DevicesService));

        /// <summary>
        /// Ids of devices with a connect or disconnect in progress. An id is added when a request
        /// starts, and removed by the connection-state handler, the error handler, or the S910
        /// Bluetooth delete paths.
        /// </summary>
        private readonly HashSet<string> _connectingDeviceSet;
        private readonly IDevicesPersistence _devicesPersistence;
        private readonly AvailableDevicesController _availableDevicesController;

        /// <summary>
        /// Null until SavedDevices is first read. After that, each save, delete, update or
        /// overwrite replaces it with the list that persistence returns.
        /// </summary>
        private IList<DeviceEntry> _savedDevices;
        /// <summary>
        /// The device carried by the most recent connection-state event, whether that event was a
        /// connect or a disconnect. It is also the reconnect target and the second argument to the
        /// controller's ConnectDevice.
        /// </summary>
        private IDevice _lastConnectedDevice;
        private bool _isSearchingForDevices = false;

        public event EventHandler<DeviceAddedEventArgs> DeviceSaved;
        public event EventHandler DeviceDeleted;
        public event EventHandler<AvailableDevicesChangedEventArgs> DeviceFound;
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<WrappedErrorEventArgs> ErrorHandled;

        public event EventHandler<DistanceEventArgs> DistanceReceived;
        public event EventHandler<QuaternionEventArgs> QuaternionReceived;

        public event EventHandler<ImuConnectionStateEventArgs> OnImuConnectionStateChangedEvent;

        public event EventHandler<P2PConnectionStateEventArgs> OnP2PConnectionStateChangedEvent;
        public event EventHandler<DistocomConnectionEventArgs> OnP2PDistocomConnectionChangedEvent;
        public event EventHandler<DistocomConnectionEventArgs> OnSmartRoomDistocomConnectionChangedEvent;
        public event EventHandler DeviceCurrentlyConnectingEvent;
        public event EventHandler<DevicePairedEventArgs> DevicePairedEvent;

        public event EventHandler<DeviceAreaAndVolumeEventArgs> AreaAndVolumeReceived;

        public event EventHandler<bool> SearchingForDevicesChangedEvent;

        /// <summary>
        /// Null when the controller has no current device. Most command methods below do nothing in
        /// that case.
        /// </summary>
        public IDevice CurrentDevice
        {
            get { return _availableDevicesController.CurrentDevice; }
        }

        public IList<DeviceEntry> SavedDevices
        {
            get
            {
                // Loads once. Later reads return the same list instance, so changes to its entries
                // made by Devices stay in the cache.
                if (_savedDevices == null)
                    _savedDevices = _devicesPersistence.LoadDevices();

                return _savedDevices;
            }
        }

        public IList<DeviceEntry> AvailableDevices
        {
            get
            {
                // Projects the controller's devices into entries each time; IsAdded is true when
                // any saved entry has the same serial number. DeviceModel always starts at its
                // default here. The controller's list is copied under its lock, since the discovery
                // timer adds and removes devices on a pool thread.
                IDevice[] devices;
                lock (_availableDevicesController.Devices)
                {
                    devices = _availableDevicesController.Devices.ToArray();
                }
                return devices
                    .Select(x => new DeviceEntry
                    {
                        Device = x,
                        IsYeti = x.IsYeti,
                        DeviceName = x.Name,
                        SerialNumber = x.Id,
                        IsAdded = SavedDevices.Where((y) => y.SerialNumber.Equals(x.Id)).Any(),
                        ConnectionType = (DeviceConnectionType) x.ConnectionType,
                        ConnectionState = (DeviceConnectionState) x.ConnectionState,
                        DeviceModel = default(DeviceModelEnum)
                    })
                    .ToList();
            }
        }

        public IList<DeviceEntry> Devices
        {
            get
            {
                // Each read builds a new list, but it changes the cached saved entries in place.
                // Example: saved A and B, available B and C gives A (Device null, Disconnected), B
                // (live device and its state), then C.
                var combinedDevicesList = new List<DeviceEntry>();

                //Add saved devices
                foreach (DeviceEntry device in SavedDevices.ToArray())
                {
                    // Resets every saved entry first, so a device that has disappeared from
                    // discovery shows as disconnected.
                    device.Device = null;
                    device.ConnectionState = DeviceConnectionState.Disconnected;
                }

                combinedDevicesList.AddRange(SavedDevices);

                //Add available devices that are not already in the saved list
                var availableDevices = AvailableDevices;
                var additionalDevices = new List<DeviceEntry>();

                foreach (var device in availableDevices)
                {
                    bool deviceFound = false;

                    // No break: if several saved entries share the serial, each of them takes the
                    // live device.
                    foreach (var existingDevice in combinedDevicesList)
                    {
                        if (device.SerialNumber.Equals(existingDevice.SerialNumber))
                        {
                            existingDevice.Device = device.Device;
                            existingDevice.ConnectionState = device.ConnectionState;
                            deviceFound = true;
                        }
                    }

                    // A discovered serial that matches no saved entry is appended after all the
                    // saved ones.
                    if (!deviceFound)
                    {
                        additionalDevices.Add(device);
                    }
                }
                combinedDevicesList.AddRange(additionalDevices);

                return combinedDevicesList;
            }
        }

        public DevicesService(IDevicesPersistence devicesPersistence, IDistoDeviceAbstraction distoDeviceAbstraction)
        {
            _devicesPersistence = devicesPersistence;
            _availableDevicesController = new AvailableDevicesController(distoDeviceAbstraction);

            _availableDevicesController.DeviceFound += OnDeviceFound;
            _availableDevicesController.ConnectionStateChanged += OnConnectionStateChanged;
            _availableDevicesController.ErrorHandled += OnErrorHandled;
            _availableDevicesController.DevicePaired += OnDevicePaired;

            _connectingDeviceSet = new System.Collections.Generic.HashSet<string>();
        }

        public void UpdateDevice(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
                return;

            // Reloads from persistence, not from the cache. The stored copy is then replaced by
            // deleting the entry and adding the given one. _savedDevices then takes the list
            // returned by that add.
            var devices = _devicesPersistence.LoadDevices();
            // Reads from persistence rather than the cache, so this reflects what is actually
            // stored.
            var device = devices.FirstOrDefault((d) => d.SerialNumber.Equals(deviceEntry.SerialNumber));
            device = deviceEntry;

            _savedDevices = devices;

            _devicesPersistence.DeleteDevice(device);
            _savedDevices = _devicesPersistence.AddDevice(device);
        }

        public void SaveDevice(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
                return;

            // The returned list becomes the cache. The DeviceSaved event carries its last element,
            // and Last() throws InvalidOperationException if that list is empty.
            var list = _devicesPersistence.AddDevice(deviceEntry);
            _savedDevices = list;

            NotifyDeviceSaved(list.Last());
        }

        public void OverwriteDeviceStorage(IList<DeviceEntry> devices)
        {
            // A null or empty list leaves both storage and the cache untouched, so this call can
            // never clear storage entirely.
            if (devices != null && devices.Any())
            {
                _devicesPersistence.ClearDevices();

                var newDevices = _devicesPersistence.AddDevices(devices);
                _savedDevices = newDevices;
            }
        }

        public void DeleteDevice(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
                return;

            // Drops the live device from the controller first, then the stored entry, and only
            // then raises DeviceDeleted.
            RemoveDevice(deviceEntry);
            var list = _devicesPersistence.DeleteDevice(deviceEntry);
            _savedDevices = list;

            DeviceDeleted?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveDevice(DeviceEntry deviceEntry)
        {
            // The scan stops at the first matching serial. If none matches, index ends equal to
            // the count, and the range check rejects it. Each read of Devices rebuilds the list
            // and resets the saved entries.
            int index = 0;
            foreach (var element in Devices)
            {
                if (element.SerialNumber.Equals(deviceEntry.SerialNumber))
                    break;
                index++;
            }

            if (index >= 0 && index < Devices.Count)
                Devices.RemoveAt(index);

            // An entry with no live device is only looked up by serial. The controller is not
            // asked to remove anything.
            if (deviceEntry.Device != null)
                _availableDevicesController.RemoveDevice(deviceEntry.Device.Id);
        }

        public void RemoveDevice(IDevice device)
        {
            if (device == null)
                return;

            int index = 0;
            // Matches the device's Id against entry serial numbers, as the Devices merge does.
            foreach (var element in Devices)
            {
                if (element.SerialNumber.Equals(device.Id))
                    break;
                index++;
            }

            if (index >= 0 && index < Devices.Count)
                Devices.RemoveAt(index);

            // Unlike the entry overload, this always asks the controller to remove the id once the
            // device is non-null.
            _availableDevicesController.RemoveDevice(device.Id);
        }

        private void OnDevicePaired(object sender, DevicePairedEventArgs args)
        {
            DevicePairedEvent?.Invoke(this, args);
        }

        private void OnDeviceFound(object sender, FoundDevicesEventArgs e)
        {
            // The event's own list is not used. Listeners get the full merged list from Devices
            // instead.
            var deviceList = Devices;
            DeviceFound?.Invoke(this, new AvailableDevicesChangedEventArgs(deviceList));
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
        {
            Logger.Debug("OnConnectionStateChanged IsConnected = " + args.IsConnected + " ,device.Id = " + args.Device?.Id);

            // Starts the device's connection only on a connected event.
            if (args.IsConnected)
            {
                StartDeviceConnection();
            }

            // Listeners are attached on every state event while a current device exists, so data
            // callbacks reach this service after each connect. The IMU listener is attached only
            // when the device reports IMU support.
            if (CurrentDevice != null)
            {
                CurrentDevice.SetDistanceReceivedListener(this);
                if (CurrentDevice.SupportImu())
                {
                    CurrentDevice.SetImuConnectionStateListener(this);
                }
                CurrentDevice.SetP2PConnectionStateListener(this);
            }

            // Ends the in-progress mark for the reported device, so connect and disconnect
            // requests for it are accepted again.
            if (args.Device != null)
            {
                _connectingDeviceSet.Remove(args.Device.Id);
            }

            // Remove S910 from saved devices after reset the measurment list 
            if (_lastConnectedDevice != null && _lastConnectedDevice.IsS910
                                             && (DeviceConnectionType) _lastConnectedDevice.ConnectionType == DeviceConnectionType.Bluetooth)
            {
                try
                {
                    // Saved entries with no live Device are skipped. Any failure here is logged and
                    // ignored, so the event below is still raised.
                    var element = _savedDevices.FirstOrDefault(element => element.Device != null && element.Device.Id == _lastConnectedDevice.Id);
                    DeleteDevice(element);
                    _connectingDeviceSet.Remove(_lastConnectedDevice.Id);
                }
                catch (Exception ex)
                {
                    Logger.Debug("Could not Remove/Delete device S910: Reason" + ex);
                }
            }

            // Overwritten by every event, including ones whose Device is null.
            _lastConnectedDevice = args.Device;

            ConnectionStateChanged?.Invoke(this, args);
        }

        private void OnErrorHandled(object sender, WrappedErrorEventArgs args)
        {
            // we need to check this in case that the entry was not created yet
            if (args.Device != null)
            {
                _connectingDeviceSet.Remove(args.Device.Id);
            }
            else
            {
                // With no device to identify, every pending mark is dropped, so any device can be
                // connected or disconnected again.
                _connectingDeviceSet.Clear();
            }

            ErrorHandled?.Invoke(this, args);
        }

        private void NotifyDeviceSaved(DeviceEntry device)
        {
            DeviceSaved?.Invoke(this, new DeviceAddedEventArgs(device));
        }

        public void StartFinding()
        {
            // Repeated calls while already searching raise no event and do not restart the
            // controller.
            if (_isSearchingForDevices)
                return;

            ChangeSearchingForDevicesStatus(true);

            _availableDevicesController.StartFinding();
        }

        public void StopFinding()
        {
            // No guard here: the status event is raised and the controller is stopped even if no
            // search is running.
            ChangeSearchingForDevicesStatus(false);

            _availableDevicesController.StopFinding();
        }

        public void ConnectDevice(DeviceEntry device)
        {
            var distoDevice = device.Device;
            if (distoDevice != null)
            {
                // Not sure here if we should connect or disconnect if this is already in progress
                if (_connectingDeviceSet.Contains(distoDevice.Id))
                {
                    return;
                }
                // The id stays in the set until a connection-state or error event removes it.
                // Until then, repeated connect, disconnect and reconnect calls for it return
                // silently.
                AddDeviceToConnectingDevicesSet(distoDevice.Id, true);
                _availableDevicesController.ConnectDevice(distoDevice, _lastConnectedDevice);
            }
            else
            {
                // Throws when the entry has no live device, for example a saved entry that was not
                // matched by discovery in Devices.
                throw new ArgumentNullException("distoDevice", "The device is not available");
            }
        }

        public void DisconnectDevice(DeviceEntry device)
        {
            var distoDevice = device.Device;
            if (distoDevice != null)
            {
                // We won't allow disconnection if this is already in progress
                if (_connectingDeviceSet.Contains(distoDevice.Id))
                {
                    return;
                }

                // Passes false, so no DeviceCurrentlyConnectingEvent is raised for a disconnect.
                AddDeviceToConnectingDevicesSet(distoDevice.Id, false);

                // An S910 on Bluetooth is deleted from storage and the controller instead of being
                // disconnected. Its id is cleared right away, because this path raises no
                // connection-state event for the handler to clear it.
                if (device.Device.IsS910 && device.ConnectionType == DeviceConnectionType.Bluetooth)
                {
                    DeleteDevice(device);
                    _connectingDeviceSet.Remove(device.Device.Id);
                }
                else
                {
                    _availableDevicesController.DisconnectDevice(distoDevice);
                }
            }
            else
            {
                throw new ArgumentNullException("distoDevice", "The device is not available");
            }
        }

        public void TryReconnectToLastUsedDevice()
        {
            if (_lastConnectedDevice != null)
            {
                // We won't allow connection if this is already in progress
                if (_connectingDeviceSet.Contains(_lastConnectedDevice.Id))
                {
                    return;
                }

                AddDeviceToConnectingDevicesSet(_lastConnectedDevice.Id, true);
                // The last device is passed as both the target and the previous device.
                _availableDevicesController.ConnectDevice(_lastConnectedDevice, _lastConnectedDevice);
            }
            else
            {
                // Thrown when no connection-state event with a device has arrived yet, or when the
                // latest event carried none.
                throw new NullReferenceException("There is no previous device available for reconnection");
            }
        }

        public void GetDeviceModel(string ssid, DeviceEntry device, IDeviceDataChangeListener deviceDataChangeListener)
        {
            var distoDevice = device.Device;
            if (distoDevice != null)
            {
                // The listener is set before the model request is sent to the device.
                distoDevice.SetDeviceDataChangeListener(deviceDataChangeListener);

                distoDevice.GetDeviceModel(ssid);
            }
            else
            {
                throw new ArgumentNullException("distoDevice", "The device is not available");
            }
        }

        public void Clear()
        {
            // Only detaches the data-change listener set by GetDeviceModel. Other listeners and
            // the connection stay as they are.
            if (CurrentDevice != null)
                CurrentDevice.SetDeviceDataChangeListener(null);
        }

        public bool HasConnectedDevice()
        {
            return _availableDevicesController.HasConnectedDevices();
        }

        public void StartDeviceConnection()
        {
            if (CurrentDevice != null)
                CurrentDevice.StartConnection();
        }

        public void PauseDeviceConnection()
        {
            if (CurrentDevice != null)
                CurrentDevice.PauseConnection();
        }

        public void SendDistanceCommand()
        {
            if (CurrentDevice != null)
                CurrentDevice.GetDistance();
        }

        public void SendBackCommand()
        {
            if (CurrentDevice != null)
                CurrentDevice.SendBackCommand();
        }

        /// <summary>
        /// Returns false when no device is current; otherwise it returns the device's own result.
        /// </summary>
        public bool StartImu()
        {
            if (CurrentDevice != null)
                return CurrentDevice.StartImu();

            return false;
        }

        public bool SupportImu()
        {
            if (CurrentDevice != null)
                return CurrentDevice.SupportImu();

            return false;
        }

        public void StopImu()
        {
            if (CurrentDevice != null)
                CurrentDevice.StopImu();
        }

        public void StartBaseMode()
        {
            if (CurrentDevice != null)
                CurrentDevice.StartBaseMode();
        }

        public bool IsSubscribedToDistanceReceived(Type targetType)
        {
            // Compares the exact runtime type of each handler's target, so a handler on a subclass
            // of targetType does not count. A static handler has a null Target, which makes this
            // throw NullReferenceException.
            if (DistanceReceived != null)
            {
                Delegate[] delegates = DistanceReceived.GetInvocationList();
                foreach (Delegate d in delegates)
                {
                    if (d.Target.GetType().Equals(targetType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void OnDistanceReceived(DistanceEventArgs distanceArgs)
        {
            Logger.Debug("OnDistanceReceived distance = " + distanceArgs.DistanceInMeters);
            DistanceReceived?.Invoke(this, distanceArgs);
        }

        public void OnAreaReceived(AreaEventArgs areaEventArgs)
        {
            Logger.Debug("OnAreaReceived area = " + areaEventArgs.AreaInMeters);
            // Area and volume share one event; MeasureType tells listeners which kind of value
            // they received.
            AreaAndVolumeReceived?.Invoke(this, new DeviceAreaAndVolumeEventArgs(areaEventArgs.AreaInMeters, DataModel.Localization.MeasureType.Area));
        }

        public void OnVolumeReceived(VolumeEventArgs volumeEventArgs)
        {
            Logger.Debug("OnVolumeReceived volume = " + volumeEventArgs.VolumeInMeters);
            AreaAndVolumeReceived?.Invoke(this, new DeviceAreaAndVolumeEventArgs(volumeEventArgs.VolumeInMeters, DataModel.Localization.MeasureType.Volume));
        }

        public void OnQuaternionReceived(QuaternionEventArgs eventArgs)
        {
            Logger.Debug($"OnQuaternionReceived X = {eventArgs.Quaternion.X}, Y = {eventArgs.Quaternion.Y}, Z = {eventArgs.Quaternion.Z}, W = {eventArgs.Quaternion.W}");
            QuaternionReceived?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Callbacks from the IMU listener set in OnConnectionStateChanged are raised here as
        /// events for this service's subscribers.
        /// </summary>
        public void OnImuConnectionStateChanged(bool isConnected)
        {
            OnImuConnectionStateChangedEvent?.Invoke(this, new ImuConnectionStateEventArgs(isConnected));
        }

        public void OnP2PConnectionStateChanged(bool isConnected)
        {
            OnP2PConnectionStateChangedEvent?.Invoke(this, new P2PConnectionStateEventArgs(isConnected));
        }

        public void OnP2PDistocomConnectionChanged(bool isDistocomConnected)
        {
            OnP2PDistocomConnectionChangedEvent?.Invoke(this, new DistocomConnectionEventArgs(isDistocomConnected));
        }

        public void OnSmartRoomDistocomConnectionChanged(bool isDistocomConnected)
        {
            OnSmartRoomDistocomConnectionChangedEvent?.Invoke(this, new DistocomConnectionEventArgs(isDistocomConnected));
        }

        public void TurnOnLaser()
        {
            CurrentDevice?.TurnOnLaser();
        }

        public void TurnOffLaser()
        {
            CurrentDevice?.TurnOffLaser();
        }

        public bool IsS910OnWifi()
        {
            // True for an S910 on any connection type other than USB, Bluetooth included.
            return CurrentDevice != null && CurrentDevice.IsS910 && (DeviceConnectionType) CurrentDevice.ConnectionType != DeviceConnectionType.USB;
        }

        private void AddDeviceToConnectingDevicesSet(string deviceID, bool notify)
        {
            // HashSet.Add ignores an id that is already present. Callers check Contains first
            // anyway.
            _connectingDeviceSet.Add(deviceID);

            if (notify)
            {
                DeviceCurrentlyConnectingEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ChangeSearchingForDevicesStatus(bool isSearching)
        {
            // Stores and raises the event even when the value has not changed; StopFinding depends
            // on this to always notify.
            _isSearchingForDevices = isSearching;
            SearchingForDevicesChangedEvent?.Invoke(this, _isSearchingForDevices);
        }
    }

    /// <summary>
    /// Event data for found devices. It holds the list reference it is given, and DevicesService's
    /// handler does not read it.
    /// </summary>
    public class FoundDevicesEventArgs : EventArgs
    {
        private readonly IList<IDevice> _deviceList;

        public IList<IDevice> Devices
        {
            get { return _deviceList; }
        }

        public FoundDevicesEventArgs(IList<IDevice> deviceList)
        {
            _deviceList = deviceList;
        }
    }
}
