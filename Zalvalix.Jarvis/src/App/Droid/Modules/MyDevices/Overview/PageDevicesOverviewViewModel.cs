/*
 * Provides the Android-specific parts of the shared device overview view model: the permission
 * list, the back icon, model conversions through DeviceUtil, the current network SSID and back
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android;
using Android.OS;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Modules.MyDevices.Overview;
using Zalvalix.Service.AppController.Modules.JarvisSketch;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;

public class PageDevicesOverviewViewModel : PageDevicesOverviewViewModelBase
{
    /// <summary>
    /// Built by SetupRequiredPermissions during static field initialization. The static constructor
    /// body runs afterwards and appends the BLE and storage permissions. The new modifier hides the
    /// base class list.
    /// </summary>
    public new static readonly IList<string> Permissions = SetupRequiredPermissions();

    static PageDevicesOverviewViewModel()
    {
        Zalvalix.Jarvis.App.Droid.DistoApplication.AddAndroidBlePermissions(Permissions);
        Zalvalix.Jarvis.App.Droid.DistoApplication.AddStoragePermissions(Permissions);
    }

    private static List<string> SetupRequiredPermissions()
    {
        var permissions = new List<string>()
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation,
            Manifest.Permission.AccessWifiState,
            Manifest.Permission.ChangeWifiState,
        };

        // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
        if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
        {
            // Bluetooth connect and scan are runtime permissions only from API level S (Android
            // 12) on, so they are requested only there.
            permissions.Add(Manifest.Permission.BluetoothConnect);
            permissions.Add(Manifest.Permission.BluetoothScan);
        }

        return permissions;
    }

    protected override int GetBackIcon()
    {
        return Resource.Drawable.workmodeoverview_back_icon_alrinor;
    }

    /// <summary>
    /// Follows Model.ReturnOnConnection rather than returning a fixed value.
    /// </summary>
    public override bool ContainsGlView
    {
        get => Model.ReturnOnConnection;
    }

    protected override string GetDeviceModelWithDistoPrefix(DeviceModelEnum deviceModel)
    {
        return DeviceUtil.GetDeviceModelWithDistoPrefix(deviceModel);
    }

    protected override string GetNetworkSSID()
    {
        return NetworkUtil.GetNetworkSSID(AppContext);
    }

    /// <summary>
    /// Blocks the calling thread for 500 ms. It then returns to the sketch page with the saved
    /// sketch arguments when the page was opened from a sketch, and otherwise does a plain back
    /// navigation.
    /// </summary>
    protected override void NavigateBack()
    {
        Thread.Sleep(500);
        if (Model.FromSketch)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel),
                                             typeof(PageSketchOnPlanModel),
                                             Model.SketchArgs);
        }
        else
        {
            AppContext.TryNavigateBack();
        }
    }

    protected override DeviceModelEnum ToDeviceModelEnum(string deviceModel)
    {
        return DeviceUtil.ToDeviceModelEnum(deviceModel);
    }

    protected override string ToDeviceModelString(DeviceModelEnum deviceModel)
    {
        return DeviceUtil.ToDeviceModelString(deviceModel);
    }
}
