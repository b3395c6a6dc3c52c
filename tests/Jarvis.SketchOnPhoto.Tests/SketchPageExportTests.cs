using System;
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
			var output = HostProcess.Run (home, "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 0\ntap ButtonYes\n"
				+ "pick " + photo + "\ntap ItemListView 1\n" + Line + "0\nback\ntap recycler_view 1\ntap ButtonYes\n" + Line + "1\nquit\n", 180000, out _);
			var exports = Directory.GetFiles (Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Exports")).Select (Path.GetFileName).Order ().ToList ();
			Directory.Delete (home, true);
			Assert.Equal (new [] { ".jpg", ".pdf" }, exports.Select (Path.GetExtension));
			foreach (var file in exports)
				Assert.Contains ("toast: Saved in Alrinor/DistoPlan/Exports/" + file + "\n", output);
		}

		/// <summary>A door added on a plan's line and exported to JPG: its swing is a quarter circle round the hinge (the
		/// leaf is the image's longest upright stroke), so the arc passes 45° between the leaf and the wall.</summary>
		[Fact]
		public void DoorInTheJpgSwingsRoundItsHinge ()
		{
			var home = Directory.CreateTempSubdirectory ("door").FullName;
			const string Hit = "callback sketchView {\"action\":\"elementClicked\",\"hit-records\":[{\"layer-id\":32,\"hits\":[{\"id\":\"poly0_l0\"}]}]}\n";
			HostProcess.Run (home, "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 1\ntap ButtonYes\ndrag sketchView 200 800 800 800\ntap btnLine\n"
				+ "touch sketchView 500 800\n" + Hit + "tap btnAddOpening\ntouch sketchView 100 100\n" + Hit.Replace ("{\"layer-id\":32,\"hits\":[{\"id\":\"poly0_l0\"}]}", "")
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\nquit\n", 180000, out _);
			using var jpeg = SKBitmap.Decode (Directory.GetFiles (home, "*_export.jpg", SearchOption.AllDirectories).Single ());
			Directory.Delete (home, true);
			bool Dark (int x, int y) => jpeg.GetPixel (x, y).Red < 100;
			var columns = Enumerable.Range (0, jpeg.Width).Select (x => Enumerable.Range (0, jpeg.Height).Count (y => Dark (x, y))).ToList ();
			var rows = Enumerable.Range (0, jpeg.Height).Select (y => Enumerable.Range (0, jpeg.Width).Count (x => Dark (x, y))).ToList ();
			int hinge = (int) Enumerable.Range (0, jpeg.Width).Where (x => columns [x] > columns.Max () * 0.8).Average (), wall = rows.IndexOf (rows.Max ());
			var leaf = Enumerable.Range (0, jpeg.Height).Where (y => Dark (hinge, y)).ToList ();
			int radius = Math.Max (wall - leaf.First (), leaf.Last () - wall), up = wall - leaf.First () > leaf.Last () - wall ? -1 : 1, d = (int) (radius * 0.707);
			Assert.True (new [] { -1, 1 }.Any (side => Enumerable.Range (-8, 17).Any (i => Dark (hinge + side * d + i, wall + up * d))));
		}
	}
}
