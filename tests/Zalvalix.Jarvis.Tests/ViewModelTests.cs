using System.IO;
using System.Linq;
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

namespace Zalvalix.Jarvis.Tests
{
	/// <summary>
	/// Runs in the shared "app" collection because every step here goes through the one current
	/// activity.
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
			// One entry per home tile, in list order; true marks a paid tile that starts locked.
			// Tile 2 is the first paid one, which is why Banner (2) is checked.
			var locked = new [] { false, false, true, true, false, true, true };
			Assert.Equal (locked, PageViewFactory.GetPageViewModel<PageHomeViewModel> ().HomeTiles.Select (t => t.EnabledPurchase));
			Assert.Equal (ViewStates.Visible, Banner (2));

			((InAppBillingService) App.Start ().InAppBillingService).SetPurchaseForTest ("pro", new [] { (int) FunctionalityEnum.P2PMeasure }, 30);
			// Home is left and opened again because, per the summary, the purchase is only asked
			// again when the screen comes back.
			App.Open (typeof (ModuleJarvisSettingsModel), typeof (PageJarvisSettingsOverviewModel), typeof (SettingsOverviewFragment));
			App.Open (typeof (ModuleJarvisHomeModel), typeof (PageJarvisHomeModel), typeof (HomeFragment));
			Assert.All (PageViewFactory.GetPageViewModel<PageHomeViewModel> ().HomeTiles, t => Assert.False (t.EnabledPurchase));
			Assert.Equal (ViewStates.Invisible, Banner (2));
		}

		/// <summary>
		/// The index is the visible child, so it matches the tile index only while the list is
		/// scrolled to the top.
		/// </summary>
		static ViewStates Banner (int tile) => Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recycler_view).GetChildAt (tile).FindViewById (Resource.Id.tile_banner_image).Visibility;

		/// <summary>In the work manager the projects list's add button asks a name and creates the project folder; the
		/// project's rename (edit menu) renames that folder.</summary>
		[Fact]
		public void WorkManagerCreatesAndRenamesAProject ()
		{
			App.Open (typeof (ModuleJarvisWorkManagerModel), typeof (PageWorkManagerOverviewModel), typeof (OverviewFragment));
			// Index 1 is the tile that leads to the projects list, as the wait below confirms.
			PageViewFactory.GetPageViewModel<PageWorkManagerOverviewViewModelBase> ().CategoryTiles [1].Action ();
			App.Until (() => App.Page () is WorkManagerProjectsListFragment);
			PageViewFactory.GetPageViewModel<PageWorkManagerProjectsListViewModelBase> ().BtnAddProject.Action (null);
			EnterName ("Garden");
			App.Until (() => App.Page () is WorkManagerProjectFragment);
			// The search covers the whole data path, so Single also fails if a second folder with
			// this name appears anywhere.
			Assert.Single (Folders ("Garden"));

			// The rename entry is found by its text id among the sub-items of the top-right
			// toolbar items. Single throws if it is missing or appears twice.
			PageViewFactory.GetPageViewModel<PageWorkManagerProjectViewModelBase> ().Toolbar.GetRightItems (EToolbarLocation.Top)
				.SelectMany (i => i.SubItems).OfType<ToolbarImageTextItemViewModel> ().Single (i => i.Text.TextId == "work_manager.rename_project").Action ();
			EnterName ("Backyard");
			// The old folder must be gone and the new one present, so this is a rename and not a
			// copy.
			Assert.Empty (Folders ("Garden"));
			Assert.Single (Folders ("Backyard"));
		}

		static void EnterName (string name)
		{
			// The name dialog appears after the action, so this waits for its input field before
			// typing into it.
			App.Until (() => App.Find (Resource.Id.EditTextInput) != null);
			((TextView) App.Find (Resource.Id.EditTextInput)).Text = name;
			App.Tap (Resource.Id.ButtonYes);
		}

		/// <summary>
		/// The name is used as a search pattern through every subfolder, so a name with wildcards
		/// would match more folders.
		/// </summary>
		static string [] Folders (string name) => Directory.GetDirectories (Platform.DataPath, name, SearchOption.AllDirectories);

		/// <summary>Settings: the unit row opens the length units; a tapped unit is stored and, back on the overview,
		/// shown as the unit preview.</summary>
		[Fact]
		public void SettingsOverviewChangesTheLengthUnit ()
		{
			App.Open (typeof (ModuleJarvisSettingsModel), typeof (PageJarvisSettingsOverviewModel), typeof (SettingsOverviewFragment));
			var before = ((TextView) App.Find (Resource.Id.settings_unit_preview)).Text;
			App.Tap (Resource.Id.settings_unit);
			App.Until (() => App.Page () is SettingsSelectionFragment);
			var selection = PageViewFactory.GetPageViewModel<PageSettingsSelectionViewModel> ();
			// Any index other than the current one forces a real change. This needs at least two
			// units in the list.
			var other = selection.SelectedIndex == 0 ? 1 : 0;
			Platform.CurrentActivity.FindViewById<RecyclerView> (Resource.Id.recyclerView).GetChildAt (other).PerformClick ();
			Platform.Back ();
			App.Until (() => App.Page () is SettingsOverviewFragment);
			// The selection view model is still readable after leaving its page, and it must hold
			// the tapped unit.
			Assert.Equal (other, selection.SelectedIndex);
			Assert.NotEqual (before, ((TextView) App.Find (Resource.Id.settings_unit_preview)).Text);
		}
	}
}
