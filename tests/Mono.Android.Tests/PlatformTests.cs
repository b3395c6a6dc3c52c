/*
 * Drives Android activities, views, fragments, lists and shared preferences in-process through the
 * Platform host: each test launches a TestActivity, then taps a button from an inflated layout,
 * swaps PageFragments in the activity's container, binds a three-item adapter or writes
 * preferences to disk. Platform.DataPath is static and set by every test, so the tests share that
 * state and the same data folder.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using R = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace Mono.Android.Tests
{
	public class TestActivity : AppCompatActivity
	{
		public FrameLayout Container;
		/// <summary>
		/// The container gets a generated id because fragment transactions and FindFragmentById
		/// look it up by id.
		/// </summary>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			Container = new FrameLayout (this) { Id = View.GenerateViewId () };
			SetContentView (Container);
		}
	}

	public class PageFragment : Fragment
	{
		/// <summary>
		/// Lifecycle callbacks are appended in order, so a replaced fragment is expected to read
		/// view, resume, destroyView.
		/// </summary>
		public readonly List<string> Calls = new List<string> ();
		/// <summary>
		/// Inflating with attachToRoot false leaves adding the view to the container to the
		/// fragment manager.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { Calls.Add ("view"); return inflater.Inflate (R.Layout.Dialog_YesNo, container, false); }
		public override void OnResume () => Calls.Add ("resume");
		public override void OnDestroyView () => Calls.Add ("destroyView");
	}

	sealed class Holder : RecyclerView.ViewHolder
	{
		public Holder (View v) : base (v) { }
	}

	/// <summary>
	/// Items can change after binding; the test adds "d" and calls NotifyDataSetChanged so position
	/// 3 is bound again.
	/// </summary>
	sealed class Adapter : RecyclerView.Adapter
	{
		public readonly List<string> Items = new List<string> { "a", "b", "c" };
		public override int ItemCount => Items.Count;
		public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType) => new Holder (new TextView (parent.Context));
		public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position) => ((TextView) holder.ItemView).Text = Items [position];
	}

	/// <summary>
	/// Tests in one xUnit collection never run in parallel, which keeps them from overlapping on
	/// the shared static Platform.DataPath.
	/// </summary>
	[Collection ("UI")]
	public class PlatformTests
	{
		static TestActivity Start ()
		{
			// Set before Launch so files the activity writes land under the temp folder.
			Platform.DataPath = Path.Combine (Path.GetTempPath (), "android-standin-tests");
			return (TestActivity) Platform.Launch (typeof (TestActivity));
		}

		[Fact]
		public void InflatedLayoutFindsViewsByIdAndATapClicksThem ()
		{
			var activity = Start ();
			activity.SetContentView (R.Layout.Dialog_YesNo);
			var yes = activity.FindViewById<Button> (R.Id.ButtonYes);
			int clicks = 0;
			yes.Click += (s, e) => clicks++;
			// A Down then Up at (1, 1) make one tap and one Click; the same pair after Enabled is
			// false must not click, so clicks ends at 1.
			yes.DispatchTouchEvent (MotionEvent.Obtain (0, 0, MotionEventActions.Down, 1, 1, 0));
			yes.DispatchTouchEvent (MotionEvent.Obtain (0, 0, MotionEventActions.Up, 1, 1, 0));
			yes.Enabled = false;
			yes.DispatchTouchEvent (MotionEvent.Obtain (0, 0, MotionEventActions.Down, 1, 1, 0));
			yes.DispatchTouchEvent (MotionEvent.Obtain (0, 0, MotionEventActions.Up, 1, 1, 0));
			Assert.IsType<Switch> (activity.FindViewById (R.Id.SwitchKeepShowing));
			Assert.Equal (1, clicks);
		}

		[Fact]
		public void ReplacedFragmentShowsItsViewAndTheOldOneIsTornDown ()
		{
			var activity = Start ();
			var first = new PageFragment ();
			var second = new PageFragment ();
			// Commit only schedules the transaction; RunUntilIdle runs it before the next step.
			activity.SupportFragmentManager.BeginTransaction ().Replace (activity.Container.Id, first).Commit ();
			Platform.RunUntilIdle ();
			// Added to the back stack so that OnBackPressed pops it and the first fragment comes
			// back.
			activity.SupportFragmentManager.BeginTransaction ().Replace (activity.Container.Id, second).AddToBackStack (null).Commit ();
			Platform.RunUntilIdle ();
			Assert.Equal (new [] { "view", "resume", "destroyView" }, first.Calls);
			Assert.Same (second.View, activity.Container.GetChildAt (0));
			activity.OnBackPressed ();
			Assert.Same (first, activity.SupportFragmentManager.FindFragmentById (activity.Container.Id));
		}

		[Fact]
		public void RecyclerViewBindsEveryItemAndRebindsOnChange ()
		{
			var activity = Start ();
			var list = new RecyclerView (activity);
			var adapter = new Adapter ();
			list.SetLayoutManager (new LinearLayoutManager (activity));
			list.SetAdapter (adapter);
			adapter.Items.Add ("d");
			adapter.NotifyDataSetChanged ();
			// All four items are expected as children, and position 3 bound to "d".
			Assert.Equal (4, list.ChildCount);
			Assert.Equal ("d", ((TextView) list.FindViewHolderForAdapterPosition (3).ItemView).Text);
		}

		[Fact]
		public void SharedPreferencesSurviveInTheirFile ()
		{
			var activity = Start ();
			// A fresh name per run keeps older files in the shared data folder from matching.
			var name = "prefs" + System.Guid.NewGuid ().ToString ("N");
			activity.GetSharedPreferences (name, global::Android.Content.FileCreationMode.Private).Edit ().PutString ("user", "anna").PutBoolean ("on", true).Commit ();
			// Preferences are stored as shared_prefs/<name>.xml under DataPath; Commit writes them
			// synchronously.
			var file = Path.Combine (Platform.DataPath, "shared_prefs", name + ".xml");
			Assert.Contains ("anna", File.ReadAllText (file));
		}
	}
}
