using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using SkiaSharp;

namespace Jarvis.SketchOnPhoto.Tests
{
	/// <summary>Sketch on photo and the export gates, run through the host as a user runs them.</summary>
	public partial class SketchOnPhotoJobsTests : IDisposable
	{
		/// <summary>First start, the sketch-on-photo tile, past its hint to the picture source dialog.</summary>
		const string ToPhotoSource = "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 0\ntap ButtonYes\n";
		readonly string home = Directory.CreateTempSubdirectory ("photo").FullName;

		public void Dispose () => Directory.Delete (home, true);

		string Run (string commands)
		{
			var output = HostProcess.Run (home, commands + "quit\n", 180000, out int exitCode);
			Assert.Equal (0, exitCode);
			return output;
		}

		/// <summary>A sky-blue JPEG (640x480 unless told) taken at 47°22'30"N 8°32'15"E, as a camera writes it into the gallery.</summary>
		string GalleryPhoto (int width = 640, int height = 480)
		{
			var path = Path.Combine (home, "gallery.jpg");
			using (var bitmap = new SKBitmap (width, height)) {
				bitmap.Erase (SKColors.SkyBlue);
				using var data = bitmap.Encode (SKEncodedImageFormat.Jpeg, 90);
				File.WriteAllBytes (path, data.ToArray ());
			}
			var exif = new Android.Media.ExifInterface (path);
			exif.SetAttribute (Android.Media.ExifInterface.TagGpsLatitude, "47/1,22/1,30000/1000");
			exif.SetAttribute (Android.Media.ExifInterface.TagGpsLatitudeRef, "N");
			exif.SetAttribute (Android.Media.ExifInterface.TagGpsLongitude, "8/1,32/1,15000/1000");
			exif.SetAttribute (Android.Media.ExifInterface.TagGpsLongitudeRef, "E");
			exif.SaveAttributes ();
			return path;
		}

		/// <summary>The photo picked from the gallery is stored in the sketch's .cmi, its EXIF location in the document.</summary>
		[Fact]
		public void GalleryPhotoAndItsLocationAreKeptInTheCmi ()
		{
			var photo = GalleryPhoto ();
			var output = Run (ToPhotoSource + "pick " + photo + "\ntap ItemListView 1\nback\nback\n");

			Assert.Contains ("picker: android.intent.action.PICK image/* -> " + photo, output);
			var cmi = Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ();
			using var zip = ZipFile.OpenRead (cmi);
			var kept = zip.Entries.Single (e => e.Name == "SketchFoto.jpg");
			using (var s = kept.Open ()) {
				var bytes = new MemoryStream ();
				s.CopyTo (bytes);
				Assert.Equal (File.ReadAllBytes (photo), bytes.ToArray ());
			}
			using var xml = new StreamReader (zip.GetEntry ("DistoFile.xml").Open ());
			var file = xml.ReadToEnd ();
			Assert.Contains ("SketchType=\"SketchOnPhoto\"", file);
			Assert.Contains ("\"Latitude\":47.375", file);
		}

		/// <summary>A large gallery photo is scaled down and kept with its pixels; a line dragged on it (and on a sketch plan)
		/// gets a typed length through Enter; an area is drawn on the photo; both sketches export to JPEG and basic PDF: the
		/// PDF's text holds the length, the JPEG is not blank and labels the line with it.</summary>
		[Fact]
		public void LinesWithTypedLengthsAndAreaOnPhotoAndPlanExportToJpegAndBasicPdf ()
		{
			string Sketch (string length, string area) => "drag sketchView 200 800 800 800\ntap btnLine\ntouch sketchView 500 800\n"
				+ "callback sketchView {\"action\":\"elementClicked\",\"hit-records\":[{\"layer-id\":32,\"hits\":[{\"id\":\"poly0_l0\"}]}]}\n"
				+ "tap btnEnterValue\ntext EditTextInput " + length + "\ntap ButtonYes\n" + area
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\ntap toolbar_third_section 3\ntap Jarvis_PopupMenu 1\n";
			Run (ToPhotoSource + "pick " + GalleryPhoto (2400, 1800) + "\ntap ItemListView 1\n"
				+ Sketch ("2.35", "tap btnArea\ndrag sketchView 200 1000 600 1000\ntouch sketchView 600 1300\ntouch sketchView 200 1300\ntap btnArea\n")
				+ "back\ntap recycler_view 1\ntap ButtonYes\n" + Sketch ("4.2", ""));

			var cmi = Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Order ().First ();
			using var zip = ZipFile.OpenRead (cmi);
			var photo = new StreamReader (zip.GetEntry ("DistoFile.xml").Open ()).ReadToEnd ();
			using (var kept = SKBitmap.Decode (zip.Entries.Single (e => e.Name == "SketchFoto.jpg").Open ()))
				Assert.True (kept.Width == 1200 && Math.Abs (kept.GetPixel (600, 450).Blue - SKColors.SkyBlue.Blue) < 8);
			Assert.Contains ("<SketchLine Measurement=\"2.35\"", photo);
			// the typed length leaves the line where it was dragged, in the photo's pixels (y upwards), not in metres
			var line = Regex.Match (photo, "Measurement=\"2.35\".*?<StartPoint X=\"([^\"]+)\" Y=\"([^\"]+)\".*?<EndPoint X=\"([^\"]+)\"", RegexOptions.Singleline);
			double At (int group) => double.Parse (line.Groups [group].Value, System.Globalization.CultureInfo.InvariantCulture);
			var (middle, height) = ((At (1) + At (3)) / 2 / 1200, At (2) / 900);
			Assert.True (At (3) - At (1) > 600 && middle is > 0.3 and < 0.7 && height is > 0.6 and < 1, line.Value);
			Assert.Equal (2, Regex.Matches (photo, "<SketchPolygon>").Count);
			var exports = Directory.GetFiles (Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Exports")).OrderBy (f => f).ToList ();
			Assert.Equal (4, exports.Count);
			foreach (var (pdf, length) in exports.Where (f => f.EndsWith (".pdf")).Zip (new [] { "2.350 m", "4.200 m" }))
				using (var document = UglyToad.PdfPig.PdfDocument.Open (pdf))
					Assert.Contains (length, string.Join (" ", document.GetPages ().Select (p => p.Text)));
			// on the photo in both exports: the JPEG has the line's pixels there and its black label just above, whose digits
			// stand taller than the unit's "m" (the dashes of "-.--- m" do not), the PDF its length's label over the photo
			using (var jpeg = SKBitmap.Decode (exports [0])) {
				var (x, y) = ((int) (middle * 1200), (int) (900 - height * 900));
				Assert.True (Math.Abs (jpeg.GetPixel (x, y).Red - SKColors.SkyBlue.Red) > 60);
				var tops = Enumerable.Range (x - 150, 300).Select (c => Enumerable.Range (y - 50, 42).Where (r => jpeg.GetPixel (c, r).Red < 90).DefaultIfEmpty (999).Min ()).ToArray ();
				var unit = Array.FindLastIndex (tops, Array.FindLastIndex (tops, t => t < 999), t => t == 999);
				Assert.True (tops.Take (unit).Min () < tops.Skip (unit).Min (), string.Join (",", tops));
			}
			using (var document = UglyToad.PdfPig.PdfDocument.Open (exports [1])) {
				var page = document.GetPage (1);
				var (image, label) = (page.GetImages ().Single ().Bounds, page.GetWords ().First (w => w.Text == "2.350").BoundingBox);
				Assert.InRange ((label.Centroid.X - image.Left) / image.Width, middle - 0.1, middle + 0.1);
				Assert.InRange ((label.Centroid.Y - image.Bottom) / image.Height, height - 0.1, height + 0.1);
			}
			foreach (var jpeg in exports.Where (f => f.EndsWith (".jpg")))
				using (var bitmap = SKBitmap.Decode (jpeg))
					Assert.True (bitmap.Pixels.Distinct ().Count () > 1);
		}

		/// <summary>A photo sketch moved into a project from its Tools: listed under the work manager's Sketch on photo and
		/// opened from there in its editor, its file in the project's folder, counted in the project's details as a sketch on
		/// photo, not as a plan.</summary>
		[Fact]
		public void PhotoSketchMovedIntoAProjectIsListedOpenedAndCounted ()
		{
			var output = Run ("drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap tvTitle\ntap menuList 5\ntap CategoryList 1\ntap add_project_button\n"
				+ "text EditTextInput Villa\ntap ButtonYes\nback\nback\nback\ntap recycler_view 0\ntap ButtonYes\npick " + GalleryPhoto () + "\ntap ItemListView 1\n"
				+ "drag sketchView 200 800 800 800\ntap btnLine\ntap toolbar_third_section 2\ntap Jarvis_PopupMenu 6\ntap rvProjects 0\ntap toolbar_third_section 0\n"
				+ "tap toolbar_first_section 0\ntap menuList 5\ntap CategoryList 2\nscreen\ntap rvProjects 0\nscreen\ntap toolbar_first_section 0\ntap menuList 5\nback\n"
				+ "tap CategoryList 1\ntap toolbar_third_section 0\ntap Jarvis_PopupMenu 1\ntap toolbar_third_section 3\nscreen\n");
			var screens = output.Split ("activity ");
			var sketch = Directory.GetFiles (Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Data", "Villa"), "Document*.cmi").Single ();
			Assert.Contains ("fragment WorkManagerSketchOnPhotoListFragment", screens [^3]);
			Assert.Contains ("tvWorkManagerItemName TextView \"" + Path.GetFileNameWithoutExtension (sketch) + "\"", screens [^3]);
			Assert.Contains ("fragment SketchOnPhotoFragment", screens [^2]);
			Assert.Contains ("sketchPlansTextView CustomTextView \"0\"\n        sketchOnPhotoTextView CustomTextView \"1\"", screens [^1]);
		}

		/// <summary>A two-page PDF picked as the picture source asks for the page (page selector dialog); page 2, chosen
		/// with the arrow, is rasterized (Zalvalix.Service.PdfRasterizing) into the sketch's photo: black on its left half, upright at the code's size,
		/// kept in the .cmi.</summary>
		[Fact]
		public void PdfPageRasterizedAsThePhoto ()
		{
			var pdf = Path.Combine (home, "plan.pdf");
			using (var document = new PdfSharp.Pdf.PdfDocument ()) {
				document.AddPage ();
				var page = document.AddPage ();
				using (var graphics = PdfSharp.Drawing.XGraphics.FromPdfPage (page))
					graphics.DrawRectangle (PdfSharp.Drawing.XBrushes.Black, 0, 0, page.Width.Point / 2, page.Height.Point);
				document.Save (pdf);
			}
			var output = Run (ToPhotoSource + "pick " + pdf + "\ntap ItemListView 2\ntap ButtonRightArrow\ntap ButtonYes\nback\nback\n");

			Assert.Contains ("picker: android.intent.action.GET_CONTENT application/pdf -> " + pdf, output);
			using var zip = ZipFile.OpenRead (Directory.GetFiles (home, "*.cmi", SearchOption.AllDirectories).Single ());
			using var bitmap = SKBitmap.Decode (zip.Entries.Single (e => e.Name == "SketchFoto.jpg").Open ());
			Assert.Equal (3648, bitmap.Height);
			Assert.True (bitmap.GetPixel (bitmap.Width / 4, bitmap.Height / 2).Red < 30 && bitmap.GetPixel (bitmap.Width * 3 / 4, bitmap.Height / 2).Red > 225);
		}

		/// <summary>The camera app takes no picture here: the camera is asked and the picture source dialog comes back.</summary>
		[Fact]
		public void CameraWithoutPictureBringsBackThePictureSourceDialog ()
		{
			var output = Run (ToPhotoSource + "tap ItemListView 0\nscreen\n");

			Assert.Contains ("open: android.media.action.IMAGE_CAPTURE", output);
			var screen = output.Substring (output.LastIndexOf ("activity JarvisSketchActivity", StringComparison.Ordinal));
			Assert.Contains ("TextViewTitle TextView \"Select picture\"", screen);
		}

		/// <summary>With nothing bought, PRO PDF of a sketch on photo opens the store instead of exporting.</summary>
		[Fact]
		public void ProPdfOpensTheStoreWhileNothingIsBought ()
		{
			var output = Run (ToPhotoSource + "pick " + GalleryPhoto () + "\ntap ItemListView 1\ntap toolbar_first_section 0\n"
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 2\nscreen\nscreen\n");

			Assert.Contains ("activity InAppPurchaseActivity", output);
			Assert.Empty (Directory.GetFiles (home, "*_export*", SearchOption.AllDirectories));
		}

		/// <summary>An empty sketch plan is refused by the export's own check: a message and no file.</summary>
		[Fact]
		public void EmptySketchIsNotExported ()
		{
			var output = Run ("drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 1\ntap ButtonYes\ntap toolbar_first_section 0\n"
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\n");

			Assert.Contains ("toast: Nothing to export", output);
			Assert.Empty (Directory.GetFiles (home, "*_export*", SearchOption.AllDirectories));
		}
	}
}
