using System;
using System.IO;
using System.Linq;
using SystemClock = Android.OS.SystemClock;
using Android.Views;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.InAppBilling;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Jarvis.SketchOnPhoto.Tests
{
	/// <summary>The Pro exports behind the gate: the app runs in-process (as stubs/AndroidHost runs it) with PDF and CAD
	/// export bought by the test's own call to the billing stand-in; a sketch plan is drawn on the canvas and exported
	/// through the plan's own export entry points.</summary>
	public class GatedExportTests
	{
		static void Until (Func<bool> condition)
		{
			for (var end = Environment.TickCount64 + 20000; !condition () && Environment.TickCount64 < end;)
				Platform.RunFor (100, 20);
			Platform.RunFor (300, 100);
		}

		static View Find (int id) => (Platform.Dialogs.LastOrDefault ()?.Window.DecorView ?? Platform.CurrentActivity?.Window.DecorView)?.FindViewById (id);

		static void Tap (int id)
		{
			Until (() => Find (id) != null);
			Find (id).PerformClick ();
			Platform.RunFor (300, 100);
		}

		static void Drag (View view, float x1, float y1, float x2, float y2)
		{
			long down = SystemClock.UptimeMillis ();
			view.DispatchTouchEvent (MotionEvent.Obtain (down, down, MotionEventActions.Down, x1, y1, 0));
			for (int i = 1; i <= 10 && (x1 != x2 || y1 != y2); i++) {
				Platform.RunFor (20, 20);
				view.DispatchTouchEvent (MotionEvent.Obtain (down, SystemClock.UptimeMillis (), MotionEventActions.Move, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, 0));
			}
			view.DispatchTouchEvent (MotionEvent.Obtain (down, SystemClock.UptimeMillis (), MotionEventActions.Up, x2, y2, 0));
			Platform.RunFor (300, 100);
		}

		/// <summary>PRO PDF carries the user's and company's data from the settings in its header, 2D DXF the drawn line
		/// as CAD entities; DWG meets the CAD library's error and the export's error path tells the user.</summary>
		[Fact]
		public void ProPdfHeaderDxfEntitiesAndDwgError ()
		{
			var home = Directory.CreateTempSubdirectory ("gated").FullName;
			Console.SetError (TextWriter.Null);
			Environment.SetEnvironmentVariable ("HOME", home);
			Platform.DataPath = home;
			var app = (DistoApplication) Platform.CreateApplication (typeof (DistoApplication));
			Platform.Launch (typeof (StartupActivity));
			foreach (var id in new [] { Resource.Id.agreeBtn, Resource.Id.start_screen_skip_btn, Resource.Id.start_screen_skip_btn })
				Tap (id);
			Until (() => Find (Resource.Id.recycler_view) is RecyclerView);
			((InAppBillingService) app.InAppBillingService).SetPurchaseForTest ("pro", new [] { (int) FunctionalityEnum.JpgPdfExport, (int) FunctionalityEnum.CadExport }, 30);
			foreach (var (key, value) in new [] { ("user.user_name", "Ann Meier"), ("user.user_email", "ann@meier.ch"), ("user.company_name", "Meier Bau AG"), ("user.company_address", "Seestrasse 5, Zug") })
				app.SettingsService.SetSettingValue (key, value);
			// home asks the store again as it resumes, so the settings and back
			foreach (var module in new [] { typeof (ModuleJarvisSettingsModel), typeof (ModuleJarvisHomeModel) }) {
				app.TryActivateModule (module, new ActivationArgs ());
				Until (() => app.AppController.ActiveModule.GetType () == module && Find (Resource.Id.recycler_view) is RecyclerView == (module == typeof (ModuleJarvisHomeModel)));
			}
			((RecyclerView) Find (Resource.Id.recycler_view)).GetChildAt (1).PerformClick ();
			Tap (Resource.Id.ButtonYes);  // past the grid hint
			Tap (Resource.Id.btnArea);  // a room: one wall dragged, two corners tapped, Area again is done
			foreach (var (x1, y1, x2, y2) in new [] { (200, 1200, 700, 1200), (700, 1600, 700, 1600), (200, 1600, 200, 1600) })
				Drag (Find (Resource.Id.sketchView), x1, y1, x2, y2);
			Tap (Resource.Id.btnArea);

			var page = PageViewFactory.GetPageViewModel<PageSketchPlanViewModelBase> ();
			var export = new JarvisExportHelper (page.Model, page, InAppPurchaseHelper.Instance ());
			var exports = Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Exports");
			string Exported (string pattern) { Until (() => !app.IsInProgress && Directory.Exists (exports) && Directory.GetFiles (exports, pattern).Length > 0); return Directory.GetFiles (exports, pattern).Single (); }

			export.ProExportToPdf ("Tools_PDFexport");
			var pdf = Exported ("*.pdf");
			export.ExportTo2ddxf ("Tools_2DdxfExport");
			var dxf = File.ReadAllText (Exported ("*.dxf"));
			export.ExportTo2ddwg ("Tools_2DdwgExport");
			Until (() => Platform.Toasts.Any (t => t.Text == "Failed to export"));

			using (var document = UglyToad.PdfPig.PdfDocument.Open (pdf)) {
				var text = string.Join (" ", document.GetPages ().Select (p => p.Text));
				Assert.Contains ("Ann Meier", text);
				Assert.Contains ("Meier Bau AG", text);
			}
			Assert.Equal (4, System.Text.RegularExpressions.Regex.Matches (dxf, "LINE\\r?\\n  8\\r?\\nALRINOR_SKETCHED_LINE").Count);  // the room's walls
			Assert.Empty (Directory.GetFiles (exports, "*.dwg"));
			Assert.Contains (Platform.Toasts, t => t.Text == "Failed to export");
			Directory.Delete (home, true);
		}
	}
}
