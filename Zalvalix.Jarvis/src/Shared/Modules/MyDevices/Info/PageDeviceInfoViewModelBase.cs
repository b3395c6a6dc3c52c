/*
 * Shows the device entry held in the page model and lets the user connect, disconnect, check
 * firmware and forget it. Name, serial number, connection text and button label are read from that
 * entry on each access, so they follow its current state. Connecting and disconnecting go through
 * the model's devices service. Its ConnectionStateChanged and ErrorHandled events are handled only
 * between OnResume and OnPause; the handlers update the entry and raise this page's own events for
 * the view. Failures reach the view as a message dialog built in MessageDialogViewModel.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.MyDevices.Info;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Jarvis.Shared.Modules.MyDevices.Info
{
    /// <summary>
    /// Details of the device entry the page was opened with: name, serial number, connection,
    /// connect and disconnect, the firmware check and forgetting the device.
    /// </summary>
    public abstract class PageDeviceInfoViewModelBase : PageFirmwareUpdateViewModel<PageDeviceInfoModel>
    {
        private const string UpdateNowTextId = "my_devices.device_info.update_now";

        /// <summary>
        /// Set when the user disconnects through ManageDeviceConnection and cleared on each resume
        /// and after forgetting, so only a disconnect made during the current visit is reported
        /// back to the device list.
        /// </summary>
        private bool _isDeviceDisconnectByUser;

        /// <summary>
        /// Called from this base constructor, before a derived class's constructor body has run, so
        /// an override must not rely on fields that body sets.
        /// </summary>
        protected abstract int GetBackIcon();
        protected abstract void OnForgetDeviceAction();

        public event EventHandler DevicesUpdated;
        public event EventHandler ConnectingStart;
        public event EventHandler ConnectingFinish;
        /// <summary>
        /// Hides the base class's event of the same name; ShowMessageDialog checks and raises only
        /// this one, so a view has to subscribe here to see this page's dialogs.
        /// </summary>
        public new event EventHandler RequestMessageDialog;
        public event EventHandler CheckForUpdateStarted;
        /// <summary>
        /// Raised after each connection event with whether the service's current device is
        /// connected; that is the device firmware checks run against.
        /// </summary>
        public event EventHandler<bool> CheckForUpdatesStateChanged;

        /// <summary>
        /// Filled by ShowMessageDialog just before RequestMessageDialog is raised, so handlers read
        /// the dialog content from here.
        /// </summary>
        public MessageDialogViewModel MessageDialogViewModel { get; set; }

        public IList<InfoItem> InfoItems { get; }

        /// <summary>
        /// Links to the device's manual and video; the buttons stay hidden while they are empty.
        /// </summary>
        public string DeviceManualUrl { get; protected set; }
        public string DeviceVideoUrl { get; protected set; }

        public IDevice CurrentDevice => Model.DevicesService.CurrentDevice;

        private DeviceEntry Entry => Model.DeviceEntry;

        public string DeviceNameStr => Entry?.DeviceName ?? string.Empty;

        public DeviceModelEnum DeviceModel => Entry?.DeviceModel ?? DeviceModelEnum.Unknown;

        /// <summary>
        /// Without an entry the page acts as for a Bluetooth device, which also makes
        /// ShowConnectionFailMessage pick the Bluetooth hint.
        /// </summary>
        public DeviceConnectionType ConnectionType => Entry?.ConnectionType ?? DeviceConnectionType.Bluetooth;

        public bool IsConnected => Entry != null && Entry.IsConnected;

        /// <summary>
        /// A new text view model is built on every read, so it carries the entry's current serial
        /// number; with no entry its Text is null.
        /// </summary>
        public CustomTextViewModelBase DeviceSerialNumberViewModel => new TextViewViewModelBase { Text = Entry?.SerialNumberPretty };

        /// <summary>
        /// With no entry these show the disconnected text and the connect label.
        /// </summary>
        public CustomTextViewModelBase ConnectionTextViewModel =>
            new LocalizedTextViewViewModelBase(IsConnected ? "my_devices.device_info.connected" : "my_devices.device_info.disconnected");

        public string ConnectButtonTextViewModel =>
            TextLocalization.GetLocalizedText(IsConnected ? "my_devices.device_info.disconnect" : "my_devices.device_info.connect");

        public string ManualTextViewModel => TextLocalization.GetLocalizedText("my_devices.device_info.manual");

        public string VideoTextViewModel => TextLocalization.GetLocalizedText("my_devices.device_info.video");

        protected PageDeviceInfoViewModelBase()
        {
            var toolbarViewModel = new ToolbarViewModel();
            toolbarViewModel.AddCenterItem(new ToolbarTextItemViewModelBase(0, "my_devices.device_info") { IsFullWidth = true });
            toolbarViewModel.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.my_devices", GetBackIcon()) { Action = NavigateBackToDevicesOverview });
            Toolbar.SetViewModel(toolbarViewModel);

            // Each item's action is a method group: the update item runs CheckForUpdates, and the
            // forget item runs the derived class's OnForgetDeviceAction.
            InfoItems = new List<InfoItem>
            {
                new InfoItem(FirebaseUtil.CheckForDistoUpdate, TextLocalization.GetLocalizedText(UpdateNowTextId), null, CheckForUpdates, true),
                new InfoItem(FirebaseUtil.DeviceInfo, TextLocalization.GetLocalizedText("my_devices.device_info.forget_device"), null, OnForgetDeviceAction)
            };
        }

        public override void OnResume()
        {
            base.OnResume();
            // A new visit starts with no user disconnect, so going back after a plain resume hands
            // no entry to the device list.
            _isDeviceDisconnectByUser = false;
            // These subscriptions last until OnPause removes them, so connection events arriving
            // while the page is paused are not handled here.
            Model.DevicesService.ConnectionStateChanged += OnConnectionStateChanged;
            Model.DevicesService.ErrorHandled += OnErrorHandled;
        }

        public override void OnPause()
        {
            Model.DevicesService.ConnectionStateChanged -= OnConnectionStateChanged;
            Model.DevicesService.ErrorHandled -= OnErrorHandled;
            base.OnPause();
        }

        public bool CheckDeviceAvailable()
        {
            // An entry without a live device object counts as unavailable and shows the Bluetooth
            // hint, whatever its connection type.
            var result = Entry != null && Entry.Device != null;
            if (!result)
            {
                ShowMessageDialog("my_devices.connection_failed", "my_devices.device_info.ensure_disto_is_on_bt");
            }

            return result;
        }

        public bool IsDeviceConnected() => IsConnected;

        public bool IsWifiDevice() => Entry != null && Entry.ConnectionType != DeviceConnectionType.Bluetooth;

        /// <summary>
        /// Disconnects a connected device and connects a disconnected one.
        /// </summary>
        public void ManageDeviceConnection()
        {
            if (Entry == null)
            {
                return;
            }

            // Paired with ConnectingFinish, raised later by OnConnectionStateChanged or
            // OnErrorHandled, or at once in the catch below when the service call throws.
            ConnectingStart?.Invoke(this, EventArgs.Empty);
            try
            {
                if (Entry.IsConnected)
                {
                    // Set before the call, so it stays set even when DisconnectDevice throws.
                    _isDeviceDisconnectByUser = true;
                    Model.DevicesService.DisconnectDevice(Entry);
                }
                else
                {
                    Model.DevicesService.ConnectDevice(Entry);
                }
            }
            catch (Exception)
            {
                ShowConnectionFailMessage();
                ConnectingFinish?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Back to the device list; a device the user disconnected here is handed over so it is
        /// not connected again automatically.
        /// </summary>
        public void NavigateBackToDevicesOverview()
        {
            // With the flag set the current entry goes along; otherwise null is passed.
            var args = new DevicesOverviewArgs(_isDeviceDisconnectByUser ? Entry : null);
            AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel), typeof(PageDevicesOverviewModel), args);
        }

        /// <summary>
        /// Disconnects the device if needed, removes it from the saved devices and goes back to the
        /// device list.
        /// </summary>
        protected void ForgetDevice()
        {
            if (Entry == null)
            {
                return;
            }

            if (Entry.IsConnected)
            {
                Model.DevicesService.DisconnectDevice(Entry);
            }

            Model.DevicesService.DeleteDevice(Entry);
            // Cleared so the deleted entry is not handed to the device list as a user disconnect.
            _isDeviceDisconnectByUser = false;
            NavigateBackToDevicesOverview();
        }

        /// <summary>
        /// When no update is found, the firmware is offered for reinstalling instead.
        /// </summary>
        protected override void OnFirmwareUpdateNotFound()
        {
            base.OnFirmwareUpdateNotFound();
            CheckForReinstallFirmware(CurrentDevice);
        }

        private void CheckForUpdates()
        {
            CheckForUpdateStarted?.Invoke(this, EventArgs.Empty);
            CheckForFirmwareUpdates(CurrentDevice);
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only events whose device id equals the entry's serial number update its state and
            // play a sound.
            if (Entry != null && e.Device != null && Entry.SerialNumber == e.Device.Id)
            {
                Entry.ConnectionState = e.IsConnected ? DeviceConnectionState.Connected : DeviceConnectionState.Disconnected;
                NotifyPlayInAppSound(e.IsConnected ? SoundsType.DeviceConnectionStateChanged : SoundsType.DeviceDisconnectionStateChanged);
            }

            // These three events are raised for every connection event, including those for other
            // devices, so ConnectingFinish follows any device's change.
            CheckForUpdatesStateChanged?.Invoke(this, CurrentDevice != null && CurrentDevice.IsConnected);
            DevicesUpdated?.Invoke(this, EventArgs.Empty);
            ConnectingFinish?.Invoke(this, EventArgs.Empty);
        }

        private void OnErrorHandled(object sender, WrappedErrorEventArgs e)
        {
            ShowConnectionFailMessage();
            ConnectingFinish?.Invoke(this, EventArgs.Empty);
        }

        private void ShowConnectionFailMessage()
        {
            // The Wi-Fi hint is used for any non-Bluetooth connection type, and the Bluetooth hint
            // otherwise, including when there is no entry.
            var messageKey = IsWifiDevice()
                ? "my_devices.device_info.ensure_disto_is_on_wifi"
                : "my_devices.device_info.ensure_disto_is_on_bt";
            ShowMessageDialog("my_devices.connection_failed", messageKey);
        }

        private void ShowMessageDialog(string title, string message)
        {
            // With no subscriber no dialog model is built and no error sound plays.
            if (RequestMessageDialog != null)
            {
                MessageDialogViewModel = new MessageDialogViewModel(title, message, "my_devices.ok", true);
                RequestMessageDialog(this, EventArgs.Empty);
                NotifyPlayInAppSound(SoundsType.ErrorMessages);
            }
        }
    }
}
