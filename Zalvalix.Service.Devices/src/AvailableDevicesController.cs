/*
 * Tracks the devices a device abstraction reports, keeps that list current with a repeating timer,
 * and runs one connection attempt at a time under a timeout. On each tick the finding timer asks
 * the abstraction to search, then merges in the connected devices. It then drops entries whose
 * lost counter has reached two and raises DeviceFound with the list. Connecting pauses the search,
 * moves the listeners from the previous device to the new one and arms a 30 second timer. A state
 * change, an error or that timeout stops the timer and restarts the search after 5 seconds. The
 * device list is guarded by locking on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.Devices
{
    public class AvailableDevicesController : IDistoDeviceListener, IConnectionListener, IDistoErrorListener, IDevicePairedListener
    {
        /// <summary>
        /// Delay before the first search after a connection attempt ends; StartFinding passes 0 so
        /// its first search runs at once.
        /// </summary>
        private const int DueTime = 5000; // 5 sec
        private const int Period = 10000; // 10 sec
        /// <summary>
        /// Used as both the due time and the period, but the callback stops its own timer, so it
        /// fires once unless a tick is already queued.
        /// </summary>
        private const int ConnectionTimeout = 30000; // 30 sec

        private Timer _findDevicesTimer;
        private Timer _connectionTimeoutTimer;

        private readonly List<IDevice> _devices;
        private readonly IDistoDeviceAbstraction _distoDeviceAbstraction;
        private IDevice _currentDevice;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AvailableDevicesController));

        public event EventHandler<FoundDevicesEventArgs> DeviceFound;
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<WrappedErrorEventArgs> ErrorHandled;
        public event EventHandler<DevicePairedEventArgs> DevicePaired;

        public IDevice CurrentDevice => _currentDevice;

        public AvailableDevicesController(IDistoDeviceAbstraction distoDeviceAbstraction)
        {
            _distoDeviceAbstraction = distoDeviceAbstraction;
            _devices = new List<IDevice>();
        }

        /// <summary>
        /// Returns the same list the controller changes; the lock covers only reading the field,
        /// not the caller's later use of the list.
        /// </summary>
        public IList<IDevice> Devices
        {
            get
            {
                lock (_devices)
                {
                    return _devices;
                }
            }
        }

        public void StartFinding()
        {
            SetupFinding(0, Period);
        }

        public void StopFinding()
        {
            DisposeFinding();
        }

        public void ConnectDevice(IDevice device, IDevice lastConnectedDevice = null)
        {
            if (device == null)
                return;

            // Passing true stops the search and resets the counters but leaves the receivers
            // registered.
            DisposeFinding(true);

            // The listeners are cleared before Disconnect so the old device's callbacks no longer
            // reach this controller.
            if (lastConnectedDevice != null)
            {
                lastConnectedDevice.SetConnectionListener(null);
                lastConnectedDevice.SetErrorListener(null);
                lastConnectedDevice.SetDevicePairedListener(null);
                lastConnectedDevice.Disconnect();
            }

            _currentDevice = device;
            // Armed before Connect, so an attempt that never reports back still ends through the
            // timeout callback.
            StartConnectionTimeoutTimer();
            device.SetConnectionListener(this);
            device.SetErrorListener(this);
            device.SetDevicePairedListener(this);
            device.Connect();
        }

        public void DisconnectDevice(IDevice device)
        {
            if (device == null)
                return;

            DisposeFinding();
            // This also arms the timeout. If no state change arrives within 30 seconds, the
            // callback sees a null current device, raises an error with an empty ID and restarts
            // the search.
            StartConnectionTimeoutTimer();
            _currentDevice = null;
            device.Disconnect();
        }

        public void RemoveDevice(string deviceId)
        {
            lock (_devices)
            {
                // Case-sensitive match. If nothing matches, i ends equal to Count and nothing is
                // removed.
                int i = 0;
                foreach (IDevice device in _devices)
                {
                    if (device.Id.Equals(deviceId))
                        break;
                    i++;
                }
                if (i < _devices.Count)
                {
                    _devices.RemoveAt(i);
                }
            }
        }

        public void OnAvailableDeviceFound(IDevice device)
        {
            lock (_devices)
            {
                // The match ignores case. A device that is already known only has its counter
                // reset, so it is never added twice and DeviceFound is not raised.
                foreach (IDevice availableDevice in _devices.ToArray())
                {
                    if (string.Compare(availableDevice.Id, device.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        availableDevice.AvailabilityLostCounter = 0;
                        return;
                    }
                }

                _devices.Add(device);
                DeviceFound?.Invoke(this, new FoundDevicesEventArgs(_devices));
            }
        }

        public void OnDevicePaired(IDevice device)
        {
            DevicePaired?.Invoke(this, new DevicePairedEventArgs(device));
        }

        public void OnConnectionStateChanged(IDevice device, bool state)
        {
            // On a false state the connection and error listeners are dropped before Disconnect.
            // In both cases the timeout is stopped and the search restarts after DueTime.
            if (!state)
            {
                device.SetConnectionListener(null);
                device.SetErrorListener(null);
                device.Disconnect();
            }

            StopConnectionTimeoutTimer();
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(device, state));
            SetupFinding(DueTime, Period);
        }

        public void OnError(WrappedErrorEventArgs args)
        {
            StopConnectionTimeoutTimer();
            ErrorHandled?.Invoke(this, args);
            SetupFinding(DueTime, Period);
        }

        public bool HasConnectedDevices()
        {
            var connectedDevices = _distoDeviceAbstraction.ConnectedDevices();
            return connectedDevices != null && connectedDevices.Count > 0;
        }

        /// <summary>
        /// The order matters. A device connected or reported since the last tick has its counter
        /// reset before removal is checked. A device starting at 0 that is never seen again counts
        /// 1, then 2, and is removed on the third refresh.
        /// </summary>
        private void RefreshDevices()
        {
            lock (_devices)
            {
                UpdateConnectedDevices();
                RemoveNotAvailableDevices();
                UpdateAvailabilityCounter();
                DeviceFound?.Invoke(this, new FoundDevicesEventArgs(_devices));
            }
        }

        private void RemoveNotAvailableDevices()
        {
            lock (_devices)
            {
                // Two missed refreshes in a row mark a device as gone.
                int notAvailableCount = 2;
                _devices.RemoveAll(device => device.AvailabilityLostCounter >= notAvailableCount);
            }
        }

        private void UpdateAvailabilityCounter()
        {
            lock (_devices)
            {
                foreach (IDevice device in _devices)
                {
                    device.AvailabilityLostCounter++;
                }
            }
        }

        private void UpdateConnectedDevices()
        {
            lock (_devices)
            {
                List<IDevice> newDevices = new List<IDevice>();

                foreach (IDevice connectedDevice in _distoDeviceAbstraction.ConnectedDevices())
                {
                    bool found = false;
                    foreach (IDevice device in _devices)
                    {
                        if (device.Id.Equals(connectedDevice.Id))
                        {
                            device.AvailabilityLostCounter = 0;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        newDevices.Add(connectedDevice);
                    }
                }
                // New devices are collected first and added after the loop, because adding inside
                // it would change _devices while it is being enumerated.
                _devices.AddRange(newDevices);
            }
        }

        /// <summary>
        /// Replaces any running timer and registers the receivers on every call. The callback runs
        /// on the thread pool and only logs exceptions, so one failed search does not stop later
        /// ticks.
        /// </summary>
        private void SetupFinding(int dueTime = DueTime, int period = Period)
        {
            if (_findDevicesTimer != null)
            {
                DisposeFinding(false);
            }
            _distoDeviceAbstraction.RegisterReceivers();
            _findDevicesTimer = new Timer(state =>
            {
                try
                {
                    _distoDeviceAbstraction.FindAvailableDevices(this);
                    _distoDeviceAbstraction.SetErrorListener(this);
                    RefreshDevices();
                }
                catch (Exception exception)
                {
                    Logger.Error("Failed to find available devices", exception);
                }
            }, null, dueTime, period);
        }

        /// <summary>
        /// The counters are reset whenever the search stops, so devices are not aged out of the
        /// list while no search is running.
        /// </summary>
        private void DisposeFinding(bool isFromConnect = false)
        {
            if (!isFromConnect)
            {
                _distoDeviceAbstraction.UnregisterReceivers();
            }
            _distoDeviceAbstraction.StopFindingDevices();
            ClearAvailabilityCounter();

            if (_findDevicesTimer != null)
            {
                _findDevicesTimer.Dispose();
                _findDevicesTimer = null;
            }
        }

        private void StartConnectionTimeoutTimer()
        {
            if (_connectionTimeoutTimer != null)
            {
                StopConnectionTimeoutTimer();
            }

            // Fires when no state change or error has arrived in time. It detaches and disconnects
            // the current device and increments its counter, bringing it closer to removal. It
            // then raises error code 9999 and restarts the search.
            _connectionTimeoutTimer = new Timer(state =>
            {
                if (_currentDevice != null)
                {
                    _currentDevice.SetConnectionListener(null);
                    _currentDevice.SetErrorListener(null);
                    _currentDevice.Disconnect();
                    _currentDevice.AvailabilityLostCounter++;
                }
                StopConnectionTimeoutTimer();
                // When the current device is null, for example after DisconnectDevice, the message
                // ends with an empty ID and no device is passed.
                var errorMessage = "Couldn't establish connection to DISTO device with ID = " + _currentDevice?.Id;
                ErrorHandled?.Invoke(this, new WrappedErrorEventArgs(9999, errorMessage, _currentDevice));
                SetupFinding(DueTime, Period);
            }, null, ConnectionTimeout, ConnectionTimeout);
        }

        private void StopConnectionTimeoutTimer()
        {
            if (_connectionTimeoutTimer != null)
            {
                _connectionTimeoutTimer.Dispose();
                _connectionTimeoutTimer = null;
            }
        }

        /// <summary>
        /// Zeroes every device's lost counter under the list lock.
        /// </summary>
        private void ClearAvailabilityCounter()
        {
            lock (_devices)
            {
                foreach (IDevice device in _devices)
                {
                    device.AvailabilityLostCounter = 0;
                }
            }
        }
    }
}
