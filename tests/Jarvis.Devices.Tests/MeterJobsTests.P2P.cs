using System;
using System.Linq;
using System.Reflection;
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
using DistoDeviceAbstraction = Zalvalix.GarnoRix.Wrapper.DistoDeviceAbstraction;

namespace Jarvis.Devices.Tests
{
	/// <summary>The P2P jobs behind the Professional add-on (bought by the test's own call), on a connected Yeti X4
	/// whose polar measurements reach the wrapper as the SDK's IMU_P2P and IMU_BASIC_MEASUREMENTS packets (after the
	/// jobs with a found meter: these names sort last).</summary>
	public partial class MeterJobsTests
	{
		static Meter yeti;

		/// <summary>Connects the test's meter (once; the SDK's device manager then lists it), leaves home and comes
		/// back so the tiles unlock, and taps home tile N; returns the page model of the screen it opens.</summary>
		static PageJarvisP2PModel OpenTile (int tile)
		{
			var app = App.Start ();
			if (yeti == null) {
				((InAppBillingService) app.InAppBillingService).SetPurchaseForTest ("pro", new [] { (int) FunctionalityEnum.P2PMeasure }, 30);
				yeti = new Meter ("5550001");
				typeof (DistoDeviceAbstraction).GetField ("_deviceManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (app.DistoDeviceAbstraction, new Manager { Meter = yeti });
				Found (yeti);
				App.Devices.ConnectDevice (App.Devices.Devices.First (d => d.SerialNumber == yeti.DeviceID));
				App.Until (() => App.Devices.HasConnectedDevice (), 3000);
			}
			Open (typeof (ModuleJarvisSettingsModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview.SettingsOverviewFragment));
			Open (typeof (ModuleJarvisHomeModel), typeof (Zalvalix.Jarvis.App.Droid.Modules.Home.HomeFragment));
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (tile).PerformClick ();
			App.Until (() => app.AppController.ActiveModule.ActivePage is PageJarvisP2PModel, 3000);
			return (PageJarvisP2PModel) app.AppController.ActiveModule.ActivePage;
		}

		/// <summary>The meter, set up at station (turned by rot radians), measures the point: angles, then distance.</summary>
		static void Shoot ((double x, double y, double z) station, double rot, (double x, double y, double z) point)
		{
			double dx = point.x - station.x, dy = point.y - station.y, dz = point.z - station.z, hd = Math.Sqrt (dx * dx + dy * dy);
			yeti.Listener.OnAsyncDataReceived (Packet.Angles (Math.Atan2 (dx, dy) + rot, Math.Atan2 (hd, dz)));
			yeti.Listener.OnAsyncDataReceived (Packet.Distance (Math.Sqrt (hd * hd + dz * dz)));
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
