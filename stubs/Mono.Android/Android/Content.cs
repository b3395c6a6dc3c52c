// Stand-in for Android.Content of Mono.Android: Context/ContextWrapper (system services, folders under HOME,
// starting activities and services, broadcasts, SharedPreferences), Intent/IntentFilter/ComponentName, Bundle extras,
// BroadcastReceiver, ISharedPreferences kept as Android's XML file under HOME/shared_prefs, ClipData,
// ContentResolver, the manifest attributes (BroadcastReceiver, ContentProvider).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using AndroidStandIn;

namespace Android.Content
{
	[Register ("android/content/Context", DoNotGenerateAcw = true)]
	public abstract class Context : Java.Lang.Object
	{
		public const string AccessibilityService = "accessibility";
		public const string ActivityService = "activity";
		public const string AlarmService = "alarm";
		public const string AudioService = "audio";
		public const string BluetoothService = "bluetooth";
		public const string CameraService = "camera";
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";
		public const string DownloadService = "download";
		public const string InputMethodService = "input_method";
		public const string KeyguardService = "keyguard";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string SensorService = "sensor";
		public const string StorageService = "storage";
		public const string TelephonyService = "phone";
		public const string VibratorService = "vibrator";
		public const string WifiService = "wifi";
		public const string WifiP2pService = "wifip2p";
		public const string WindowService = "window";
		public const string UsbService = "usb";

		protected Context () { }
		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Context ApplicationContext => (Context) Platform.Application ?? this;
		public virtual string PackageName => Platform.PackageName;
		public virtual Resources Resources => Resources.System;
		public virtual AssetManager Assets => AssetManager.Instance;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual Resources.Theme Theme => Resources.NewTheme ();
		public virtual Looper MainLooper => Looper.MainLooper;
		public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName, DataDir = Platform.DataPath };
		public virtual Java.IO.File FilesDir => Dir (Path.Combine (Platform.DataPath, "files"));
		public virtual Java.IO.File CacheDir => Dir (Path.Combine (Platform.DataPath, "cache"));
		public virtual Java.IO.File DataDir => Dir (Platform.DataPath);
		public virtual Java.IO.File ExternalCacheDir => Dir (Path.Combine (Platform.ExternalStoragePath, "Android", "data", PackageName, "cache"));
		public virtual Java.IO.File NoBackupFilesDir => Dir (Path.Combine (Platform.DataPath, "no_backup"));

		static Java.IO.File Dir (string path)
		{
			Directory.CreateDirectory (path);
			return new Java.IO.File (path);
		}

		public virtual Java.IO.File GetExternalFilesDir (string type)
			=> Dir (Path.Combine (Platform.ExternalStoragePath, "Android", "data", PackageName, "files", type ?? ""));
		public virtual Java.IO.File [] GetExternalFilesDirs (string type) => new [] { GetExternalFilesDir (type) };
		public virtual Java.IO.File GetDir (string name, FileCreationMode mode) => Dir (Path.Combine (Platform.DataPath, "app_" + name));
		public virtual Java.IO.File GetDatabasePath (string name) => new Java.IO.File (Path.Combine (Dir (Path.Combine (Platform.DataPath, "databases")).Path, name));
		public virtual Java.IO.File GetFileStreamPath (string name) => new Java.IO.File (Path.Combine (FilesDir.Path, name));
		public virtual Stream OpenFileOutput (string name, FileCreationMode mode)
			=> new FileStream (Path.Combine (FilesDir.Path, name), (mode & FileCreationMode.Append) != 0 ? FileMode.Append : FileMode.Create);
		public virtual Stream OpenFileInput (string name)
		{
			var p = Path.Combine (FilesDir.Path, name);
			if (!File.Exists (p))
				throw new Java.IO.FileNotFoundException (p);
			return File.OpenRead (p);
		}
		public virtual bool DeleteFile (string name)
		{
			var p = Path.Combine (FilesDir.Path, name);
			if (!File.Exists (p))
				return false;
			File.Delete (p);
			return true;
		}
		public virtual string [] FileList () => Directory.GetFiles (FilesDir.Path).Select (Path.GetFileName).ToArray ();

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => SharedPreferences.Get (name);

		public virtual Java.Lang.Object GetSystemService (string name) => SystemServices.Get (this, name);
		/// <summary>
		/// This overload always returns null, whereas Android looks up and returns the system
		/// service that belongs to the given class.
		/// </summary>
		public Java.Lang.Object GetSystemService (Java.Lang.Class serviceClass) => null;

		public string GetString (int resId) => Resources.GetString (resId);
		public string GetString (int resId, params Java.Lang.Object [] formatArgs) => Resources.GetString (resId, formatArgs);
		public string GetText (int resId) => Resources.GetText (resId);
		public Java.Lang.ICharSequence GetTextFormatted (int resId) => Resources.GetTextFormatted (resId);
		public Graphics.Color GetColor (int id) => Resources.GetColor (id, Theme);
		public ColorStateList GetColorStateList (int id) => Resources.GetColorStateList (id, Theme);
		public Graphics.Drawables.Drawable GetDrawable (int id) => Resources.GetDrawable (id, Theme);
		public TypedArray ObtainStyledAttributes (int [] attrs) => Theme.ObtainStyledAttributes (attrs);
		public TypedArray ObtainStyledAttributes (Util.IAttributeSet set, int [] attrs) => Theme.ObtainStyledAttributes (set, attrs, 0, 0);
		public TypedArray ObtainStyledAttributes (Util.IAttributeSet set, int [] attrs, int defStyleAttr, int defStyleRes) => Theme.ObtainStyledAttributes (set, attrs, defStyleAttr, defStyleRes);

		public virtual void StartActivity (Intent intent) => Platform.StartActivity (this, intent, -1, null);
		public virtual void StartActivity (Intent intent, Bundle options) => Platform.StartActivity (this, intent, -1, options);
		public void StartActivity (Type type) => StartActivity (new Intent (this, type));
		public virtual void StartActivities (Intent [] intents) { foreach (var i in intents) StartActivity (i); }
		public virtual ComponentName StartService (Intent service) => Platform.StartService (this, service);
		public virtual ComponentName StartForegroundService (Intent service) => Platform.StartService (this, service);
		public virtual bool StopService (Intent name) => Platform.StopService (name);
		/// <summary>
		/// Binding is not attempted here: the connection's callbacks are never invoked and the
		/// result is always false. In Android, the service is bound and OnServiceConnected is
		/// called once the connection is made.
		/// </summary>
		public virtual bool BindService (Intent service, IServiceConnection conn, Bind flags) => false;
		public virtual void UnbindService (IServiceConnection conn) { }

		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => Platform.RegisterReceiver (this, receiver, filter);
		/// <summary>
		/// The flags passed to this overload and the one below are dropped, so a receiver
		/// registered as not exported behaves the same as any other. Android applies these flags
		/// when deciding which senders may reach the receiver.
		/// </summary>
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => Platform.RegisterReceiver (this, receiver, filter);
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ActivityFlags flags) => Platform.RegisterReceiver (this, receiver, filter);
		public virtual void UnregisterReceiver (BroadcastReceiver receiver) => Platform.UnregisterReceiver (receiver);
		public virtual void SendBroadcast (Intent intent) => Platform.SendBroadcast (this, intent);

		public virtual Permission CheckSelfPermission (string permission) => Platform.CheckPermission (permission);
		public virtual Permission CheckCallingOrSelfPermission (string permission) => Platform.CheckPermission (permission);
		public virtual void GrantUriPermission (string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags) { }
		/// <summary>
		/// The override configuration is ignored and the same context is returned. Android returns
		/// a new context whose resources reflect the overridden configuration.
		/// </summary>
		public virtual Context CreateConfigurationContext (Configuration overrideConfiguration) => this;
		public virtual bool IsRestricted => false;
	}

	[Register ("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public class ContextWrapper : Context
	{
		Context baseContext;

		public ContextWrapper (Context @base) { baseContext = @base; }
		protected ContextWrapper () { }
		protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Context BaseContext => baseContext;
		protected virtual void AttachBaseContext (Context @base) => baseContext = @base;
		internal void Attach (Context @base) => AttachBaseContext (@base);
	}

	[Flags]
	public enum FileCreationMode
	{
		Private = 0,
		WorldReadable = 1,
		WorldWriteable = 2,
		Append = 0x8000,
		MultiProcess = 4,
		EnableWriteAheadLogging = 8,
		NoLocalizedCollators = 0x10,
	}

	[Flags]
	public enum Bind
	{
		AutoCreate = 1,
		DebugUnbind = 2,
		NotForeground = 4,
	}

	[Flags]
	public enum ReceiverFlags
	{
		Exported = 2,
		NotExported = 4,
		VisibleToInstantApps = 1,
	}

	public enum TrimMemory
	{
		Complete = 80,
		Moderate = 60,
		Background = 40,
		UiHidden = 20,
		RunningCritical = 15,
		RunningLow = 10,
		RunningModerate = 5,
	}

	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected (ComponentName name, IBinder service);
		void OnServiceDisconnected (ComponentName name);
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel ();
		void Dismiss ();
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject
	{
		void OnClick (IDialogInterface dialog, int which);
	}

	public interface IDialogInterfaceOnDismissListener : IJavaObject
	{
		void OnDismiss (IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnCancelListener : IJavaObject
	{
		void OnCancel (IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnShowListener : IJavaObject
	{
		void OnShow (IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnKeyListener : IJavaObject
	{
		bool OnKey (IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	[Flags]
	public enum ActivityFlags
	{
		BroughtToFront = 0x400000,
		ClearTask = 0x8000,
		ClearTop = 0x4000000,
		ClearWhenTaskReset = 0x80000,
		DebugLogResolution = 8,
		ExcludeFromRecents = 0x800000,
		ForwardResult = 0x2000000,
		FromBackground = 4,
		GrantPersistableUriPermission = 0x40,
		GrantPrefixUriPermission = 0x80,
		GrantReadUriPermission = 1,
		GrantWriteUriPermission = 2,
		IncludeStoppedPackages = 0x20,
		LaunchAdjacent = 0x1000,
		LaunchedFromHistory = 0x100000,
		MultipleTask = 0x8000000,
		NewDocument = 0x80000,
		NewTask = 0x10000000,
		NoAnimation = 0x10000,
		NoHistory = 0x40000000,
		NoUserAction = 0x40000,
		PreviousIsTop = 0x1000000,
		ReceiverForeground = 0x10000000,
		ReceiverNoAbort = 0x8000000,
		ReceiverRegisteredOnly = 0x40000000,
		ReceiverReplacePending = 0x20000000,
		ReorderToFront = 0x20000,
		ResetTaskIfNeeded = 0x200000,
		RetainInRecents = 0x2000,
		SingleTop = 0x20000000,
		TaskOnHome = 0x4000,
	}

	[Register ("android/content/ComponentName", DoNotGenerateAcw = true)]
	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName (Context pkg, string cls) : this (pkg?.PackageName, cls) { }
		public ComponentName (Context pkg, Type cls) : this (pkg?.PackageName, cls.FullName) { Type = cls; }
		public ComponentName (Context pkg, Java.Lang.Class cls) : this (pkg?.PackageName, cls.Name) { }
		public string PackageName { get; }
		public string ClassName { get; }
		/// <summary>
		/// Always the full class name here. Android shortens it to begin with a dot when the class
		/// name starts with the package name.
		/// </summary>
		public string ShortClassName => ClassName;
		internal Type Type { get; }
		public string FlattenToString () => PackageName + "/" + ClassName;
		public override string ToString () => "ComponentInfo{" + FlattenToString () + "}";
	}

	/// <summary>An intent: action, data, type, categories, flags, extras (a Bundle) and the component to start.</summary>
	[Register ("android/content/Intent", DoNotGenerateAcw = true)]
	public class Intent : Java.Lang.Object, IParcelable, Java.Lang.ICloneable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionEdit = "android.intent.action.EDIT";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
		public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
		public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
		public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
		public const string ActionLocaleChanged = "android.intent.action.LOCALE_CHANGED";
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryHome = "android.intent.category.HOME";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
		public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
		public const string ExtraIntent = "android.intent.extra.INTENT";

		readonly List<string> categories = new List<string> ();
		Bundle extras;

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context packageContext, Type type) { Component = new ComponentName (packageContext, type); }
		public Intent (Context packageContext, Java.Lang.Class cls) { Component = new ComponentName (packageContext, cls); }
		public Intent (string action, Android.Net.Uri uri, Context packageContext, Type type) : this (packageContext, type) { Action = action; Data = uri; }
		public Intent (Intent o)
		{
			if (o == null)
				return;
			Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component; Package = o.Package;
			categories.AddRange (o.categories);
			if (o.extras != null)
				extras = new Bundle (o.extras);
		}
		protected Intent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString ();
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }
		public string Package { get; set; }
		public ClipData ClipData { get; set; }
		public ICollection<string> Categories => categories;
		public Bundle Extras => extras == null ? null : new Bundle (extras);
		Bundle X => extras ??= new Bundle ();

		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetData (Android.Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType (string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType (Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory (string category) { categories.Add (category); return this; }
		public bool HasCategory (string category) => categories.Contains (category);
		public Intent SetPackage (string packageName) { Package = packageName; return this; }
		public Intent SetComponent (ComponentName component) { Component = component; return this; }
		public Intent SetClass (Context packageContext, Type type) { Component = new ComponentName (packageContext, type); return this; }
		public Intent SetClassName (string packageName, string className) { Component = new ComponentName (packageName, className); return this; }
		public ComponentName ResolveActivity (PackageManager pm) => Platform.ResolveActivity (this);

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);
		public static Intent CreateChooser (Intent target, Java.Lang.ICharSequence title) => CreateChooser (target, title?.ToString ());

		public bool HasExtra (string name) => extras != null && extras.ContainsKey (name);
		public Intent PutExtra (string name, string value) { X.PutString (name, value); return this; }
		public Intent PutExtra (string name, bool value) { X.PutBoolean (name, value); return this; }
		public Intent PutExtra (string name, int value) { X.PutInt (name, value); return this; }
		public Intent PutExtra (string name, long value) { X.PutLong (name, value); return this; }
		public Intent PutExtra (string name, float value) { X.PutFloat (name, value); return this; }
		public Intent PutExtra (string name, double value) { X.PutDouble (name, value); return this; }
		public Intent PutExtra (string name, byte [] value) { X.PutByteArray (name, value); return this; }
		public Intent PutExtra (string name, string [] value) { X.PutStringArray (name, value); return this; }
		public Intent PutExtra (string name, int [] value) { X.PutIntArray (name, value); return this; }
		public Intent PutExtra (string name, Bundle value) { X.PutBundle (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { X.PutParcelable (name, value); return this; }
		public Intent PutExtra (string name, Java.IO.ISerializable value) { X.PutSerializable (name, value); return this; }
		public Intent PutExtra (string name, Java.Lang.ICharSequence value) { X.PutCharSequence (name, value); return this; }
		public Intent PutExtras (Bundle extras) { X.PutAll (extras); return this; }
		public Intent PutExtras (Intent src) { if (src?.extras != null) X.PutAll (src.extras); return this; }
		public Intent PutStringArrayListExtra (string name, IList<string> value) { X.PutStringArrayList (name, value); return this; }
		public Intent PutParcelableArrayListExtra (string name, IList<IParcelable> value) { X.map [name] = value; return this; }
		public void RemoveExtra (string name) => extras?.Remove (name);

		public string GetStringExtra (string name) => extras?.GetString (name);
		public bool GetBooleanExtra (string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean (name, defaultValue);
		public int GetIntExtra (string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt (name, defaultValue);
		public long GetLongExtra (string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong (name, defaultValue);
		public float GetFloatExtra (string name, float defaultValue) => extras == null ? defaultValue : extras.GetFloat (name, defaultValue);
		public double GetDoubleExtra (string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble (name, defaultValue);
		public byte [] GetByteArrayExtra (string name) => extras?.GetByteArray (name);
		public string [] GetStringArrayExtra (string name) => extras?.GetStringArray (name);
		public int [] GetIntArrayExtra (string name) => extras?.GetIntArray (name);
		public IList<string> GetStringArrayListExtra (string name) => extras?.GetStringArrayList (name);
		public Bundle GetBundleExtra (string name) => extras?.GetBundle (name);
		public Java.Lang.Object GetParcelableExtra (string name) => extras?.GetParcelable (name);
		public Java.IO.ISerializable GetSerializableExtra (string name) => extras?.GetSerializable (name);
		public string GetCharSequenceExtra (string name) => extras?.GetCharSequence (name);

		public int DescribeContents () => 0;
		/// <summary>
		/// Nothing is written to the parcel, so an intent cannot be carried across a parcel in this
		/// stub. Android serializes the action, data, flags, component and extras.
		/// </summary>
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
		public override string ToString () => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.FlattenToString () + " " : "") + "}";
	}

	[Register ("android/content/IntentFilter", DoNotGenerateAcw = true)]
	public class IntentFilter : Java.Lang.Object, IParcelable
	{
		readonly List<string> actions = new List<string> ();
		readonly List<string> categories = new List<string> ();

		public IntentFilter () { }
		public IntentFilter (string action) { actions.Add (action); }
		/// <summary>
		/// The data type is discarded, so the filter only ever matches on actions. Android adds the
		/// type to the filter and throws MalformedMimeTypeException for an invalid type.
		/// </summary>
		public IntentFilter (string action, string dataType) { actions.Add (action); }

		public void AddAction (string action) => actions.Add (action);
		public void AddCategory (string category) => categories.Add (category);
		public bool HasAction (string action) => actions.Contains (action);
		public int CountActions () => actions.Count;
		public string GetAction (int index) => actions [index];
		public int Priority { get; set; }
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	[Register ("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver () { }
		protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract void OnReceive (Context context, Intent intent);
		/// <summary>
		/// Both flags are fixed at false here. In Android, they report whether the broadcast
		/// currently being delivered is ordered or is the initial sticky one.
		/// </summary>
		public bool IsOrderedBroadcast => false;
		public bool IsInitialStickyBroadcast => false;
		public Android.App.Result ResultCode { get; set; }
		public string ResultData { get; set; }
		/// <summary>
		/// An empty body, so aborting has no effect on delivery. In Android, this stops an ordered
		/// broadcast from reaching lower-priority receivers.
		/// </summary>
		public void AbortBroadcast () { }
		/// <summary>
		/// The pending result does nothing, so calling Finish neither extends nor ends any
		/// broadcast lifetime. Android uses it to keep the broadcast alive until Finish is called.
		/// </summary>
		public PendingResult GoAsync () => new PendingResult ();

		public sealed class PendingResult : Java.Lang.Object
		{
			public void Finish () { }
		}
	}

	public interface ISharedPreferences : IJavaObject
	{
		IDictionary<string, object> All { get; }
		bool Contains (string key);
		ISharedPreferencesEditor Edit ();
		bool GetBoolean (string key, bool defValue);
		float GetFloat (string key, float defValue);
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		string GetString (string key, string defValue);
		ICollection<string> GetStringSet (string key, ICollection<string> defValues);
		void RegisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener);
		void UnregisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener);
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		void Apply ();
		ISharedPreferencesEditor Clear ();
		bool Commit ();
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutFloat (string key, float value);
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutStringSet (string key, ICollection<string> values);
		ISharedPreferencesEditor Remove (string key);
	}

	public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
	{
		void OnSharedPreferenceChanged (ISharedPreferences sharedPreferences, string key);
	}

	/// <summary>SharedPreferences in Android's own file format: HOME/shared_prefs/NAME.xml.</summary>
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences> ();
		readonly string path;
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener> ();

		internal static SharedPreferences Get (string name)
		{
			var path = Path.Combine (Platform.DataPath, "shared_prefs", (name ?? "null") + ".xml");
			lock (open) {
				if (!open.TryGetValue (path, out var p))
					open [path] = p = new SharedPreferences (path);
				return p;
			}
		}

		internal static void ForgetAll ()
		{
			lock (open)
				open.Clear ();
		}

		SharedPreferences (string path)
		{
			this.path = path;
			if (!File.Exists (path))
				return;
			try {
				foreach (var e in XDocument.Load (path).Root.Elements ()) {
					var key = (string) e.Attribute ("name");
					var v = (string) e.Attribute ("value");
					switch (e.Name.LocalName) {
					case "string": values [key] = e.Value; break;
					case "boolean": values [key] = v == "true"; break;
					case "int": values [key] = int.Parse (v, System.Globalization.CultureInfo.InvariantCulture); break;
					case "long": values [key] = long.Parse (v, System.Globalization.CultureInfo.InvariantCulture); break;
					case "float": values [key] = float.Parse (v, System.Globalization.CultureInfo.InvariantCulture); break;
					case "set": values [key] = e.Elements ("string").Select (s => s.Value).ToList (); break;
					}
				}
			} catch (System.Xml.XmlException) {
				// a damaged file is dropped, as Android does
			}
		}

		void Save ()
		{
			var root = new XElement ("map");
			lock (values) {
				foreach (var kv in values.OrderBy (k => k.Key, StringComparer.Ordinal)) {
					var c = System.Globalization.CultureInfo.InvariantCulture;
					switch (kv.Value) {
					case string s: root.Add (new XElement ("string", new XAttribute ("name", kv.Key), s)); break;
					case bool b: root.Add (new XElement ("boolean", new XAttribute ("name", kv.Key), new XAttribute ("value", b ? "true" : "false"))); break;
					case int i: root.Add (new XElement ("int", new XAttribute ("name", kv.Key), new XAttribute ("value", i.ToString (c)))); break;
					case long l: root.Add (new XElement ("long", new XAttribute ("name", kv.Key), new XAttribute ("value", l.ToString (c)))); break;
					case float f: root.Add (new XElement ("float", new XAttribute ("name", kv.Key), new XAttribute ("value", f.ToString ("R", c)))); break;
					case ICollection<string> set: root.Add (new XElement ("set", new XAttribute ("name", kv.Key), set.Select (x => new XElement ("string", x)))); break;
					}
				}
			}
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			var tmp = path + ".tmp";
			new XDocument (new XDeclaration ("1.0", "utf-8", "yes"), root).Save (tmp);
			File.Move (tmp, path, true);
		}

		T Get<T> (string key, T defValue)
		{
			lock (values) {
				if (key == null || !values.TryGetValue (key, out var v))
					return defValue;
				if (v is T t)
					return t;
			}
			throw new Java.Lang.ClassCastException ($"Preference '{key}' is not a {typeof (T).Name}");
		}

		public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object> (values); } }
		public bool Contains (string key) { lock (values) return values.ContainsKey (key); }
		public ISharedPreferencesEditor Edit () => new Editor (this);
		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
		public float GetFloat (string key, float defValue) => Get (key, defValue);
		public int GetInt (string key, int defValue) => Get (key, defValue);
		public long GetLong (string key, long defValue) => Get (key, defValue);
		public string GetString (string key, string defValue) => Get (key, defValue);
		public ICollection<string> GetStringSet (string key, ICollection<string> defValues) => Get (key, defValues);
		public void RegisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener) { lock (listeners) listeners.Add (listener); }
		public void UnregisterOnSharedPreferenceChangeListener (ISharedPreferencesOnSharedPreferenceChangeListener listener) { lock (listeners) listeners.Remove (listener); }

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object> ();
			readonly object removed = new object ();
			bool clear;

			public Editor (SharedPreferences prefs) { this.prefs = prefs; }

			ISharedPreferencesEditor Put (string key, object value) { lock (changes) changes [key] = value ?? removed; return this; }
			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
			public ISharedPreferencesEditor PutFloat (string key, float value) => Put (key, value);
			public ISharedPreferencesEditor PutInt (string key, int value) => Put (key, value);
			public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);
			public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);
			public ISharedPreferencesEditor PutStringSet (string key, ICollection<string> values) => Put (key, values?.ToList ());
			public ISharedPreferencesEditor Remove (string key) => Put (key, null);
			public ISharedPreferencesEditor Clear () { clear = true; return this; }

			public bool Commit ()
			{
				var changed = new List<string> ();
				lock (prefs.values) {
					if (clear)
						prefs.values.Clear ();
					lock (changes) {
						foreach (var kv in changes) {
							if (kv.Value == removed)
								prefs.values.Remove (kv.Key);
							else
								prefs.values [kv.Key] = kv.Value;
							// Every key that was put or removed is reported to the listeners, even
							// when the stored value did not change. Android skips keys whose new
							// value equals the existing one.
							changed.Add (kv.Key);
						}
						changes.Clear ();
					}
					clear = false;
				}
				try {
					prefs.Save ();
				} catch (IOException) {
					return false;
				}
				ISharedPreferencesOnSharedPreferenceChangeListener [] ls;
				lock (prefs.listeners)
					ls = prefs.listeners.ToArray ();
				// Listeners are called on whichever thread called Commit, after the file has been
				// written. Android delivers these callbacks on the main thread.
				foreach (var key in changed)
					foreach (var l in ls)
						l.OnSharedPreferenceChanged (prefs, key);
				return true;
			}

			/// <summary>
			/// Apply writes the file synchronously and discards the result. Android's Apply updates
			/// memory at once and writes to disk in the background.
			/// </summary>
			public void Apply () => Commit ();
		}
	}

	[Register ("android/content/ClipData", DoNotGenerateAcw = true)]
	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> items = new List<Item> ();
		/// <summary>
		/// The mime types are not stored anywhere, so no clip description is kept. In Android, they
		/// make up the clip's ClipDescription.
		/// </summary>
		public ClipData (string label, string [] mimeTypes, Item item) { Label = label; items.Add (item); }
		public string Label { get; }
		public int ItemCount => items.Count;
		public Item GetItemAt (int index) => items [index];
		public void AddItem (Item item) => items.Add (item);
		public static ClipData NewPlainText (string label, string text) => new ClipData (label, new [] { "text/plain" }, new Item (text));
		public static ClipData NewIntent (string label, Intent intent) => new ClipData (label, new [] { "text/vnd.android.intent" }, new Item (intent));
		public static ClipData NewUri (ContentResolver resolver, string label, Android.Net.Uri uri) => new ClipData (label, new [] { "text/uri-list" }, new Item (uri));

		[Register ("android/content/ClipData$Item", DoNotGenerateAcw = true)]
		public class Item : Java.Lang.Object
		{
			public Item (string text) { Text = text; }
			public Item (Intent intent) { Intent = intent; }
			public Item (Android.Net.Uri uri) { Uri = uri; }
			public string Text { get; }
			public Intent Intent { get; }
			public Android.Net.Uri Uri { get; }
		}
	}

	[Register ("android/content/ClipboardManager", DoNotGenerateAcw = true)]
	public class ClipboardManager : Java.Lang.Object
	{
		public ClipData PrimaryClip { get; set; }
		public bool HasPrimaryClip => PrimaryClip != null;
	}

	/// <summary>Content URIs: file:// and content:// URIs made by FileProvider open the file behind them.</summary>
	[Register ("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver ();
		protected ContentResolver () { }

		public Stream OpenInputStream (Android.Net.Uri uri)
		{
			var p = Platform.PathOfUri (uri);
			if (p == null || !File.Exists (p))
				throw new Java.IO.FileNotFoundException (uri?.ToString ());
			return File.OpenRead (p);
		}

		public Stream OpenOutputStream (Android.Net.Uri uri) => OpenOutputStream (uri, "w");
		public Stream OpenOutputStream (Android.Net.Uri uri, string mode)
		{
			var p = Platform.PathOfUri (uri) ?? throw new Java.IO.FileNotFoundException (uri?.ToString ());
			Directory.CreateDirectory (Path.GetDirectoryName (p));
			return new FileStream (p, mode.Contains ("a") ? FileMode.Append : FileMode.Create);
		}

		public string GetType (Android.Net.Uri uri) => Platform.MimeTypeOf (Platform.PathOfUri (uri));
		/// <summary>
		/// Always null, and the values are ignored. Android forwards the insert to the content
		/// provider that owns the URI and returns the new row's URI.
		/// </summary>
		public Android.Net.Uri Insert (Android.Net.Uri url, ContentValues values) => null;
		/// <summary>
		/// A URI that maps to an existing file has that file deleted, with a result of 1, and the
		/// where clause and its arguments are ignored. Android passes the delete to the provider,
		/// which returns the number of rows it removed.
		/// </summary>
		public int Delete (Android.Net.Uri url, string where, string [] selectionArgs)
		{
			var p = Platform.PathOfUri (url);
			if (p == null || !File.Exists (p))
				return 0;
			File.Delete (p);
			return 1;
		}
		/// <summary>
		/// No provider is queried and the result is always null. Android returns a cursor from the
		/// owning provider; its result can also be null, for example when no provider matches.
		/// </summary>
		public Database.ICursor Query (Android.Net.Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder) => null;
		/// <summary>
		/// An empty body, so registered observers are never notified. Android calls the
		/// ContentObserver instances registered for the URI.
		/// </summary>
		public void NotifyChange (Android.Net.Uri uri, Database.ContentObserver observer) { }
		public void TakePersistableUriPermission (Android.Net.Uri uri, ActivityFlags modeFlags) { }
	}

	[Register ("android/content/ContentValues", DoNotGenerateAcw = true)]
	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public void Put (string key, string value) => values [key] = value;
		public void Put (string key, int value) => values [key] = value;
		public void Put (string key, long value) => values [key] = value;
	}

	[Register ("android/content/ContentProvider", DoNotGenerateAcw = true)]
	public abstract class ContentProvider : Java.Lang.Object
	{
		protected ContentProvider () { }
		protected ContentProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public Context Context => Platform.Application;
	}

	[Register ("android/content/ActivityNotFoundException", DoNotGenerateAcw = true)]
	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException () { }
		public ActivityNotFoundException (string message) : base (message) { }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool DirectBootAware { get; set; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
		public string Description { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute (string [] authorities) { Authorities = authorities; }
		public string [] Authorities { get; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public bool GrantUriPermissions { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
		public string ReadPermission { get; set; }
		public string WritePermission { get; set; }
	}

	public enum ComponentEnabledState
	{
		Default = 0,
		Enabled = 1,
		Disabled = 2,
	}
}

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }
		bool MoveToFirst ();
		bool MoveToNext ();
		int GetColumnIndex (string columnName);
		string GetString (int columnIndex);
		long GetLong (int columnIndex);
		void Close ();
	}

	[Register ("android/database/ContentObserver", DoNotGenerateAcw = true)]
	public abstract class ContentObserver : Java.Lang.Object
	{
		protected ContentObserver (Android.OS.Handler handler) { }
		public virtual void OnChange (bool selfChange) { }
	}
}
