// Stand-ins for the Android-only parts of other packages the app calls: Microsoft.Maui.ApplicationModel / Storage
// (Platform.Init, Launcher, FilePicker, FileResult, FileSystem) on the platform stand-in; Firebase Analytics and
// Crashlytics (events and logs go to the log; nothing is sent); Plugin.CurrentActivity (the activity on top).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using AndroidStandIn;

namespace Microsoft.Maui.ApplicationModel
{
	public static class Platform
	{
		/// <summary>MAUI's Android hook-up: remembers the activity (the stand-in knows its activities already).</summary>
		public static void Init (Activity activity, Bundle bundle) => CurrentActivity = activity;
		public static void Init (Android.App.Application application) { }
		public static Activity CurrentActivity { get; private set; }
		public static Context AppContext => Android.App.Application.Context;
		public static void OnResume (Activity activity = null) { }
		/// <summary>
		/// OnResume and OnRequestPermissionsResult do nothing in this stub, whereas MAUI uses the
		/// permission callback to complete pending permission requests.
		/// </summary>
		public static void OnRequestPermissionsResult (int requestCode, string [] permissions, Android.Content.PM.Permission [] grantResults) { }
	}

	/// <summary>Opens a URI in another app (ACTION_VIEW): here the intent is recorded by the platform.</summary>
	public static class Launcher
	{
		public static Task<bool> OpenAsync (string uri) => OpenAsync (new Uri (uri));

		public static Task<bool> OpenAsync (Uri uri)
		{
			var intent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (uri.OriginalString)).AddFlags (ActivityFlags.NewTask);
			Android.App.Application.Context.StartActivity (intent);
			return Task.FromResult (true);
		}

		/// <summary>
		/// CanOpenAsync answers true for any URI in this stub, while MAUI checks whether some
		/// installed app can handle the URI.
		/// </summary>
		public static Task<bool> CanOpenAsync (string uri) => Task.FromResult (true);
		public static Task<bool> CanOpenAsync (Uri uri) => Task.FromResult (true);
		public static Task<bool> TryOpenAsync (string uri) => OpenAsync (uri);
	}
}

namespace Microsoft.Maui.Storage
{
	public class FilePickerFileType
	{
		readonly IEnumerable<string> types;
		public FilePickerFileType (IDictionary<Microsoft.Maui.Devices.DevicePlatform, IEnumerable<string>> fileTypes) { types = fileTypes.Values.SelectMany (v => v).ToList (); }
		FilePickerFileType (params string [] types) { this.types = types; }
		public IEnumerable<string> Value => types;
		public static FilePickerFileType Images { get; } = new FilePickerFileType ("image/png", "image/jpeg");
		public static FilePickerFileType Png { get; } = new FilePickerFileType ("image/png");
		public static FilePickerFileType Jpeg { get; } = new FilePickerFileType ("image/jpeg");
		public static FilePickerFileType Pdf { get; } = new FilePickerFileType ("application/pdf");
		public static FilePickerFileType Videos { get; } = new FilePickerFileType ("video/*");
	}

	public class PickOptions
	{
		public static PickOptions Default => new PickOptions ();
		public static PickOptions Images => new PickOptions { FileTypes = FilePickerFileType.Images };
		public string PickerTitle { get; set; }
		public FilePickerFileType FileTypes { get; set; }
	}

	public class FileBase
	{
		public FileBase (string fullPath) : this (fullPath, AndroidStandIn.Platform.MimeTypeOf (fullPath)) { }
		public FileBase (string fullPath, string contentType) { FullPath = fullPath; ContentType = contentType; FileName = Path.GetFileName (fullPath); }
		public string FullPath { get; }
		public string ContentType { get; set; }
		public string FileName { get; set; }
		public Task<Stream> OpenReadAsync () => Task.FromResult<Stream> (File.OpenRead (FullPath));
	}

	public class FileResult : FileBase
	{
		public FileResult (string fullPath) : base (fullPath) { }
		public FileResult (string fullPath, string contentType) : base (fullPath, contentType) { }
	}

	/// <summary>Picks a document through the system's picker (ACTION_GET_CONTENT). The host answers through
	/// AndroidStandIn.Platform.FilePickerAnswer; without an answer the user is taken to have cancelled (null).</summary>
	public static class FilePicker
	{
		public static Task<FileResult> PickAsync (PickOptions options = null)
		{
			var types = options?.FileTypes?.Value?.ToArray () ?? new [] { "*/*" };
			var intent = new Intent (Intent.ActionGetContent).SetType (types.Length == 1 ? types [0] : "*/*").AddCategory (Intent.CategoryOpenable).PutExtra (Intent.ExtraMimeTypes, types);
			var path = AndroidStandIn.Platform.FilePickerAnswer?.Invoke (intent);
			return Task.FromResult (path == null ? null : new FileResult (path));
		}

		public static async Task<IEnumerable<FileResult>> PickMultipleAsync (PickOptions options = null)
		{
			// At most one file comes back in this stub, because it reuses the single picker,
			// whereas MAUI lets the user pick several files at once.
			var one = await PickAsync (options).ConfigureAwait (false);
			return one == null ? Enumerable.Empty<FileResult> () : new [] { one };
		}
	}

	public static class FileSystem
	{
		public static string CacheDirectory => Android.App.Application.Context?.CacheDir.Path ?? Path.Combine (AndroidStandIn.Platform.DataPath, "cache");
		public static string AppDataDirectory => Android.App.Application.Context?.FilesDir.Path ?? Path.Combine (AndroidStandIn.Platform.DataPath, "files");
		public static Task<Stream> OpenAppPackageFileAsync (string filename)
			=> Task.FromResult (AppResources.OpenAsset (filename) ?? throw new FileNotFoundException (filename));
		public static Task<bool> AppPackageFileExistsAsync (string filename) => Task.FromResult (AppResources.OpenAsset (filename) != null);
	}
}

namespace Microsoft.Maui.Devices
{
	public readonly struct DevicePlatform : IEquatable<DevicePlatform>
	{
		readonly string name;
		DevicePlatform (string name) { this.name = name; }
		public static DevicePlatform Android { get; } = new DevicePlatform ("Android");
		public static DevicePlatform iOS { get; } = new DevicePlatform ("iOS");
		public static DevicePlatform WinUI { get; } = new DevicePlatform ("WinUI");
		public bool Equals (DevicePlatform other) => name == other.name;
		public override bool Equals (object obj) => obj is DevicePlatform d && Equals (d);
		public override int GetHashCode () => name?.GetHashCode () ?? 0;
		public override string ToString () => name;
	}
}

namespace Firebase.Analytics
{
	/// <summary>Analytics is not rebuilt here: events are written to the log only.</summary>
	[Android.Runtime.Register ("com/google/firebase/analytics/FirebaseAnalytics", DoNotGenerateAcw = true)]
	public sealed class FirebaseAnalytics : Java.Lang.Object
	{
		static FirebaseAnalytics instance;
		FirebaseAnalytics () { }
		public static FirebaseAnalytics GetInstance (Context context) => instance ??= new FirebaseAnalytics ();
		public void LogEvent (string name, Bundle @params) => Log.Debug ("FirebaseAnalytics", name + " " + @params);
		public void SetCurrentScreen (Activity activity, string screenName, string screenClassOverride) => Log.Debug ("FirebaseAnalytics", "screen " + screenName);
		public void SetUserId (string id) { }
		public void SetUserProperty (string name, string value) { }
		public void SetAnalyticsCollectionEnabled (bool enabled) { }
		public void ResetAnalyticsData () { }

		public static class Event
		{
			public const string ScreenView = "screen_view";
			public const string SelectContent = "select_content";
			public const string Purchase = "purchase";
		}

		public static class Param
		{
			public const string ScreenName = "screen_name";
			public const string ScreenClass = "screen_class";
			public const string ItemId = "item_id";
			public const string ItemName = "item_name";
			public const string ContentType = "content_type";
		}
	}
}

namespace Firebase.Crashlytics
{
	/// <summary>Crash reporting is not rebuilt here: logs and exceptions go to the log.</summary>
	[Android.Runtime.Register ("com/google/firebase/crashlytics/FirebaseCrashlytics", DoNotGenerateAcw = true)]
	public sealed class FirebaseCrashlytics : Java.Lang.Object
	{
		FirebaseCrashlytics () { }
		public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics ();
		public void Log (string message) => Android.Util.Log.Debug ("Crashlytics", message);
		public void SetUserId (string identifier) { }
		public void SetCustomKey (string key, string value) { }
		public void SetCustomKey (string key, bool value) { }
		public void SetCustomKey (string key, int value) { }
		public void RecordException (Java.Lang.Throwable throwable) => Android.Util.Log.Warn ("Crashlytics", throwable?.ToString ());
		public void SetCrashlyticsCollectionEnabled (bool enabled) { }
		public void SendUnsentReports () { }
		public void DeleteUnsentReports () { }
	}
}

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }
		Context AppContext { get; }
		void Init (Android.App.Application application);
		void Init (Activity activity, Bundle bundle);
	}

	public class CurrentActivityImplementation : ICurrentActivity
	{
		Activity activity;
		public Activity Activity { get => activity ?? AndroidStandIn.Platform.CurrentActivity; set => activity = value; }
		public Context AppContext => Android.App.Application.Context;
		public void Init (Android.App.Application application) { }
		public void Init (Activity activity, Bundle bundle) => this.activity = activity;
	}

	public static class CrossCurrentActivity
	{
		static readonly Lazy<ICurrentActivity> current = new Lazy<ICurrentActivity> (() => new CurrentActivityImplementation ());
		public static bool IsSupported => true;
		public static ICurrentActivity Current => current.Value;
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	[Android.Runtime.Register ("android/graphics/drawable/shapes/Shape", DoNotGenerateAcw = true)]
	public abstract class Shape : Java.Lang.Object
	{
		public float Width { get; private set; }
		public float Height { get; private set; }
		public void Resize (float width, float height) { Width = width; Height = height; }
		public abstract void Draw (Canvas canvas, Paint paint);
	}

	[Android.Runtime.Register ("android/graphics/drawable/shapes/RectShape", DoNotGenerateAcw = true)]
	public class RectShape : Shape
	{
		/// <summary>
		/// RectShape draws nothing in this stub; the Android class fills the shape's bounds on the
		/// canvas with the paint.
		/// </summary>
		public override void Draw (Canvas canvas, Paint paint) { }
	}

	[Android.Runtime.Register ("android/graphics/drawable/shapes/RoundRectShape", DoNotGenerateAcw = true)]
	public class RoundRectShape : RectShape
	{
		/// <summary>
		/// The radii and inset are ignored and nothing is drawn, unlike Android, which draws a
		/// rounded rectangle from them.
		/// </summary>
		public RoundRectShape (float [] outerRadii, RectF inset, float [] innerRadii) { }
	}

	[Android.Runtime.Register ("android/graphics/drawable/shapes/OvalShape", DoNotGenerateAcw = true)]
	public class OvalShape : RectShape
	{
	}
}

namespace Android.Graphics.Drawables
{
	[Android.Runtime.Register ("android/graphics/drawable/ShapeDrawable", DoNotGenerateAcw = true)]
	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable () { }
		public ShapeDrawable (Shapes.Shape s) { Shape = s; }
		public Shapes.Shape Shape { get; set; }
		public Paint Paint { get; } = new Paint ();
	}
}
