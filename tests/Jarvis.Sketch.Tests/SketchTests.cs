using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace Jarvis.Sketch.Tests
{
	/// <summary>The sketch plan drawn from the home screen's "Sketch on grid" tile, through the host as a user does it.</summary>
	public class SketchTests
	{
		internal const string ToSketchPlan = "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 1\ntap ButtonYes\n";
		// a room: the area tool, one wall dragged and two corners tapped (area mode closes the outline), Area again is done
		const string Room = "tap btnArea\ndrag sketchView 200 1200 700 1200\ntouch sketchView 700 1600\ntouch sketchView 200 1600\ntap btnArea\n";

		internal static string Run (string home, string commands) => HostProcess.Run (home, commands, 300000, out _);

		/// <summary>A line dragged on the canvas (the page opens with the line tool) and a room that closes; the 3D tab
		/// shows them in 3D, asks for the missing room height and turns to the front view; leaving the plan keeps them in
		/// the sketch's .cmi and the sketch in the recents.</summary>
		[Fact]
		public void LineAndClosedRoomAreShownIn3DAndSavedInTheCmiAndTheRecents ()
		{
			var home = Directory.CreateTempSubdirectory ("sketch").FullName;
			var output = Run (home, ToSketchPlan + "drag sketchView 200 800 800 800\n" + Room + "tap measurementsPage\nscreen\ntap ButtonNo\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\nscreen\nquit\n");
			var cmi = Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ();
			string xml;
			using (var zip = ZipFile.OpenRead (cmi))
			using (var reader = new StreamReader (zip.GetEntry ("DistoFile.xml").Open ()))
				xml = reader.ReadToEnd ();
			var recents = File.ReadAllText (Path.Combine (home, "Documents", "Recents.xml"));
			Directory.Delete (home, true);
			Assert.Contains ("TextViewTitle TextView \"Define room height\"", output);
			Assert.Contains ("fragment Sketch3DFragment", output.Split ("activity ") [^1]);  // Views > Front
			Assert.Contains ("<Sketch SketchType=\"SketchOnPlan\"", xml);
			var polygons = Regex.Matches (xml, "<SketchPolygon>.*?</SketchPolygon>", RegexOptions.Singleline);
			Assert.Equal (2, polygons.Count);
			Assert.Equal (1, Regex.Matches (polygons [0].Value, "<SketchLine ").Count);
			Assert.Equal (4, Regex.Matches (polygons [1].Value, "<SketchLine ").Count);  // three tapped corners and the closing wall
			Assert.Contains ("<FileFolderName>" + cmi + "</FileFolderName>", recents);
		}

		/// <summary>Undo reopens the closed room; tags typed in the tag dialog land in the .cmi; New gives an empty plan
		/// (moving it into a project is refused as empty); the distance button with no meter opens My devices.</summary>
		[Fact]
		public void UndoTagsNewSketchAndTheDistanceButtonWithoutAMeter ()
		{
			var home = Directory.CreateTempSubdirectory ("sketch").FullName;
			var output = Run (home, ToSketchPlan + Room + "tap toolbar_third_section 0\nscreen\ntap btnArea\n"
				+ "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 5\ntap AddItemTag\ntext EditTextInput Kitchen\ntap ButtonYes\ntap DoneButton\n"
				+ "tap toolbar_third_section 1\ntap toolbar_third_section 2\ntap Jarvis_PopupMenu 6\ntap distBtn\nscreen\nquit\n");
			var xml = new StreamReader (ZipFile.OpenRead (Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ()).GetEntry ("DistoFile.xml").Open ()).ReadToEnd ();
			Directory.Delete (home, true);
			Assert.Matches ("toolbar_first_section LinearLayout\\s+tvTitle CustomTextView \"Cancel\"", output);  // drawing the room again
			Assert.Equal (3, Regex.Matches (xml, "<SketchLine ").Count);  // the closing wall undone
			Assert.Contains ("Kitchen</string>", xml);
			Assert.Contains ("toast: Empty sketch", output);
			Assert.Contains ("activity MyDevicesActivity", output);
		}
	
		/// <summary>Tools → Move to project on a drawn plan asks first, titled as a plan; confirmed, with the project picked
		/// and confirmed, the sketch's file is in the project's folder and the plan is shown again.</summary>
		[Fact]
		public void PlanMovedIntoAProjectFromItsTools ()
		{
			var home = Directory.CreateTempSubdirectory ("sketch").FullName;
			var output = Run (home, "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap tvTitle\ntap menuList 5\ntap CategoryList 1\n"
				+ "tap add_project_button\ntext EditTextInput Villa\ntap ButtonYes\nback\nback\nback\ntap recycler_view 1\ntap ButtonYes\ndrag sketchView 200 800 800 800\n"
				+ "tap btnLine\ntap toolbar_third_section 2\ntap Jarvis_PopupMenu 6\nscreen\ntap ButtonYes\ntap rvProjects 0\ntap toolbar_third_section 0\nscreen\nquit\n");
			var moved = Directory.GetFiles (home, "Document*.cmi", SearchOption.AllDirectories);
			Directory.Delete (home, true);
			Assert.Contains ("TextViewTitle TextView \"Title plan\"", output);
			Assert.Equal ("Villa", Path.GetFileName (Path.GetDirectoryName (Assert.Single (moved))));
			Assert.Contains ("fragment SketchOnPlanFragment", output.Split ("activity ") [^1]);
		}
	}
}
