// Stand-in for the Android system side that a device provides to an app (ActivityManager, the window manager's
// dialogs, the package's manifest, storage folders, permissions): the host drives it through this class. Activities
// are created from Intents and run through their lifecycle on the main looper; the app's files go under HOME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace AndroidStandIn
{
	/// <summary>Where an activity is in its lifecycle.</summary>
	public enum ActivityState
	{
		Initialized,
		Created,
		Started,
		Resumed,
		Paused,
		Stopped,
		Destroyed,
	}

	public static class Platform
	{
		static readonly object gate = new object ();
		static readonly List<Activity> activities = new List<Activity> ();
		static readonly List<Dialog> dialogs = new List<Dialog> ();
		static readonly List<Android.Widget.Toast> toasts = new List<Android.Widget.Toast> ();
		static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service> ();
		static readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)> ();
		static readonly HashSet<string> deniedPermissions = new HashSet<string> ();
		static readonly List<Intent> externalIntents = new List<Intent> ();
		static string dataPath;
		static int serviceStartId;

		/// <summary>The app's private folder: HOME (or the folder the host sets).</summary>
		public static string DataPath {
			get {
				var p = dataPath ?? System.Environment.GetEnvironmentVariable ("HOME") ?? Directory.GetCurrentDirectory ();
				Directory.CreateDirectory (p);
				return p;
			}
			set => dataPath = value;
		}

		/// <summary>Shared ("external") storage: HOME/sdcard.</summary>
		public static string ExternalStoragePath {
			get {
				var p = Path.Combine (DataPath, "sdcard");
				Directory.CreateDirectory (p);
				return p;
			}
		}

		public static string PackageName => AppResources.PackageName;
		public static string VersionName => AppResources.VersionName;
		public static int VersionCode => AppResources.VersionCode;

		public static Application Application { get; private set; }

		/// <summary>Raised when the last activity is gone or the app asks to exit.</summary>
		public static event EventHandler Exited;

		/// <summary>Intents for other apps (browser, mail, share, file pickers ...): recorded, there is nothing to run them.</summary>
		public static IReadOnlyList<Intent> ExternalIntents { get { lock (gate) return externalIntents.ToList (); } }

		public static IReadOnlyList<Activity> Activities { get { lock (gate) return activities.ToList (); } }

		/// <summary>The activity the user sees: the top one that is not finishing.</summary>
		public static Activity CurrentActivity { get { lock (gate) return activities.LastOrDefault (a => !a.IsFinishing && !a.IsDestroyed); } }

		/// <summary>Dialogs on screen, oldest first.</summary>
		public static IReadOnlyList<Dialog> Dialogs { get { lock (gate) return dialogs.ToList (); } }

		public static IReadOnlyList<Android.Widget.Toast> Toasts { get { lock (gate) return toasts.ToList (); } }

		/// <summary>The system file picker (ACTION_GET_CONTENT): the host answers with a file path, or null for "cancelled".</summary>
		public static Func<Intent, string> FilePickerAnswer { get; set; }

		/// <summary>Permissions the user refused; every other permission is granted.</summary>
		public static ISet<string> DeniedPermissions => deniedPermissions;

		public static Permission CheckPermission (string permission)
		{
			lock (gate)
				return deniedPermissions.Contains (permission) ? Permission.Denied : Permission.Granted;
		}

		/// <summary>Creates the app's [Application] class (through its (IntPtr, JniHandleOwnership) constructor, as Android
		/// does for Xamarin apps, or its default one) and calls OnCreate.</summary>
		public static Application CreateApplication (Type applicationType)
		{
			applicationType = applicationType ?? typeof (Application);
			// As on Android, the app's folders .NET names (MyDocuments, ApplicationData) exist from its install on.
			foreach (var folder in new [] { System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolder.ApplicationData })
				Directory.CreateDirectory (System.Environment.GetFolderPath (folder, System.Environment.SpecialFolderOption.DoNotVerify));
			var ctor = applicationType.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (IntPtr), typeof (Android.Runtime.JniHandleOwnership) }, null);
			var app = ctor != null
				? (Application) ctor.Invoke (new object [] { HandleTable.NewHandle (), Android.Runtime.JniHandleOwnership.DoNotTransfer })
				: (Application) Activator.CreateInstance (applicationType, true);
			Application = app;
			app.PerformCreate ();
			return app;
		}

		/// <summary>The [Activity(MainLauncher = true)] of the loaded assemblies.</summary>
		public static Type FindLauncherActivity ()
		{
			return AllTypes ().FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t) && t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
		}

		/// <summary>Starts an activity as the launcher does and runs the queue until it is on screen.</summary>
		public static Activity Launch (Type activityType, Intent intent = null)
		{
			if (Application == null)
				CreateApplication (AllTypes ().FirstOrDefault (t => typeof (Application).IsAssignableFrom (t) && t.GetCustomAttribute<ApplicationAttribute> () != null));
			intent = intent ?? new Intent (Intent.ActionMain).AddCategory (Intent.CategoryLauncher);
			intent.SetComponent (new ComponentName (Application, activityType));
			intent.AddFlags (ActivityFlags.NewTask);
			StartActivity (Application, intent, -1, null);
			RunUntilIdle ();
			return CurrentActivity;
		}

		/// <summary>Runs every callback due on the main looper (the calling thread becomes the UI thread if none is).</summary>
		public static int RunUntilIdle (int max = 100000)
		{
			var main = Looper.MainLooper;
			main.Bind ();
			if (!main.IsCurrentThread)
				throw new InvalidOperationException ("RunUntilIdle must be called on the UI thread.");
			return main.queue.RunUntilIdle (max);
		}

		/// <summary>Runs the main looper, waiting for delayed callbacks, until the queue is idle for quietMillis or until timeoutMillis.</summary>
		public static void RunFor (int timeoutMillis, int quietMillis = 50)
		{
			var end = MessageQueue.Now + timeoutMillis;
			long quietSince = MessageQueue.Now;
			while (MessageQueue.Now < end) {
				if (RunUntilIdle () > 0)
					quietSince = MessageQueue.Now;
				var next = Looper.MainLooper.queue.NextDueIn ();
				if ((next < 0 || next > quietMillis) && MessageQueue.Now - quietSince >= quietMillis)
					return;
				System.Threading.Thread.Sleep ((int) Math.Max (1, Math.Min (quietMillis, next < 0 ? quietMillis : next)));
			}
		}

		/// <summary>Thread-pool threads that wait in a looper (Looper.Prepare and Loop in a task) with no callback due.</summary>
		public static int IdleLooperPoolThreads => MessageQueue.IdlePoolLoopers ();

		internal static void Post (Action action) => new Handler (Looper.MainLooper).Post (action);

		/// <summary>The back key: closes the top dialog if it is cancelable, else goes to the current activity.</summary>
		public static bool Back ()
		{
			var d = Dialogs.LastOrDefault ();
			if (d != null) {
				d.OnBackPressed ();
				return true;
			}
			var a = CurrentActivity;
			if (a == null)
				return false;
			a.OnBackPressed ();
			return true;
		}

		public static void Exit ()
		{
			foreach (var a in Activities.AsEnumerable ().Reverse ())
				if (!a.IsFinishing)
					a.Finish ();
			Exited?.Invoke (null, EventArgs.Empty);
		}

		internal static IEnumerable<Type> AllTypes ()
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (asm.IsDynamic)
					continue;
				Type [] types;
				try {
					types = asm.GetTypes ();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types.Where (t => t != null).ToArray ();
				}
				foreach (var t in types)
					yield return t;
			}
		}

		static Type ComponentType (Intent intent, Type baseType)
		{
			var c = intent.Component;
			if (c?.Type != null)
				return c.Type;
			if (c?.ClassName != null)
				return AllTypes ().FirstOrDefault (t => baseType.IsAssignableFrom (t) && (t.FullName == c.ClassName
					|| t.GetCustomAttribute<Android.Runtime.RegisterAttribute> (false)?.Name?.Replace ('/', '.') == c.ClassName
					|| t.GetCustomAttribute<ActivityAttribute> (false)?.Name == c.ClassName));
			if (intent.Action == null || (intent.Package != null && intent.Package != PackageName))
				return null;
			// an implicit intent: an app component whose [IntentFilter] names the action
			return AllTypes ().FirstOrDefault (t => baseType.IsAssignableFrom (t) && !t.IsAbstract
				&& t.GetCustomAttributes<IntentFilterAttribute> (false).Any (f => f.Actions?.Contains (intent.Action) == true
					&& (intent.Categories.Count == 0 || intent.Categories.All (cat => f.Categories?.Contains (cat) == true))));
		}

		internal static ComponentName ResolveActivity (Intent intent)
		{
			var t = ComponentType (intent, typeof (Activity));
			return t == null ? null : new ComponentName (PackageName, t.FullName);
		}

		// ---- activities ----

		internal static void StartActivity (Context from, Intent intent, int requestCode, Bundle options)
		{
			if (intent == null)
				throw new ArgumentNullException (nameof (intent));
			var type = ComponentType (intent, typeof (Activity));
			if (type == null) {
				if (intent.Component != null)
					throw new ActivityNotFoundException ("Unable to find explicit activity class " + intent.Component.FlattenToString () + "; have you declared this activity?");
				lock (gate)
					externalIntents.Add (intent);
				Android.Util.Log.Info ("ActivityManager", "START " + intent + " (handled outside the app)");
				// the other app gives no answer here: a caller waiting for a result gets "canceled"
				if (from is Activity waiting && requestCode >= 0)
					Post (() => waiting.PerformActivityResult (requestCode, Result.Canceled, null));
				return;
			}
			var caller = from as Activity;
			Post (() => Launch (type, intent, caller, requestCode));
		}

		static void Launch (Type type, Intent intent, Activity caller, int requestCode)
		{
			var attr = type.GetCustomAttribute<ActivityAttribute> ();
			var mode = attr?.LaunchMode ?? LaunchMode.Multiple;
			Activity existing;
			lock (gate)
				existing = activities.LastOrDefault (a => a.GetType () == type && !a.IsFinishing);
			var flags = intent.Flags;

			if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0) {
				foreach (var a in Activities)
					if (!a.IsFinishing)
						Finish (a, false);
				existing = null;
			} else if (existing != null && (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance || (flags & ActivityFlags.ClearTop) != 0
				|| ((mode == LaunchMode.SingleTop || (flags & ActivityFlags.SingleTop) != 0) && existing == CurrentActivity))) {
				// bring the existing instance to the top: finish the ones above it and hand it the new intent
				foreach (var a in Activities.SkipWhile (a => a != existing).Skip (1).Reverse ())
					if (!a.IsFinishing)
						FinishNow (a, false);
				var top = CurrentActivity;
				if (existing.State == ActivityState.Resumed)
					existing.PerformPause ();
				existing.PerformNewIntent (intent);
				ResumeTop ();
				return;
			}

			var previous = CurrentActivity;
			if (previous != null && previous.State == ActivityState.Resumed)
				previous.PerformPause ();

			var activity = (Activity) Activator.CreateInstance (type, true);
			activity.Attach (Application, intent, caller, requestCode, attr);
			lock (gate)
				activities.Add (activity);
			activity.PerformCreate (null);
			if (activity.IsFinishing) {
				FinishNow (activity);
				ResumeTop ();
				return;
			}
			activity.PerformStart ();
			activity.PerformPostCreate (null);
			activity.PerformResume ();
			if (previous != null && !previous.IsFinishing) {
				previous.PerformStop ();
				if (previous.NoHistory)
					Finish (previous, false);
			}
		}

		/// <summary>Activity.Finish: the activity leaves after the current callback; the one below comes back with the result.</summary>
		internal static void Finish (Activity activity, bool post = true)
		{
			if (post)
				Post (() => FinishNow (activity));
			else
				FinishNow (activity);
		}

		static void FinishNow (Activity activity, bool resumeBelow = true)
		{
			lock (gate)
				if (!activities.Contains (activity))
					return;
			bool wasTop = activity == Activities.LastOrDefault ();
			if (activity.State == ActivityState.Resumed)
				activity.PerformPause ();
			var caller = activity.ResultTo;
			if (caller != null && activity.RequestCode >= 0 && !caller.IsDestroyed)
				caller.PerformActivityResult (activity.RequestCode, activity.ResultCodeValue, activity.ResultData);
			if (wasTop && resumeBelow)
				ResumeTop (activity);
			if (activity.State == ActivityState.Started || activity.State == ActivityState.Paused)
				activity.PerformStop ();
			activity.PerformDestroy ();
			lock (gate)
				activities.Remove (activity);
			foreach (var d in Dialogs)
				if (d.OwnerActivity == activity)
					d.Dismiss ();
			if (Activities.Count == 0)
				Exited?.Invoke (null, EventArgs.Empty);
		}

		static void ResumeTop (Activity except = null)
		{
			var top = Activities.LastOrDefault (a => a != except && !a.IsFinishing);
			if (top == null || top.State == ActivityState.Resumed)
				return;
			if (top.State == ActivityState.Stopped) {
				top.PerformRestart ();
				top.PerformStart ();
			}
			top.PerformResume ();
		}

		/// <summary>Turns the device: the configuration changes and every live activity is told (OnConfigurationChanged).</summary>
		public static void Rotate (Android.Content.Res.Orientation orientation)
		{
			Android.Content.Res.Resources.System.SetOrientation (orientation);
			foreach (var a in Activities.Where (a => !a.IsDestroyed))
				a.OnConfigurationChanged (Android.Content.Res.Resources.System.Configuration);
		}

		internal static void RequestedOrientationChanged (Activity activity, ScreenOrientation o)
		{
			switch (o) {
			case ScreenOrientation.Landscape: case ScreenOrientation.ReverseLandscape: case ScreenOrientation.SensorLandscape: case ScreenOrientation.UserLandscape:
				if (Android.Content.Res.Resources.System.Configuration.Orientation != Android.Content.Res.Orientation.Landscape)
					Post (() => Rotate (Android.Content.Res.Orientation.Landscape));
				break;
			case ScreenOrientation.Portrait: case ScreenOrientation.ReversePortrait: case ScreenOrientation.SensorPortrait: case ScreenOrientation.UserPortrait:
				if (Android.Content.Res.Resources.System.Configuration.Orientation != Android.Content.Res.Orientation.Portrait)
					Post (() => Rotate (Android.Content.Res.Orientation.Portrait));
				break;
			}
		}

		internal static void RequestPermissions (Activity activity, string [] permissions, int requestCode)
		{
			Post (() => {
				var results = permissions.Select (CheckPermission).ToArray ();
				activity.OnRequestPermissionsResult (requestCode, permissions, results);
			});
		}

		// ---- dialogs and toasts ----

		internal static void DialogShown (Dialog d)
		{
			lock (gate)
				if (!dialogs.Contains (d))
					dialogs.Add (d);
		}

		internal static void DialogDismissed (Dialog d)
		{
			lock (gate)
				dialogs.Remove (d);
		}

		internal static void ToastShown (Android.Widget.Toast t)
		{
			lock (gate) {
				toasts.Add (t);
				if (toasts.Count > 20)
					toasts.RemoveAt (0);
			}
			Android.Util.Log.Info ("Toast", t.Text);
		}

		// ---- services and broadcasts ----

		internal static ComponentName StartService (Context from, Intent intent)
		{
			var type = ComponentType (intent, typeof (Service));
			if (type == null)
				return null;
			Post (() => {
				Service s;
				bool created = false;
				lock (gate) {
					if (!services.TryGetValue (type, out s)) {
						services [type] = s = (Service) Activator.CreateInstance (type, true);
						created = true;
					}
				}
				if (created) {
					s.Attach (Application ?? (from as Context));
					s.OnCreate ();
				}
				s.PerformStartCommand (intent, ++serviceStartId);
			});
			return new ComponentName (PackageName, type.FullName);
		}

		internal static bool StopService (Intent intent)
		{
			var type = ComponentType (intent, typeof (Service));
			Service s;
			lock (gate) {
				if (type == null || !services.TryGetValue (type, out s))
					return false;
				services.Remove (type);
			}
			Post (s.OnDestroy);
			return true;
		}

		internal static void StopSelf (Service s)
		{
			lock (gate) {
				var key = services.FirstOrDefault (kv => kv.Value == s).Key;
				if (key == null)
					return;
				services.Remove (key);
			}
			Post (s.OnDestroy);
		}

		internal static Intent RegisterReceiver (Context context, BroadcastReceiver receiver, IntentFilter filter)
		{
			if (receiver != null)
				lock (gate)
					receivers.Add ((context, receiver, filter));
			return null;
		}

		internal static void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (gate) {
				if (receivers.RemoveAll (r => r.receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException ("Receiver not registered: " + receiver);
			}
		}

		/// <summary>Delivers a broadcast to the registered receivers and to the app's [BroadcastReceiver]s whose filter has the action.</summary>
		public static void SendBroadcast (Context from, Intent intent)
		{
			List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> targets;
			lock (gate)
				targets = receivers.Where (r => r.filter != null && intent.Action != null && r.filter.HasAction (intent.Action)).ToList ();
			foreach (var t in targets)
				Post (() => t.receiver.OnReceive (t.context, intent));
			if (intent.Action == null)
				return;
			foreach (var type in AllTypes ().Where (t => typeof (BroadcastReceiver).IsAssignableFrom (t) && !t.IsAbstract
				&& t.GetCustomAttribute<BroadcastReceiverAttribute> (false) != null
				&& t.GetCustomAttributes<IntentFilterAttribute> (false).Any (f => f.Actions?.Contains (intent.Action) == true))) {
				Post (() => ((BroadcastReceiver) Activator.CreateInstance (type, true)).OnReceive ((Context) Application ?? from, intent));
			}
		}

		// ---- files ----

		/// <summary>The local file behind a file:// URI or a content:// URI made by FileProvider, or null.</summary>
		public static string PathOfUri (Android.Net.Uri uri)
		{
			if (uri == null)
				return null;
			if (uri.Scheme == "file" || uri.Scheme == null)
				return uri.Path;
			if (uri.Scheme == "content")
				return AndroidX.Core.Content.FileProvider.PathOf (uri);
			return null;
		}

		public static string MimeTypeOf (string path)
		{
			switch (Path.GetExtension (path ?? "").ToLowerInvariant ()) {
			case ".pdf": return "application/pdf";
			case ".jpg": case ".jpeg": return "image/jpeg";
			case ".png": return "image/png";
			case ".zip": return "application/zip";
			case ".dxf": return "image/vnd.dxf";
			case ".dwg": return "image/vnd.dwg";
			case ".txt": return "text/plain";
			case ".json": return "application/json";
			case ".xml": return "text/xml";
			default: return "application/octet-stream";
			}
		}
	}
}
