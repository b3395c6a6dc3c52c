/*
 * Drives the app's Android pages through an in-process host (App, Platform) and compares view
 * model state with what the views show. It covers home tiles locking until a purchase, work
 * manager project folders being created and renamed, a settings unit change, sketch windows
 * keeping their zoomed camera across a capture, and smart room warnings hiding a restored dialog.
 * Page view models are read through PageViewFactory only after App.Open or App.Until has put the
 * wanted page on screen. The sketch test swaps services for DispatchProxy fakes: Defaults answers
 * from a static table keyed by return type, and Renderer records every composite query as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Projects;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.SmartRoom;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.DataModel.Common;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Zalvalix.Jarvis.Tests
{
	/// <summary>
	/// Being in the xUnit collection "app", like TagListTests, keeps these tests from running in
	/// parallel with each other. This matters because they all start the same App host and share
	/// the static Defaults.Given table.
	/// </summary>
	[Collection ("app")]
	public class ViewModelTests
	{
		/// <summary>The paid home tiles are locked (premium banner) until the billing service reports the add-on bought;
		/// the home screen asks again when it comes back, and then unlocks them; the free tiles never lock.</summary>
		[Fact]
		public void HomeTilesUnlockOnceTheAddOnIsBought ()
		{
			App.Open (typeof (ModuleJarvisHomeModel), typeof (PageJarvisHomeModel), typeof (HomeFragment));
			// These are the expected EnabledPurchase values in tile order before any purchase.
			// Zero-based tiles 2, 3, 5 and 6 are locked, and tile 2 is the one whose banner is
			// checked.
			var locked = new [] { false, false, true, true, false, true, true };
			// Assert.Equal compares the array with the projected sequence element by element, so
			// both the tile count and the tile order must match.
			Assert.Equal (locked, PageViewFactory.GetPageViewModel<PageHomeViewModel> ().HomeTiles.Select (t => t.EnabledPurchase));
			Assert.Equal (ViewStates.Visible, Banner (2));

			((InAppBillingService) App.Start ().InAppBillingService).SetPurchaseForTest ("pro", new [] { (int) FunctionalityEnum.P2PMeasure }, 30);
			// The purchase is set on the line above. The home page is then left for the settings
			// overview and opened again, because coming back to home is what makes it re-read the
			// billing state.
			App.Open (typeof (ModuleJarvisSettingsModel), typeof (PageJarvisSettingsOverviewModel), typeof (SettingsOverviewFragment));
			App.Open (typeof (ModuleJarvisHomeModel), typeof (PageJarvisHomeModel), typeof (HomeFragment));
			// After the purchase, no tile reports EnabledPurchase, including the tiles that were
			// free all along.
			Assert.All (PageViewFactory.GetPageViewModel<PageHomeViewModel> ().HomeTiles, t => Assert.False (t.EnabledPurchase));
			// The banner is expected to be Invisible rather than Collapsed, so the tile keeps its
			// space.
			Assert.Equal (ViewStates.Invisible, Banner (2));
		}

		/// <summary>
		/// GetChildAt counts the RecyclerView's laid-out rows, not adapter positions, so this finds
		/// the wanted tile only while the list is unscrolled and that tile is laid out.
		/// </summary>
		static ViewStates Banner (int tile) => Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (tile).FindViewById (Resource.Id.tile_banner_image).Visibility;

		/// <summary>In the work manager the projects list's add button asks a name and creates the project folder; the
		/// project's rename (edit menu) renames that folder.</summary>
		[Fact]
		public void WorkManagerCreatesAndRenamesAProject ()
		{
			App.Open (typeof (ModuleJarvisWorkManagerModel), typeof (PageWorkManagerOverviewModel), typeof (OverviewFragment));
			// Index 1 is the category tile whose action leads to the projects list, as the wait on
			// the next line shows.
			PageViewFactory.GetPageViewModel<PageWorkManagerOverviewViewModelBase> ().CategoryTiles [1].Action ();
			App.Until (() => App.Page () is WorkManagerProjectsListFragment);
			// The add button's action takes one argument, and null is passed here.
			PageViewFactory.GetPageViewModel<PageWorkManagerProjectsListViewModelBase> ().BtnAddProject.Action (null);
			EnterName ("Garden");
			App.Until (() => App.Page () is WorkManagerProjectFragment);
			// Exactly one folder named Garden must exist anywhere under the data path after the
			// project page opens.
			Assert.Single (Folders ("Garden"));

			// A rename has to move the folder: the old name disappears and the new name appears
			// exactly once.
			RenameProject ("Backyard");
			Assert.Empty (Folders ("Garden"));
			Assert.Single (Folders ("Backyard"));

			// A project file that is locked, so the rename can't save it, makes the rename tell the user.
			var toasts = Platform.Toasts.Count;
			// FileShare.None holds an exclusive handle on the project file for the whole rename,
			// so the rename cannot write it. The handle is released only after RenameProject
			// returns.
			using (File.Open (Path.Combine (Folders ("Backyard").Single (), "Project.cmi"), FileMode.Open, FileAccess.Read, FileShare.None))
				RenameProject ("Lawn");
			// The toast count is compared against the count taken before the rename, so toasts
			// left over from earlier steps do not satisfy the wait.
			App.Until (() => Platform.Toasts.Count > toasts);
			Assert.True (Platform.Toasts.Count > toasts);
		}

		static void RenameProject (string name)
		{
			// This takes the top toolbar's right items, flattens their sub items and picks the one
			// text item whose TextId is the rename key. Single throws if there is no such item or
			// more than one.
			PageViewFactory.GetPageViewModel<PageWorkManagerProjectViewModelBase> ().Toolbar.GetRightItems (EToolbarLocation.Top)
				.SelectMany (i => i.SubItems).OfType<ToolbarImageTextItemViewModel> ().Single (i => i.Text.TextId == "work_manager.rename_project").Action ();
			EnterName (name);
		}

		static void EnterName (string name)
		{
			// The name dialog appears only after the triggering action, so this waits for its
			// input field before writing the name and tapping the yes button.
			App.Until (() => App.Find (Resource.Id.EditTextInput) != null);
			((TextView) App.Find (Resource.Id.EditTextInput)).Text = name;
			App.Tap (Resource.Id.ButtonYes);
		}

		/// <summary>
		/// The name is used as a search pattern, so with no wildcards it matches folders of exactly
		/// that name at any depth below DataPath. Full paths are returned.
		/// </summary>
		static string [] Folders (string name) => Directory.GetDirectories (Platform.DataPath, name, SearchOption.AllDirectories);

		/// <summary>Settings: the unit row opens the length units; a tapped unit is stored and, back on the overview,
		/// shown as the unit preview.</summary>
		[Fact]
		public void SettingsOverviewChangesTheLengthUnit ()
		{
			App.Open (typeof (ModuleJarvisSettingsModel), typeof (PageJarvisSettingsOverviewModel), typeof (SettingsOverviewFragment));
			// The preview text is kept so that a changed unit can be detected without knowing
			// which unit was shown.
			var before = ((TextView) App.Find (Resource.Id.settings_unit_preview)).Text;
			App.Tap (Resource.Id.settings_unit);
			App.Until (() => App.Page () is SettingsSelectionFragment);
			var selection = PageViewFactory.GetPageViewModel<PageSettingsSelectionViewModel> ();
			// This picks a row other than the selected one: a selected index of 0 gives 1, and 3
			// gives 0. It needs at least two units.
			var other = selection.SelectedIndex == 0 ? 1 : 0;
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recyclerView).GetChildAt (other).PerformClick ();
			Platform.Back ();
			App.Until (() => App.Page () is SettingsOverviewFragment);
			// The view model captured before navigating back is checked, so the tapped index must
			// have been stored in it.
			Assert.Equal (other, selection.SelectedIndex);
			Assert.NotEqual (before, ((TextView) App.Find (Resource.Id.settings_unit_preview)).Text);
		}

		/// <summary>A sketch or point-to-point sketch zoomed in is captured fitted, and afterwards the renderer is given
		/// the zoomed view again.</summary>
		[Fact]
		public void SketchesShowTheirViewAgainAfterACapture ()
		{
			App.Start ();
			// Every fake made with Defaults returns these objects from any method whose return
			// type is exactly the key. Because Given is static and never cleared, these entries
			// stay for the rest of the test run.
			Defaults.Given [typeof (Sketch)] = new Sketch ();
			Defaults.Given [typeof (ViewArea)] = new ViewArea (0, 20, 0, 20);
			Defaults.Given [typeof (DrawingSketchLayer)] = new DrawingSketchLayer ();
			// The draw controller is itself a Defaults proxy, so the other fakes hand back a proxy
			// that also answers from Given.
			Defaults.Given [typeof (ISketchDrawController)] = DispatchProxy.Create<ISketchDrawController, Defaults> ();
			// One Renderer and one MapHandler serve both windows, so Camera keeps growing across
			// both checks; each check compares only its last entry.
			var renderer = new Renderer ();
			var mapHandler = new MapHandler ();
			var sketch = new SketchCompositeWindow (1, new World2DPoint (), 100, 100, renderer);
			sketch.SetViewModel (new SketchCompositeViewModel (mapHandler, new DrawingSketchLayer (), DispatchProxy.Create<ISketchService, Defaults> (),
				DispatchProxy.Create<ISketchController, Defaults> (), new ViewArea (0, 100, 0, 100)));
			// The sketch window's double tap handler is passed in so that the same
			// zoom-capture-compare steps can run on both window types.
			AssertViewKeptAfterCapture (sketch, sketch.OnDoubleTap, mapHandler, renderer);
			var p2p = new SketchP2PCompositeWindow (1, new World2DPoint (), 100, 100, renderer);
			p2p.SetViewModel (new SketchP2PCompositeViewModel (new DrawingSketchLayer (), new ViewArea (0, 100, 0, 100),
				new SketchP2PViewModel (), mapHandler, DispatchProxy.Create<IP2PController, Defaults> ()));
			AssertViewKeptAfterCapture (p2p, p2p.OnDoubleTap, mapHandler, renderer);
		}

		/// <summary>A smart room measurement dialog the app context brought back (the page did not create it) is hidden by
		/// the display and closing distance warnings, which are then shown.</summary>
		[Fact]
		public void SmartRoomWarningsHideARestoredMeasurementDialog ()
		{
			// Start returns the host, whose AppController and DialogViewModels are both used
			// below.
			var app = App.Start ();
			var model = (PageSmartRoomModel) app.AppController.GetModule (typeof (ModuleJarvisSketchModel)).GetPage (typeof (PageSmartRoomModel));
			var shown = new List<object> ();
			// The order of the warning fields matches the final assertion: the orientation warning
			// is expected to raise an info dialog and the closing distance warning a yes/no
			// dialog.
			foreach (var warning in new [] { "ShowDisplayOrientationWarning", "ShowBigClosingDistance" }) {
				// Each round gets a fresh page view model bound to the same model, so only this
				// round's handlers add to the shown list.
				var page = new PageSmartRoomViewModelBase ();
				page.SetModel (model);
				page.SetupBinding ();
				page.ShowInfoDialog += (s, dialog) => shown.Add (dialog);
				page.ShowYesNoDialog += (s, dialog) => shown.Add (dialog);
				// The dialog is built here and put into the app's DialogViewModels under the smart
				// room key, so the page sees a visible dialog it never created itself.
				var restored = new SmartRoomDialogViewModel ("cancel", "finish", model.GetDialogModel (), () => { }, () => { }, m => { }) { Visibility = VisibilityStates.Visible };
				app.DialogViewModels ["sketch.smart_room_dialog"] = restored;
				try {
					((EventHandler) typeof (PageSketchSmartRoomModel).GetField (warning, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (model)) (model, EventArgs.Empty);
				} finally {
					// The finally block removes the dialog entry and releases the binding even if
					// the handler throws, so the next round starts without the previous dialog or
					// page.
					app.DialogViewModels.Remove ("sketch.smart_room_dialog");
					page.ReleaseBinding ();
				}
				// Each warning must collapse the restored dialog, not only show its own dialog.
				Assert.Equal (VisibilityStates.Collapsed, restored.Visibility);
			}
			// The shown list gathers dialogs from both events across both rounds, so exactly two
			// are expected, in this order.
			Assert.Collection (shown, d => Assert.IsType<MessageDialogViewModel> (d), d => Assert.IsType<YesNoDialogViewModel> (d));
		}

		static void AssertViewKeptAfterCapture (CompositeWindow window, Action<World2DPoint> doubleTap, MapHandler mapHandler, Renderer renderer)
		{
			// The window gets its 100 x 100 size and is resumed before any tap.
			window.OnSizeChanged (100, 100);
			window.OnResume ();
			// Two double taps at the centre zoom in, and the last camera query after them is the
			// zoomed view.
			doubleTap (new World2DPoint (50, 50));
			doubleTap (new World2DPoint (50, 50));
			var zoomed = renderer.Camera.Last ();
			// After the snapshot, the last recorded query must equal the zoomed one. The test also
			// passes if the snapshot sends no camera query at all.
			mapHandler.SnapshotHandler.TakeMapSnapShot (data => { }, 0);
			Assert.Equal (zoomed, renderer.Camera.Last ());
		}

		/// <summary>
		/// Layer and create-layer commands are ignored. Only composite queries are recorded, each
		/// as its JSON text.
		/// </summary>
		class Renderer : ICommandExecutor
		{
			public readonly List<string> Camera = new List<string> ();
			public void ExecuteCompositeCommand (QueryBase query, int compositeId, bool configuration) => Camera.Add (query.ToJson ());
			public void ExecuteLayerCommand (LayerCommand cmd, int compositeId, bool configuration) { }
			public void ExecuteCreateLayerCommand (Layer layer, int compositeId, bool configuration) { }
			public void ExecuteJsonCommand (string json, int compositeId, bool configuration) { }
			/// <summary>
			/// Queued work runs at once on the calling thread, so its commands are recorded before
			/// the next line of the test.
			/// </summary>
			public void Execute (Action action, bool configuration) => action ();
		}

		/// <summary>Answers each call with the value given for its type, else the type's default.</summary>
		public class Defaults : DispatchProxy
		{
			public static readonly Dictionary<Type, object> Given = new Dictionary<Type, object> ();
			/// <summary>
			/// An exact return-type entry in Given wins. Otherwise value types get their default (a
			/// bool method returns false), and reference types and void get null.
			/// </summary>
			protected override object Invoke (MethodInfo method, object [] args) => Given.TryGetValue (method.ReturnType, out var given) ? given
				: method.ReturnType.IsValueType && method.ReturnType != typeof (void) ? Activator.CreateInstance (method.ReturnType) : null;
		}
	}
}
