// Stand-in for the Android system that runs the app on a phone: the launcher that creates the app's [Application]
// class and starts its MainLauncher activity, the UI thread, the touch screen, the keyboard and the back key, and the
// other apps the app hands work to (browser, mail, the picture and file pickers). The Android work itself is done by
// the stand-in stubs/Mono.Android (AndroidStandIn.Platform); the app's files go under the folder named by HOME.
// It reads commands from standard input:
//   screen          the current activity, its fragments and dialogs and every visible view (id name, type, text,
//                   checked, enabled); the items of a list are marked #N
//   tap ID          a tap on the view with that id (while a dialog is open, only the top dialog can be touched)
//   tap ID N        a tap on item N of the list (ListView, RecyclerView, Spinner, TabLayout or any layout) with that id
//   text ID VALUE   types VALUE into the text field with that id, in place of its text
//   touch ID X Y    a finger put down and lifted at X,Y (pixels from the view's top left), e.g. on a drawing canvas
//   drag ID X1 Y1 X2 Y2  a finger put down at X1,Y1, moved in steps to X2,Y2 and lifted there
//   callback ID JSON  the renderer (libmyVR) calls the canvas with that id back, as the engine does for each of the
//                   view's composites: e.g. its answer to the hit test of the last tap on the canvas,
//                   {"action":"elementClicked","hit-records":[{"layer-id":32,"hits":[{"id":"poly0_l0"}]}]}
//                   (the stand-in renderer draws nothing and so finds nothing at a tap by itself)
//   meter on [SERIAL]  the laser meter (a DISTO X4, stubs/AndroidHost/Meter.cs) switched on: the app's search finds it;
//   meter off       switched off;  meter distance M  a distance measured (metres);  meter p2p HZ V M  a polar
//                   measurement (angles in degrees, distance in metres);  meter orientation YAW  the motion sensor's
//                   heading (degrees). The measurements reach the app while it keeps the meter connected.
//   pick [PATH]     what the user picks the next time the app opens the file or picture picker (no PATH: cancels)
//   back            the back key
//   quit            closes the app; the program exits with 0
// What the app asks other apps to open (an address, a mail, a share) and its toasts are printed as they happen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;

namespace AndroidHost
{
	public static class Program
	{
		/// <summary>The app's assembly (Zalvalix.Jarvis): it holds the [Application] class and the MainLauncher activity.</summary>
		const string AppAssembly = "Zalvalix.Jarvis";
		/// <summary>How long the host waits at most for the app to settle after a command.</summary>
		const int SettleMillis = 10000;

		static readonly Dictionary<string, int> ids = new Dictionary<string, int> ();
		static readonly Dictionary<int, string> names = new Dictionary<int, string> ();
		static readonly HashSet<Toast> toastsSeen = new HashSet<Toast> ();
		static readonly object outputGate = new object ();
		static TextWriter output;
		static int externalSeen;
		static string pickAnswer;
		static bool exited;

		sealed class HostError : Exception
		{
			public HostError (string message) : base (message) { }
		}

		public static int Main (string [] args) => Run (Console.In, Console.Out);

		/// <summary>Starts the app and runs the commands read from input; the calling thread is the UI thread. Ends on
		/// quit or at the end of the input, or when the app closes its last activity, with 0.</summary>
		public static int Run (TextReader input, TextWriter writer)
		{
			var commands = new BlockingCollection<string> ();
			new Thread (() => {
				string line;
				while ((line = input.ReadLine ()) != null)
					commands.Add (line);
				commands.CompleteAdding ();
			}) { IsBackground = true }.Start ();
			output = writer;
			Start ();
			while (!exited) {
				if (!commands.TryTake (out var line, 50)) {
					if (commands.IsCompleted)
						break;
					Platform.RunUntilIdle ();
					Report ();
					continue;
				}
				line = line.Trim ();
				if (line.Length == 0)
					continue;
				if (line == "quit")
					break;
				try {
					Execute (line);
				} catch (HostError e) {
					Print ("? " + e.Message);
				}
				Settle ();
				Report ();
			}
			if (!exited) {
				Platform.Exit ();
				Settle ();
				Report ();
			}
			Print ("(the app is closed)");
			return 0;
		}

		static void Start ()
		{
			Platform.RunUntilIdle ();  // the calling thread becomes the UI thread
			AddIds (typeof (_Microsoft.Android.Resource.Designer.Resource.Id), n => n);
			AddIds (typeof (Android.Resource.Id), n => "android:" + Regex.Replace (n, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant ());
			Platform.FilePickerAnswer = Pick;
			Platform.Exited += (s, e) => exited = true;
			var app = Assembly.Load (AppAssembly).GetTypes ();
			var applicationType = app.FirstOrDefault (t => typeof (Application).IsAssignableFrom (t) && t.GetCustomAttribute<ApplicationAttribute> () != null);
			var launcher = app.FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t) && t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true)
				?? throw new InvalidOperationException (AppAssembly + " has no [Activity(MainLauncher = true)]");
			Meter.Install ();
			Platform.CreateApplication (applicationType);
			Platform.Launch (launcher);
			Settle ();
			Report ();
		}

		static void AddIds (Type type, Func<string, string> name)
		{
			foreach (var f in type.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.IsLiteral && f.FieldType == typeof (int))) {
				var n = name (f.Name);
				var id = (int) f.GetRawConstantValue ();
				ids [n] = id;
				names.TryAdd (id, n);
			}
		}

		static void Execute (string line)
		{
			var words = line.Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
			switch (words [0]) {
			case "screen" when words.Length == 1:
				Screen ();
				break;
			case "tap" when words.Length == 2:
				if (!Tap (Find (words [1])))
					Print ("? nothing took the tap on " + words [1]);
				break;
			case "tap" when words.Length == 3 && int.TryParse (words [2], out var n):
				TapItem (Find (words [1]), n, words [1]);
				break;
			case "text" when words.Length >= 2:
				var field = Find (words [1]) as TextView ?? throw new HostError (words [1] + " is not a text field");
				field.RequestFocus ();
				field.Text = words.Length == 3 ? words [2] : "";
				break;
			case "touch" when Coordinates (line, 2) is float [] at:
				Touch (Find (words [1]), at [0], at [1], at [0], at [1]);
				break;
			case "drag" when Coordinates (line, 4) is float [] at:
				Touch (Find (words [1]), at [0], at [1], at [2], at [3]);
				break;
			case "callback" when words.Length == 3:
				Callback (Find (words [1]), words [2]);
				break;
			case "meter":
				if (Meter.Command (line.Substring (5)) is string error)
					throw new HostError (error);
				break;
			case "pick":
				pickAnswer = words.Length == 1 ? null : Path.GetFullPath (line.Substring (4).Trim ());
				break;
			case "back":
				Platform.Back ();
				break;
			default:
				throw new HostError ("unknown command: " + line + " (screen, tap ID [N], text ID VALUE, touch ID X Y, drag ID X1 Y1 X2 Y2, callback ID JSON, meter ..., pick [PATH], back, quit)");
			}
		}

		/// <summary>Runs the UI thread until the app is quiet: no callback due and no background work running (a pool thread
		/// that waits in its own looper with nothing due does no work).</summary>
		static void Settle ()
		{
			var clock = Stopwatch.StartNew ();
			while (true) {
				Platform.RunFor ((int) Math.Max (1, SettleMillis - clock.ElapsedMilliseconds), 100);
				ThreadPool.GetAvailableThreads (out int available, out _);
				ThreadPool.GetMaxThreads (out int max, out _);
				if (clock.ElapsedMilliseconds >= SettleMillis || (available + Platform.IdleLooperPoolThreads == max && ThreadPool.PendingWorkItemCount == 0 && Platform.RunUntilIdle () == 0))
					return;
				Thread.Sleep (20);
			}
		}

		static void Print (string line)
		{
			lock (outputGate) {
				output.WriteLine (line);
				output.Flush ();
			}
		}

		/// <summary>Prints what the app handed to other apps and the toasts it showed since the last report.</summary>
		static void Report ()
		{
			var external = Platform.ExternalIntents;
			for (; externalSeen < external.Count; externalSeen++)
				Opened (external [externalSeen]);
			foreach (var t in Platform.Toasts)
				if (toastsSeen.Add (t))
					Print ("toast: " + t.Text);
		}

		internal static void Opened (Intent intent)
		{
			var extras = intent.Extras;
			var described = extras == null ? "" : string.Concat (extras.KeySet ().Select (k => " " + k + "=" + (extras.GetStringArray (k) is string [] a ? string.Join (",", a) : extras.Get (k)?.ToString ())));
			Print ("open: " + intent.Action + (intent.DataString != null ? " " + intent.DataString : "") + (intent.Type != null ? " type=" + intent.Type : "") + described);
		}

		/// <summary>The system's file or picture picker: answers with the path given by the last `pick`, once.</summary>
		internal static string Pick (Intent intent)
		{
			var answer = pickAnswer;
			pickAnswer = null;
			Print ("picker: " + intent.Action + (intent.Type != null ? " " + intent.Type : "") + " -> " + (answer ?? "cancelled"));
			return answer;
		}

		// ---- views ----

		/// <summary>The shown view with that id: in the top dialog while one is open, else in the current activity.</summary>
		static View Find (string name)
		{
			if (!ids.TryGetValue (name, out var id))
				throw new HostError ("no id named " + name);
			var dialog = Platform.Dialogs.LastOrDefault ();
			var root = dialog != null ? dialog.Window.DecorView : Platform.CurrentActivity?.Window.DecorView;
			return Shown (root).FirstOrDefault (v => v.Id == id)
				?? throw new HostError (name + " is not on the screen" + (dialog != null ? " (a dialog is open)" : ""));
		}

		static IEnumerable<View> Shown (View v)
		{
			if (v == null || !v.IsShown)
				yield break;
			yield return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var c in Shown (g.GetChildAt (i)))
						yield return c;
		}

		/// <summary>The item views of a list, in order, or null for a view that is no list.</summary>
		static IReadOnlyList<View> Items (View v)
		{
			if (v is TabLayout tabs && tabs.GetChildAt (0) is ViewGroup strip)
				return Children (strip);
			return v is AdapterView || v is RecyclerView ? Children ((ViewGroup) v) : null;
		}

		static List<View> Children (ViewGroup g) => Enumerable.Range (0, g.ChildCount).Select (g.GetChildAt).ToList ();

		/// <summary>A finger on the middle of the view: the view gets the touch and, when it does not take it, its parents.</summary>
		static bool Tap (View view)
		{
			float x = view.Width / 2f, y = view.Height / 2f;
			long now = SystemClock.UptimeMillis ();
			for (var v = view; v != null; v = v.Parent as View) {
				if (v.DispatchTouchEvent (MotionEvent.Obtain (now, now, MotionEventActions.Down, x, y, 0))) {
					v.DispatchTouchEvent (MotionEvent.Obtain (now, now + 80, MotionEventActions.Up, x, y, 0));
					return true;
				}
				x += v.Left;
				y += v.Top;
			}
			return false;
		}

		/// <summary>The numbers after the command and the id, when there are exactly count of them.</summary>
		static float [] Coordinates (string line, int count)
		{
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).Skip (2).ToArray ();
			var numbers = words.Select (w => float.TryParse (w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray ();
			return numbers.Length == count && !numbers.Any (float.IsNaN) ? numbers : null;
		}

		/// <summary>A finger on the view itself, as its touch handlers receive it: down at the first point, moved there
		/// in steps of 20 ms when the points differ, up at the second point. The app runs between the events, as it
		/// does while a finger moves.</summary>
		static void Touch (View view, float x1, float y1, float x2, float y2)
		{
			const int steps = 10;
			long down = SystemClock.UptimeMillis ();
			view.DispatchTouchEvent (MotionEvent.Obtain (down, down, MotionEventActions.Down, x1, y1, 0));
			if (x1 != x2 || y1 != y2)
				for (int i = 1; i <= steps; i++) {
					Platform.RunFor (20, 20);
					view.DispatchTouchEvent (MotionEvent.Obtain (down, SystemClock.UptimeMillis (), MotionEventActions.Move, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0));
				}
			Platform.RunFor (20, 20);
			view.DispatchTouchEvent (MotionEvent.Obtain (down, SystemClock.UptimeMillis (), MotionEventActions.Up, x2, y2, 0));
		}

		/// <summary>The engine's callback to a map view: the view hands it on to its composite with that id, so it goes
		/// to each composite the view holds (the view's own list of them).</summary>
		static void Callback (View view, string json)
		{
			var executor = view as Telrenex.Api.Service.ICallbackExecutor ?? throw new HostError ("the view is no renderer's view");
			var composites = (System.Collections.IEnumerable) view.GetType ().GetField ("CompositeWindows", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy)?.GetValue (view)
				?? throw new HostError ("the view holds no composites");
			foreach (var id in composites.Cast<object> ().Select (c => (int) c.GetType ().GetProperty ("Id").GetValue (c)).ToList ())
				executor.AddCallback (id, json);
		}

		static void TapItem (View list, int n, string name)
		{
			int count = list is Spinner s ? s.Adapter?.Count ?? 0 : list is TabLayout t ? t.TabCount : (Items (list) ?? Children (list as ViewGroup ?? throw new HostError (name + " has no items"))).Count;
			if (n < 0 || n >= count)
				throw new HostError (name + " has " + count + " items");
			switch (list) {
			case Spinner spinner:
				spinner.SetSelection (n);
				break;
			case TabLayout tabs:
				tabs.GetTabAt (n).Select ();
				break;
			case AdapterView adapterView:
				adapterView.PerformItemClick (adapterView.GetChildAt (n), n, (adapterView as AbsListView)?.Adapter?.GetItemId (n) ?? n);
				break;
			default:
				var item = (Items (list) ?? Children ((ViewGroup) list)) [n];
				// the finger lands on the item; when the item itself takes no touch, on the first part of it that does
				if (!Tap (item) && !Shown (item).Skip (1).Any (v => (v.Clickable || v.HasOnClickListeners) && Tap (v)))
					Print ("? nothing took the tap on item " + n + " of " + name);
				break;
			}
		}

		static void Screen ()
		{
			var activity = Platform.CurrentActivity;
			if (activity == null) {
				Print ("(no activity)");
				return;
			}
			Print ("activity " + activity.GetType ().Name + (activity.Title != null ? " \"" + Clip (activity.Title) + "\"" : ""));
			if (activity is AndroidX.Fragment.App.FragmentActivity fa)
				Fragments (fa.SupportFragmentManager, "  ");
			PrintView (activity.Window.DecorView, "  ", null);
			foreach (var dialog in Platform.Dialogs) {
				Print ("dialog " + dialog.GetType ().Name);
				PrintView (dialog.Window.DecorView, "  ", null);
			}
		}

		static void Fragments (AndroidX.Fragment.App.FragmentManager manager, string indent)
		{
			foreach (var f in manager.Fragments.Where (f => f.IsAdded && !f.IsHidden)) {
				Print (indent + "fragment " + f.GetType ().Name + (f.Tag != null ? " (" + f.Tag + ")" : ""));
				Fragments (f.ChildFragmentManager, indent + "  ");
			}
		}

		/// <summary>One line for each shown view that has an id name, a text or a check, or is an item of a list.</summary>
		static void PrintView (View v, string indent, string mark)
		{
			if (!v.IsShown)
				return;
			names.TryGetValue (v.Id, out var name);
			string text = v is TextView tv ? tv.Text : v is Android.Webkit.WebView web ? PageText (web) : null;
			bool print = mark != null || name != null || !string.IsNullOrEmpty (text) || v is ICheckable;
			if (print) {
				Print (indent + (mark != null ? mark + " " : "") + (name ?? "-") + " " + v.GetType ().Name
					+ (!string.IsNullOrEmpty (text) ? " \"" + Clip (text) + "\"" : "")
					+ (v is ICheckable c ? (c.Checked ? " checked" : " unchecked") : "")
					+ (v.Enabled ? "" : " disabled"));
				indent += "  ";
			}
			var items = Items (v);
			if (items != null) {
				for (int i = 0; i < items.Count; i++)
					PrintView (items [i], indent, "#" + i);
			} else if (v is ViewGroup g) {
				for (int i = 0; i < g.ChildCount; i++)
					PrintView (g.GetChildAt (i), indent, null);
			}
		}

		/// <summary>What a web view shows: the text of the page it was given, or the address it loads.</summary>
		static string PageText (Android.Webkit.WebView web)
		{
			if (web.Data == null)
				return web.Url;
			var text = Regex.Replace (web.Data, "<(script|style)[^>]*>.*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			return Regex.Replace (System.Net.WebUtility.HtmlDecode (text), "\\s+", " ").Trim ();
		}

		static string Clip (string text)
		{
			text = text.Replace ("\r", "").Replace ("\n", "\\n");
			return text.Length > 100 ? text.Substring (0, 100) + "…" : text;
		}
	}

	/// <summary>The system's chooser and the picker apps behind it (gallery, files): a pick answers with the file given
	/// by the host's `pick` command (as a file:// Uri), anything else (a share) is printed; the caller gets the result.</summary>
	[Activity]
	[IntentFilter (new [] { Intent.ActionChooser, Intent.ActionPick, Intent.ActionGetContent, Intent.ActionOpenDocument }, Categories = new [] { Intent.CategoryDefault, Intent.CategoryOpenable })]
	public class SystemPickerActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			var target = Intent.Action == Intent.ActionChooser ? Intent.GetParcelableExtra (Intent.ExtraIntent) as Intent : Intent;
			string path = null;
			if (target != null && (target.Action == Intent.ActionPick || target.Action == Intent.ActionGetContent || target.Action == Intent.ActionOpenDocument))
				path = Program.Pick (target);
			else if (target != null)
				Program.Opened (target);
			if (path != null)
				SetResult (Result.Ok, new Intent ().SetData (Android.Net.Uri.FromFile (new Java.IO.File (path))));
			else
				SetResult (Result.Canceled);
			Finish ();
		}
	}
}
