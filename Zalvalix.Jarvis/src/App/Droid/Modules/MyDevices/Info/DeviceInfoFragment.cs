/*
 * Shows a device's details: name, serial number, connection status with icon, connect button,
 * optional manual and video buttons, and a list of info items drawn by InfoItemAdapter. Button
 * clicks and view-model events are attached in OnResume and detached in OnPause, while the
 * firmware-update events are bound through SetupBinding and ReleaseBinding. Connecting a Wi-Fi
 * device while the phone is on another network starts ZalvalixWifiConnectivityService and opens
 * the system network picker; the next OnResume stops that service and, if the phone is now on the
 * device network, continues the connection. Handlers for view-model events post view changes to
 * the UI thread. The "update now" item is found by its localized title so that its spinner and
 * disabled state can be toggled.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.MyDevices.Info;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Utility;
using System;
using Android.Content;
using Android.Runtime;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.FirmwareUpdate;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{
    public class DeviceInfoFragment : PageFragment<PageDeviceInfoViewModel>
    {
        ImageView _deviceModelImage;

        CustomTextView _conectionStatusView;
        Button _manualButton;
        Button _videoButton;
        Button _connectionButton;
        ProgressBar _connectionProgress;

        InfoItemAdapter _adapter;

        /// <summary>
        /// Intent for ZalvalixWifiConnectivityService. _isServiceStarted records whether this
        /// fragment started it, so it is stopped at most once per start.
        /// </summary>
        Intent _wifiService;

        bool _isServiceStarted;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_device_info, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Only builds the intent. The service is started by StartWifiService and stopped by
            // ManageWifiService.
            _wifiService = new Intent(Activity, typeof(ZalvalixWifiConnectivityService));

            CustomTextView deviceNameTxtView = view.FindViewById<CustomTextView>(Resource.Id.device_info_device_name);
            // The device name is treated as HTML and converted in legacy mode, so markup in it is
            // rendered, not shown literally.
            deviceNameTxtView.TextFormatted = BuildVersionUtil.GetTextFromHtml(ViewModel.DeviceNameStr, FromHtmlOptions.ModeLegacy);
            CustomTextView deviceSerialNumber = view.FindViewById<CustomTextView>(Resource.Id.device_info_device_serial_number);
            deviceSerialNumber.SetViewModel(ViewModel.DeviceSerialNumberViewModel);

            _conectionStatusView = view.FindViewById<CustomTextView>(Resource.Id.device_info_connection_status);
            _conectionStatusView.SetViewModel(ViewModel.ConnectionTextViewModel);
            // The icon depends on the connection type and the connected flag. It is placed at the
            // start edge, and the zeros leave the other three edges empty.
            int connectionImageResId = DeviceUtil.GetConnectionImage(ViewModel.ConnectionType, ViewModel.IsConnected);
            _conectionStatusView.SetCompoundDrawablesWithIntrinsicBounds(connectionImageResId, 0, 0, 0);

            _connectionButton = view.FindViewById<Button>(Resource.Id.device_info_connect_btn);
            _connectionButton.Text = ViewModel.ConnectButtonTextViewModel;
            // Must run after _connectionButton is assigned, because it sets that button's
            // background.
            ChangeConnectBtnState();

            _deviceModelImage = view.FindViewById<ImageView>(Resource.Id.device_info_image);
            int deviceModelResourceId = DeviceUtil.GetDeviceModelImage(ViewModel.DeviceModel);
            _deviceModelImage.SetImageResource(deviceModelResourceId);

            _manualButton = view.FindViewById<Button>(Resource.Id.device_info_manual_button);
            _manualButton.Text = ViewModel.ManualTextViewModel;
            // A null or empty URL hides the button, so its click handler only runs when a URL
            // exists.
            if (ViewModel.DeviceManualUrl == null || ViewModel.DeviceManualUrl.Length == 0)
            {
                _manualButton.Visibility = ViewStates.Gone;
            }

            _videoButton = view.FindViewById<Button>(Resource.Id.device_info_video_button);
            _videoButton.Text = ViewModel.VideoTextViewModel;
            if (ViewModel.DeviceVideoUrl == null || ViewModel.DeviceVideoUrl.Length == 0)
            {
                _videoButton.Visibility = ViewStates.Gone;
            }

            _connectionProgress = view.FindViewById<ProgressBar>(Resource.Id.device_info_connection_progress);

            RecyclerView infoRecView = view.FindViewById<RecyclerView>(Resource.Id.device_info_rec_view);
            LinearLayoutManager infoRecViewManager = new LinearLayoutManager(view.Context);
            // Item offsets are derived from the device_info_item_max_width integer resource.
            RecyclerViewItemOffsetDecoration itemDecoration = new RecyclerViewItemOffsetDecoration(view.Context, Resource.Integer.device_info_item_max_width);

            // The adapter keeps the view model's InfoItems list itself, so the item changes made
            // below through _adapter.Data affect those same objects.
            _adapter = new InfoItemAdapter(ViewModel.InfoItems);

            infoRecView.SetLayoutManager(infoRecViewManager);
            infoRecView.AddItemDecoration(itemDecoration);
            infoRecView.SetAdapter(_adapter);
        }

        public override void OnResume()
        {
            base.OnResume();

            // The connectivity service is stopped once the handlers are attached, so a pending
            // connect shows its progress and any failure message.
            RegisterEvents();
            ManageWifiService();
            // Syncs the "update now" item with the current state. A null CurrentDevice counts as
            // disconnected and disables the item.
            OnCheckForUpdatesStateChanged(this, ViewModel.CurrentDevice != null && ViewModel.CurrentDevice.IsConnected);
        }

        public override void OnPause()
        {
            // Detaches the handlers before the base pause runs, matching the attach order in
            // OnResume.
            UnregisterEvents();
            base.OnPause();
        }

        public void OnBackPressed()
        {
            // Back navigation is handled entirely by the view model.
            ViewModel.NavigateBackToDevicesOverview();
        }

        protected override void SetupBinding()
        {
            base.SetupBinding();

            // Both events share one handler, which hides the update spinner and shows the
            // onboarding dialog for the supplied view model.
            ViewModel.FirmwareUpdateAvailable += OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareUpdateStateChanged += OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareReinstallNotPossible += OnReinstallNotPossible;
        }

        protected override void ReleaseBinding()
        {
            base.ReleaseBinding();
            ViewModel.FirmwareUpdateAvailable -= OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareUpdateStateChanged -= OnFirmwareUpdateStateChanged;
            ViewModel.FirmwareReinstallNotPossible -= OnReinstallNotPossible;
        }

        /// <summary>
        /// Must stay paired with UnregisterEvents: each subscription added here has to be removed
        /// there, or handlers would run twice after the next resume.
        /// </summary>
        void RegisterEvents()
        {
            _connectionButton.Click += OnConnectBtnClick;
            _manualButton.Click += OnManualClick;
            _videoButton.Click += OnVideoClick;

            ViewModel.RequestMessageDialog += OnMessageDialogRequested;
            ViewModel.DevicesUpdated += OnDeviceUpdate;
            ViewModel.ConnectingStart += OnConnectionStart;
            ViewModel.ConnectingFinish += OnConnectionFinish;
            ViewModel.CheckForUpdateStarted += OnCheckForUpdateClicked;
            ViewModel.CheckForUpdatesStateChanged += OnCheckForUpdatesStateChanged;
        }

        void UnregisterEvents()
        {
            _connectionButton.Click -= OnConnectBtnClick;
            _manualButton.Click -= OnManualClick;
            _videoButton.Click -= OnVideoClick;

            ViewModel.RequestMessageDialog -= OnMessageDialogRequested;
            ViewModel.DevicesUpdated -= OnDeviceUpdate;
            ViewModel.ConnectingStart -= OnConnectionStart;
            ViewModel.ConnectingFinish -= OnConnectionFinish;
            ViewModel.CheckForUpdateStarted -= OnCheckForUpdateClicked;
            ViewModel.CheckForUpdatesStateChanged -= OnCheckForUpdatesStateChanged;
        }

        void ChangeConnectBtnState()
        {
            // Red border when no current device is set, grey border otherwise.
            int drawableRes = ViewModel.CurrentDevice == null
                    ? Resource.Drawable.connect_btn_red_border
                    : Resource.Drawable.connect_btn_grey_border;
            _connectionButton.SetBackgroundResource(drawableRes);
        }

        void StartWifiService()
        {
            // The service is started only once per flag cycle, but the picker below opens on every
            // call.
            if (!_isServiceStarted)
            {
                Activity.StartService(_wifiService);
                _isServiceStarted = true;
            }

            // Opens the system Wi-Fi picker only if some activity resolves the intent, which
            // avoids an ActivityNotFoundException on devices without one.
            Intent viewIntent = new Intent("android.net.wifi.PICK_WIFI_NETWORK");

            if (viewIntent.ResolveActivity(Activity.BaseContext.PackageManager) != null)
            {
                StartActivity(viewIntent);
            }
        }

        void OnVideoClick(object sender, EventArgs e)
        {
            LogFirebaseEvent("Video");
            // LoadUrl ignores a null or empty URL, so the analytics event is logged even when
            // nothing opens.
            LoadUrl(ViewModel.DeviceVideoUrl);
        }

        void OnManualClick(object sender, EventArgs e)
        {
            LogFirebaseEvent("Manual");
            LoadUrl(ViewModel.DeviceManualUrl);
        }

        void OnFirmwareUpdateStateChanged(object sender, FirmwareUpdateOnBoardingDialogViewModel e)
        {
            // Any visible dialog with the same tag is dismissed first, so only one firmware-update
            // onboarding dialog is shown at a time.
            ChangeCheckForUpdatesItemProgressVisibility(false);
            if (AppContext.IsDialogVisible("dialog.onboarding.firmware_update"))
            {
                AppContext.GetDialogViewModel("dialog.onboarding.firmware_update").DismissDialog();
            }
            var dialog = Controls.Dialogs.Base.CustomDialogFragment.NewInstance<FirmwareUpdateOnboardingDialog, FirmwareUpdateOnBoardingDialogViewModel>(e);
            dialog.Show(FragmentManager, "dialog.onboarding.firmware_update");
        }

        void LoadUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // Surrounding whitespace is stripped before the URL is opened.
            url = url.Trim();
            SyncedLauncher.Open(url);
        }

        void ManageWifiService()
        {
            // Runs only if this fragment started the service. It stops the service, clears the
            // flag, and continues the connection begun in OnConnectBtnClick once the phone has
            // joined the device network.
            if (_isServiceStarted)
            {
                Activity.StopService(_wifiService);
                _isServiceStarted = false;

                if (NetworkUtil.IsDistoWifiNetwork(Activity.BaseContext))
                {
                    ViewModel.ManageDeviceConnection();
                }
            }
        }

        void OnMessageDialogRequested(object sender, EventArgs e)
        {
            ShowMessageDialog(ViewModel.MessageDialogViewModel);
        }

        void OnDeviceUpdate(object sender, EventArgs e)
        {
            // The view-model event can arrive off the UI thread, so the button update is posted to
            // it.
            Activity.RunOnUiThread(() =>
            {
                ChangeConnectBtnState();
            });
        }

        void OnConnectionStart(object sender, EventArgs e)
        {
            // If the fragment is no longer attached, Activity is null and the update is skipped.
            Activity?.RunOnUiThread(() =>
            {
                // During a connection attempt the spinner takes the place of the device image.
                // Invisible keeps the image's layout space.
                _connectionProgress.Visibility = ViewStates.Visible;
                _deviceModelImage.Visibility = ViewStates.Invisible;
            });
        }

        void OnConnectionFinish(object sender, EventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                _connectionProgress.Visibility = ViewStates.Gone;
                _deviceModelImage.Visibility = ViewStates.Visible;
                // Refreshes the button text, status text, icon and button background from the view
                // model once the attempt ends, whatever the outcome.
                _connectionButton.Text = ViewModel.ConnectButtonTextViewModel;
                _conectionStatusView.SetViewModel(ViewModel.ConnectionTextViewModel);
                int connectionImageResId = DeviceUtil.GetConnectionImage(ViewModel.ConnectionType, ViewModel.IsConnected);
                _conectionStatusView.SetCompoundDrawablesWithIntrinsicBounds(connectionImageResId, 0, 0, 0);
                ChangeConnectBtnState();
            });
        }

        void OnConnectBtnClick(object sender, EventArgs e)
        {
            // Does nothing when no device is available.
            if (ViewModel.CheckDeviceAvailable())
            {
                // The analytics event names the action the tap performs, chosen by the current
                // state before it changes.
                if (ViewModel.IsDeviceConnected())
                {
                    LogFirebaseEvent("DeviceDisonnect");
                }
                else
                {
                    LogFirebaseEvent("DeviceConnect");
                }

                bool isWifiDevice = ViewModel.IsWifiDevice();
                bool currentNetworkIsZalvalixWifiNetwork = NetworkUtil.IsDistoWifiNetwork(Activity);

                // A Wi-Fi device with the phone on another network starts the service and the
                // picker. A non-Wi-Fi device, or a phone already on the device network, goes
                // straight to ManageDeviceConnection.
                if (isWifiDevice && !currentNetworkIsZalvalixWifiNetwork)
                {
                    StartWifiService();
                }
                else
                {
                    ViewModel.ManageDeviceConnection();
                }
            }
        }

        void OnReinstallNotPossible(object sender, EventArgs e)
        {
            ChangeCheckForUpdatesItemProgressVisibility(false);
            ShowMessageDialog(ViewModel.CreateNoUpdateAvailableMessageDialogViewModel());
        }

        void OnCheckForUpdateClicked(object sender, EventArgs e)
        {
            ChangeCheckForUpdatesItemProgressVisibility(true);
        }

        void ChangeCheckForUpdatesItemProgressVisibility(bool isVisible)
        {
            Activity.RunOnUiThread(() =>
            {
                // A result of -1 means no item has that localized title, and nothing changes.
                int position = FindInfoItemPosition("my_devices.device_info.update_now");
                if (position >= 0)
                {
                    _adapter.Data[position].IsProgressVisible = isVisible;
                    _adapter.NotifyItemChanged(position);
                }
            });
        }

        void OnCheckForUpdatesStateChanged(object sender, bool isDeviceConnected)
        {
            Activity.RunOnUiThread(() =>
            {
                int position = FindInfoItemPosition("my_devices.device_info.update_now");
                if (position >= 0)
                {
                    // The item is disabled exactly when the device is not connected.
                    _adapter.Data[position].IsDisabled = !isDeviceConnected;
                    _adapter.NotifyItemChanged(position);
                }
            });
        }

        /// <summary>
        /// Returns the index of the first item whose title equals the localized text for the key,
        /// or -1. Example: titles [About, Manual, Update now] with "Update now" as the localized
        /// text give 2.
        /// </summary>
        int FindInfoItemPosition(string infoItemTitleId)
        {
            int position = -1;
            IList<InfoItem> infoList = _adapter.Data;
            string title = AppContext.TextLocalization.GetLocalizedText(infoItemTitleId);
            for (int i = 0; i < infoList.Count; i++)
            {
                if (infoList[i].InfoTitle.Equals(title))
                {
                    position = i;
                    break;
                }
            }

            return position;
        }
    }
}
