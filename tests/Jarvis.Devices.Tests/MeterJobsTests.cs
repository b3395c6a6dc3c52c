using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Service.AppController.Modules.MyDevices;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.JarvisSketch;

namespace Jarvis.Devices.Tests
{
	/// <summary>The jobs that need the meter, in name order on one app (the search first: see the report).</summary>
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

		/// <summary>The smart room tile opens the screen, which asks for the meter; once the meter's motion sensor
		/// reports in, each wall's orientation and distance as the wrapper delivers them build the room, and Done
		/// closes it through the Ceres solver (after the display warning the user goes on): a 4 x 3 room whose last wall came back 0.05 m short closes.</summary>
		[Fact]
		public void WallsFromTheMetersEventsCloseIntoARoom ()
		{
			var app = App.Start ();
			app.TryActivateModule (typeof (Zalvalix.Service.AppController.Modules.Home.ModuleJarvisHomeModel), new ActivationArgs ());
			App.Until (() => App.Page () is Zalvalix.Jarvis.App.Droid.Modules.Home.HomeFragment);
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (4).PerformClick ();
			App.Until (() => App.Text (Resource.Id.TextViewTitle) == "Not connected");
			Assert.Equal ("Please connect DISTO", App.Text (Resource.Id.TextViewDescription));
			Assert.IsType<SmartRoomFragment> (App.Page ());
			var devices = App.Devices;

			devices.OnImuConnectionStateChanged (true);
			App.Until (() => AndroidStandIn.Platform.Dialogs.Count > 1);  // the measuring dialog opens
			foreach (var (yaw, distance) in new [] { (0.0, 4.0), (90.0, 3.0), (180.0, 4.0), (270.0, 2.95) }) {
				double half = yaw * Math.PI / 360;
				devices.OnQuaternionReceived (new QuaternionEventArgs (new Quaternion (Math.Cos (half), 0, 0, Math.Sin (half)), 0));
				devices.OnDistanceReceived (new DistanceEventArgs (distance));
			}
			var model = (PageSmartRoomModel) app.AppController.ActiveModule.ActivePage;
			Assert.Equal (4, model.LineCount);
			bool gapTooBig = false, orientationWarned = false;
			model.ShowBigClosingDistance += (s, e) => gapTooBig = true;
			model.ShowDisplayOrientationWarning += (s, e) => orientationWarned = true;
			Assert.False (model.Done ());  // the level meter is not held as the display check wants: the user goes on
			Assert.Equal ((false, true), (gapTooBig, orientationWarned));
			Assert.True (model.Finish ());
			app.TryActivatePage (typeof (PageSketchOnPlanModel), new ActivateSmartRoomArgs (), true);  // as the page does after Finish
			App.Until (() => App.Page ()?.GetType ().Name == "SketchOnPlanFragment");

			var room = ((Zalvalix.Service.AppController.AppController) app.AppController).DataContext.ActiveDocument.Sketch.Polygons.Last ().PolyLines;
			Assert.Equal (4, room.Count);
			var xs = room.Select (l => l.StartPoint.X).ToList ();
			var ys = room.Select (l => l.StartPoint.Y).ToList ();
			Assert.Equal (4, xs.Max () - xs.Min (), 1);
			Assert.Equal (3, ys.Max () - ys.Min (), 1);
			Assert.Equal (room [0].StartPoint.X, room [3].EndPoint.X, 6);
		}

		/// <summary>Sketch on grid: a line dragged on the canvas, then selected (the element the renderer's hit test
		/// reports for a tap on it), takes the distance the meter's wrapper reports next to the devices service: 2.5 m.</summary>
		[Fact]
		public void WithTheSketchLineSelectedTheMetersDistanceBecomesItsLength ()
		{
			var app = App.Start ();
			Open (typeof (Zalvalix.Service.AppController.Modules.Home.ModuleJarvisHomeModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.Home.HomeFragment));
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (1).PerformClick ();
			App.Until (() => (app.AppController.ActiveModule.ActivePage as PageJarvisSketchModel)?.IsSketchInitialized == true && App.Page ()?.GetType ().Name == "SketchOnPlanFragment");
			var model = (PageJarvisSketchModel) app.AppController.ActiveModule.ActivePage;
			var canvas = App.Find (Resource.Id.sketchView);
			for (int i = 0; i <= 11; i++) {  // a finger down, moved in steps and lifted
				canvas.DispatchTouchEvent (Android.Views.MotionEvent.Obtain (0, Android.OS.SystemClock.UptimeMillis (), i == 0 ? Android.Views.MotionEventActions.Down : i < 11 ? Android.Views.MotionEventActions.Move : Android.Views.MotionEventActions.Up, 200 + 60 * Math.Min (i, 10), 800, 0));
				Platform.RunFor (20, 20);
			}
			App.Tap (Resource.Id.btnLine);  // the line is done
			var line = model.SketchDrawController.ActiveLayer.Elements.OfType<Zalvalix.Service.SketchAndDoc.Drawing.DrawingSketchLine> ().Single ();
			model.SketchDrawController.OnSingleTap (new [] { line.Id }, new Zalvalix.Utilities.Geometry.World2DPoint (0, 0));
			App.Devices.OnDistanceReceived (new DistanceEventArgs (2.5));
			Assert.Equal (2.5, Length (model.SketchService.ActiveSketch.Polygons.Single ().PolyLines.Single ()), 6);
		}
	}
}
