using System.Linq;
using System.Reflection;
using AndroidStandIn;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;
using DeviceListenerWrapper = Zalvalix.GarnoRix.Wrapper.DeviceListenerWrapper;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.Devices;

namespace Jarvis.Devices.Tests
{
	/// <summary>A meter the SDK reports found, saved or not, through the wrapper's own listener (after the search
	/// and the smart room, which want no meter connected).</summary>
	public partial class MeterJobsTests
	{
		/// <summary>The SDK's found-device callback, as DistoDeviceAbstraction.FindAvailableDevices hands it the search's listener.</summary>
		static void Found (Meter meter)
			=> new DeviceListenerWrapper ((AvailableDevicesController) typeof (DevicesService).GetField ("_availableDevicesController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (App.Devices)).OnAvailableDeviceFound (meter);

		static void Open (System.Type module, System.Type fragment)
		{
			App.Start ().TryActivateModule (module, new ActivationArgs ());
			App.Until (() => fragment.IsInstanceOfType (App.Page ()));
		}

		/// <summary>With auto-connect on, a screen that resumes searches and connects the saved meter the search
		/// finds, and home asks the SDK for the meter's available firmware; in its device info, Update now in its device info asks again.</summary>
		[Fact]
		public void WhenAutoConnectIsOnTheSavedMeterConnectsOnResumeAndItsFirmwareIsChecked ()
		{
			var app = App.Start ();
			var meter = new Meter ("1234567");
			App.Devices.SaveDevice (new DeviceEntry { SerialNumber = meter.DeviceID, DeviceName = meter.DeviceName, IsAdded = true });
			app.SettingsService.SetSettingValue ("device_auto_connect", true);
			Open (typeof (ModuleMyDevicesModel), typeof (DevicesOverviewFragment));
			Open (typeof (ModuleJarvisHomeModel), typeof (HomeFragment));
			Found (meter);
			App.Until (() => meter.UpdateChecks > 0, 3000);
			Assert.Equal ((1, 1), (meter.Connects, meter.UpdateChecks));  // home checks the new connection's firmware
			Assert.True (App.Devices.CurrentDevice.IsConnected);

			Open (typeof (ModuleMyDevicesModel), typeof (DevicesOverviewFragment));
			App.Tap (Resource.Id.device_btn_info);
			App.Until (() => App.Page () is DeviceInfoFragment);
			Assert.Equal ("Connected", App.Text (Resource.Id.device_info_connection_status));
			Platform.CurrentActivity.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView> (Resource.Id.device_info_rec_view).GetChildAt (0).PerformClick ();
			App.Until (() => meter.UpdateChecks > 1, 3000);
			Assert.Equal (2, meter.UpdateChecks);
		}
	
		/// <summary>A found meter the user connects on My devices is saved, and the client "Alrinor" (appConfig's
		/// ClientName) gets the warranty prompt; its device info shows it, and Forget device drops it from the saved list.</summary>
		[Fact]
		public void WhenConnectedAFoundMeterIsSavedWithTheWarrantyPromptAndForgettingDropsIt ()
		{
			var app = App.Start ();
			var meter = new Meter ("7654321");
			app.TryActivateModulePage (typeof (ModuleMyDevicesModel), typeof (PageDevicesOverviewModel), new ActivationArgs ());
			App.Until (() => App.Page () is DevicesOverviewFragment);
			Found (meter);
			App.Until (() => Tile () != null);
			Tile ().FindViewById (Resource.Id.device_btn_connect).PerformClick ();
			App.Until (() => app.IsDialogVisible ("dialog.warranty"), 3000);
			Assert.True (app.IsDialogVisible ("dialog.warranty"));
			Assert.Contains (App.Devices.SavedDevices, d => d.SerialNumber == meter.DeviceID);
			Platform.Dialogs.Last ().Dismiss ();

			Tile ().FindViewById (Resource.Id.device_btn_info).PerformClick ();
			App.Until (() => App.Page () is DeviceInfoFragment);
			Assert.Equal ("7654321", App.Text (Resource.Id.device_info_device_serial_number));
			Platform.CurrentActivity.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView> (Resource.Id.device_info_rec_view).GetChildAt (1).PerformClick ();
			App.Until (() => App.Page () is DevicesOverviewFragment);
			Assert.DoesNotContain (App.Devices.SavedDevices, d => d.SerialNumber == meter.DeviceID);
		}

		static Android.Views.View Tile ()
		{
			var list = Platform.CurrentActivity.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView> (Resource.Id.devices_rv);
			return Enumerable.Range (0, list?.ChildCount ?? 0).Select (i => list.GetChildAt (i))
				.FirstOrDefault (v => ((Android.Widget.TextView) v.FindViewById (Resource.Id.device_name_txt)).Text.EndsWith ("4321"));
		}
	}
}
