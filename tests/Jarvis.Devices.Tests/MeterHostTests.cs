using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Jarvis.Devices.Tests
{
	/// <summary>The meter's jobs through the host as a user does them, the meter played by the host's `meter` commands.</summary>
	public class MeterHostTests
	{
		const string FirstStart = "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\n";
		/// <summary>The meter switched on, found on My devices (side menu) and added: it connects and is saved.</summary>
		const string AddMeter = "meter on 7654321\ntap tvTitle\ntap menuList 7\ntap device_btn_connect\n";
		/// <summary>Back home from My devices (its first toolbar item).</summary>
		const string Home = "tap tvTitle\n";
		/// <summary>The user waits a moment (the app asks the meter a second after a screen opens).</summary>
		static readonly string Wait = string.Concat (Enumerable.Repeat ("screen\n", 12));

		static string Run (string home, string commands) => HostProcess.Run (home, commands, 300000, out _);

		static XDocument Cmi (string home)
		{
			using var zip = ZipFile.OpenRead (Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ());
			using var xml = zip.GetEntry ("DistoFile.xml").Open ();
			return XDocument.Load (xml);
		}

		static string SavedDevices (string home) => File.ReadAllText (Directory.GetFiles (home, "Devices.xml", SearchOption.AllDirectories).Single ());

		/// <summary>My devices finds the meter; Add connects it (the toast names its model) and saves it, and the
		/// warranty prompt's OK opens the warranty address; its device info shows it connected and Disconnect
		/// disconnects it. After a restart, Forget device in its device info drops it from the saved meters.</summary>
		[Fact]
		public void FoundMeterIsAddedSavedAndForgotten ()
		{
			var home = Directory.CreateTempSubdirectory ("meter").FullName;
			var output = Run (home, FirstStart + "meter on 7654321\ntap tvTitle\ntap menuList 7\nscreen\ntap device_btn_connect\ntap ButtonOk\n"
				+ "tap device_btn_info\nscreen\ntap device_info_connect_btn\nscreen\nquit\n");
			var saved = SavedDevices (home);
			Run (home, "tap ButtonNo\nmeter on 7654321\ntap tvTitle\ntap menuList 7\ntap device_btn_info\ntap device_info_rec_view 1\nquit\n");
			var forgotten = SavedDevices (home);
			Directory.Delete (home, true);
			Assert.Matches ("device_name_txt TextView \"DISTO X4 7654321\"\\s+device_add_image ImageView\\s+device_btn_connect Button \"Add\"", output);
			Assert.Contains ("toast: DISTO X4 connected", output);
			Assert.Contains ("<SerialNumber>7654321</SerialNumber>", saved);
			Assert.Contains ("<ConnectionType>Bluetooth</ConnectionType>", saved);
			Assert.Contains ("open: android.intent.action.VIEW http://localhost/warranty", output);
			Assert.Matches ("connection_status CustomTextView \"Connected\"(.|\\n)*connection_status CustomTextView \"Disconnected\"", output);
			Assert.DoesNotContain ("7654321", forgotten);
		}

		/// <summary>With Connect automatically on (settings, accessories), the saved meter switched on is connected as
		/// the app resumes, before the user opens My devices (which then shows it connected, with no connect of its own).</summary>
		[Fact]
		public void AutoConnectConnectsTheSavedMeterOnResume ()
		{
			var home = Directory.CreateTempSubdirectory ("meter").FullName;
			Run (home, FirstStart + AddMeter + "tap ButtonCancel\n" + Home + "tap tvTitle\ntap menuList 10\ntap settings_accessories\ntap settingsAccessoriesDeviceAutoConnectSwitch\nquit\n");
			var output = Run (home, "meter on 7654321\ntap ButtonNo\n" + Wait + "tap tvTitle\ntap menuList 7\nscreen\nquit\n");
			Directory.Delete (home, true);
			Assert.Matches ("device_name_txt TextView \"DISTO X4 4321\"(.|\\n)*device_btn_connect Button \"Disconnect\"", output);
			Assert.DoesNotContain ("toast: DISTO X4 connected", output);
		}

		/// <summary>Smart room with the meter connected: after its intro, each wall is measured as the motion sensor's
		/// heading and a distance; Finish (past the display warning) closes the walls into a room of 4 x 3 m, kept in
		/// the sketch's .cmi though the last wall came back 0.05 m short.</summary>
		[Fact]
		public void SmartRoomBuildsAClosedRoomFromTheMetersHeadingsAndDistances ()
		{
			var home = Directory.CreateTempSubdirectory ("meter").FullName;
			var walls = string.Concat (new [] { (0, "4"), (90, "3"), (180, "4"), (270, "2.95") }.Select (w => $"meter orientation {w.Item1}\nmeter distance {w.Item2}\n"));
			var output = Run (home, FirstStart + AddMeter + "tap ButtonCancel\n" + Home + "tap recycler_view 4\n" + Wait + "tap ButtonYes\n" + walls
				+ "tap FinishMeasurementButton\ntap ButtonOk\nscreen\nquit\n");
			var sketch = Cmi (home).Descendants ("Sketch").Single ();
			Directory.Delete (home, true);
			Assert.Contains ("fragment SketchOnPlanFragment", output);
			Assert.Equal ("SmartRoom", (string) sketch.Attribute ("SketchType"));
			var lines = sketch.Descendants ("SketchLine").ToList ();
			Assert.Equal (new [] { 4, 3, 4, 2.95 }, lines.Select (l => Math.Round ((double) l.Attribute ("Measurement"), 3)));
			var xs = lines.Select (l => (double) l.Element ("StartPoint").Attribute ("X")).ToList ();
			var ys = lines.Select (l => (double) l.Element ("StartPoint").Attribute ("Y")).ToList ();
			Assert.Equal (4, xs.Max () - xs.Min (), 1);
			Assert.Equal (3, ys.Max () - ys.Min (), 1);
			Assert.Equal ((double) lines [0].Element ("StartPoint").Attribute ("X"), (double) lines [3].Element ("EndPoint").Attribute ("X"), 6);
		}

		/// <summary>Sketch on grid with the meter connected: a line drawn and selected (the renderer's hit answer) takes
		/// the distance measured on the meter, 2.5 m, into the saved sketch.</summary>
		[Fact]
		public void MetersDistanceBecomesTheSelectedSketchLinesLength ()
		{
			var home = Directory.CreateTempSubdirectory ("meter").FullName;
			Run (home, FirstStart + AddMeter + "tap ButtonCancel\n" + Home + "tap recycler_view 1\ntap ButtonYes\ndrag sketchView 200 800 800 800\ntap btnLine\ntouch sketchView 500 800\n"
				+ "callback sketchView {\"action\":\"elementClicked\",\"hit-records\":[{\"layer-id\":32,\"hits\":[{\"id\":\"poly0_l0\"}]}]}\nmeter distance 2.5\nquit\n");
			var line = Cmi (home).Descendants ("SketchLine").Single ();
			Directory.Delete (home, true);
			Assert.Equal ("2.5", (string) line.Attribute ("Measurement"));
			Assert.Equal (2.5, (double) line.Element ("EndPoint").Attribute ("X") - (double) line.Element ("StartPoint").Attribute ("X"), 6);
		}
	}
}
