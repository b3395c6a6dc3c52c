/*
 * Hosts the MyDevices module, names it as the current screen on each resume, and routes the back
 * button. When a device-info page is on top of the navigation stack, back goes to its fragment, or
 * to the devices overview if that fragment is absent.
 */
using Android.App;
using Android.Content.PM;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices
{
    [Activity(LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
	public class MyDevicesActivity : ModuleActivity
	{
		protected override void OnResume()
		{
			base.OnResume();
			SetFirebaseCurrentScreen("MyDevices");
		}

		public override void OnBackPressed()
		{	
			var entries = AppContext.AppController.NavigationStackEntries;
			// Intercepts only when another entry lies below the top and the top page's type is
			// exactly PageDeviceInfoModel, so subclasses do not match.
			if (entries.Count > 1 && entries[entries.Count-1].Page.GetType() == typeof(PageDeviceInfoModel)) 
			{	
				DeviceInfoFragment deviceInfoFragment = SupportFragmentManager.FindFragmentByTag(typeof(DeviceInfoFragment).ToString()) as DeviceInfoFragment; 
				if (deviceInfoFragment != null)
				{				
					deviceInfoFragment.OnBackPressed();
				}
				else
				{				
					AppContext.TryActivatePage(typeof (PageDevicesOverviewModel), ActivationArgs.Empty, true);
				}
			}
			else
			{
				base.OnBackPressed();
			}
		}
    }
}
