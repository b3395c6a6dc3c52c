/*
 * Runs the device-overview page, which lists the measuring devices that a devices service finds or
 * has saved, and lets the user connect, disconnect and save them. OnResume loads the list,
 * subscribes to the service events and starts searching. OnPause undoes that and saves only the
 * added entries. Every change to the list goes through SortDevices and then raises DevicesChanged
 * and ConnectingFinish. Flags shared across the handlers decide whether a disconnect was
 * user-made, whether an automatic reconnect is pending, and whether a new device should hold
 * navigation back for the warranty dialog. Derived classes supply platform details such as the
 * back icon, network SSID and model-name mapping.
 */
using ApplicationData = Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Jarvis.Shared.Modules.MyDevices.Overview
{
    public abstract class PageDevicesOverviewViewModelBase : PageFirmwareUpdateViewModel<PageDevicesOverviewModel>, IDeviceDataChangeListener
    {
        /// <summary>
        /// In milliseconds, so 45000 is 45 seconds after a search starts before the no-devices
        /// check runs.
        /// </summary>
        private const int DeviceFoundTimerInterval = 45000;
        private const char dash = '-';

        /// <summary>
        /// Set when a model lookup saves a device for the first time. It makes the next connected
        /// event skip NavigateBack once, so the warranty dialog raised by OnDeviceSaved can be
        /// shown first.
        /// </summary>
        private bool _isNewDevice;
        /// <summary>
        /// True while a connect or disconnect the user asked for is in progress. A disconnect that
        /// arrives without it is treated as a lost device and is removed from the service.
        /// </summary>
        private bool _userConnectionChangeRequest;
        /// <summary>
        /// Guards automatic reconnecting: while true, OnDeviceFound schedules no further attempt
        /// and ShowConnectionFailMessage stays silent once. The availability check, connection
        /// events, errors and failure messages reset it.
        /// </summary>
        private bool _tryToConnectToLastUsedDevice;
        /// <summary>
        /// Set only by a user-made disconnect. ManageDevicesBlackList reads and clears it, so only
        /// such devices are blacklisted.
        /// </summary>
        private bool _isDeviceDisconnectByUser;

        private IList<DeviceEntry> _deviceTiles;
        /// <summary>
        /// Devices that must not be auto-connected, matched by SerialNumber rather than by
        /// reference.
        /// </summary>
        private IList<DeviceEntry> _blackList;
        private WarrantyDialogViewModel _warrantyDialogViewModel;
        private MessageDialogViewModel _enableNetworksDialogViewModel;
        /// <summary>
        /// Last entry passed to ConnectDevice or DisconnectDevice. OnErrorHandled uses it to pick
        /// the error text.
        /// </summary>
        private DeviceEntry _lastChoosedDevice;
        private Timer _noDeviceFoundTimer;

        protected abstract int GetBackIcon();
        protected abstract void NavigateBack();
        protected abstract string GetDeviceModelWithDistoPrefix(DeviceModelEnum deviceModel);
        protected abstract string GetNetworkSSID();
        protected abstract DeviceModelEnum ToDeviceModelEnum(string deviceModel);
        protected abstract string ToDeviceModelString(DeviceModelEnum deviceModel);

        public event EventHandler DevicesChanged;
        public event EventHandler RequestWarrantyDialog;
        public event EventHandler ConnectingStart;
        public event EventHandler ConnectingFinish;
        public event EventHandler RequestMessageDialog;
        public event EventHandler<DeviceEntry> TryConnectToLastUsedDeviceEvent;

        public bool IsFromWaranty { get; set; }
        public MessageDialogViewModel MessageDialogViewModel { get; set; }

        /// <summary>
        /// Assigning through the setter always sorts and notifies. Code that writes _deviceTiles
        /// directly calls SortDevices and NotifyDevicesChanged itself to get the same effect.
        /// </summary>
        public IList<DeviceEntry> DeviceTiles
        {
            get => _deviceTiles;
            private set
            {
                _deviceTiles = SortDevices(value);
                NotifyDevicesChanged();
            }
        }

        /// <summary>
        /// Created lazily. While the config data is null this returns null, and a later get tries
        /// again. ReturnAfterConnect is passed as the dialog's completion action.
        /// </summary>
        public virtual WarrantyDialogViewModel WarrantyDialogViewModel {
            get {
                var cc = AppConfigManager.AppConfig.ConfigData;
                if (_warrantyDialogViewModel == null && cc != null)
                {
                    _warrantyDialogViewModel = new WarrantyDialogViewModel(cc.GuaranteeExtensionUrl, ReturnAfterConnect);
                }
                return _warrantyDialogViewModel;
            }
        }

        public MessageDialogViewModel EnableNetworksDialogViewModel {
            get {
                if (_enableNetworksDialogViewModel == null)
                {
                    _enableNetworksDialogViewModel = new MessageDialogViewModel("my_devices.enable_networks", "my_devices.enable_networks_msg", "my_devices.ok", true);
                }
                return _enableNetworksDialogViewModel;
            }
        }

        /// <summary>
        /// GetBackIcon is abstract and is called here from the base constructor, so the derived
        /// override runs before the derived constructor's own body.
        /// </summary>
        public PageDevicesOverviewViewModelBase()
        {
            var toolbarViewModel = new ToolbarViewModel();
            toolbarViewModel.AddCenterItem(new ToolbarTextItemViewModelBase(0, "my_devices.my_devices") { IsFullWidth = true });
            toolbarViewModel.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.home", GetBackIcon()) { Action = ShowHome });

            Toolbar.SetViewModel(toolbarViewModel);
            _deviceTiles = new List<DeviceEntry>();
            _blackList = new List<DeviceEntry>();
        }

        /// <summary>
        /// Order matters: the list is loaded and model lookups are started before the handlers are
        /// attached. Model.DisconnectedDeviceEntry is blacklisted so it is not auto-connected when
        /// found again.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            DeviceTiles = Model.DevicesService.Devices;
            UpdateDeviceModel();
            AddDeviceInBlackList(Model.DisconnectedDeviceEntry);
            Model.DevicesService.DeviceFound += OnDeviceFound;
            Model.DevicesService.DeviceSaved += OnDeviceSaved;
            Model.DevicesService.ConnectionStateChanged += OnConnectionStateChanged;
            Model.DevicesService.ErrorHandled += OnErrorHandled;
            StartFindingDevices();
        }

        /// <summary>
        /// Searching and handlers are stopped before the list is saved, so no event changes the
        /// tiles while they are persisted. Clear empties the sorted copy held here, which
        /// SortDevices built as a new list.
        /// </summary>
        public override void OnPause()
        {
            StopFindingDevices();
            Model.DevicesService.DeviceFound -= OnDeviceFound;
            Model.DevicesService.DeviceSaved -= OnDeviceSaved;
            Model.DevicesService.ConnectionStateChanged -= OnConnectionStateChanged;
            Model.DevicesService.ErrorHandled -= OnErrorHandled;
            var toBeSaved = DeviceTiles.Where(x => x.IsAdded).ToList();
            Model.DevicesService.OverwriteDeviceStorage(toBeSaved);
            DeviceTiles.Clear();

            base.OnPause();
        }

        /// <summary>
        /// Connects the tile instance that matches the serial number, not the passed object.
        /// ConnectingStart is raised even when no tile matches.
        /// </summary>
        public void SaveDevice(DeviceEntry deviceEntry)
        {
            ConnectingStart?.Invoke(this, EventArgs.Empty);
            var device = FindDevice(deviceEntry);
            if (device != null)
            {
                ConnectDevice(device);
            }
        }

        /// <summary>
        /// Marking the change as user-made keeps the coming disconnect event from removing the
        /// device. For disconnects it also lets ManageDevicesBlackList add the device.
        /// </summary>
        public void ManageDeviceConnection(DeviceEntry deviceEntry)
        {
            _userConnectionChangeRequest = true;
            ConnectingStart?.Invoke(this, EventArgs.Empty);
            if (deviceEntry.IsConnected)
            {
                _isDeviceDisconnectByUser = true;
                DisconnectDevice(deviceEntry);
            }
            else
            {
                ConnectDevice(deviceEntry);
            }
        }

        /// <summary>
        /// The loop leaves count at the index of the match, which RemoveAt uses. A disconnected
        /// device is added only after a user-made disconnect, and that flag is cleared there. A
        /// listed device is removed again once it reports connected.
        /// </summary>
        public void ManageDevicesBlackList(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
                return;

            var count = 0;
            DeviceEntry foundDevice = null;

            foreach (var entry in _blackList)
            {
                if (entry.SerialNumber.Equals(deviceEntry.SerialNumber))
                {
                    foundDevice = entry;
                    break;
                }
                count++;
            }

            if (!deviceEntry.IsConnected && foundDevice == null && _isDeviceDisconnectByUser)
            {
                _isDeviceDisconnectByUser = false;
                _blackList.Add(deviceEntry);
            }
            if (foundDevice != null && deviceEntry.IsConnected)
            {
                _blackList.RemoveAt(count);
            }
        }

        /// <summary>
        /// Adds the entry unless one with the same serial number is already listed. Null is
        /// ignored.
        /// </summary>
        public void AddDeviceInBlackList(DeviceEntry deviceEntry)
        {
            if (deviceEntry == null)
                return;

            var count = 0;
            DeviceEntry foundDevice = null;

            foreach (var entry in _blackList)
            {
                if (entry.SerialNumber.Equals(deviceEntry.SerialNumber))
                {
                    foundDevice = entry;
                    break;
                }

                count++;
            }

            if (foundDevice == null)
            {
                _blackList.Add(deviceEntry);
            }
        }

        /// <summary>
        /// Runs when the warranty dialog completes. It either leaves the page, or, if the base
        /// class has a pending firmware update, shows that and marks it as reached from the
        /// warranty flow.
        /// </summary>
        public void ReturnAfterConnect()
        {
            if (Model.ReturnOnConnection)
            {
                NavigateBack();
            }
            else
            {
                if (firmwareUpdateViewModel != null)
                {
                    IsFromWaranty = true;
                    NotifyUpdateAvalable(firmwareUpdateViewModel);
                }
            }
        }

        /// <summary>
        /// An entry counts as available only when it has a live Device object. The auto-connect
        /// flag is cleared in both cases, so a new automatic attempt can be scheduled later.
        /// </summary>
        public bool CheckDeviceAvailable(DeviceEntry deviceEntry)
        {
            var result = !(deviceEntry == null) && deviceEntry.Device != null;
            if (!result)
            {
                ShowMessageDialog("my_devices.connection_failed", "my_devices.device_info.ensure_disto_is_on_bt");
            }

            _tryToConnectToLastUsedDevice = false;
            return result;
        }

        /// <summary>
        /// The location check comes first: with location off the text asks to enable it, whatever
        /// the radios are. With location on, Wi-Fi and Bluetooth both off, the result is an empty
        /// string.
        /// </summary>
        public string GetBottomBarText(bool isWifiEnabled, bool isBluetoothEnabled, bool areLocationServicesEnabled = true)
        {
            var message = string.Empty;
            if (!areLocationServicesEnabled)
            {
                message = TextLocalization.GetLocalizedText("my_devices.enable_location");
            }
            else if (isBluetoothEnabled && isWifiEnabled)
            {
                message = TextLocalization.GetLocalizedText("my_devices.searching_wifi_and_bluetooth");
            }

            else if (isBluetoothEnabled)
            {
                message = TextLocalization.GetLocalizedText("my_devices.searching_bluetooth");
            }
            else if (isWifiEnabled)
            {
                message = TextLocalization.GetLocalizedText("my_devices.searching_wifi");
            }
            return message;
        }

        /// <summary>
        /// Receives the result of a GetDeviceModel lookup, matching the tile whose SerialNumber
        /// equals device.Id. An unknown serial is ignored.
        /// </summary>
        public void OnDeviceDataChanged(IDevice device)
        {
            var entry = DeviceTiles.FirstOrDefault(x => x.SerialNumber.Equals(device.Id));

            if (entry == null)
                return;

            var deviceModel = ToDeviceModelEnum(device.DeviceModel);

            entry.DeviceModelShort = ToShortDeviceModel(device.GetModelName);
            entry.DeviceModel = deviceModel;
            entry.DeviceModelStr = ToDeviceModelString(deviceModel);

            // A first-time entry is marked added and saved. The service's DeviceSaved event then
            // re-sorts the list and asks for the warranty dialog, so no sort is needed here.
            if (!entry.IsAdded)
            {
                _isNewDevice = true;
                entry.IsAdded = true;
                Model.DevicesService.SaveDevice(entry);
            }

            else
            {
                _deviceTiles = SortDevices(DeviceTiles);
                NotifyDevicesChanged();
            }
        }

        public void ShowMessage(string message, bool isLongToast = false)
        {
            ShowLocalizedToast(message, isLongToast);
        }

        /// <summary>
        /// For the "Alrinor" client, the model name is cut at its last dash. For example, "X3-1"
        /// becomes "X3". Other clients keep the full name.
        /// </summary>
        private string ToShortDeviceModel(string deviceModel)
        {
            if (ConfigData.ClientName.Equals("Alrinor") && deviceModel.Contains(dash))
            {
                var lastIndex = deviceModel.LastIndexOf(dash);
                return deviceModel.Substring(0, lastIndex);
            }
            return deviceModel;
        }

        /// <summary>
        /// Only connected, unsaved tiles whose model is still Unknown get a lookup. This page is
        /// passed as the IDeviceDataChangeListener that OnDeviceDataChanged implements.
        /// </summary>
        private void UpdateDeviceModel()
        {
            for (var i = 0; i < DeviceTiles.Count; i++)
            {
                var entry = DeviceTiles[i];
                if (entry.IsConnected && !entry.IsAdded)
                {
                    if (entry.DeviceModel.Equals(DeviceModelEnum.Unknown))
                    {
                        Model.DevicesService.GetDeviceModel(GetNetworkSSID(), entry, this);
                    }
                }
            }
        }

        private bool IsInBlackList(DeviceEntry device)
        {
            foreach (var entry in _blackList)
            {
                if (entry.SerialNumber.Equals(device.SerialNumber))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each start creates a new timer. Any running timer is stopped first, so only one is
        /// active at a time.
        /// </summary>
        private void StartDeviceFoundTimer()
        {
            // A new timer is created on every start. Any running timer is stopped first, so only
            // one is active at a time.
            StopDeviceFoundTimer();
            _noDeviceFoundTimer = new Timer(DeviceFoundTimerInterval);
            _noDeviceFoundTimer.Elapsed += CheckForFoundDevices;
            _noDeviceFoundTimer.Start();
        }

        private void StopDeviceFoundTimer()
        {
            if (_noDeviceFoundTimer != null)
            {
                _noDeviceFoundTimer.Stop();
                _noDeviceFoundTimer = null;
            }
        }

        /// <summary>
        /// Runs on a timer thread. Stopping the timer first makes the check fire once per search
        /// start even though the timer would repeat. A device counts as found only when some tile
        /// has a non-null Device. Saved entries without a live device do not count.
        /// </summary>
        private void CheckForFoundDevices(object sender, ElapsedEventArgs e)
        {
            StopDeviceFoundTimer();
            var hasFoundDevices = false;

            if (_deviceTiles != null && _deviceTiles.Count > 0)
            {
                foreach (var device in _deviceTiles)
                {
                    if (device.Device != null)
                    {
                        hasFoundDevices = true;
                        break;
                    }
                }
            }

            if (!hasFoundDevices)
            {
                MessageDialogViewModel = new MessageDialogViewModel("my_devices.device_info.searching_devices",
                    "my_devices.device_info.ensure_disto_is_on_wifi_and_bt", "my_devices.ok", true);
                RequestMessageDialog?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The saved entry's IsAdded flag moves it to another sort group, so the list is re-sorted
        /// before the warranty dialog is requested.
        /// </summary>
        private void OnDeviceSaved(object sender, DeviceAddedEventArgs e)
        {
            _deviceTiles = SortDevices(DeviceTiles);
            NotifyDevicesChanged();
            NotifyWarrantyDialogRequest();
        }

        /// <summary>
        /// After sorting, index 0 is the best candidate: a connected device if there is one,
        /// otherwise a saved device still in range. Auto-connect needs no current connection, a
        /// saved, live, non-blacklisted entry, the AutoConnect setting and no pending attempt. The
        /// flag is set before the 500 ms delay so repeated found events schedule only one attempt.
        /// The event is raised from the delay's continuation.
        /// </summary>
        private void OnDeviceFound(object sender, AvailableDevicesChangedEventArgs e)
        {
            DeviceTiles = e.Devices;
            if (DeviceTiles.Any())
            {
                var device = DeviceTiles[0];
                var isDeviceConnected = Model.DevicesService.HasConnectedDevice();
                var isDeviceValid = device != null && device.Device != null;
                var isBlackListed = IsInBlackList(device);
                if (!isDeviceConnected && device.IsAdded && !_tryToConnectToLastUsedDevice && isDeviceValid && !isBlackListed && Model.AutoConnect)
                {
                    _tryToConnectToLastUsedDevice = true;
                    Task.Delay(500).ContinueWith(t => TryConnectToLastUsedDevice(device));
                }
            }
        }

        private void TryConnectToLastUsedDevice(DeviceEntry device)
        {
            TryConnectToLastUsedDeviceEvent?.Invoke(this, device);
        }

        /// <summary>
        /// Searching stops while a device is connected and restarts with a new 45 s timer on
        /// disconnect. All tiles are first marked disconnected so only the reporting device shows
        /// its new state.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            var serialNumber = e.Device.Id;
            var isConnected = e.IsConnected;

            UpdateFindingDevices(isConnected);
            var deviceEntry = DeviceTiles.FirstOrDefault(x => x.SerialNumber.Equals(serialNumber));

            if (deviceEntry != null)
            {
                SetAllDevicesToDiscunnect();

                NotifyPlayInAppSound(isConnected ? SoundsType.DeviceConnectionStateChanged : SoundsType.DeviceDisconnectionStateChanged);

                deviceEntry.ConnectionState = isConnected ? DeviceConnectionState.Connected : DeviceConnectionState.Disconnected;
                ManageDevicesBlackList(deviceEntry);

                var deviceModel = GetDeviceModelString(deviceEntry);

                if (isConnected)
                {
                    ShowToast(TextLocalization.GetLocalizedText("my_devices.device_info.device_connected", deviceModel));
                    if (!Model.ReturnOnConnection)
                    {
                        CheckForFirmwareUpdates(e.Device);
                    }
                }
                else
                {
                    ShowToast(TextLocalization.GetLocalizedText("my_devices.device_info.device_disconnected", deviceModel));

                    // A disconnect the user did not ask for removes the device from the service
                    // and drops its Device. The tile then sorts into the saved-without-device
                    // group if added, or with the found devices if not.
                    if (!_userConnectionChangeRequest)
                    {
                        Model.DevicesService.RemoveDevice(deviceEntry);
                        deviceEntry.Device = null;
                    }
                }

                // Saved entries only need a re-sort. Unsaved ones get a model lookup whose result
                // comes back through OnDeviceDataChanged. If the lookup throws on a disconnect,
                // the failure dialog is shown.
                if (deviceEntry.IsAdded)
                {
                    _deviceTiles = SortDevices(DeviceTiles);
                    NotifyDevicesChanged();
                }
                else
                {
                    try
                    {
                        Model.DevicesService.GetDeviceModel(GetNetworkSSID(), deviceEntry, this);
                    }
                    catch (Exception)
                    {
                        if (!isConnected)
                        {
                            ShowConnectionFailMessage(deviceEntry);
                        }
                    }
                }
            }

            // Both flags are cleared whether or not the device was in the list, so the next
            // connect or disconnect starts fresh.
            _userConnectionChangeRequest = false;
            _tryToConnectToLastUsedDevice = false;

            // With ReturnOnConnection set, a connect leaves the page at once, except the first
            // connect of a newly saved device. That one only clears _isNewDevice and leaves
            // leaving to the warranty dialog's ReturnAfterConnect.
            if (isConnected && Model.ReturnOnConnection)
            {
                if (!_isNewDevice)
                    NavigateBack();
                else
                    _isNewDevice = false;
            }
        }

        /// <summary>
        /// A device not saved yet has no model before its lookup, so the meter's own model is told.
        /// </summary>
        private string GetDeviceModelString(DeviceEntry device)
        {
            // Clients other than the one named here show the client name itself in place of a
            // model name.
            return ConfigData.ClientName == "Alrinor" ? GetDeviceModelWithDistoPrefix(device.DeviceModel != DeviceModelEnum.Unknown ? device.DeviceModel : ToDeviceModelEnum(device.Device?.GetModelName)) : ConfigData.ClientName;
        }

        private void SetAllDevicesToDiscunnect()
        {
            foreach (var device in DeviceTiles)
            {
                device.ConnectionState = DeviceConnectionState.Disconnected;
            }
        }

        /// <summary>
        /// For Bluetooth, a saved device gets a plain retry text and an unsaved one a restart hint.
        /// Every other connection type gets the Wi-Fi text. The list is always re-notified, which
        /// also raises ConnectingFinish to end a connect begun with ConnectingStart.
        /// </summary>
        private void OnErrorHandled(object sender, WrappedErrorEventArgs e)
        {
            if (_lastChoosedDevice != null)
            {
                string messageKey;
                if (_lastChoosedDevice.ConnectionType == DeviceConnectionType.Bluetooth)
                {
                    messageKey = _lastChoosedDevice.IsAdded ?
                        "my_devices.device_info.please_try_again" :
                        "my_devices.restart_disto_and_try_again";
                }
                else
                {
                    messageKey = "my_devices.device_info.please_try_again_wifi";
                }

                ShowMessageDialog("my_devices.connection_failed", messageKey);
            }
            NotifyDevicesChanged();
            _tryToConnectToLastUsedDevice = false;
            _userConnectionChangeRequest = false;
        }

        private void ShowHome()
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ApplicationData.ActivationArgs.Empty);
        }

        /// <summary>
        /// Both events are raised together, so every list refresh also ends a pending connecting
        /// state.
        /// </summary>
        private void NotifyDevicesChanged()
        {
            DevicesChanged?.Invoke(this, EventArgs.Empty);
            ConnectingFinish?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyWarrantyDialogRequest()
        {
            RequestWarrantyDialog?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A stable four-way partition: connected, then saved with a live device, then saved
        /// without one, then found but unsaved, with input order kept within each group. Each entry
        /// is inserted at the summed counts of the groups before it plus its own group's count.
        /// Example: F (found), C (connected), S (saved, no device) gives F at 0, then C at 0, then
        /// S at 1, so the result is C, S, F. Null input returns null. Otherwise a new list is
        /// returned.
        /// </summary>
        private IList<DeviceEntry> SortDevices(IList<DeviceEntry> devices)
        {
            if (devices == null)
            {
                return null;
            }

            var countConnectedDevices = 0;
            var countOfflineSavedDevices = 0;
            var countSavedDevices = 0;
            var countFoundDevices = 0;
            IList<DeviceEntry> sortedDevices = new List<DeviceEntry>(devices.Count);
            foreach (var device in devices)
            {
                int currentIndex;
                if (device.IsConnected)
                {
                    currentIndex = countConnectedDevices;
                    countConnectedDevices++;
                }
                else if (!device.IsConnected && device.IsAdded && device.Device != null)
                {
                    currentIndex = countConnectedDevices + countOfflineSavedDevices;
                    countOfflineSavedDevices++;
                }
                else if (!device.IsConnected && device.IsAdded)
                {
                    currentIndex = countConnectedDevices + countOfflineSavedDevices + countSavedDevices;
                    countSavedDevices++;
                }
                else
                {
                    currentIndex = countConnectedDevices + countOfflineSavedDevices + countSavedDevices + countFoundDevices;
                    countFoundDevices++;
                }

                sortedDevices.Insert(currentIndex, device);
            }

            return sortedDevices;
        }

        private DeviceEntry FindDevice(DeviceEntry deviceEntry)
        {
            return _deviceTiles.FirstOrDefault(d => d.SerialNumber.Equals(deviceEntry.SerialNumber));
        }

        /// <summary>
        /// _lastChoosedDevice is set before the service call so OnErrorHandled can name the right
        /// connection type. Only exceptions thrown by the call itself reach the catch here.
        /// </summary>
        private void ConnectDevice(DeviceEntry deviceEntry)
        {
            try
            {
                _lastChoosedDevice = deviceEntry;
                Model.DevicesService.ConnectDevice(deviceEntry);
            }
            catch (Exception)
            {
                ShowConnectionFailMessage(deviceEntry);
            }
        }

        private void DisconnectDevice(DeviceEntry deviceEntry)
        {
            try
            {
                _lastChoosedDevice = deviceEntry;
                Model.DevicesService.DisconnectDevice(deviceEntry);
            }
            catch (Exception)
            {
                ShowConnectionFailMessage(deviceEntry);
            }
        }

        /// <summary>
        /// A failure during an automatic reconnect is silent once and only clears the flag. A
        /// user-started failure shows the Bluetooth or Wi-Fi hint by connection type.
        /// </summary>
        private void ShowConnectionFailMessage(DeviceEntry deviceEntry)
        {
            if (_tryToConnectToLastUsedDevice)
            {
                _tryToConnectToLastUsedDevice = false;
                return;
            }
            string messageKey;
            if (deviceEntry.ConnectionType == DeviceConnectionType.Bluetooth)
            {
                messageKey = "my_devices.device_info.ensure_disto_is_on_bt";
            }
            else
            {
                messageKey = "my_devices.device_info.ensure_disto_is_on_wifi";
            }

            ShowMessageDialog("my_devices.connection_failed", messageKey);
        }

        /// <summary>
        /// Nothing happens, not even the error sound, when no one has subscribed to
        /// RequestMessageDialog. The dialog model is set before the event so subscribers can read
        /// it.
        /// </summary>
        private void ShowMessageDialog(string title, string message)
        {
            if (RequestMessageDialog != null)
            {
                MessageDialogViewModel = new MessageDialogViewModel(title, message, "my_devices.ok", true);
                RequestMessageDialog(this, EventArgs.Empty);
                NotifyPlayInAppSound(SoundsType.ErrorMessages);
            }
        }

        private void UpdateFindingDevices(bool isConnected)
        {
            if (isConnected)
            {
                StopFindingDevices();
            }
            else
            {
                StartFindingDevices();
            }
        }

        /// <summary>
        /// Every start also restarts the 45 s no-devices timer. StopFindingDevices drops it so no
        /// stale check runs after a connect or on pause.
        /// </summary>
        private void StartFindingDevices()
        {
            Model.DevicesService.StartFinding();
            StartDeviceFoundTimer();
        }

        private void StopFindingDevices()
        {
            Model.DevicesService.StopFinding();
            StopDeviceFoundTimer();
        }
    }
}
