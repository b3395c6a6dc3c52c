/*
 * Runs the device overview screen: a two-column grid of device tiles, a bottom bar showing search
 * and network state, and the dialogs the view model requests. Tile taps go to the view model,
 * except for Wi-Fi devices while the phone is off their network. Those first open the system Wi-Fi
 * picker and record the pending device, and ManageWifiService, called from OnResume, completes or
 * drops that pending action. Receivers live from OnStart to OnStop and refresh the bottom bar when
 * Bluetooth, Wi-Fi or location changes. View model events are attached in OnResume and detached in
 * OnPause, and most handlers post their work to the UI thread.
 */
using System;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Android.Locations;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.FirmwareUpdate;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.WarrantyDialog;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.NetworkReceivers;
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Jarvis.Shared.Modules.MyDevices.Overview;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Java.Interop;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;

public class DevicesOverviewFragment : PageFragment<PageDevicesOverviewViewModel>
{
    private const int ColumCount = 2;

    private DevicesAdapter? _adapter;
    private Intent _wifiService;
    /// <summary>
    /// Set only by StartWifiService. ManageWifiService stops the service and resolves the pending
    /// action only when this flag is set.
    /// </summary>
    private bool _isServiceStarted;

    /// <summary>
    /// These flags record which action, add or connect, waits on _lastSelectedDevice until the
    /// return from the Wi-Fi picker. All three are reset together in ManageWifiService.
    /// </summary>
    private bool _wifiDeviceAddClick;
    private bool _wifiDeviceConnectClick;
    private DeviceEntry? _lastSelectedDevice;

    private RecyclerView _devicesRv;
    private TextView _bottomBarSearchText;
    private View _bottomBarSearchTextDivider;

    /// <summary>
    /// Set when the view model asks to reconnect to the last device. If the phone then ends up off
    /// the device network, ManageWifiService blacklists that device.
    /// </summary>
    private bool _tryConnectToLastWifiDevice;

    private BluetoothReceiver _bluetoothReceiver;
    private WifiReceiver _wifiReceiver;
    private LocationReceiver _locationReceiver;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_my_devices_overview, container, false);
    }

    public override void OnDestroy()
    {
        ViewModel.Model.DevicesService.Clear();

        base.OnDestroy();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The same intent is used both to start and to stop the connectivity service.
        _wifiService = new Intent(Activity, typeof(ZalvalixWifiConnectivityService));

        _bottomBarSearchTextDivider = view.FindViewById<View>(Resource.Id.divider);
        _bottomBarSearchText = view.FindViewById<TextView>(Resource.Id.btn_bottom_bar_search);

        _devicesRv = view.FindViewById<RecyclerView>(Resource.Id.devices_rv);
        GridLayoutManager gridLayoutManager = new(Activity!, ColumCount, GridLayoutManager.Vertical, false);
        RecyclerViewItemOffsetDecoration itemDecorator = new(this.Activity, Resource.Dimension.grid_layout_margin);

        // The adapter starts with the view model's current list; OnResume and OnDevicesChanged
        // replace it later.
        _adapter = new DevicesAdapter(ViewModel.DeviceTiles);

        _devicesRv.SetLayoutManager(gridLayoutManager);
        _devicesRv.AddItemDecoration(itemDecorator);
        _devicesRv.SetAdapter(_adapter);
    }

    public override void OnStart()
    {
        base.OnStart();

        // Receivers live between OnStart and OnStop, so network changes still update the bottom
        // bar while the screen is paused but visible.
        CreateAndRegisterReceivers();
        ViewModel.Model.DevicesService.SearchingForDevicesChangedEvent += SearchingForDevicesChangesEventHandler;
    }

    public override void OnStop()
    {
        ViewModel.Model.DevicesService.SearchingForDevicesChangedEvent -= SearchingForDevicesChangesEventHandler;
        base.OnStop();

        UnregisterReceivers();
    }

    /// <summary>
    /// Runs after returning from the system Wi-Fi picker, so the pending add or connect is resolved
    /// here once handlers are re-attached.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();

        // Adapter and view model events are attached here and detached in OnPause, so each handler
        // is bound once per resume.
        _adapter!.OnAddClick += OnDeviceAddClick;
        _adapter.OnConnectionClick += OnDeviceConnectionClick;

        ViewModel.DevicesChanged += OnDevicesChanged;
        // The view model has already resumed and started searching: its list, and a search result
        // that came before this handler, are taken here.
        _adapter.UpdateList(ViewModel.DeviceTiles);
        ViewModel.RequestWarrantyDialog += OnWarrantyDialogRequested;
        ViewModel.RequestMessageDialog += OnMessageDialogRequested;
        ViewModel.ConnectingStart += OnConnectionStart;
        ViewModel.ConnectingFinish += OnConnectionFinish;
        ViewModel.TryConnectToLastUsedDeviceEvent += OnLastDeviceConnect;

        ManageWifiService();

        // Network state is checked again on every resume because it may have changed while the
        // screen was away.
        DetermineBottombarText();

        ViewModel.CheckFirmwareUpdateStatus();
    }

    protected override void SetupBinding()
    {
        base.SetupBinding();

        // Firmware events are tied to SetupBinding and ReleaseBinding instead of OnResume and
        // OnPause. Both events share one handler.
        ViewModel.FirmwareUpdateStateChanged += OnFirmwareUpdateStateChanged;
        ViewModel.FirmwareUpdateAvailable += OnFirmwareUpdateStateChanged;
    }

    public override void OnPause()
    {
        _adapter!.OnAddClick -= OnDeviceAddClick;
        _adapter.OnConnectionClick -= OnDeviceConnectionClick;

        ViewModel.DevicesChanged -= OnDevicesChanged;
        ViewModel.RequestWarrantyDialog -= OnWarrantyDialogRequested;
        ViewModel.RequestMessageDialog -= OnMessageDialogRequested;
        ViewModel.ConnectingStart -= OnConnectionStart;
        ViewModel.ConnectingFinish -= OnConnectionFinish;
        ViewModel.TryConnectToLastUsedDeviceEvent -= OnLastDeviceConnect;
        base.OnPause();
    }

    protected override void ReleaseBinding()
    {
        base.ReleaseBinding();

        ViewModel.FirmwareUpdateStateChanged -= OnFirmwareUpdateStateChanged;
        ViewModel.FirmwareUpdateAvailable -= OnFirmwareUpdateStateChanged;
    }

    /// <summary>
    /// The visibility change is posted to the UI thread, and the divider always follows the search
    /// text.
    /// </summary>
    private void SearchingForDevicesChangesEventHandler(object? sender, bool isSearching)
    {
        Activity?.RunOnUiThread(() =>
        {
            ViewStates viewState = isSearching ? ViewStates.Visible : ViewStates.Gone;
            _bottomBarSearchText.Visibility = viewState;
            _bottomBarSearchTextDivider.Visibility = viewState;
        });
    }

    /// <summary>
    /// Reads whether location, Bluetooth and Wi-Fi are on and lets the view model choose the bottom
    /// bar text. A null or empty result instead shows the enable-networks dialog and a localized
    /// fallback message. Nothing happens while the activity is missing or destroyed.
    /// </summary>
    private void DetermineBottombarText()
    {
        if (Activity == null || Activity.IsDestroyed)
        {
            return;
        }

        bool gpsIsEnabled = false;
        bool networkIsEnabled = false;

        if (Context != null)
        {
            LocationManager locationManager =
                (LocationManager)Context.GetSystemService(Context.LocationService)!;

            // If IsProviderEnabled throws, both flags stay false and location counts as off.
            try
            {
                gpsIsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                networkIsEnabled = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
            }
            catch (Exception)
            {
                //ACCESS_FINE_LOCATION permission not enabled
            }
        }

        bool isLocationEnabled = gpsIsEnabled || networkIsEnabled;

        BluetoothAdapter? bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
        // A device with no Bluetooth adapter gives null here, which counts as disabled.
        var isBluetoothEnabled = bluetoothAdapter is { IsEnabled: true };

        WifiManager? wifiManager = (WifiManager?)Activity.GetSystemService(Context.WifiService);
        var isWifiEnabled = wifiManager is { IsWifiEnabled: true };

        string? bottomBarText = ViewModel.GetBottomBarText(isWifiEnabled, isBluetoothEnabled, isLocationEnabled);

        if (string.IsNullOrEmpty(bottomBarText))
        {
            ShowEnableNetworksDialog();
            _bottomBarSearchText.Text = AppContext.TextLocalization.GetLocalizedText("my_devices.enable_networks_msg");
        }
        else
        {
            _bottomBarSearchText.Text = bottomBarText;
        }
    }

    /// <summary>
    /// Finds the tile for the entry and runs its connect path as if it had been tapped. Nothing
    /// happens if the entry is not in the list, or if its tile is not currently laid out and
    /// FindViewHolderForAdapterPosition returns null.
    /// </summary>
    private void OnLastDeviceConnect(object? sender, DeviceEntry e)
    {
        Activity.RunOnUiThread(() =>
        {
            int position = _adapter.FindDevicePosition(e);

            if (position != -1)
            {
                var viewHolder = (DeviceTileViewHolder)_devicesRv.FindViewHolderForAdapterPosition(position);
                if (viewHolder != null)
                {
                    // Marks the attempt as automatic so ManageWifiService can blacklist the device
                    // if switching networks fails.
                    _tryConnectToLastWifiDevice = true;
                    viewHolder.TryConnect();
                }
            }
        });
    }

    private void OnConnectionFinish(object? sender, EventArgs e)
    {
        Activity.RunOnUiThread(() =>
        {
            _tryConnectToLastWifiDevice = false;
            EnableDisableViews(_devicesRv, true);
        });
    }

    /// <summary>
    /// While a connection is in progress every leaf view in the grid is disabled.
    /// OnConnectionFinish enables them again and clears the automatic-reconnect flag.
    /// </summary>
    private void OnConnectionStart(object? sender, EventArgs e)
    {
        Activity.RunOnUiThread(() => { EnableDisableViews(_devicesRv, false); });
    }

    /// <summary>
    /// Recurses into nested groups and toggles only leaf views, so containers keep their own
    /// enabled state.
    /// </summary>
    private void EnableDisableViews(ViewGroup rootView, bool isEnabled)
    {
        for (int i = 0; i < rootView.ChildCount; i++)
        {
            View child = rootView.GetChildAt(i);
            if (child is ViewGroup childDeep)
            {
                EnableDisableViews(childDeep, isEnabled);
            }
            else
            {
                child.Enabled = isEnabled;
            }
        }
    }

    private void OnDevicesChanged(object? sender, EventArgs e)
    {
        Activity?.RunOnUiThread(() => { _adapter?.UpdateList(ViewModel.DeviceTiles); });
    }

    private void OnWarrantyDialogRequested(object? sender, EventArgs e)
    {
        Activity?.RunOnUiThread(ShowWarrantyDialog);
    }

    private void OnMessageDialogRequested(object? sender, EventArgs e)
    {
        Activity?.RunOnUiThread(() => { ShowMessageDialog(ViewModel.MessageDialogViewModel); });
    }

    private void OnFirmwareUpdateStateChanged(object? sender, Shared.Controls.Dialogs.FirmwareUpdateOnBoardingDialogViewModel e)
    {
        Activity?.RunOnUiThread(() => { ShowFirmwareUpdateDialog(e); });
    }

    /// <summary>
    /// Does not show while the warranty dialog is visible, unless the view model flagged the
    /// request as coming from it. The flag is consumed here.
    /// </summary>
    private void ShowFirmwareUpdateDialog(Shared.Controls.Dialogs.FirmwareUpdateOnBoardingDialogViewModel e)
    {
        if (AppContext.IsDialogVisible("dialog.warranty") && !ViewModel.IsFromWaranty)
        {
            return;
        }

        ViewModel.IsFromWaranty = false;

        if (!AppContext.IsDialogVisible("dialog.onboarding.firmware_update"))
        {
            CustomDialogFragment
                .NewInstance<FirmwareUpdateOnboardingDialog, Shared.Controls.Dialogs.FirmwareUpdateOnBoardingDialogViewModel>(e)
                .Show(FragmentManager!, "dialog.onboarding.firmware_update");
        }
        else
        {
            CustomDialogFragment
                .NewInstance<FirmwareUpdateOnboardingDialog, Shared.Controls.Dialogs.FirmwareUpdateOnBoardingDialogViewModel>(e)
                .Show(FragmentManager!, "dialog.onboarding.firmware_update");
            AppContext.GetDialogViewModel("dialog.onboarding.firmware_update").DismissDialog();
        }
    }

    /// <summary>
    /// For a Wi-Fi device while the phone is off the device network, saving is deferred. The user
    /// is sent to the Wi-Fi picker, and ManageWifiService saves the entry later.
    /// </summary>
    private void OnDeviceAddClick(object? sender, DeviceEntry e)
    {
        var isWifiDevice = IsWifiDevice(e);
        var isDistoNetwork = NetworkUtil.IsDistoWifiNetwork(Activity!.BaseContext);
        if (isWifiDevice && !isDistoNetwork)
        {
            // ReSharper disable once PossibleNullReferenceException
            ViewModel.ShowMessage("my_devices.connect_wifi_to_disto_message", true);
            StartWifiService();
            _lastSelectedDevice = e;
            _wifiDeviceAddClick = true;
        }
        else
        {
            ViewModel.SaveDevice(e);
        }
    }

    private void OnDeviceConnectionClick(object? sender, DeviceEntry e)
    {
        // Returns early when CheckDeviceAvailable rejects the entry, before any event is logged.
        if (!ViewModel.CheckDeviceAvailable(e))
        {
            return;
        }

        if (e.IsConnected)
        {
            LogFirebaseEvent("DeviceDisonnect");
        }
        else
        {
            LogFirebaseEvent("DeviceConnect");
        }

        var isWifiDevice = IsWifiDevice(e);
        var isDistoWifiNetwork = NetworkUtil.IsDistoWifiNetwork(Activity);

        if (isWifiDevice && !isDistoWifiNetwork)
        {
            ViewModel.ShowMessage("my_devices.connect_wifi_to_disto_message", true);
            StartWifiService();
            _lastSelectedDevice = e;
            _wifiDeviceConnectClick = true;
        }
        else
        {
            // The connect or disconnect call runs on a task, off the UI thread.
            Task.Factory.StartNew(() => { ViewModel.ManageDeviceConnection(e); });
        }
    }

    private void ShowWarrantyDialog()
    {
        // Shown only when no warranty dialog is already visible and the configured client name
        // equals one fixed value.
        if (!AppContext.IsDialogVisible("dialog.warranty") && AppContext.ConfigData.ClientName.Equals("Alrinor"))
        {
            CustomDialogFragment
                .NewInstance<WarrantyDialog, Shared.Controls.Dialogs.WarrantyDialogViewModel>(ViewModel.WarrantyDialogViewModel)
                .Show(FragmentManager!, "dialog.warranty");
        }
    }

    /// <summary>
    /// Both the DistoWifi and DistoPBluetooth connection types count as devices that need the
    /// device's Wi-Fi network.
    /// </summary>
    private bool IsWifiDevice(DeviceEntry entry)
    {
        return (entry.ConnectionType == DeviceConnectionType.DistoWifi ||
                entry.ConnectionType == DeviceConnectionType.DistoPBluetooth);
    }

    /// <summary>
    /// Starts the service at most once until ManageWifiService stops it. It then opens the system
    /// Wi-Fi picker, but only if some activity resolves that intent; otherwise no picker opens.
    /// </summary>
    private void StartWifiService()
    {
        if (!_isServiceStarted)
        {
            // ReSharper disable once PossibleNullReferenceException
            Activity.StartService(_wifiService);
            _isServiceStarted = true;
        }

        var enableWifiIntent = new Intent(WifiManager.ActionPickWifiNetwork);
        if (enableWifiIntent.ResolveActivity(Activity!.PackageManager) != null)
        {
            StartActivity(enableWifiIntent);
        }
    }

    /// <summary>
    /// Acts only after StartWifiService has run, and first stops the service. If the phone is now
    /// on the device network, it performs the deferred save, connect or both for
    /// _lastSelectedDevice. Otherwise it blacklists the device when the attempt was an automatic
    /// reconnect, then refreshes the grid. Either way, the pending flags and the device are cleared
    /// at the end.
    /// </summary>
    private void ManageWifiService()
    {
        if (_isServiceStarted)
        {
            Activity.StopService(_wifiService);
            _isServiceStarted = false;
            if (NetworkUtil.IsDistoWifiNetwork(Activity) && _lastSelectedDevice != null)
            {
                if (_wifiDeviceAddClick)
                {
                    ViewModel.SaveDevice(_lastSelectedDevice);
                }

                if (_wifiDeviceConnectClick)
                {
                    // Copied to a local so the background task keeps the entry after the field is
                    // set to null below.
                    DeviceEntry device = _lastSelectedDevice;
                    Task.Factory.StartNew(() => { ViewModel.ManageDeviceConnection(device); });
                }
            }
            else
            {
                if (_tryConnectToLastWifiDevice)
                {
                    _tryConnectToLastWifiDevice = false;
                    ViewModel.AddDeviceInBlackList(_lastSelectedDevice);
                }

                _adapter?.UpdateList(ViewModel.DeviceTiles);
            }

            _wifiDeviceAddClick = false;
            _wifiDeviceConnectClick = false;
            _lastSelectedDevice = null;
        }
    }

    private void ShowEnableNetworksDialog()
    {
        FragmentManager? fragmentManager = FragmentManager;

        if (!AppContext.IsDialogVisible("dialog.message"))
        {
            CustomDialogFragment
                .NewInstance<MessageDialog, Shared.Controls.Dialogs.MessageDialogViewModel>(ViewModel.EnableNetworksDialogViewModel)
                .Show(fragmentManager!, "dialog.message");
        }
    }

    /// <summary>
    /// All three receivers share one callback that re-evaluates the bottom bar. They are registered
    /// on the activity, so UnregisterReceivers must run against that same activity.
    /// </summary>
    private void CreateAndRegisterReceivers()
    {
        _bluetoothReceiver = new BluetoothReceiver(() =>
        {
            DetermineBottombarText();
        });

        _wifiReceiver = new WifiReceiver(() =>
        {
            DetermineBottombarText();
        });

        _locationReceiver = new LocationReceiver(() =>
        {
            DetermineBottombarText();
        });

        IntentFilter bluetoothFilter = new(BluetoothAdapter.ActionStateChanged);
        Activity!.RegisterReceiver(_bluetoothReceiver, bluetoothFilter);

        IntentFilter wifiFilter = new(WifiManager.WifiStateChangedAction);
        Activity.RegisterReceiver(_wifiReceiver, wifiFilter);

        IntentFilter locationFilter = new(LocationManager.ProvidersChangedAction);
        Activity.RegisterReceiver(_locationReceiver, locationFilter);
    }

    /// <summary>
    /// Each callback is cleared before its receiver is unregistered, so a late broadcast does
    /// nothing. The fields are then set to null, and the next OnStart builds new receivers.
    /// </summary>
    private void UnregisterReceivers()
    {
        _bluetoothReceiver.DestroyAction();
        Activity!.UnregisterReceiver(_bluetoothReceiver);
        _bluetoothReceiver = null;

        _wifiReceiver?.DestroyAction();
        Activity.UnregisterReceiver(_wifiReceiver);
        _wifiReceiver = null;

        _locationReceiver.DestroyAction();
        Activity.UnregisterReceiver(_locationReceiver);
        _locationReceiver = null;
    }
}
