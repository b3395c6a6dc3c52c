/*
 * Drives the in-process app through each module's entry page and checks that every screen finds
 * its views. App.Start brings the app up once and clicks through to the home screen. App.Open asks
 * the app to activate each module page as its tiles and menus do, then waits for the expected
 * fragment. App.Missing lists view fields that the screen's code assigns but that are still null,
 * meaning that a layout lookup failed.
 */
using System;
using System.Linq;
using AndroidStandIn;
using Zalvalix.Service.AppController.Modules.About;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Jarvis.App.Droid.Modules.About;
using Zalvalix.Jarvis.App.Droid.Modules.About.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Help;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchPlan;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview;
using Zalvalix.Service.AppController.Modules.JarvisSketch;

namespace Zalvalix.Jarvis.Tests
{
	/// <summary>
	/// Tests in the "app" collection share the one app that App.Start keeps in a static field;
	/// xUnit does not run tests in the same collection in parallel.
	/// </summary>
	[Collection ("app")]
	public class ScreenTests
	{
		/// <summary>Each activity, as the app opens it for its module, runs OnCreate with its layout, and the fragment
		/// PageViewFactory creates for the module's first page finds every view it looks up.</summary>
		[Fact]
		public void EveryModuleOpensItsActivityAndPageWithAllTheirViews ()
		{
			// The first Start also collects the views that the startup screen and the licence page
			// failed to find.
			App.Start ();
			Assert.Empty (App.StartupMissing);
			// Each entry pairs a module and its first page with the activity and fragment that
			// activating it must show.
			var modules = new (Type module, Type page, Type activity, Type fragment) [] {
				(typeof (ModuleJarvisHomeModel), typeof (PageJarvisHomeModel), typeof (HomeActivity), typeof (HomeFragment)),
				(typeof (ModuleJarvisWorkManagerModel), typeof (PageWorkManagerOverviewModel), typeof (WorkManagerActivity), typeof (OverviewFragment)),
				(typeof (ModuleMyDevicesModel), typeof (PageDevicesOverviewModel), typeof (MyDevicesActivity), typeof (DevicesOverviewFragment)),
				(typeof (ModuleJarvisSettingsModel), typeof (PageJarvisSettingsOverviewModel), typeof (SettingsActivity), typeof (SettingsOverviewFragment)),
				(typeof (ModuleInAppPurchaseModel), typeof (PageInAppPurchaseModel), typeof (InAppPurchaseActivity), typeof (InAppPurchaseFragment)),
				(typeof (ModuleJarvisHelpModel), typeof (PageHelpOverviewModel), typeof (HelpActivity), typeof (HelpVideoOverviewFragment)),
				(typeof (ModuleJarvisAboutModel), typeof (PageAboutOverviewModel), typeof (AboutActivity), typeof (AboutOverviewFragment)),
				(typeof (ModuleJarvisSketchModel), typeof (PageSketchOnPlanModel), typeof (JarvisSketchActivity), typeof (SketchOnPlanFragment)),
			};
			// Modules are opened one after another in the same running app, so each check sees the
			// screen left by that module's activation.
			foreach (var (module, page, activity, fragment) in modules) {
				var shown = App.Open (module, page, fragment);
				// Activity and fragment types are compared as one tuple, so a failure shows both
				// together; a null fragment compares as null.
				Assert.Equal ((activity, fragment), (Platform.CurrentActivity.GetType (), shown?.GetType ()));
				// Both the activity's and the fragment's unfound views must be empty.
				Assert.Empty (App.Missing (Platform.CurrentActivity).Concat (App.Missing (shown)));
			}
		}
	}
}
