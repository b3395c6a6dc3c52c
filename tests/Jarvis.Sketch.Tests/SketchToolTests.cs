using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace Jarvis.Sketch.Tests
{
	/// <summary>The sketch plan's tools on a selected element. The stand-in renderer draws nothing and so finds nothing
	/// at a tap: after a tap on the canvas the host's `callback` gives its answer, the elements there as the app names
	/// them (poly0_l0 is the first line of the first polygon, poly0_p1 its end point).</summary>
	public class SketchToolTests
	{
		const string Line = "drag sketchView 200 800 800 800\ntap btnLine\n";
		internal static string Hit (string id, int x = 500) => "touch sketchView " + x + " 800\ncallback sketchView {\"action\":\"elementClicked\",\"hit-records\":[{\"layer-id\":32,\"hits\":[" + (id == null ? "" : "{\"id\":\"" + id + "\"}") + "]}]}\n";

		/// <summary>Runs the commands from the plan, leaves it for the 3D tab (which saves) and gives the saved DistoFile.xml.</summary>
		internal static string Saved (string commands, out string output)
		{
			var home = Directory.CreateTempSubdirectory ("sketch").FullName;
			output = SketchTests.Run (home, commands + "tap measurementsPage\nquit\n");
			string xml;
			using (var zip = ZipFile.OpenRead (Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ()))
			using (var reader = new StreamReader (zip.GetEntry ("DistoFile.xml").Open ()))
				xml = reader.ReadToEnd ();
			Directory.Delete (home, true);
			return xml;
		}

		/// <summary>With feet set in the settings, the edit-measurement dialog asks in ft; zero and a non-number are refused,
		/// 10 ft scales the line to 3.048 m.</summary>
		[Fact]
		public void LineLengthIsTypedInTheSettingsUnitAndZeroOrTextIsRefused ()
		{
			var xml = Saved ("drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap tvTitle\ntap menuList 10\ntap settings_unit\ntap recyclerView 5\nback\nback\ntap recycler_view 1\ntap ButtonYes\n"
				+ Line + Hit ("poly0_l0") + "tap btnEnterValue\ntext EditTextInput 0\nscreen\ntext EditTextInput abc\nscreen\ntext EditTextInput 10\nscreen\ntap ButtonYes\n", out var output);
			Assert.Equal (2, Regex.Matches (output, "ButtonYes Button \"Add\" disabled").Count);
			Assert.Contains ("TextViewUnit TextView \"ft\"", output);
			Assert.Contains ("<SketchLine Measurement=\"3.048\"", xml);
		}

		/// <summary>An opening added on the line starts as a door; the wall-opening dialog makes it a window with typed
		/// sizes, and Rotate turns the window outwards.</summary>
		[Fact]
		public void WindowWithItsSizesRotated ()
		{
			const string size = "tap ItemListView 1\ntext EditTextInput {0}\ntap ButtonYes\n";
			var xml = Saved (SketchTests.ToSketchPlan + Line + Hit ("poly0_l0") + "tap btnAddOpening\ntap toolbar_third_section 2\nscreen\ntap wall_opening_window\n"
				+ "tap wall_opening_width\n" + string.Format (size, "0.9") + "tap wall_opening_height\n" + string.Format (size, "1.2")
				+ "tap wall_opening_dist_ground\n" + string.Format (size, "0.8") + "screen\ntap ButtonYes\ntap toolbar_third_section 3\n", out var output);
			Assert.Contains ("wall_opening_door RadioButton \"Door\" checked", output);
			Assert.Contains ("wall_opening_width TextView \"0.900 m\"", output);
			Assert.Contains ("WallOpeningType=\"Window\" DoorDirectionType=\"OutsideRight\" DistanceFromGround=\"0.8\" DistanceFromStart=\"NaN\" DistanceFromEnd=\"NaN\" Width=\"0.9\" Height=\"1.2\"", xml);
		}

		/// <summary>On a selected line: room height, line style and a point added; a text label and a marker placed from the
		/// tools menu; a point's style.</summary>
		[Fact]
		public void RoomHeightStylesPointLabelAndMarker ()
		{
			var xml = Saved (SketchTests.ToSketchPlan + Line + Hit ("poly0_l0") + "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 2\ntap ItemListView 1\ntext EditTextInput 2.6\ntap ButtonYes\n"
				+ Hit ("poly0_l0", 300) + "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 0\ntap line_property_color_blue\ntap line_property_thickness_level5\ntext line_property_description North wall\ntap dialog_line_property_toolbar_item_done\n"
				+ Hit ("poly0_l0") + "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 1\ntap toolbar_first_section 0\n"
				+ Hit ("poly0_p0", 700) + "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 0\ntap line_property_color_green\ntap dialog_line_property_toolbar_item_done\ntap toolbar_first_section 0\n"
				+ "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 2\n" + Hit (null) + "text EditTextInput Kitchen\ntap ButtonYes\n"
				+ "tap toolbar_third_section 2\ntap Jarvis_PopupMenu 3\n" + Hit (null, 300), out _);
			Assert.Contains ("<RoomHeight>2.6</RoomHeight>", xml);
			Assert.Equal (2, Regex.Matches (xml, "<SketchLine ").Count);
			Assert.Contains ("<LineStyle LineThickness=\"4\" LineColor=\"4\"", xml);
			Assert.Contains ("<Description>North wall</Description>", xml);
			Assert.Matches ("<PointColor>[1-9]</PointColor>", xml);
			Assert.Contains ("<SketchLabel LabelText=\"Kitchen\">", xml);
			Assert.Single (Regex.Matches (xml, "<SketchMarker>"));
		}

		/// <summary>Hidden corner: the middle of three walls with its end corner tapped is set square again off the drawn
		/// corner; then the first wall is deleted.</summary>
		[Fact]
		public void HiddenCornerAndDelete ()
		{
			var xml = Saved (SketchTests.ToSketchPlan + "drag sketchView 200 800 800 800\ndrag sketchView 800 800 800 1400\ndrag sketchView 800 1400 200 1400\ntap btnLine\n"
				+ Hit ("poly0_l1") + "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\nscreen\ntap ButtonOk\n" + Hit ("poly0_p2") + Hit ("poly0_l0", 200) + "tap toolbar_third_section 0\n", out var output);
			Assert.Contains ("TextViewTitle TextView \"Hidden corner\"", output);
			var lines = Regex.Matches (xml, "<StartPoint X=\"([^\"]*)\".*?<EndPoint X=\"([^\"]*)\"", RegexOptions.Singleline);
			Assert.Equal (2, lines.Count);
			Assert.NotEqual (lines [0].Groups [1].Value, lines [0].Groups [2].Value);  // the once vertical wall is no longer
		}

		/// <summary>Intersect on the slanted middle of three walls whose outer walls are square: the middle wall goes and the
		/// outer two are joined at the point where they meet.</summary>
		[Fact]
		public void IntersectJoinsTheNeighboursWhereTheyMeet ()
		{
			var xml = Saved (SketchTests.ToSketchPlan + "drag sketchView 200 800 800 800\ndrag sketchView 800 800 1000 1200\ndrag sketchView 1000 1200 1000 1600\ntap btnLine\n"
				+ Hit ("poly0_l1") + "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\n", out _);
			var points = Regex.Matches (xml, "Point X=\"([^\"]*)\" Y=\"([^\"]*)\"").Select (m => (X: double.Parse (m.Groups [1].Value, CultureInfo.InvariantCulture), Y: double.Parse (m.Groups [2].Value, CultureInfo.InvariantCulture))).ToArray ();
			Assert.Equal (4, points.Length);  // two walls left
			Assert.Equal (points [1], points [2]);
			Assert.Equal (points [0].Y, points [1].Y, 6);  // the corner is on the first wall's line
			Assert.Equal (points [3].X, points [2].X, 6);  // and on the third's
		}
	}
}
