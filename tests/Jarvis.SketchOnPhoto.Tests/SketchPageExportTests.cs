using System.IO;
using System.Linq;
using SkiaSharp;

namespace Jarvis.SketchOnPhoto.Tests
{
	/// <summary>Exports started from a sketch page tell the user where the file went, as the work manager's export does.</summary>
	public class SketchPageExportTests
	{
		/// <summary>A line on a photo exported to JPG, and a line on a sketch plan exported to basic PDF: each file is
		/// announced with a "Saved in" toast naming it.</summary>
		[Fact]
		public void ExportFromPhotoAndPlanPagesIsAnnounced ()
		{
			var home = Directory.CreateTempSubdirectory ("export").FullName;
			var photo = Path.Combine (home, "gallery.jpg");
			using (var bitmap = new SKBitmap (640, 480)) {
				bitmap.Erase (SKColors.SkyBlue);
				File.WriteAllBytes (photo, bitmap.Encode (SKEncodedImageFormat.Jpeg, 90).ToArray ());
			}
			const string Line = "drag sketchView 200 800 800 800\ntap btnLine\ntap toolbar_third_section 3\ntap Jarvis_PopupMenu ";
			var output = HostProcess.Run (home, "tap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 0\ntap ButtonYes\n"
				+ "pick " + photo + "\ntap ItemListView 1\n" + Line + "0\nback\ntap recycler_view 1\n" + Line + "1\nquit\n", 180000, out _);
			var exports = Directory.GetFiles (Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Exports")).Select (Path.GetFileName).Order ().ToList ();
			Directory.Delete (home, true);
			Assert.Equal (new [] { ".jpg", ".pdf" }, exports.Select (Path.GetExtension));
			foreach (var file in exports)
				Assert.Contains ("toast: Saved in Alrinor/DistoPlan/Exports/" + file + "\n", output);
		}
	}
}
