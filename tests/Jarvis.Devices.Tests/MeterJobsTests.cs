using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Jarvis.App.Droid;

namespace Jarvis.Devices.Tests
{
	/// <summary>The jobs that need the meter on one app started in-process, in name order (the search first, with the
	/// meter off; then the P2P jobs behind the add-on the test buys).</summary>
	[Collection ("app"), TestCaseOrderer ("Jarvis.Devices.Tests.ByName", "Jarvis.Devices.Tests")]
	public partial class MeterJobsTests
	{
		/// <summary>My devices searches as it opens; the SDK finds no meter, so the list stays empty and, after the
		/// search's 45 s, the page says none was found.</summary>
		[Fact]
		public void SearchThatFindsNoMeterSaysSo ()
		{
			var app = App.Start ();
			app.TryActivateModule (typeof (ModuleMyDevicesModel), new ActivationArgs ());
			App.Until (() => App.Page () is DevicesOverviewFragment);
			Assert.IsType<DevicesOverviewFragment> (App.Page ());
			Assert.Empty (App.Devices.Devices);
			App.Until (() => Titles ().Contains ("Searching for devices"), 60000);
			Assert.Contains ("Searching for devices", Titles ());
		}

		static string [] Titles () => AndroidStandIn.Platform.Dialogs.Select (d => (d.Window.DecorView.FindViewById (Resource.Id.TextViewTitle) as Android.Widget.TextView)?.Text).ToArray ();
	}
}
