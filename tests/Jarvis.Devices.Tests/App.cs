using System;
using System.IO;
using System.Linq;
using Android.Views;
using AndroidStandIn;
using AndroidX.Fragment.App;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.Devices;

namespace Jarvis.Devices.Tests
{
	/// <summary>The app started in-process as stubs/AndroidHost starts it (with the meter's SDK), once for the "app" collection, with its
	/// files under a fresh HOME, led through the licence and start screens to the home screen as a user does.</summary>
	static class App
	{
		static DistoApplication app;

		public static DistoApplication Start ()
		{
			if (app != null)
				return app;
			var home = Directory.CreateTempSubdirectory ("devices-tests").FullName;
			Console.SetError (TextWriter.Null);
			Environment.SetEnvironmentVariable ("HOME", home);
			Platform.DataPath = home;
			AndroidHost.Meter.Install ();
			app = (DistoApplication) Platform.CreateApplication (typeof (DistoApplication));
			Platform.Launch (typeof (StartupActivity));
			Tap (Resource.Id.agreeBtn);
			Tap (Resource.Id.start_screen_skip_btn);
			Until (() => Page () is Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens.WhatsNewScreenFragment);
			Tap (Resource.Id.start_screen_skip_btn);
			Until (() => Page () is HomeFragment);
			return app;
		}

		/// <summary>The devices service as the modules hold it: the wrapper of the meter reports to it.</summary>
		public static DevicesService Devices => (DevicesService) ((JarvisModuleModel) app.AppController.ActiveModule).DevicesService;

		/// <summary>Runs the UI thread until the condition holds (at most the given ms), then lets the app settle briefly.</summary>
		public static void Until (Func<bool> condition, int millis = 20000)
		{
			for (var end = Environment.TickCount64 + millis; !condition () && Environment.TickCount64 < end;)
				Platform.RunFor (100, 20);
			Platform.RunFor (300, 100);
		}

		public static View Find (int id) => (Platform.Dialogs.LastOrDefault ()?.Window.DecorView ?? Platform.CurrentActivity?.Window.DecorView)?.FindViewById (id);

		public static string Text (int id) => (Find (id) as Android.Widget.TextView)?.Text;

		public static void Tap (int id)
		{
			Until (() => Find (id) != null);
			(Find (id) ?? throw new InvalidOperationException ("no view " + id + " on screen")).PerformClick ();
			Platform.RunFor (300, 100);
		}

		public static PageFragment Page () => ((Platform.CurrentActivity as FragmentActivity)?.SupportFragmentManager.Fragments ?? new System.Collections.Generic.List<Fragment> ()).OfType<PageFragment> ().LastOrDefault ();
	}
}

namespace Jarvis.Devices.Tests
{
	/// <summary>Runs a class's tests in the order of their names.</summary>
	public class ByName : Xunit.Sdk.ITestCaseOrderer
	{
		public System.Collections.Generic.IEnumerable<T> OrderTestCases<T> (System.Collections.Generic.IEnumerable<T> testCases) where T : Xunit.Abstractions.ITestCase
			=> testCases.OrderBy (t => t.TestMethod.Method.Name);
	}
}
