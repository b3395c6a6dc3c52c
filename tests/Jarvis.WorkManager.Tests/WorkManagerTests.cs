using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Jarvis.WorkManager.Tests
{
	/// <summary>The work manager's jobs run through the host from the home screen, each on a fresh HOME.</summary>
	public class WorkManagerTests : IDisposable
	{
		const string Start = "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\n";
		/// <summary>A sketch on grid with one drawn polyline, left through the side menu into the work manager (the sketch is stored
		/// first: one more command lets the app settle).</summary>
		const string DrawSketchAndOpenWorkManager = "tap recycler_view 1\ntap ButtonYes\ntap tvTitle\ntap btnLine\ntouch sketchView 100 100\ntouch sketchView 300 100\n"
			+ "touch sketchView 300 300\ntap btnLine\ntap toolbar_first_section 0\ntap menuList 5\ntap ButtonYes\nscreen\n";
		const string OpenWorkManager = "tap tvTitle\ntap menuList 5\n";

		readonly string home = Directory.CreateTempSubdirectory ("wm").FullName;
		string Data => Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Data");

		public void Dispose () => Directory.Delete (home, true);

		string Run (string commands) => HostProcess.Run (home, Start + commands + "quit\n", 120000, out _);

		/// <summary>A drawn sketch shows under "Recently opened" and in the Plans category; tapped there it opens in its editor. After a
		/// restart, a sketch left to Home is added to the stored recents, which still hold the first.</summary>
		[Fact]
		public void DrawnSketchIsInRecentsAndPlansAndOpensInItsEditor ()
		{
			var output = Run (DrawSketchAndOpenWorkManager + "screen\ntap CategoryList 3\nscreen\ntap rvProjects 0\nscreen\n");
			var screens = output.Split ("activity ");
			var sketch = Path.GetFileNameWithoutExtension (Assert.Single (Directory.GetFiles (Data, "*.cmi")));
			Assert.Contains ("fragment OverviewFragment", screens [^3]);
			Assert.Contains ("rvRecents RecyclerView\n          #0 - WorkManagerItemView\n            tvWorkManagerItemName TextView \"" + sketch + "\"", screens [^3]);
			Assert.Contains ("fragment WorkManagerSketchesListFragment", screens [^2]);
			Assert.Contains ("tvWorkManagerItemName TextView \"" + sketch + "\"", screens [^2]);
			Assert.StartsWith ("JarvisSketchActivity", screens [^1]);
			Assert.Contains ("fragment SketchOnPlanFragment", screens [^1]);

			output = Run ("tap ButtonNo\n" + DrawSketchAndOpenWorkManager.Replace ("menuList 5", "menuList 0") + OpenWorkManager + "screen\n");
			var second = Path.GetFileNameWithoutExtension (Directory.GetFiles (Data, "*.cmi").Single (f => !f.EndsWith (sketch + ".cmi")));
			Assert.Contains ("rvRecents RecyclerView\n          #0 - WorkManagerItemView\n            tvWorkManagerItemName TextView \"" + second + "\"\n"
				+ "          #1 - WorkManagerItemView\n            tvWorkManagerItemName TextView \"" + sketch + "\"", output.Split ("activity ") [^1]);
			Assert.Contains (sketch, File.ReadAllText (Path.Combine (home, "Documents", "Recents.xml")));
		}

		/// <summary>The new-project dialog refuses an empty name (Create disabled); a typed name makes the project's folder and lists it.</summary>
		[Fact]
		public void ProjectIsCreatedFromTheTypedNameAndAnEmptyNameIsRefused ()
		{
			var output = Run (OpenWorkManager + "tap CategoryList 1\ntap add_project_button\ntext EditTextInput \nscreen\n"
				+ "text EditTextInput Villa\ntap ButtonYes\nback\nscreen\n");
			Assert.Contains ("ButtonYes Button \"Create\" disabled", output);
			Assert.True (File.Exists (Path.Combine (Data, "Villa", "Project.cmi")));
			Assert.Single (Directory.GetDirectories (Data));
			Assert.Contains ("tvWorkManagerItemName TextView \"Villa\"", output.Split ("activity ") [^1]);
		}

		/// <summary>Selected with "Select all", a sketch is renamed (its file follows, it stays in the recents under the new name)
		/// and then deleted: it leaves the list, its file and the recents.</summary>
		[Fact]
		public void SelectedSketchIsRenamedAndThenDeleted ()
		{
			var output = Run (DrawSketchAndOpenWorkManager + "tap CategoryList 3\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\nscreen\n"
				+ "tap toolbar_third_section 2\ntext EditTextInput Kitchen\ntap ButtonYes\nscreen\nback\nback\nscreen\n");
			Assert.Contains ("cbWorkManagerItem CheckBox checked", output);
			Assert.Contains ("tvWorkManagerItemName TextView \"Kitchen\"", output.Split ("activity ") [^2]);
			Assert.Contains ("rvRecents RecyclerView\n          #0 - WorkManagerItemView\n            tvWorkManagerItemName TextView \"Kitchen\"", output.Split ("activity ") [^1]);
			Assert.Equal ("Kitchen.cmi", Path.GetFileName (Assert.Single (Directory.GetFiles (Data, "*.cmi"))));

			output = Run ("tap ButtonNo\n" + OpenWorkManager + "tap CategoryList 3\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\n"
				+ "tap toolbar_third_section 0\ntap ButtonYes\nscreen\n");
			Assert.DoesNotContain ("tvWorkManagerItemName", output.Split ("activity ") [^1]);
			Assert.Empty (Directory.GetFiles (Data, "*.cmi"));
			Assert.DoesNotContain ("Kitchen", File.ReadAllText (Path.Combine (home, "Documents", "Recents.xml")));
		}

		/// <summary>The selected sketch, moved into a new project (Move, tap the project, Confirm), is listed in that project and its file is in the project's folder.</summary>
		[Fact]
		public void SketchMovedIntoAProjectShowsInTheProject ()
		{
			var output = Run (DrawSketchAndOpenWorkManager + "tap CategoryList 1\ntap add_project_button\ntext EditTextInput Villa\ntap ButtonYes\nback\nback\n"
				+ "tap CategoryList 3\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\ntap toolbar_third_section 3\ntap rvProjects 0\ntap toolbar_third_section 0\n"
				+ "back\ntap CategoryList 1\ntap rvProjects 0\nscreen\n");
			var sketch = Path.GetFileNameWithoutExtension (Assert.Single (Directory.GetFiles (Path.Combine (Data, "Villa"), "Document*.cmi")));
			Assert.Contains ("fragment WorkManagerProjectFragment", output.Split ("activity ") [^1]);
			Assert.Contains ("tvWorkManagerItemName TextView \"" + sketch + "\"", output.Split ("activity ") [^1]);
		}

		/// <summary>Tags added in the tag dialog of a selected sketch and of a selected project are written to their files; a tag
		/// unselected in the dialog is removed from the file.</summary>
		[Fact]
		public void TagsAreAddedToAndRemovedFromASketchAndAProject ()
		{
			const string Tags = "tap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\ntap toolbar_third_section 1\n";
			string Add (string list, string tag) => "tap Add" + list + "Tag\ntext EditTextInput " + tag + "\ntap ButtonYes\n";
			Run (DrawSketchAndOpenWorkManager + "tap CategoryList 3\n" + Tags + Add ("Item", "Kitchen") + Add ("Item", "Hall")
				+ "tap DoneButton\ntap toolbar_third_section 1\ntap ItemListView 0\ntap DoneButton\nback\nback\n"
				+ "tap CategoryList 1\ntap add_project_button\ntext EditTextInput Villa\ntap ButtonYes\nback\n" + Tags + Add ("Project", "Garden")
				+ Add ("Project", "Pool") + "tap DoneButton\ntap toolbar_third_section 1\ntap ProjectListView 0\ntap DoneButton\n");
			string TagsOf (string file) => new StreamReader (ZipFile.OpenRead (file).GetEntry ("DistoFile.xml").Open ()).ReadToEnd ().Split ("<Tags") [^1];
			Assert.StartsWith (">\n        <string>Hall</string>\n      </Tags>", TagsOf (Assert.Single (Directory.GetFiles (Data, "*.cmi"))));
			Assert.StartsWith (">\n      <string>Pool</string>\n    </Tags>", TagsOf (Path.Combine (Data, "Villa", "Project.cmi")));
		}

		/// <summary>Project details typed on the details page of the selected project are shown again after the app restarts.</summary>
		[Fact]
		public void ProjectDetailsAreKeptAfterARestart ()
		{
			const string Details = "tap CategoryList 1\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\ntap toolbar_third_section 3\n";
			Run (OpenWorkManager + "tap CategoryList 1\ntap add_project_button\ntext EditTextInput Villa\ntap ButtonYes\nback\nback\n" + Details
				+ "text projectDescriptionEditText Two floors\ntext adressEditText Main St 1\ntext companyNameEditText Acme\ntext companyContactEditText Ann\nback\n");
			var output = Run ("tap ButtonNo\n" + OpenWorkManager + Details + "screen\n");
			Assert.Contains ("projectDescriptionEditText CustomEditText \"Two floors\"\n        adressEditText CustomEditText \"Main St 1\"\n"
				+ "        companyNameEditText CustomEditText \"Acme\"\n        companyContactEditText CustomEditText \"Ann\"", output);
			Assert.Contains ("fileSizeTextView CustomTextView \"" + new FileInfo (Path.Combine (Data, "Villa", "Project.cmi")).Length + " bytes\"", output);
		}

		/// <summary>Projects list last updated first; "Alphabetically" sorts A to Z, the order is kept when the list is opened again,
		/// and tapped again it sorts Z to A.</summary>
		[Fact]
		public void ProjectsAreSortedAlphabeticallyBothWays ()
		{
			const string Alphabetically = "tap toolbar_third_section 1\ntap Jarvis_PopupMenu 2\n";
			var output = Run (OpenWorkManager + "tap CategoryList 1\ntap add_project_button\ntext EditTextInput Alpha\ntap ButtonYes\nback\n"
				+ "tap add_project_button\ntext EditTextInput Beta\ntap ButtonYes\nback\nscreen\n" + Alphabetically + "back\ntap CategoryList 1\nscreen\n"
				+ Alphabetically + "screen\n");
			var orders = output.Split ("activity ").Skip (1).Select (screen => string.Join (",", screen.Split ('\n')
				.Where (line => line.Contains ("tvWorkManagerItemName")).Select (line => line.Split ('"') [1])));
			Assert.Equal (new [] { "Beta,Alpha", "Alpha,Beta", "Beta,Alpha" }, orders);
		}

		/// <summary>"New sketch" inside a project: the sketch-on-grid tile opens the editor and the drawn sketch is stored in the
		/// project, listed there and opened from there in its editor; the measure-plan tile, locked as on home, opens the store.</summary>
		[Fact]
		public void NewSketchInsideAProjectIsStoredThereAndLockedTilesOpenTheStore ()
		{
			var output = Run (OpenWorkManager + "tap CategoryList 1\ntap add_project_button\ntext EditTextInput Villa\ntap ButtonYes\ntap new_sketch_button\n"
				+ "tap recyclerView 1\ntap ButtonYes\ntap tvTitle\ntap btnLine\ntouch sketchView 100 100\ntouch sketchView 300 100\ntap btnLine\ntap toolbar_first_section 0\n"
				+ "tap menuList 5\nscreen\ntap rvProjects 0\nscreen\ntap toolbar_first_section 0\ntap menuList 5\ntap new_sketch_button\ntap recyclerView 2\nscreen\n");
			var screens = output.Split ("activity ");
			var sketch = Path.GetFileNameWithoutExtension (Assert.Single (Directory.GetFiles (Path.Combine (Data, "Villa"), "Document*.cmi")));
			Assert.Contains ("fragment WorkManagerProjectFragment", screens [^3]);
			Assert.Contains ("list_title TextView \"Villa\"", screens [^3]);  // the project's name, not "Projects"
			Assert.Contains ("tvWorkManagerItemName TextView \"" + sketch + "\"", screens [^3]);
			Assert.Contains ("fragment SketchOnPlanFragment", screens [^2]);
			Assert.StartsWith ("InAppPurchaseActivity", screens [^1]);
		}

		/// <summary>With the drawn sketch selected, Export offers JPG, basic PDF and Pro; JPG and basic PDF each write one file
		/// under Exports and open it through the app's file provider, Pro (nothing bought) leads to the store.</summary>
		[Fact]
		public void SelectedSketchExportsToJpgAndPdfAndProIsLocked ()
		{
			const string Export = "tap toolbar_third_section 4\ntap Jarvis_PopupMenu ";
			var output = Run (DrawSketchAndOpenWorkManager + "tap CategoryList 3\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\n"
				+ "tap toolbar_third_section 4\nscreen\n" + Export + "0\n" + Export + "1\n" + Export + "2\nscreen\n");
			var screens = output.Split ("activity ");
			Assert.Contains ("list_title TextView \"Plans\"", screens [^2]);
			Assert.Contains ("tvTitle CustomTextView \"Export to JPG\"\n      img CustomImageView\n      tvTitle CustomTextView \"Export to PDF basic\"", screens [^2]);
			var sketch = Path.GetFileNameWithoutExtension (Assert.Single (Directory.GetFiles (Data, "*.cmi")));
			var exports = Path.Combine (Path.GetDirectoryName (Data), "Exports");
			Assert.Equal (new [] { sketch + "_export.jpg", sketch + "_export.pdf" }, Directory.GetFiles (exports).Select (Path.GetFileName).Order ());
			Assert.Contains ("open: android.intent.action.VIEW content://com.alrinor.jarvis.fileprovider/documents/Alrinor/DistoPlan/Exports/" + Uri.EscapeDataString (sketch) + "_export.pdf", output);
			Assert.StartsWith ("InAppPurchaseActivity", screens [^1]);
		}
	}
}
