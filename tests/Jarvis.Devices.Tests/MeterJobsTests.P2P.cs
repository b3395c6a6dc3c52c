using System;
using System.Linq;
using System.Globalization;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.P2P.Excavation;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Jarvis.Devices.Tests
{
	/// <summary>The P2P jobs behind the Professional add-on (bought by the test's own call), on the stand-in meter
	/// (stubs/AndroidHost/Meter.cs, a DISTO X4) connected on My devices, its polar measurements played as the host's
	/// `meter p2p` does (after the search: these names sort last).</summary>
	public partial class MeterJobsTests
	{
		static bool connected;

		/// <summary>Switches the meter on and connects it on My devices (once), leaves home and comes back so the
		/// tiles unlock, and taps home tile N; returns the page model of the screen it opens.</summary>
		static PageJarvisP2PModel OpenTile (int tile)
		{
			var app = App.Start ();
			if (!connected) {
				((InAppBillingService) app.InAppBillingService).SetPurchaseForTest ("pro", new [] { (int) FunctionalityEnum.P2PMeasure }, 30);
				Assert.Null (AndroidHost.Meter.Command ("on 5550001"));
				Open (typeof (ModuleMyDevicesModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview.DevicesOverviewFragment));
				App.Until (() => Tile () != null);
				Tile ().FindViewById (Resource.Id.device_btn_connect).PerformClick ();
				App.Until (() => app.IsDialogVisible ("dialog.warranty"), 3000);
				Platform.Dialogs.Last ().Dismiss ();
				connected = App.Devices.HasConnectedDevice ();
			}
			Open (typeof (ModuleJarvisSettingsModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview.SettingsOverviewFragment));
			Open (typeof (ModuleJarvisHomeModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.Home.HomeFragment));
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (tile).PerformClick ();
			App.Until (() => app.AppController.ActiveModule.ActivePage is PageJarvisP2PModel, 3000);
			return (PageJarvisP2PModel) app.AppController.ActiveModule.ActivePage;
		}

		static void Open (System.Type module, System.Type fragment)
		{
			App.Start ().TryActivateModule (module, new ActivationArgs ());
			App.Until (() => fragment.IsInstanceOfType (App.Page ()));
		}

		/// <summary>The found meter's tile on My devices.</summary>
		static Android.Views.View Tile ()
		{
			var list = Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.devices_rv);
			return Enumerable.Range (0, list?.ChildCount ?? 0).Select (i => list.GetChildAt (i))
				.FirstOrDefault (v => ((Android.Widget.TextView) v.FindViewById (Resource.Id.device_name_txt)).Text.EndsWith ("0001"));
		}

		/// <summary>The meter, set up at station (turned by rot radians), measures the point (`meter p2p HZ V M`, degrees).</summary>
		static void Shoot ((double x, double y, double z) station, double rot, (double x, double y, double z) point)
		{
			double dx = point.x - station.x, dy = point.y - station.y, dz = point.z - station.z, hd = Math.Sqrt (dx * dx + dy * dy);
			Assert.Null (AndroidHost.Meter.Command (string.Format (CultureInfo.InvariantCulture, "p2p {0:R} {1:R} {2:R}", (Math.Atan2 (dx, dy) + rot) * 180 / Math.PI, Math.Atan2 (hd, dz) * 180 / Math.PI, Math.Sqrt (hd * hd + dz * dz))));
		}

		static readonly (double, double, double) [] Room = { (2, 1.5, 0), (-2, 1.5, 0), (-2, -1.5, 0), (2, -1.5, 0) };

		static double Length (Zalvalix.DataModel.Common.DistoFileModel.SketchLine l) => Math.Sqrt (Math.Pow (l.EndPoint.X - l.StartPoint.X, 2) + Math.Pow (l.EndPoint.Y - l.StartPoint.Y, 2));

		/// <summary>Measure plan: the corners of a 4 x 3 room, measured from its middle, draw its walls.</summary>
		[Fact]
		public void WithTheAddOnMeasurePlanDrawsTheWallsFromPolarMeasurements ()
		{
			var model = OpenTile (2);
			Assert.IsType<Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P.MeasurePlanAndFacadeFragment> (App.Page ());
			foreach (var corner in Room)
				Shoot ((0, 0, 0), 0, corner);
			var walls = model.P2PController.GetSketch ().Polygons.Single ().PolyLines;
			Assert.Equal (new [] { 4.0, 3, 4 }, walls.Select (l => Math.Round (Length (l), 3)));
		}

		/// <summary>Secure points: three measured after the plan are kept; from a new station (moved and turned),
		/// measuring them again relocates the meter, and a corner measured from there lands where it was.</summary>
		[Fact]
		public void WithTheAddOnSecurePointsRelocateTheMeterIntoThePlansCoordinates ()
		{
			var model = OpenTile (2);
			foreach (var corner in Room)
				Shoot ((0, 0, 0), 0, corner);
			var secure = new [] { (3.0, 2.0, 0.5), (-3.0, 2.5, 1.0), (0.0, -3.0, 0.2) };
			model.StartSecureLocation ();
			foreach (var point in secure)
				Shoot ((0, 0, 0), 0, point);
			Assert.Equal (3, model.SketchService.ActiveSketch.SecurePoints.Count);

			model.StartRelocation ();
			foreach (var point in secure)
				Shoot ((1, -0.5, 0), 0.7, point);
			Assert.False (model.IsInSecureStationOrRelocationMode);
			Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc.P2PSnappingEventArgs snap = null;
			model.PointToSnapFound += (s, e) => snap = e;
			Shoot ((1, -0.5, 0), 0.7, Room [1]);  // the app offers to snap onto the corner it measured before
			var before = model.P2PController.GetSketch ().Polygons [0].PolyLines [0].EndPoint;
			Assert.Equal ((before.X, before.Y), (snap.PointToSnapTo.X, snap.PointToSnapTo.Y));
			Assert.Equal ((Math.Round (before.X, 3), Math.Round (before.Y, 3)), (Math.Round (snap.MeasuredPoint.X, 3), Math.Round (snap.MeasuredPoint.Y, 3)));
		}

		/// <summary>Measure 3D: a line from a floor corner up to the opposite ceiling corner keeps its height, 4 m across and 3 m up.</summary>
		[Fact]
		public void WithTheAddOnMeasure3DKeepsTheHeightOfALine ()
		{
			var model = OpenTile (6);
			Assert.IsType<Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P.SketchP2PMeasure3DFragment> (App.Page ());
			Shoot ((0, 0, 0), 0, (2, 1.5, -1));
			Shoot ((0, 0, 0), 0, (-2, 1.5, 2));
			var line = model.P2PController.GetSketch ().Polygons.Single ().PolyLines.Single ();
			Assert.Equal ((-4.0, 0.0, 3.0), (Math.Round (line.EndPoint.X - line.StartPoint.X, 3), Math.Round (line.EndPoint.Y - line.StartPoint.Y, 3), Math.Round (line.EndPoint.Z - line.StartPoint.Z, 3)));
		}

		/// <summary>Excavation: a 4 x 3 outline, its bottom measured 1.5 m below and walls at 90 degrees give the
		/// volume the sketch shows, 18 m3.</summary>
		[Fact]
		public void WithTheAddOnExcavationShowsTheVolumeFromTheOutlineAndDepth ()
		{
			var model = (PageExcavationModel) OpenTile (5);
			foreach (var corner in Room)
				Shoot ((0, 0, 0), 0, corner);
			model.ExcavationController.ChangeExcavationState (ExcavationController.ExcavationState.MeasureDepthByPoint);  // "measure point" chosen for the depth
			Shoot ((0, 0, 0), 0, (0.5, 0.5, -1.5));
			model.ExcavationController.SetSlopeDegrees (double.NaN);  // slope "90 degrees"
			model.ExcavationController.FinishExcavation ();  // "confirm": the excavation is finished and goes to the active sketch as the 3D view opens
			App.Start ().TryActivatePage (typeof (PageJarvisSketch3DModel), new ActivateExcavationArgs (), true);
			App.Until (() => model.SketchService.ActiveSketch.Excavation != null, 3000);
			model.DrawingSketchModel.Update (model.SketchService.ActiveSketch, true, false);
			Assert.Equal (18, model.SketchLayer.Elements.OfType<DrawingExcavationVolume> ().Single ().ExcavationVolume, 3);
		}
	}
}
