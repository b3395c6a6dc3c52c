// Stand-in for Android.Content.Res and Android.Content.PM of Mono.Android: Resources (values read from the app's
// Resources/values*.xml, ids from the resource designer), Configuration, DisplayMetrics of a phone, Theme,
// TypedArray over a layout element's attributes, ColorStateList, AssetManager over the app's Assets/, and a
// PackageManager that knows this app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Content.Res
{
	public enum Orientation
	{
		Undefined = 0,
		Portrait = 1,
		Landscape = 2,
		Square = 3,
	}

	[Flags]
	public enum ScreenLayout
	{
		SizeMask = 15,
		SizeUndefined = 0,
		SizeSmall = 1,
		SizeNormal = 2,
		SizeLarge = 3,
		SizeXlarge = 4,
		LongMask = 48,
		LongNo = 16,
		LongYes = 32,
		LayoutdirMask = 192,
		LayoutdirLtr = 64,
		LayoutdirRtl = 128,
		RoundMask = 768,
	}

	[Flags]
	public enum UiMode
	{
		TypeNormal = 1,
		NightNo = 16,
		NightYes = 32,
		NightMask = 48,
		TypeMask = 15,
	}

	[Register ("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public sealed class Configuration : Java.Lang.Object
	{
		public Configuration () { }
		public Configuration (Configuration o)
		{
			if (o == null)
				return;
			Orientation = o.Orientation; ScreenLayout = o.ScreenLayout; Locale = o.Locale; ScreenWidthDp = o.ScreenWidthDp;
			ScreenHeightDp = o.ScreenHeightDp; SmallestScreenWidthDp = o.SmallestScreenWidthDp; DensityDpi = o.DensityDpi; FontScale = o.FontScale; UiMode = o.UiMode;
		}
		public Orientation Orientation { get; set; } = Orientation.Portrait;
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal | ScreenLayout.LongYes | ScreenLayout.LayoutdirLtr;
		public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
		public int ScreenWidthDp { get; set; } = 392;
		public int ScreenHeightDp { get; set; } = 850;
		public int SmallestScreenWidthDp { get; set; } = 392;
		public int DensityDpi { get; set; } = 440;
		public float FontScale { get; set; } = 1f;
		public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;
		public void SetLocale (Java.Util.Locale loc) => Locale = loc;
		public bool IsLayoutSizeAtLeast (ScreenLayout size) => (ScreenLayout & ScreenLayout.SizeMask) >= size;
	}

	/// <summary>The app's resources: values from the designer and Resources/values*.xml; a phone screen.</summary>
	[Register ("android/content/res/Resources", DoNotGenerateAcw = true)]
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources System = new Resources ();

		readonly DisplayMetrics metrics = DisplayMetrics.Phone ();
		readonly Configuration configuration = new Configuration ();

		protected Resources () { }
		public static Resources GetSystem () => System;

		public virtual DisplayMetrics DisplayMetrics => metrics;
		public virtual Configuration Configuration => configuration;
		public AssetManager Assets => AssetManager.Instance;

		/// <summary>Applies a rotation: swaps the screen's width and height.</summary>
		internal void SetOrientation (Orientation o)
		{
			if (configuration.Orientation == o)
				return;
			configuration.Orientation = o;
			(metrics.WidthPixels, metrics.HeightPixels) = (metrics.HeightPixels, metrics.WidthPixels);
			(configuration.ScreenWidthDp, configuration.ScreenHeightDp) = (configuration.ScreenHeightDp, configuration.ScreenWidthDp);
		}

		string Value (int id, string kind)
		{
			var v = AppResources.Value (id);
			if (v == null)
				throw new NotFoundException ($"Resource ID #0x{id:x} ({kind})");
			return v;
		}

		public string GetString (int id) => AppResources.Unescape (Value (id, "string"));
		public string GetString (int id, params Java.Lang.Object [] formatArgs) => AppResources.Format (GetString (id), formatArgs.Select (a => (object) a?.ToString ()).ToArray ());
		public string GetText (int id) => GetString (id);
		public Java.Lang.ICharSequence GetTextFormatted (int id) => new Java.Lang.String (GetString (id));
		public string [] GetStringArray (int id) => AppResources.Array (id) ?? throw new NotFoundException ($"Resource ID #0x{id:x}");
		public int [] GetIntArray (int id) => (AppResources.Array (id) ?? throw new NotFoundException ($"Resource ID #0x{id:x}")).Select (s => int.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
		public int GetInteger (int id) => int.Parse (Value (id, "integer"), CultureInfo.InvariantCulture);
		public bool GetBoolean (int id) => Value (id, "bool") == "true";

		public Color GetColor (int id) => GetColor (id, null);
		public Color GetColor (int id, Theme theme) => new Color (AppResources.ColorValue (id) ?? throw new NotFoundException ($"Resource ID #0x{id:x} (color)"));
		public ColorStateList GetColorStateList (int id) => GetColorStateList (id, null);
		/// <summary>
		/// This stub always gives a one-state list of the plain color, unlike Android, which keeps
		/// every state of a selector color resource.
		/// </summary>
		public ColorStateList GetColorStateList (int id, Theme theme) => ColorStateList.ValueOf (GetColor (id, theme));

		public float GetDimension (int id) => AppResources.Dimension (Value (id, "dimen"), metrics);
		/// <summary>
		/// A negative dimension comes out as 1 in this stub, because of Math.Max. Android rounds it
		/// away from zero and gives -1 only when it would round to 0. For example, -3.2 gives 1
		/// here and -3 in Android.
		/// </summary>
		public int GetDimensionPixelSize (int id) { var d = GetDimension (id); return d == 0 ? 0 : Math.Max (1, (int) (d + 0.5f)); }
		public int GetDimensionPixelOffset (int id) => (int) GetDimension (id);

		public Graphics.Drawables.Drawable GetDrawable (int id) => GetDrawable (id, null);
		public Graphics.Drawables.Drawable GetDrawable (int id, Theme theme)
		{
			if (AppResources.NameOf (id) == null && Android.Resource.NameOf (id) == null)
				throw new NotFoundException ($"Resource ID #0x{id:x} (drawable)");
			return AppResources.Drawable (id);
		}

		public string GetResourceName (int resid) => AppResources.NameOf (resid) ?? throw new NotFoundException ($"Unable to find resource ID #0x{resid:x}");
		public string GetResourceEntryName (int resid) { var n = GetResourceName (resid); return n.Substring (n.LastIndexOf ('/') + 1); }
		public string GetResourceTypeName (int resid) { var n = GetResourceName (resid); return n.Substring (n.IndexOf (':') + 1, n.IndexOf ('/') - n.IndexOf (':') - 1); }
		/// <summary>
		/// The package argument is ignored in this stub; Android uses it when the name carries no
		/// package.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage) => AppResources.IdOf (defType, name);
		public Stream OpenRawResource (int id) => AppResources.OpenFile (id) ?? throw new NotFoundException ($"Resource ID #0x{id:x} (raw)");

		public Theme NewTheme () => new Theme (this);
		/// <summary>
		/// Only the locale is copied in this stub; the metrics argument and every other
		/// configuration field are ignored, unlike Android, which applies both in full.
		/// </summary>
		public void UpdateConfiguration (Configuration config, DisplayMetrics metrics) { if (config != null) configuration.Locale = config.Locale; }

		[Register ("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
		public sealed class Theme : Java.Lang.Object
		{
			readonly Resources resources;
			internal Theme (Resources resources) { this.resources = resources; }
			public Resources Resources => resources;
			/// <summary>
			/// The style is ignored in this stub, unlike Android, where ApplyStyle copies the
			/// style's attribute values into the theme.
			/// </summary>
			public void ApplyStyle (int resId, bool force) { }
			public TypedArray ObtainStyledAttributes (int [] attrs) => new TypedArray (resources, null, attrs);
			/// <summary>
			/// The style resource is ignored in this stub, unlike Android, which fills attributes
			/// the style defines; only defaults come back here.
			/// </summary>
			public TypedArray ObtainStyledAttributes (int resId, int [] attrs) => new TypedArray (resources, null, attrs);
			/// <summary>
			/// The default style attribute and resource are ignored in this stub, unlike Android,
			/// which falls back to them for attributes the layout element leaves out.
			/// </summary>
			public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs, int defStyleAttr, int defStyleRes) => new TypedArray (resources, set, attrs);
			/// <summary>
			/// This stub always answers false and leaves outValue untouched, unlike Android, which
			/// fills outValue and returns true when the theme defines the attribute.
			/// </summary>
			public bool ResolveAttribute (int resid, TypedValue outValue, bool resolveRefs) => false;
		}

		[Register ("android/content/res/Resources$NotFoundException", DoNotGenerateAcw = true)]
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException () { }
			public NotFoundException (string name) : base (name) { }
		}
	}

	/// <summary>The attributes of one layout element, addressed by a styleable's indexes; missing ones answer the defaults.</summary>
	[Register ("android/content/res/TypedArray", DoNotGenerateAcw = true)]
	public class TypedArray : Java.Lang.Object
	{
		readonly Resources resources;
		readonly string [] values;

		internal TypedArray (Resources resources, IAttributeSet set, int [] attrs)
		{
			this.resources = resources;
			attrs = attrs ?? new int [0];
			values = new string [attrs.Length];
			var xml = set as XmlAttributeSet;
			for (int i = 0; i < attrs.Length; i++) {
				var name = AppResources.NameOf (attrs [i]) ?? Android.Resource.NameOf (attrs [i]);
				if (name != null && xml != null)
					values [i] = xml.Get (name.Substring (name.LastIndexOf ('/') + 1), name.StartsWith ("android:", StringComparison.Ordinal));
			}
		}

		public int Length () => values.Length;
		public int IndexCount => values.Count (v => v != null);
		public bool HasValue (int index) => index >= 0 && index < values.Length && values [index] != null;
		string Raw (int index) => HasValue (index) ? values [index] : null;
		string Resolved (int index) => AppResources.Resolve (Raw (index));

		public string GetString (int index) => Resolved (index);
		public string GetText (int index) => Raw (index) == null ? null : Resolved (index);
		public Java.Lang.ICharSequence GetTextFormatted (int index) => Raw (index) == null ? null : new Java.Lang.String (Resolved (index));
		public string GetNonResourceString (int index) => Raw (index);
		public bool GetBoolean (int index, bool defValue) => Raw (index) == null ? defValue : Resolved (index) == "true";
		public int GetInt (int index, int defValue) => int.TryParse (Resolved (index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defValue;
		public int GetInteger (int index, int defValue) => GetInt (index, defValue);
		public float GetFloat (int index, float defValue) => float.TryParse (Resolved (index), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defValue;
		public Color GetColor (int index, Color defValue) => Raw (index) == null ? defValue : new Color (AppResources.ParseColor (Resolved (index)));
		public Color GetColor (int index, int defValue) => GetColor (index, new Color (defValue));
		public ColorStateList GetColorStateList (int index) => Raw (index) == null ? null : ColorStateList.ValueOf (GetColor (index, Color.Black));
		public float GetDimension (int index, float defValue) => Raw (index) == null ? defValue : AppResources.Dimension (Resolved (index), resources.DisplayMetrics);
		/// <summary>
		/// Unlike Android, this stub has no minimum of one pixel for a small nonzero value, so 0.3
		/// gives 0 here and 1 in Android. It also rounds negatives toward zero.
		/// </summary>
		public int GetDimensionPixelSize (int index, int defValue) => Raw (index) == null ? defValue : (int) (GetDimension (index, defValue) + 0.5f);
		public int GetDimensionPixelOffset (int index, int defValue) => Raw (index) == null ? defValue : (int) GetDimension (index, defValue);
		public int GetLayoutDimension (int index, int defValue) => Raw (index) == null ? defValue : AppResources.LayoutSize (Raw (index), resources.DisplayMetrics);
		public int GetResourceId (int index, int defValue) => Raw (index) == null ? defValue : AppResources.IdOfReference (Raw (index)) is int id && id != 0 ? id : defValue;
		public Graphics.Drawables.Drawable GetDrawable (int index)
		{
			var id = GetResourceId (index, 0);
			if (id != 0)
				return AppResources.Drawable (id);
			return Raw (index) != null && Raw (index).StartsWith ("#", StringComparison.Ordinal) ? new Graphics.Drawables.ColorDrawable (new Color (AppResources.ParseColor (Raw (index)))) : null;
		}
		/// <summary>
		/// This stub always gives null, unlike Android, which returns the items of a referenced
		/// array resource.
		/// </summary>
		public Java.Lang.ICharSequence [] GetTextArray (int index) => null;
		public void Recycle () { }
	}

	[Register ("android/content/res/ColorStateList", DoNotGenerateAcw = true)]
	public class ColorStateList : Java.Lang.Object
	{
		readonly int [][] states;
		readonly int [] colors;
		public ColorStateList (int [][] states, int [] colors) { this.states = states; this.colors = colors; }
		public static ColorStateList ValueOf (Color color) => new ColorStateList (new [] { new int [0] }, new [] { color.ToArgb () });
		/// <summary>
		/// Unlike Android, this stub gives the last color, or 0 for an empty list. Android gives
		/// the color of the first empty state set, else the first color, and red when empty.
		/// </summary>
		public int DefaultColor => colors.Length > 0 ? colors [colors.Length - 1] : 0;
		/// <summary>
		/// This stub counts state sets instead. Android reports stateful when the first state set
		/// is not empty, so a single non-empty set is stateful there but not here.
		/// </summary>
		public bool IsStateful => states.Length > 1;
		public int GetColorForState (int [] stateSet, int defaultColor)
		{
			for (int i = 0; i < states.Length; i++)
				if (states [i].All (s => s > 0 ? stateSet?.Contains (s) == true : stateSet?.Contains (-s) != true))
					return colors [i];
			return defaultColor;
		}
		public override string ToString () => "ColorStateList{" + string.Join (",", colors.Select (c => "#" + c.ToString ("x8"))) + "}";
	}

	/// <summary>The app's Assets/ folder (shipped inside the resource designer assembly).</summary>
	[Register ("android/content/res/AssetManager", DoNotGenerateAcw = true)]
	public sealed class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager ();
		AssetManager () { }

		public Stream Open (string fileName) => Open (fileName, Access.Streaming);
		public Stream Open (string fileName, Access accessMode)
			=> AppResources.OpenAsset (fileName) ?? throw new Java.IO.FileNotFoundException (fileName);
		public AssetFileDescriptor OpenFd (string fileName) => new AssetFileDescriptor (fileName);

		/// <summary>The names directly under a folder of Assets/ ("" for the top).</summary>
		public string [] List (string path) => AppResources.ListAssets (path);
		public void Close () { }

		public enum Access
		{
			Unknown = 0,
			Random = 1,
			Streaming = 2,
			Buffer = 3,
		}
	}

	[Register ("android/content/res/AssetFileDescriptor", DoNotGenerateAcw = true)]
	public sealed class AssetFileDescriptor : Java.Lang.Object
	{
		internal readonly string name;
		internal AssetFileDescriptor (string name) { this.name = name; }
		public long Length => AppResources.OpenAsset (name)?.Length ?? 0;
		public long StartOffset => 0;
		public Stream CreateInputStream () => AppResources.OpenAsset (name);
		public void Close () { }
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		User = 2,
		Behind = 3,
		Sensor = 4,
		Nosensor = 5,
		SensorLandscape = 6,
		SensorPortrait = 7,
		ReverseLandscape = 8,
		ReversePortrait = 9,
		FullSensor = 10,
		UserLandscape = 11,
		UserPortrait = 12,
		FullUser = 13,
		Locked = 14,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
		SingleInstancePerTask = 4,
	}

	[Flags]
	public enum ConfigChanges
	{
		Mcc = 1,
		Mnc = 2,
		Locale = 4,
		Touchscreen = 8,
		Keyboard = 16,
		KeyboardHidden = 32,
		Navigation = 64,
		Orientation = 128,
		ScreenLayout = 256,
		UiMode = 512,
		ScreenSize = 1024,
		SmallestScreenSize = 2048,
		Density = 4096,
		LayoutDirection = 8192,
		ColorMode = 16384,
		FontScale = 0x40000000,
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1,
		Receivers = 2,
		Services = 4,
		Providers = 8,
		Instrumentation = 16,
		IntentFilters = 32,
		Signatures = 64,
		MetaData = 128,
		GidS = 256,
		SharedLibraryFiles = 1024,
		UriPermissionPatterns = 2048,
		Permissions = 4096,
		Configurations = 16384,
		SigningCertificates = 0x8000000,
	}

	[Flags]
	public enum PackageInfoFlagsLong : long
	{
		None = 0,
	}

	[Register ("android/content/pm/Signature", DoNotGenerateAcw = true)]
	public class Signature : Java.Lang.Object
	{
		readonly byte [] bytes;
		public Signature (byte [] signature) { bytes = signature ?? new byte [0]; }
		public Signature (string text) { bytes = Convert.FromHexString (text); }
		public byte [] ToByteArray () => (byte []) bytes.Clone ();
		public string ToCharsString () => Convert.ToHexString (bytes).ToLowerInvariant ();
	}

	[Register ("android/content/pm/PackageItemInfo", DoNotGenerateAcw = true)]
	public class PackageItemInfo : Java.Lang.Object
	{
		public string Name { get; set; }
		public string PackageName { get; set; }
		public Android.OS.Bundle MetaData { get; set; } = new Android.OS.Bundle ();
	}

	[Register ("android/content/pm/ApplicationInfo", DoNotGenerateAcw = true)]
	public class ApplicationInfo : PackageItemInfo
	{
		public string DataDir { get; set; }
		public string SourceDir { get; set; }
		public string NativeLibraryDir { get; set; } = AppContext.BaseDirectory;
		public int TargetSdkVersion { get; set; } = 34;
		public ApplicationInfoFlags Flags { get; set; }
	}

	[Flags]
	public enum ApplicationInfoFlags
	{
		Debuggable = 2,
	}

	[Register ("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
		public long LongVersionCode { get; set; }
		public long FirstInstallTime { get; set; }
		public long LastUpdateTime { get; set; }
		public ApplicationInfo ApplicationInfo { get; set; }
		public IList<Signature> Signatures { get; set; } = new List<Signature> ();
		public SigningInfo SigningInfo { get; set; }
	}

	[Register ("android/content/pm/SigningInfo", DoNotGenerateAcw = true)]
	public sealed class SigningInfo : Java.Lang.Object
	{
		/// <summary>
		/// This stub always returns an empty array, unlike Android, which returns the certificates
		/// that signed the package.
		/// </summary>
		public Signature [] GetApkContentsSigners () => new Signature [0];
	}

	[Register ("android/content/pm/ResolveInfo", DoNotGenerateAcw = true)]
	public class ResolveInfo : Java.Lang.Object
	{
	}

	/// <summary>Knows this app only (its manifest's package, version and permissions) and this machine's features.</summary>
	[Register ("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager ();
		protected PackageManager () { }

		public const string FeatureTelephony = "android.hardware.telephony";
		public const string FeatureTelephonyCdma = "android.hardware.telephony.cdma";
		public const string FeatureTelephonyGsm = "android.hardware.telephony.gsm";
		public const string FeatureBluetooth = "android.hardware.bluetooth";
		public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraAny = "android.hardware.camera.any";
		public const string FeatureWifi = "android.hardware.wifi";
		public const string FeatureLocationGps = "android.hardware.location.gps";
		public const string FeatureSensorAccelerometer = "android.hardware.sensor.accelerometer";

		/// <summary>
		/// This stub reports every feature as missing, unlike Android, which answers from the
		/// device's feature list.
		/// </summary>
		public virtual bool HasSystemFeature (string name) => false;

		public virtual PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			if (packageName != Platform.PackageName)
				throw new NameNotFoundException (packageName);
			return new PackageInfo {
				PackageName = packageName, VersionName = Platform.VersionName, VersionCode = Platform.VersionCode, LongVersionCode = Platform.VersionCode,
				ApplicationInfo = new ApplicationInfo { PackageName = packageName, DataDir = Platform.DataPath },
			};
		}

		public virtual PackageInfo GetPackageInfo (string packageName, int flags) => GetPackageInfo (packageName, (PackageInfoFlags) flags);
		/// <summary>Reads an APK file's manifest (AndroidManifest.xml inside the zip; a binary manifest is not decoded: null).</summary>
		public virtual PackageInfo GetPackageArchiveInfo (string archiveFilePath, PackageInfoFlags flags)
		{
			try {
				using (var zip = System.IO.Compression.ZipFile.OpenRead (archiveFilePath)) {
					var entry = zip.GetEntry ("AndroidManifest.xml");
					if (entry == null)
						return null;
					using (var s = entry.Open ()) {
						var doc = System.Xml.Linq.XDocument.Load (s);
						return new PackageInfo { PackageName = (string) doc.Root.Attribute ("package"), VersionName = (string) doc.Root.Attribute (System.Xml.Linq.XNamespace.Get ("http://schemas.android.com/apk/res/android") + "versionName") };
					}
				}
			} catch (System.Exception e) when (e is IOException || e is System.IO.InvalidDataException || e is System.Xml.XmlException || e is UnauthorizedAccessException) {
				return null;
			}
		}

		public virtual PackageInfo GetPackageArchiveInfo (string archiveFilePath, int flags) => GetPackageArchiveInfo (archiveFilePath, (PackageInfoFlags) flags);

		public virtual ApplicationInfo GetApplicationInfo (string packageName, PackageInfoFlags flags) => GetPackageInfo (packageName, flags).ApplicationInfo;
		public virtual Intent GetLaunchIntentForPackage (string packageName) => packageName == Platform.PackageName ? new Intent (Intent.ActionMain) : null;
		/// <summary>
		/// This stub always returns an empty list, unlike Android, which lists the activities that
		/// match the intent.
		/// </summary>
		public virtual IList<ResolveInfo> QueryIntentActivities (Intent intent, PackageInfoFlags flags) => new List<ResolveInfo> ();
		public virtual Permission CheckPermission (string permName, string pkgName) => Platform.CheckPermission (permName);
		public virtual void SetComponentEnabledSetting (ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags) { }

		[Register ("android/content/pm/PackageManager$NameNotFoundException", DoNotGenerateAcw = true)]
		public class NameNotFoundException : Android.Util.AndroidException
		{
			public NameNotFoundException () { }
			public NameNotFoundException (string name) : base (name) { }
		}
	}

	[Flags]
	public enum ComponentEnableOption
	{
		DontKillApp = 1,
		SynchronousEnable = 0,
	}
}
