/*
 * Binds one device entry to a grid tile and turns its taps into add, connect or info actions.
 * SetModel fills the tile and stores the entry, and every click path later reads that stored
 * entry, so SetModel must run before any tap. Connect and add taps go out through
 * OnConnectionClick or OnAddClick, chosen by whether the entry is already added. The info tap
 * navigates straight to the device info page. A tap on a tile whose entry has a Device shows a
 * progress bar in place of the images until the next SetModel hides it.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;

public class DeviceTileViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(DeviceTileViewHolder));

    /// <summary>
    /// Raised with the bound entry when a tile for an entry that is not yet added is tapped. The
    /// adapter reassigns it on every bind.
    /// </summary>
    public EventHandler<DeviceEntry>? OnAddClick { get; set; }

    /// <summary>
    /// Raised with the bound entry when an added entry's connect button is tapped or TryConnect is
    /// called.
    /// </summary>
    public EventHandler<DeviceEntry>? OnConnectionClick { get; set; }

    protected readonly ITextLocalization TextLocalization;

    private readonly TextView _deviceNameTextView;
    private readonly ImageView _deviceImageView;
    private readonly ImageView _connectionImageView;
    private readonly ImageView _addImage;

    private readonly Button _connectionButton;
    private readonly Button _infoButton;
    private readonly ProgressBar _progressBar;
    /// <summary>
    /// The entry from the last SetModel call; the click handlers act on it.
    /// </summary>
    private DeviceEntry _deviceModel;

    /// <summary>
    /// One listener serves all three clickable views, and OnClick tells them apart by view id. Each
    /// holder loads the button typeface from the app assets once.
    /// </summary>
    public DeviceTileViewHolder(View itemView) : base(itemView)
    {
        TextLocalization = ((IDistoJarvisApplication)Application.Context).TextLocalization;

        _deviceNameTextView = itemView.FindViewById<TextView>(Resource.Id.device_name_txt);
        _deviceImageView = itemView.FindViewById<ImageView>(Resource.Id.device_image);
        _connectionImageView = itemView.FindViewById<ImageView>(Resource.Id.device_state_image);
        _addImage = itemView.FindViewById<ImageView>(Resource.Id.device_add_image);
        _addImage.SetOnClickListener(this);

        Typeface typeface = Typeface.CreateFromAsset(itemView.Context.Assets, "Fonts/Roboto-Regular.ttf");
        _connectionButton = itemView.FindViewById<Button>(Resource.Id.device_btn_connect);
        _connectionButton.Typeface = typeface;
        _connectionButton.SetOnClickListener(this);

        _infoButton = itemView.FindViewById<Button>(Resource.Id.device_btn_info);
        _infoButton.Text = TextLocalization.GetLocalizedText("my_devices.info");
        _infoButton.Typeface = typeface;
        _infoButton.SetOnClickListener(this);

        _progressBar = itemView.FindViewById<ProgressBar>(Resource.Id.device_connection_progress_bar);
    }

    public void SetModel(DeviceEntry deviceModel)
    {
        Logger.Debug(deviceModel.ToString());
        _deviceModel = deviceModel;
        if (deviceModel.IsAdded)
        {
            string deviceModelNumber = "";
            string deviceModelName = "";
            // Unknown models fall back to the entry's short model string instead of the prefixed
            // display name.
            if (deviceModel.DeviceModel == DeviceModelEnum.Unknown)
            {
                deviceModelName = deviceModel.DeviceModelShort;
            }
            else
            {
                deviceModelName = DeviceUtil.GetDeviceModelWithDistoPrefix(deviceModel.DeviceModel);
            }

            string serialNumber = deviceModel.SerialNumberPretty;

            // Only the last four characters of the pretty serial are shown. For example, a serial
            // ending in 1234 gives the model name followed by " 1234". A shorter or empty serial
            // leaves just the model name.
            if (!string.IsNullOrEmpty(serialNumber) && serialNumber.Length >= 4)
            {
                deviceModelNumber = serialNumber[^4..];
            }

            if (!string.IsNullOrEmpty(deviceModelNumber))
            {
                _deviceNameTextView.Text = $"{deviceModelName} {deviceModelNumber}";
            }
            else
            {
                _deviceNameTextView.Text = deviceModelName;
            }

            // Visibility is set in both branches because recycled holders move between added and
            // unadded entries.
            _deviceImageView.Visibility = ViewStates.Visible;
            _infoButton.Visibility = ViewStates.Visible;
            _connectionImageView.Visibility = ViewStates.Visible;
            _addImage.Visibility = ViewStates.Gone;

            _deviceImageView.SetImageResource(DeviceUtil.GetDeviceModelImage(deviceModel.DeviceModel));

            _connectionImageView.SetImageResource(DeviceUtil.GetConnectionImage(deviceModel.ConnectionType,
                                                                                deviceModel.IsConnected));

            _connectionButton.Text = deviceModel.IsConnected
                                         ? TextLocalization.GetLocalizedText("my_devices.device_info.disconnect")
                                         :TextLocalization.GetLocalizedText("my_devices.device_info.connect");
        }
        else
        {
            _deviceNameTextView.Text = deviceModel.DeviceName;

            // Unadded entries hide the connection state and info button. The device image is made
            // Invisible rather than Gone, so it still takes up its layout space.
            _connectionImageView.Visibility = ViewStates.Gone;
            _infoButton.Visibility = ViewStates.Gone;
            _deviceImageView.Visibility = ViewStates.Invisible;
            _addImage.Visibility = ViewStates.Visible;
            _connectionButton.Text = TextLocalization.GetLocalizedText("my_devices.add");
        }

        // The button style depends only on whether a live Device object is attached, not on
        // IsAdded.
        if (deviceModel.Device == null)
        {
            _connectionButton.SetBackgroundResource(Resource.Drawable.sans_v2_devices_contour_blue_button);
        }
        else
        {
            _connectionButton.SetBackgroundResource(Resource.Drawable.sans_v2_devices_fill_blue_button);
        }

        // Clears any progress indicator left over from an earlier connect tap on this holder.
        _progressBar.Visibility = ViewStates.Gone;
    }

    public void OnClick(View? v)
    {
        switch (v?.Id)
        {
            case Resource.Id.device_btn_connect:
            case Resource.Id.device_add_image:
                OnConnectionBtnClick();
                break;
            case Resource.Id.device_btn_info:
                OpenDeviceInfoScreen();
                break;
        }
    }

    /// <summary>
    /// Shows the busy state only when a Device is attached. It then routes added entries to the
    /// connect event and all others to the add event.
    /// </summary>
    private void OnConnectionBtnClick()
    {
        if (_deviceModel.Device != null)
        {
            _progressBar.Visibility = ViewStates.Visible;
            _deviceImageView.Visibility = ViewStates.Invisible;
            _addImage.Visibility = ViewStates.Invisible;
            _connectionImageView.Visibility = ViewStates.Invisible;
        }

        if (_deviceModel.IsAdded)
        {
            NotifyConnectionClick();
        }
        else
        {
            NotifyAddClick();
        }
    }

    /// <summary>
    /// Lets the fragment run the same path as a connect tap from code.
    /// </summary>
    public void TryConnect()
    {
        OnConnectionBtnClick();
    }

    /// <summary>
    /// Navigates through the application object rather than raising an event. It then logs an event
    /// on the active activity, but only if that activity is a BaseActivity.
    /// </summary>
    private void OpenDeviceInfoScreen()
    {
        var application = (DistoApplication)Application.Context;
        application.TryActivateModulePage(typeof(ModuleMyDevicesModel),
                                          typeof(PageDeviceInfoModel),
                                          new DeviceInfoArgs(_deviceModel));

        // ReSharper disable once PatternAlwaysOfType
        if (application.ActiveActivity != null && application.ActiveActivity is BaseActivity distoActivity)
        {
            distoActivity.LogFirebaseEvent("DeviceInfo");
        }
    }

    private void NotifyAddClick()
    {
        OnAddClick?.Invoke(this, _deviceModel);
    }

    private void NotifyConnectionClick()
    {
        OnConnectionClick?.Invoke(this, _deviceModel);
    }
}
