using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SkiaSharp;

namespace Jarvis.SketchOnPhoto.Tests
{
	/// <summary>Sketch on photo and the export gates, run through the host as a user runs them.</summary>
	public class SketchOnPhotoJobsTests : IDisposable
	{
		/// <summary>First start, the sketch-on-photo tile, past its hint to the picture source dialog.</summary>
		const string ToPhotoSource = "tap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 0\ntap ButtonYes\n";
		readonly string home = Directory.CreateTempSubdirectory ("photo").FullName;

		public void Dispose () => Directory.Delete (home, true);

		string Run (string commands)
		{
			var start = new ProcessStartInfo ("dotnet", "\"" + Path.Combine (AppContext.BaseDirectory, "AndroidHost.dll") + "\"") {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			start.Environment ["HOME"] = home;
			using var host = Process.Start (start);
			host.ErrorDataReceived += (s, e) => { };
			host.BeginErrorReadLine ();
			host.StandardInput.Write (commands + "quit\n");
			host.StandardInput.Close ();
			var output = host.StandardOutput.ReadToEnd ();
			Assert.True (host.WaitForExit (180000));
			Assert.Equal (0, host.ExitCode);
			return output;
		}

		/// <summary>A 640x480 JPEG taken at 47°22'30"N 8°32'15"E, as a camera writes it into the gallery.</summary>
		string GalleryPhoto ()
		{
			var path = Path.Combine (home, "gallery.jpg");
			using (var bitmap = new SKBitmap (640, 480)) {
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
			var output = Run ("tap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\ntap recycler_view 1\ntap toolbar_first_section 0\n"
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 0\n");

			Assert.Contains ("toast: Nothing to export", output);
			Assert.Empty (Directory.GetFiles (home, "*_export*", SearchOption.AllDirectories));
		}
	}
}
