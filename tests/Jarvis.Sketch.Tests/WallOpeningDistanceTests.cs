using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Jarvis.Sketch.Tests
{
	/// <summary>An opening's distance typed on its selection mark, with the renderer's hit answers played by `callback`.</summary>
	public class WallOpeningDistanceTests
	{
		static string Hit (string id, int x) => "touch sketchView " + x + " 800\ncallback sketchView {\"action\":\"elementClicked\",\"hit-records\":[{\"layer-id\":32,\"hits\":[{\"id\":\"" + id + "\"}]}]}\n";

		/// <summary>The opening's left mark asks for the distance from the line's start, kept in the .cmi.</summary>
		[Fact]
		public void DistanceTypedOnTheLeftMarkIsTheDistanceFromTheStart ()
		{
			var home = Directory.CreateTempSubdirectory ("opening").FullName;
			SketchTests.Run (home, SketchTests.ToSketchPlan + "drag sketchView 200 800 800 800\ntap btnLine\n" + Hit ("poly0_l0", 500) + "tap btnAddOpening\n"
				+ Hit ("poly0_l0_wp0_left", 300) + "tap ItemListView 1\ntext EditTextInput 1.5\ntap ButtonYes\ntap measurementsPage\nquit\n");
			string xml;
			using (var zip = ZipFile.OpenRead (Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ()))
			using (var reader = new StreamReader (zip.GetEntry ("DistoFile.xml").Open ()))
				xml = reader.ReadToEnd ();
			Directory.Delete (home, true);
			Assert.Contains ("DistanceFromStart=\"1.5\"", xml);
		}
	}
}
