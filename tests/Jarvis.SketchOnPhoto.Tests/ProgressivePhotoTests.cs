using System;
using System.IO;
using System.Linq;

namespace Jarvis.SketchOnPhoto.Tests
{
	public partial class SketchOnPhotoJobsTests
	{
		/// <summary>A sky-blue progressive JPEG of 160x120 without a JFIF header, as some apps save photos.</summary>
		const string ProgressiveJpeg = "/9j/2wBDAAYEBQYFBAYGBQYHBwYIChAKCgkJChQODwwQFxQYGBcUFhYaHSUfGhsjHBYWICwgIyYnKSopGR8tMC0oMCUoKSj/2wBDAQcHBwoIChMKChMoGhYaKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCj/wgARCAB4AKADASIAAhEBAxEB/8QAFQABAQAAAAAAAAAAAAAAAAAAAAb/xAAWAQEBAQAAAAAAAAAAAAAAAAAABAX/2gAMAwEAAhADEAAAAagX5IAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAH//EABQQAQAAAAAAAAAAAAAAAAAAAID/2gAIAQEAAQUCFn//xAAUEQEAAAAAAAAAAAAAAAAAAABg/9oACAEDAQE/ASH/xAAUEQEAAAAAAAAAAAAAAAAAAABg/9oACAECAQE/ASH/xAAUEAEAAAAAAAAAAAAAAAAAAACA/9oACAEBAAY/AhZ//8QAFBABAAAAAAAAAAAAAAAAAAAAgP/aAAgBAQABPyEWf//aAAwDAQACAAMAAAAQBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB/8QAFBEBAAAAAAAAAAAAAAAAAAAAYP/aAAgBAwEBPxAh/8QAFBEBAAAAAAAAAAAAAAAAAAAAYP/aAAgBAgEBPxAh/8QAFBABAAAAAAAAAAAAAAAAAAAAgP/aAAgBAQABPxAWf//Z";

		/// <summary>A progressive JPEG taken as the photo, with a line drawn on it, exports to a basic PDF that holds the photo.</summary>
		[Fact]
		public void ProgressiveJpegPhotoExportsToBasicPdf ()
		{
			var photo = Path.Combine (home, "progressive.jpg");
			File.WriteAllBytes (photo, Convert.FromBase64String (ProgressiveJpeg));
			Run (ToPhotoSource + "pick " + photo + "\ntap ItemListView 1\ndrag sketchView 200 800 800 800\ntap btnLine\n"
				+ "tap toolbar_third_section 3\ntap Jarvis_PopupMenu 1\n");

			var pdf = Directory.GetFiles (Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Exports"), "*.pdf").Single ();
			using var document = UglyToad.PdfPig.PdfDocument.Open (pdf);
			Assert.Contains (document.GetPage (1).GetImages (), image => image.WidthInSamples == 160 && image.HeightInSamples == 120);
		}
	}
}
