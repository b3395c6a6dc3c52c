// Stand-in for the device-facing parts of Mono.Android: Android.Net (Uri; connectivity answered from this machine's
// network interfaces), Android.Net.Wifi, Android.Locations (no GPS fix), Android.Media (ExifInterface reads JPEG
// EXIF orientation/GPS; MediaPlayer/MediaScanner accept calls), Android.Hardware (no camera), Android.Telephony
// (no SIM), Android.Bluetooth (an adapter that is on and finds nothing), Android.Webkit, Android.Provider,
// Android.Accounts, Android.Icu, Android.Manifest, and the system-service lookup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidStandIn;

namespace AndroidStandIn
{
	/// <summary>Context.GetSystemService: one manager per service name.</summary>
	static class SystemServices
	{
		static readonly Dictionary<string, Java.Lang.Object> singletons = new Dictionary<string, Java.Lang.Object> ();

		internal static Java.Lang.Object Get (Context context, string name)
		{
			switch (name) {
			case Context.LayoutInflaterService: return Android.Views.LayoutInflater.Create (context);
			case Context.InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
			case Context.NotificationService: return NotificationManager.Instance;
			case Context.AlarmService: return AlarmManager.Instance;
			case Context.WindowService: return Android.Views.WindowManagerImpl.Instance;
			}
			lock (singletons) {
				if (singletons.TryGetValue (name, out var s))
					return s;
				Java.Lang.Object created;
				switch (name) {
				case Context.ConnectivityService: created = new Android.Net.ConnectivityManager (); break;
				case Context.WifiService: created = new Android.Net.Wifi.WifiManager (); break;
				case Context.LocationService: created = new Android.Locations.LocationManager (); break;
				case Context.BluetoothService: created = new Android.Bluetooth.BluetoothManager (); break;
				case Context.PowerService: created = new PowerManager (); break;
				case Context.KeyguardService: created = new KeyguardManager (); break;
				case Context.ActivityService: created = new ActivityManager (); break;
				case Context.TelephonyService: created = new Android.Telephony.TelephonyManager (); break;
				case Context.CameraService: created = new Android.Hardware.Camera2.CameraManager (); break;
				case Context.VibratorService: created = new Vibrator (); break;
				case Context.ClipboardService: created = new ClipboardManager (); break;
				case Context.AudioService: created = new Android.Media.AudioManager (); break;
				case Context.SensorService: created = new Android.Hardware.SensorManager (); break;
				default: return null;
				}
				singletons [name] = created;
				return created;
			}
		}
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
			public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
			public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
			public const string Bluetooth = "android.permission.BLUETOOTH";
			public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
			public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
			public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
			public const string Camera = "android.permission.CAMERA";
			public const string ChangeWifiState = "android.permission.CHANGE_WIFI_STATE";
			public const string ChangeNetworkState = "android.permission.CHANGE_NETWORK_STATE";
			public const string Internet = "android.permission.INTERNET";
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
			public const string RecordAudio = "android.permission.RECORD_AUDIO";
			public const string Vibrate = "android.permission.VIBRATE";
			public const string WakeLock = "android.permission.WAKE_LOCK";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string ReceiveBootCompleted = "android.permission.RECEIVE_BOOT_COMPLETED";
			public const string ForegroundService = "android.permission.FOREGROUND_SERVICE";
		}
	}
}

namespace Android.Net
{
	/// <summary>An RFC 2396 URI (file, content, http ...).</summary>
	[Register ("android/net/Uri", DoNotGenerateAcw = true)]
	public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable, Java.Lang.IComparable
	{
		sealed class Parsed : Uri
		{
			public Parsed (string s) : base (s) { }
		}

		readonly string text;
		protected Uri (string text) { this.text = text ?? ""; }

		public static readonly Uri Empty = new Parsed ("");
		public static Uri Parse (string uriString) => new Parsed (uriString ?? throw new Java.Lang.NullPointerException ("uriString"));
		/// <summary>
		/// The path goes into the text as given, so a space or '#' stays raw in ToString; Android's
		/// Uri.fromFile percent-encodes the path.
		/// </summary>
		public static Uri FromFile (Java.IO.File file) => new Parsed ("file://" + file.AbsolutePath);
		public static Uri WithAppendedPath (Uri baseUri, string pathSegment) => new Parsed (baseUri.text.TrimEnd ('/') + "/" + System.Uri.EscapeDataString (pathSegment));
		public static string Encode (string s) => System.Uri.EscapeDataString (s ?? "");
		public static string Decode (string s) => System.Uri.UnescapeDataString (s ?? "");

		int SchemeEnd => text.IndexOf (':') is int i && i > 0 && text.Substring (0, i).All (c => char.IsLetterOrDigit (c) || c == '+' || c == '-' || c == '.') ? i : -1;
		public string Scheme => SchemeEnd > 0 ? text.Substring (0, SchemeEnd) : null;
		public string SchemeSpecificPart => SchemeEnd > 0 ? text.Substring (SchemeEnd + 1) : text;
		public bool IsAbsolute => Scheme != null;
		public bool IsRelative => Scheme == null;
		public bool IsHierarchical => !IsAbsolute || SchemeSpecificPart.StartsWith ("/", StringComparison.Ordinal);

		string AfterScheme => SchemeSpecificPart.Split ('#') [0];
		string Authority_ => AfterScheme.StartsWith ("//", StringComparison.Ordinal) ? AfterScheme.Substring (2).Split ('/', '?') [0] : null;
		public string Authority => Authority_;
		public string EncodedAuthority => Authority_;
		public string Host => Authority_?.Split ('@').Last ().Split (':') [0];
		public int Port => Authority_ != null && Authority_.Split ('@').Last ().Split (':') is var p && p.Length > 1 && int.TryParse (p [1], out var port) ? port : -1;
		public string EncodedPath {
			get {
				var s = AfterScheme;
				if (s.StartsWith ("//", StringComparison.Ordinal)) {
					int slash = s.IndexOf ('/', 2);
					s = slash < 0 ? "" : s.Substring (slash);
				}
				return s.Split ('?') [0];
			}
		}
		public string Path => Decode (EncodedPath);
		public string EncodedQuery => AfterScheme.Contains ('?') ? AfterScheme.Substring (AfterScheme.IndexOf ('?') + 1) : null;
		public string Query => EncodedQuery == null ? null : Decode (EncodedQuery);
		public string Fragment => text.Contains ('#') ? Decode (text.Substring (text.IndexOf ('#') + 1)) : null;
		public string LastPathSegment => PathSegments.LastOrDefault ();
		public IList<string> PathSegments => Path.Split ('/', StringSplitOptions.RemoveEmptyEntries).ToList ();
		public string GetQueryParameter (string key)
		{
			foreach (var kv in (EncodedQuery ?? "").Split ('&')) {
				var p = kv.Split ('=');
				if (Decode (p [0]) == key)
					return p.Length > 1 ? Decode (p [1].Replace ('+', ' ')) : "";
			}
			return null;
		}
		public Builder BuildUpon () => new Builder (text);
		public int CompareTo (Java.Lang.Object other) => string.CompareOrdinal (text, other?.ToString ());
		public int DescribeContents () => 0;
		/// <summary>
		/// Nothing is written to the parcel here, unlike Android, which writes the Uri's text so
		/// that it can be read back. The other WriteToParcel methods in this file are empty in the
		/// same way.
		/// </summary>
		public void WriteToParcel (Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }
		public override string ToString () => text;
		public override bool Equals (object obj) => obj is Uri u && u.text == text;
		public override int GetHashCode () => text.GetHashCode ();

		[Register ("android/net/Uri$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			string scheme, authority, path = "", query;
			public Builder () { }
			internal Builder (string text)
			{
				var u = Parse (text);
				scheme = u.Scheme; authority = u.Authority; path = u.EncodedPath; query = u.EncodedQuery;
			}
			public Builder Scheme (string s) { scheme = s; return this; }
			public Builder Authority (string a) { authority = a; return this; }
			public Builder Path (string p) { path = p; return this; }
			public Builder AppendPath (string segment) { path = path.TrimEnd ('/') + "/" + Encode (segment); return this; }
			public Builder AppendEncodedPath (string segment) { path = path.TrimEnd ('/') + "/" + segment; return this; }
			public Builder AppendQueryParameter (string key, string value) { query = (query == null ? "" : query + "&") + Encode (key) + "=" + Encode (value); return this; }
			public Uri Build () => Parse ((scheme != null ? scheme + ":" : "") + (authority != null ? "//" + authority : "") + path + (query != null ? "?" + query : ""));
		}
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1,
		MobileMms = 2,
		MobileSupl = 3,
		MobileDun = 4,
		MobileHipri = 5,
		Wimax = 6,
		Bluetooth = 7,
		Dummy = 8,
		Ethernet = 9,
		Vpn = 17,
	}

	public enum NetCapability
	{
		Mms = 0, Supl = 1, Dun = 2, Fota = 3, Ims = 4, Cbs = 5, WifiP2p = 6, Ia = 7, Rcs = 8, Xcap = 9, Eims = 10,
		NotMetered = 11, Internet = 12, NotRestricted = 13, Trusted = 14, NotVpn = 15, Validated = 16, CaptivePortal = 17,
		NotRoaming = 18, Foreground = 19, NotCongested = 20, NotSuspended = 21,
	}

	public enum TransportType
	{
		Cellular = 0,
		Wifi = 1,
		Bluetooth = 2,
		Ethernet = 3,
		Vpn = 4,
		WifiAware = 5,
		Lowpan = 6,
	}

	[Register ("android/net/NetworkInfo", DoNotGenerateAcw = true)]
	public class NetworkInfo : Java.Lang.Object, Android.OS.IParcelable
	{
		internal NetworkInfo (bool connected) { IsConnected = connected; }

		public bool IsConnected { get; }
		public bool IsConnectedOrConnecting => IsConnected;
		public bool IsAvailable => IsConnected;
		public bool IsRoaming => false;
		/// <summary>
		/// The type is always Wifi and TypeName is always "WIFI", whichever interface is up.
		/// Android reports the transport that is actually in use, such as Mobile or Ethernet.
		/// </summary>
		public ConnectivityType Type => ConnectivityType.Wifi;
		public int Subtype => 0;
		public string TypeName => "WIFI";
		public string SubtypeName => "";
		public string ExtraInfo => null;
		public DetailedState GetDetailedState () => IsConnected ? DetailedState.Connected : DetailedState.Disconnected;
		public State GetState () => IsConnected ? State.Connected : State.Disconnected;
		public int DescribeContents () => 0;
		public void WriteToParcel (Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }

		[Register ("android/net/NetworkInfo$DetailedState", DoNotGenerateAcw = true)]
		public sealed class DetailedState : Java.Lang.Object
		{
			readonly string name;
			DetailedState (string name) { this.name = name; }
			public static DetailedState Idle { get; } = new DetailedState ("IDLE");
			public static DetailedState Scanning { get; } = new DetailedState ("SCANNING");
			public static DetailedState Connecting { get; } = new DetailedState ("CONNECTING");
			public static DetailedState Authenticating { get; } = new DetailedState ("AUTHENTICATING");
			public static DetailedState ObtainingIpaddr { get; } = new DetailedState ("OBTAINING_IPADDR");
			public static DetailedState Connected { get; } = new DetailedState ("CONNECTED");
			public static DetailedState Suspended { get; } = new DetailedState ("SUSPENDED");
			public static DetailedState Disconnecting { get; } = new DetailedState ("DISCONNECTING");
			public static DetailedState Disconnected { get; } = new DetailedState ("DISCONNECTED");
			public static DetailedState Failed { get; } = new DetailedState ("FAILED");
			public static DetailedState Blocked { get; } = new DetailedState ("BLOCKED");
			public static DetailedState VerifyingPoorLink { get; } = new DetailedState ("VERIFYING_POOR_LINK");
			public static DetailedState CaptivePortalCheck { get; } = new DetailedState ("CAPTIVE_PORTAL_CHECK");
			public override string ToString () => name;
		}

		[Register ("android/net/NetworkInfo$State", DoNotGenerateAcw = true)]
		public sealed class State : Java.Lang.Object
		{
			State () { }
			public static State Connecting { get; } = new State ();
			public static State Connected { get; } = new State ();
			public static State Suspended { get; } = new State ();
			public static State Disconnecting { get; } = new State ();
			public static State Disconnected { get; } = new State ();
			public static State Unknown { get; } = new State ();
		}
	}

	[Register ("android/net/Network", DoNotGenerateAcw = true)]
	public class Network : Java.Lang.Object, Android.OS.IParcelable
	{
		internal Network () { }
		public int DescribeContents () => 0;
		public void WriteToParcel (Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }
	}

	[Register ("android/net/NetworkCapabilities", DoNotGenerateAcw = true)]
	public sealed class NetworkCapabilities : Java.Lang.Object
	{
		internal NetworkCapabilities () { }
		public bool HasCapability (NetCapability capability) => capability == NetCapability.Internet || capability == NetCapability.Validated || capability == NetCapability.NotMetered || capability == NetCapability.NotRestricted || capability == NetCapability.Trusted || capability == NetCapability.NotVpn;
		/// <summary>
		/// Only Wifi answers true, even on a wired machine. Android answers for the network's real
		/// transports.
		/// </summary>
		public bool HasTransport (TransportType transportType) => transportType == TransportType.Wifi;
	}

	/// <summary>Connectivity of this machine: connected (over "Wi-Fi") when a network interface is up.</summary>
	[Register ("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
	public class ConnectivityManager : Java.Lang.Object
	{
		public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
		readonly Network network = new Network ();

		internal ConnectivityManager () { }

		static bool Online {
			get {
				try {
					return NetworkInterface.GetIsNetworkAvailable ();
				} catch (NetworkInformationException) {
					return false;
				}
			}
		}

		public NetworkInfo ActiveNetworkInfo => Online ? new NetworkInfo (true) : null;
		public Network ActiveNetwork => Online ? network : null;
		public Network [] GetAllNetworks () => Online ? new [] { network } : new Network [0];
		public NetworkInfo GetNetworkInfo (Network network) => network == null ? null : new NetworkInfo (Online);
		public NetworkInfo GetNetworkInfo (ConnectivityType networkType) => networkType == ConnectivityType.Wifi ? new NetworkInfo (Online) : null;
		public NetworkInfo [] GetAllNetworkInfo () => new [] { new NetworkInfo (Online) };
		public NetworkCapabilities GetNetworkCapabilities (Network network) => network == null ? null : new NetworkCapabilities ();
		public bool IsActiveNetworkMetered => false;
		/// <summary>
		/// Always returns true and binds nothing, whereas Android routes the process's traffic over
		/// the given network.
		/// </summary>
		public bool BindProcessToNetwork (Network network) => true;
		/// <summary>
		/// The callback is not stored, so OnAvailable and OnLost are never called. Android calls
		/// them as networks come and go.
		/// </summary>
		public void RegisterNetworkCallback (NetworkRequest request, NetworkCallback networkCallback) { }
		public void RegisterDefaultNetworkCallback (NetworkCallback networkCallback) { }
		public void UnregisterNetworkCallback (NetworkCallback networkCallback) { }

		[Register ("android/net/ConnectivityManager$NetworkCallback", DoNotGenerateAcw = true)]
		public class NetworkCallback : Java.Lang.Object
		{
			public virtual void OnAvailable (Network network) { }
			public virtual void OnLost (Network network) { }
		}
	}

	[Register ("android/net/NetworkRequest", DoNotGenerateAcw = true)]
	public class NetworkRequest : Java.Lang.Object
	{
		[Register ("android/net/NetworkRequest$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			/// <summary>
			/// The capability is dropped, so every built request is the same empty object.
			/// Android's builder records it.
			/// </summary>
			public Builder AddCapability (NetCapability capability) => this;
			public Builder AddTransportType (TransportType transportType) => this;
			public NetworkRequest Build () => new NetworkRequest ();
		}
	}
}

namespace Android.Net.Wifi
{
	public enum WifiState
	{
		Disabling = 0,
		Disabled = 1,
		Enabling = 2,
		Enabled = 3,
		Unknown = 4,
	}

	[Register ("android/net/wifi/WifiInfo", DoNotGenerateAcw = true)]
	public class WifiInfo : Java.Lang.Object
	{
		internal WifiInfo () { }
		public string SSID => "<unknown ssid>";
		public string BSSID => null;
		public int IpAddress => 0;
		public int Rssi => -127;
		public int NetworkId => -1;
		public string MacAddress => "02:00:00:00:00:00";
	}

	/// <summary>Wi-Fi is on but not associated with a network (there is no radio here).</summary>
	[Register ("android/net/wifi/WifiManager", DoNotGenerateAcw = true)]
	public class WifiManager : Java.Lang.Object
	{
		public const string WifiStateChangedAction = "android.net.wifi.WIFI_STATE_CHANGED";
		public const string NetworkStateChangedAction = "android.net.wifi.STATE_CHANGE";
		public const string ExtraWifiState = "wifi_state";
		public const string ExtraNetworkInfo = "networkInfo";
		public const string ActionPickWifiNetwork = "android.net.wifi.PICK_WIFI_NETWORK";
		public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

		internal WifiManager () { }
		public static WifiManager FromContext (Context context) => (WifiManager) context.GetSystemService (Context.WifiService);
		public bool IsWifiEnabled { get; set; } = true;
		public WifiState WifiState => IsWifiEnabled ? WifiState.Enabled : WifiState.Disabled;
		public WifiInfo ConnectionInfo => new WifiInfo ();
		public DhcpInfo DhcpInfo => new DhcpInfo ();
		public bool SetWifiEnabled (bool enabled) { IsWifiEnabled = enabled; return true; }
		/// <summary>
		/// No scan runs and no SCAN_RESULTS broadcast is sent, so ScanResults stays empty. On
		/// Android a successful scan fills it and sends the broadcast.
		/// </summary>
		public bool StartScan () => true;
		public IList<ScanResult> ScanResults => new List<ScanResult> ();
		public bool Disconnect () => true;
		public bool Reconnect () => true;
	}

	[Register ("android/net/wifi/ScanResult", DoNotGenerateAcw = true)]
	public class ScanResult : Java.Lang.Object
	{
		public string Ssid { get; set; }
		public string Bssid { get; set; }
	}

	[Register ("android/net/DhcpInfo", DoNotGenerateAcw = true)]
	public class DhcpInfo : Java.Lang.Object
	{
		public int Gateway { get; set; }
		public int IpAddress { get; set; }
		public int ServerAddress { get; set; }
	}
}

namespace Android.Locations
{
	public enum Availability
	{
		OutOfService = 0,
		TemporarilyUnavailable = 1,
		Available = 2,
	}

	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Bundle extras);
	}

	[Register ("android/location/Location", DoNotGenerateAcw = true)]
	public class Location : Java.Lang.Object, Android.OS.IParcelable
	{
		public Location (string provider) { Provider = provider; }
		/// <summary>
		/// Bearing and Speed are not copied, so they read 0 on the copy. Android's copy constructor
		/// copies every field.
		/// </summary>
		public Location (Location l) { Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Time = l.Time; Accuracy = l.Accuracy; Altitude = l.Altitude; }
		public string Provider { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
		public float Accuracy { get; set; }
		public float Bearing { get; set; }
		public float Speed { get; set; }
		public long Time { get; set; }
		/// <summary>
		/// Derived from the value: an accuracy of 0 reads as absent. On Android, calling
		/// setAccuracy marks it present whatever the value, and HasAltitude works the same way.
		/// </summary>
		public bool HasAccuracy => Accuracy > 0;
		public bool HasAltitude => Altitude != 0;
		/// <summary>
		/// This is the haversine formula on a sphere of radius 6,371,000 m; Android computes on the
		/// WGS84 ellipsoid. For example, 1° of latitude along a meridian gives 6,371,000 × π / 180
		/// ≈ 111,195 m here.
		/// </summary>
		public float DistanceTo (Location dest)
		{
			double r = 6371000, la1 = Latitude * Math.PI / 180, la2 = dest.Latitude * Math.PI / 180;
			double dla = la2 - la1, dlo = (dest.Longitude - Longitude) * Math.PI / 180;
			double a = Math.Sin (dla / 2) * Math.Sin (dla / 2) + Math.Cos (la1) * Math.Cos (la2) * Math.Sin (dlo / 2) * Math.Sin (dlo / 2);
			return (float) (r * 2 * Math.Atan2 (Math.Sqrt (a), Math.Sqrt (1 - a)));
		}
		public int DescribeContents () => 0;
		public void WriteToParcel (Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }
	}

	/// <summary>Location is on, as on a phone that can search for devices; there is no fix to report.</summary>
	[Register ("android/location/LocationManager", DoNotGenerateAcw = true)]
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";
		public const string PassiveProvider = "passive";
		public const string FusedProvider = "fused";
		public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";
		public const string KeyLocationChanged = "location";

		readonly List<ILocationListener> listeners = new List<ILocationListener> ();
		internal LocationManager () { }

		public bool IsProviderEnabled (string provider) => true;
		public bool IsLocationEnabled => true;
		public IList<string> AllProviders => new List<string> { PassiveProvider };
		public IList<string> GetProviders (bool enabledOnly) => enabledOnly ? new List<string> () : AllProviders;
		/// <summary>
		/// Always null, because no provider ever produces a fix.
		/// </summary>
		public Location GetLastKnownLocation (string provider) => null;
		/// <summary>
		/// The listener is kept but never called back, and a null listener is accepted. Android
		/// throws IllegalArgumentException for a null listener.
		/// </summary>
		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener)
		{
			if (!AllProviders.Contains (provider) && provider != GpsProvider && provider != NetworkProvider)
				throw new Java.Lang.IllegalArgumentException ("provider doesn't exist: " + provider);
			lock (listeners)
				listeners.Add (listener);
		}
		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener, Looper looper) => RequestLocationUpdates (provider, minTime, minDistance, listener);
		public void RequestSingleUpdate (string provider, ILocationListener listener, Looper looper) => RequestLocationUpdates (provider, 0, 0, listener);
		public void RemoveUpdates (ILocationListener listener) { lock (listeners) listeners.Remove (listener); }
	}

	[Register ("android/location/Geocoder", DoNotGenerateAcw = true)]
	public sealed class Geocoder : Java.Lang.Object
	{
		public Geocoder (Context context) { }
		public static bool IsPresent => false;
	}
}

namespace Android.Media
{
	/// <summary>EXIF of a JPEG file: reads the orientation and GPS tags, keeps set attributes, SaveAttributes writes an
	/// APP1 segment with them back into the file.</summary>
	[Register ("android/media/ExifInterface", DoNotGenerateAcw = true)]
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		public const string TagGpsLatitude = "GPSLatitude";
		public const string TagGpsLatitudeRef = "GPSLatitudeRef";
		public const string TagGpsLongitude = "GPSLongitude";
		public const string TagGpsLongitudeRef = "GPSLongitudeRef";
		public const string TagGpsAltitude = "GPSAltitude";
		public const string TagDatetime = "DateTime";
		public const string TagMake = "Make";
		public const string TagModel = "Model";
		public const string TagImageWidth = "ImageWidth";
		public const string TagImageLength = "ImageLength";
		public const string TagUserComment = "UserComment";
		public const int OrientationNormal = 1, OrientationRotate90 = 6, OrientationRotate180 = 3, OrientationRotate270 = 8, OrientationUndefined = 0;

		readonly string path;
		/// <summary>
		/// Only the tags listed in ExifWriter's two maps are read from the file. Any other tag,
		/// including UserComment, reads null unless it was set, whereas Android's ExifInterface
		/// reads every standard tag.
		/// </summary>
		readonly Dictionary<string, string> attributes = new Dictionary<string, string> ();

		public ExifInterface (string filename)
		{
			path = filename ?? throw new Java.Lang.NullPointerException ("filename cannot be null");
			if (!File.Exists (filename))
				throw new Java.IO.FileNotFoundException (filename);
			Read (File.ReadAllBytes (filename));
		}

		public ExifInterface (Stream inputStream)
		{
			var ms = new MemoryStream ();
			inputStream.CopyTo (ms);
			Read (ms.ToArray ());
		}

		public string GetAttribute (string tag) => attributes.TryGetValue (tag, out var v) ? v : null;
		public int GetAttributeInt (string tag, int defaultValue) => int.TryParse (GetAttribute (tag), out var v) ? v : defaultValue;
		public double GetAttributeDouble (string tag, double defaultValue) => double.TryParse (GetAttribute (tag), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public void SetAttribute (string tag, string value) { if (value == null) attributes.Remove (tag); else attributes [tag] = value; }

		/// <summary>Latitude and longitude in degrees, from the GPS tags ("d/1,m/1,s/1000" and N/S, E/W).</summary>
		public bool GetLatLong (float [] output)
		{
			var lat = Dms (GetAttribute (TagGpsLatitude));
			var lon = Dms (GetAttribute (TagGpsLongitude));
			if (lat == null || lon == null)
				return false;
			output [0] = (float) (GetAttribute (TagGpsLatitudeRef) == "S" ? -lat.Value : lat.Value);
			output [1] = (float) (GetAttribute (TagGpsLongitudeRef) == "W" ? -lon.Value : lon.Value);
			return true;
		}

		public double [] LatLong {
			get {
				var o = new float [2];
				return GetLatLong (o) ? new double [] { o [0], o [1] } : null;
			}
		}

		static double? Dms (string v)
		{
			if (v == null)
				return null;
			var parts = v.Split (',');
			if (parts.Length != 3)
				return null;
			double r = 0, scale = 1;
			foreach (var p in parts) {
				var q = p.Split ('/');
				if (!double.TryParse (q [0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var num))
					return null;
				double den = q.Length > 1 && double.TryParse (q [1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 1;
				r += num / den / scale;
				scale *= 60;
			}
			return r;
		}

		/// <summary>Writes the attributes into the file as an EXIF APP1 segment (the old one is replaced).</summary>
		public void SaveAttributes ()
		{
			if (path == null)
				throw new Java.IO.IOException ("ExifInterface does not support saving attributes for the current input.");
			var data = File.ReadAllBytes (path);
			if (data.Length < 2 || data [0] != 0xff || data [1] != 0xd8)
				throw new Java.IO.IOException ("ExifInterface only supports saving attributes on JPEG formats.");
			var rest = new MemoryStream ();
			int i = 2;
			while (i + 4 <= data.Length && data [i] == 0xff && data [i + 1] == 0xe1) {
				int len = (data [i + 2] << 8) | data [i + 3];
				i += 2 + len;
			}
			rest.Write (data, i, data.Length - i);
			// The new segment holds only the attributes that are in ExifWriter's maps. The
			// replaced APP1's other tags and its thumbnail are not carried over, and UserComment
			// is not written. Android rewrites all attributes it holds.
			var app1 = ExifWriter.Build (attributes);
			using (var f = File.Create (path)) {
				f.Write (new byte [] { 0xff, 0xd8 });
				f.Write (app1);
				rest.Position = 0;
				rest.CopyTo (f);
			}
		}

		void Read (byte [] d)
		{
			var tags = ExifWriter.Parse (d);
			foreach (var kv in tags)
				attributes [kv.Key] = kv.Value;
		}
	}

	/// <summary>A small EXIF (TIFF) reader/writer for the ASCII, SHORT and RATIONAL tags above.</summary>
	static class ExifWriter
	{
		static readonly Dictionary<ushort, string> ifd0 = new Dictionary<ushort, string> { [0x0112] = "Orientation", [0x010f] = "Make", [0x0110] = "Model", [0x0132] = "DateTime", [0x0100] = "ImageWidth", [0x0101] = "ImageLength" };
		static readonly Dictionary<ushort, string> gps = new Dictionary<ushort, string> { [1] = "GPSLatitudeRef", [2] = "GPSLatitude", [3] = "GPSLongitudeRef", [4] = "GPSLongitude", [6] = "GPSAltitude" };

		internal static Dictionary<string, string> Parse (byte [] d)
		{
			var result = new Dictionary<string, string> ();
			int i = 2;
			while (d.Length > 4 && d [0] == 0xff && d [1] == 0xd8 && i + 4 <= d.Length && d [i] == 0xff) {
				int len = (d [i + 2] << 8) | d [i + 3];
				if (d [i + 1] == 0xe1 && i + 10 <= d.Length && d [i + 4] == (byte) 'E' && d [i + 5] == (byte) 'x') {
					try {
						ReadTiff (d, i + 10, result);
					} catch (IndexOutOfRangeException) {
					} catch (ArgumentException) {
					}
					break;
				}
				if (d [i + 1] == 0xda)
					break;
				i += 2 + len;
			}
			return result;
		}

		static void ReadTiff (byte [] d, int t, Dictionary<string, string> result)
		{
			bool le = d [t] == (byte) 'I';
			int U16 (int o) => le ? d [t + o] | (d [t + o + 1] << 8) : (d [t + o] << 8) | d [t + o + 1];
			int U32 (int o) => le ? d [t + o] | (d [t + o + 1] << 8) | (d [t + o + 2] << 16) | (d [t + o + 3] << 24) : (d [t + o] << 24) | (d [t + o + 1] << 16) | (d [t + o + 2] << 8) | d [t + o + 3];
			void Ifd (int off, Dictionary<ushort, string> names)
			{
				int n = U16 (off);
				for (int k = 0; k < n; k++) {
					int e = off + 2 + k * 12;
					ushort tag = (ushort) U16 (e);
					int type = U16 (e + 2), count = U32 (e + 4);
					if (names == ifd0 && tag == 0x8825) {
						Ifd (U32 (e + 8), gps);
						continue;
					}
					if (!names.TryGetValue (tag, out var name))
						continue;
					int size = type == 5 ? 8 * count : type == 3 ? 2 * count : type == 4 ? 4 * count : count;
					int v = size <= 4 ? e + 8 : U32 (e + 8);
					switch (type) {
					case 2: result [name] = System.Text.Encoding.ASCII.GetString (d, t + v, Math.Max (0, count - 1)); break;
					case 3: result [name] = U16 (v).ToString (); break;
					case 4: result [name] = U32 (v).ToString (); break;
					case 5: result [name] = string.Join (",", Enumerable.Range (0, count).Select (j => (uint) U32 (v + j * 8) + "/" + (uint) U32 (v + j * 8 + 4))); break;
					}
				}
			}
			Ifd (U32 (4), ifd0);
		}

		internal static byte [] Build (Dictionary<string, string> attrs)
		{
			var main = attrs.Where (a => ifd0.ContainsValue (a.Key)).ToList ();
			var g = attrs.Where (a => gps.ContainsValue (a.Key)).ToList ();
			var tiff = new List<byte> { (byte) 'M', (byte) 'M', 0, 42, 0, 0, 0, 8 };
			void Put16 (List<byte> b, int v) { b.Add ((byte) (v >> 8)); b.Add ((byte) v); }
			void Put32 (List<byte> b, int v) { b.Add ((byte) (v >> 24)); b.Add ((byte) (v >> 16)); b.Add ((byte) (v >> 8)); b.Add ((byte) v); }
			byte [] WriteIfd (int start, List<KeyValuePair<string, string>> items, Dictionary<ushort, string> names, int gpsOffset)
			{
				var entries = items.Select (a => (tag: names.First (n => n.Value == a.Key).Key, value: a.Value)).OrderBy (e => e.tag).ToList ();
				int count = entries.Count + (gpsOffset > 0 ? 1 : 0);
				var head = new List<byte> ();
				var data = new List<byte> ();
				int dataStart = start + 2 + count * 12 + 4;
				Put16 (head, count);
				foreach (var e in entries) {
					Put16 (head, e.tag);
					if (e.tag == 0x0112 || e.tag == 0x0100 || e.tag == 0x0101) {
						Put16 (head, 3); Put32 (head, 1); Put16 (head, int.TryParse (e.value, out var sv) ? sv : 0); Put16 (head, 0);
					} else if (e.value.Contains ('/')) {
						var rs = e.value.Split (',');
						Put16 (head, 5); Put32 (head, rs.Length); Put32 (head, dataStart + data.Count);
						foreach (var r in rs) {
							var q = r.Split ('/');
							Put32 (data, (int) uint.Parse (q [0].Trim ()));
							Put32 (data, q.Length > 1 ? (int) uint.Parse (q [1].Trim ()) : 1);
						}
					} else {
						var bytes = System.Text.Encoding.ASCII.GetBytes (e.value + "\0");
						Put16 (head, 2); Put32 (head, bytes.Length);
						if (bytes.Length <= 4) {
							head.AddRange (bytes);
							for (int p = bytes.Length; p < 4; p++) head.Add (0);
						} else {
							Put32 (head, dataStart + data.Count);
							data.AddRange (bytes);
						}
					}
				}
				if (gpsOffset > 0) {
					Put16 (head, 0x8825); Put16 (head, 4); Put32 (head, 1); Put32 (head, gpsOffset);
				}
				Put32 (head, 0);
				head.AddRange (data);
				return head.ToArray ();
			}
			var firstSize = WriteIfd (8, main, ifd0, g.Count > 0 ? 1 : 0).Length;
			var first = WriteIfd (8, main, ifd0, g.Count > 0 ? 8 + firstSize : 0);
			tiff.AddRange (first);
			if (g.Count > 0)
				tiff.AddRange (WriteIfd (8 + first.Length, g, gps, 0));
			var seg = new List<byte> { 0xff, 0xe1 };
			int len = 2 + 6 + tiff.Count;
			seg.Add ((byte) (len >> 8)); seg.Add ((byte) len);
			seg.AddRange (new byte [] { (byte) 'E', (byte) 'x', (byte) 'i', (byte) 'f', 0, 0 });
			seg.AddRange (tiff);
			return seg.ToArray ();
		}
	}

	[Register ("android/media/MediaScannerConnection", DoNotGenerateAcw = true)]
	public class MediaScannerConnection : Java.Lang.Object
	{
		public interface IOnScanCompletedListener : IJavaObject
		{
			void OnScanCompleted (string path, Android.Net.Uri uri);
		}

		/// <summary>There is no media store to index the files: each listener hears "scanned" at once.</summary>
		public static void ScanFile (Context context, string [] paths, string [] mimeTypes, IOnScanCompletedListener callback)
		{
			if (paths == null || callback == null)
				return;
			foreach (var p in paths)
				callback.OnScanCompleted (p, Android.Net.Uri.Parse ("file://" + p));
		}
	}

	[Register ("android/media/AudioAttributes", DoNotGenerateAcw = true)]
	public sealed class AudioAttributes : Java.Lang.Object
	{
	}

	[Register ("android/media/AudioManager", DoNotGenerateAcw = true)]
	public class AudioManager : Java.Lang.Object
	{
		internal AudioManager () { }
		/// <summary>
		/// Always Normal, whatever the host's sound settings.
		/// </summary>
		public RingerMode RingerMode => RingerMode.Normal;
	}

	public enum RingerMode
	{
		Silent = 0,
		Vibrate = 1,
		Normal = 2,
	}

	/// <summary>Playback without an audio device: Start completes at once.</summary>
	[Register ("android/media/MediaPlayer", DoNotGenerateAcw = true)]
	public class MediaPlayer : Java.Lang.Object
	{
		public interface IOnCompletionListener : IJavaObject
		{
			void OnCompletion (MediaPlayer mp);
		}

		IOnCompletionListener completion;
		public MediaPlayer () { }

		public static MediaPlayer Create (Context context, int resid) => AppResources.NameOf (resid) == null ? null : new MediaPlayer ();
		/// <summary>
		/// Always returns a player. Android returns null when the source cannot be opened.
		/// </summary>
		public static MediaPlayer Create (Context context, Android.Net.Uri uri) => new MediaPlayer ();
		public bool IsPlaying { get; private set; }
		public int Duration => 0;
		public int CurrentPosition => 0;
		public bool Looping { get; set; }
		public void SetVolume (float left, float right) { }
		public void SetOnCompletionListener (IOnCompletionListener listener) => completion = listener;
		public event EventHandler Completion;
		public void Prepare () { }
		public void Start ()
		{
			// Nothing plays: IsPlaying stays false, and both completion callbacks run on the main
			// looper's next turn. On Android, IsPlaying is true until the audio ends, and
			// completion follows the real duration.
			IsPlaying = false;
			new Handler (Looper.MainLooper).Post (() => {
				completion?.OnCompletion (this);
				Completion?.Invoke (this, EventArgs.Empty);
			});
		}
		public void Pause () => IsPlaying = false;
		public void Stop () => IsPlaying = false;
		public void Reset () { }
		public void Release () { }
		public void SeekTo (int msec) { }
		public void SetDataSource (string path) { }
		public void SetAudioAttributes (AudioAttributes attributes) { }
	}
}

namespace Android.Hardware
{
	[Register ("android/hardware/SensorManager", DoNotGenerateAcw = true)]
	public class SensorManager : Java.Lang.Object
	{
		internal SensorManager () { }
		public Sensor GetDefaultSensor (SensorType type) => null;
		public IList<Sensor> GetSensorList (SensorType type) => new List<Sensor> ();
		public bool RegisterListener (ISensorEventListener listener, Sensor sensor, SensorDelay rate) => false;
		public void UnregisterListener (ISensorEventListener listener) { }
	}

	[Register ("android/hardware/Sensor", DoNotGenerateAcw = true)]
	public sealed class Sensor : Java.Lang.Object
	{
		public SensorType Type { get; }
		public string Name { get; }
	}

	public enum SensorType
	{
		Accelerometer = 1,
		MagneticField = 2,
		Orientation = 3,
		Gyroscope = 4,
		Gravity = 9,
		LinearAcceleration = 10,
		RotationVector = 11,
	}

	public enum SensorDelay
	{
		Fastest = 0,
		Game = 1,
		Ui = 2,
		Normal = 3,
	}

	public interface ISensorEventListener : IJavaObject
	{
		void OnAccuracyChanged (Sensor sensor, SensorStatus accuracy);
		void OnSensorChanged (SensorEvent e);
	}

	public enum SensorStatus
	{
		Unreliable = 0,
		AccuracyLow = 1,
		AccuracyMedium = 2,
		AccuracyHigh = 3,
	}

	[Register ("android/hardware/SensorEvent", DoNotGenerateAcw = true)]
	public class SensorEvent : Java.Lang.Object
	{
		public IList<float> Values { get; } = new List<float> ();
		public Sensor Sensor { get; }
		public long Timestamp { get; }
	}
}

namespace Android.Hardware.Camera2
{
	public enum InfoSupportedHardwareLevel
	{
		Limited = 0,
		Full = 1,
		Legacy = 2,
		Level3 = 3,
		External = 4,
	}

	public enum RequestAvailableCapabilities
	{
		BackwardCompatible = 0,
		ManualSensor = 1,
		ManualPostProcessing = 2,
		Raw = 3,
		PrivateReprocessing = 4,
		ReadSensorSettings = 5,
		BurstCapture = 6,
		YuvReprocessing = 7,
		DepthOutput = 8,
		ConstrainedHighSpeedVideo = 9,
		MotionTracking = 10,
		LogicalMultiCamera = 11,
		Monochrome = 12,
	}

	[Register ("android/hardware/camera2/CameraCharacteristics", DoNotGenerateAcw = true)]
	public sealed class CameraCharacteristics : Java.Lang.Object
	{
		public static Key InfoSupportedHardwareLevel { get; } = new Key ();
		public static Key RequestAvailableCapabilities { get; } = new Key ();
		public static Key LensFacing { get; } = new Key ();
		public static Key SensorOrientation { get; } = new Key ();
		/// <summary>
		/// Every key gives null, unlike Android, which fills these keys for a real camera.
		/// </summary>
		public Java.Lang.Object Get (Key key) => null;

		[Register ("android/hardware/camera2/CameraCharacteristics$Key", DoNotGenerateAcw = true)]
		public sealed class Key : Java.Lang.Object { }
	}

	/// <summary>No camera here.</summary>
	[Register ("android/hardware/camera2/CameraManager", DoNotGenerateAcw = true)]
	public sealed class CameraManager : Java.Lang.Object
	{
		internal CameraManager () { }
		public string [] GetCameraIdList () => new string [0];
		public CameraCharacteristics GetCameraCharacteristics (string cameraId) => throw new Java.Lang.IllegalArgumentException ("Camera id not found: " + cameraId);
	}
}

namespace Android.Telephony
{
	/// <summary>No telephony radio and no SIM.</summary>
	[Register ("android/telephony/TelephonyManager", DoNotGenerateAcw = true)]
	public class TelephonyManager : Java.Lang.Object
	{
		internal TelephonyManager () { }
		public string Imei => null;
		public string DeviceId => null;
		public string SimSerialNumber => null;
		public string Line1Number => null;
		public string NetworkOperatorName => "";
		public string NetworkCountryIso => "";
		public string SimCountryIso => "";
		public PhoneType PhoneType => PhoneType.None;
		public SimState SimState => SimState.Absent;
	}

	public enum PhoneType
	{
		None = 0,
		Gsm = 1,
		Cdma = 2,
		Sip = 3,
	}

	public enum SimState
	{
		Unknown = 0,
		Absent = 1,
		Ready = 5,
	}
}

namespace Android.Bluetooth
{
	/// <summary>The Bluetooth adapter: switched on, no bonded devices, scans find nothing.</summary>
	[Register ("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
		public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
		public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";
		public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
		public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
		public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";
		public const int StateOff = 10, StateTurningOn = 11, StateOn = 12, StateTurningOff = 13;
		public const int Error = int.MinValue;

		static readonly BluetoothAdapter adapter = new BluetoothAdapter ();
		BluetoothAdapter () { }
		internal BluetoothAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public static BluetoothAdapter DefaultAdapter => adapter;
		public bool IsEnabled { get; private set; } = true;
		public State State => IsEnabled ? State.On : State.Off;
		public bool IsDiscovering { get; private set; }
		public string Name => "Stand-in";
		public string Address => "02:00:00:00:00:00";
		public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice> ();
		public Android.Bluetooth.LE.BluetoothLeScanner BluetoothLeScanner => IsEnabled ? new Android.Bluetooth.LE.BluetoothLeScanner () : null;
		/// <summary>
		/// The state changes at once and no STATE_CHANGED broadcast is sent. On Android, Enable and
		/// Disable pass through TurningOn and TurningOff asynchronously, with broadcasts.
		/// </summary>
		public bool Enable () { IsEnabled = true; return true; }
		public bool Disable () { IsEnabled = false; return true; }
		/// <summary>
		/// No DISCOVERY_STARTED or DISCOVERY_FINISHED broadcast is sent, and IsDiscovering stays
		/// true until CancelDiscovery is called. Android ends discovery on its own.
		/// </summary>
		public bool StartDiscovery () { IsDiscovering = IsEnabled; return IsEnabled; }
		public bool CancelDiscovery () { IsDiscovering = false; return true; }
		/// <summary>
		/// Throws for every address, even a well-formed one. Android returns a device object for
		/// any address that passes CheckBluetoothAddress.
		/// </summary>
		public BluetoothDevice GetRemoteDevice (string address) => throw new Java.Lang.IllegalArgumentException (address + " is not a valid Bluetooth address");
		public static bool CheckBluetoothAddress (string address) => address != null && Regex.IsMatch (address, "^([0-9A-F]{2}:){5}[0-9A-F]{2}$");
	}

	public enum State
	{
		Off = 10,
		TurningOn = 11,
		On = 12,
		TurningOff = 13,
		Connecting = 1,
		Connected = 2,
		Disconnecting = 3,
		Disconnected = 0,
	}

	[Register ("android/bluetooth/BluetoothManager", DoNotGenerateAcw = true)]
	public sealed class BluetoothManager : Java.Lang.Object
	{
		internal BluetoothManager () { }
		internal BluetoothManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
		public IList<BluetoothDevice> GetConnectedDevices (ProfileType profile) => new List<BluetoothDevice> ();
	}

	public enum ProfileType
	{
		Headset = 1,
		A2dp = 2,
		Gatt = 7,
		GattServer = 8,
	}

	[Register ("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
	public sealed class BluetoothDevice : Java.Lang.Object, IParcelable
	{
		public const string ActionFound = "android.bluetooth.device.action.FOUND";
		public const string ActionAclConnected = "android.bluetooth.device.action.ACL_CONNECTED";
		public const string ActionAclDisconnected = "android.bluetooth.device.action.ACL_DISCONNECTED";
		public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
		public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
		internal BluetoothDevice (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string Name => null;
		public string Address => null;
		public Bond BondState => Bond.None;
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}

	public enum Bond
	{
		None = 10,
		Bonding = 11,
		Bonded = 12,
	}

	[Register ("android/bluetooth/BluetoothGatt", DoNotGenerateAcw = true)]
	public sealed class BluetoothGatt : Java.Lang.Object
	{
		internal BluetoothGatt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public void Close () { }
		public void Disconnect () { }
	}

	[Register ("android/bluetooth/BluetoothGattCharacteristic", DoNotGenerateAcw = true)]
	public class BluetoothGattCharacteristic : Java.Lang.Object
	{
		protected BluetoothGattCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public Java.Util.UUID Uuid => null;
	}
}

namespace Android.Bluetooth.LE
{
	[Register ("android/bluetooth/le/BluetoothLeScanner", DoNotGenerateAcw = true)]
	public sealed class BluetoothLeScanner : Java.Lang.Object
	{
		internal BluetoothLeScanner () { }
		internal BluetoothLeScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace Android.Accounts
{
	[Register ("android/accounts/Account", DoNotGenerateAcw = true)]
	public class Account : Java.Lang.Object, IParcelable
	{
		public Account (string name, string type) { Name = name; Type = type; }
		protected Account (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string Name { get; }
		public string Type { get; }
		public int DescribeContents () => 0;
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
	}
}

namespace Android.Webkit
{
	/// <summary>A web view that keeps the page it was given (nothing renders it).</summary>
	[Register ("android/webkit/WebView", DoNotGenerateAcw = true)]
	public class WebView : Android.Views.ViewGroup
	{
		public WebView (Context context) : base (context) { }
		public WebView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
		public WebView (Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected WebView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Url { get; private set; }
		public string Data { get; private set; }
		public WebSettings Settings { get; } = new WebSettings ();
		public WebViewClient WebViewClient { get; private set; }
		public WebChromeClient WebChromeClient { get; private set; }
		public void SetWebViewClient (WebViewClient client) => WebViewClient = client;
		public void SetWebChromeClient (WebChromeClient client) => WebChromeClient = client;
		/// <summary>
		/// Nothing is fetched, and OnPageStarted is never called. OnPageFinished runs synchronously
		/// inside this call, whereas Android loads the page asynchronously and calls both.
		/// </summary>
		public void LoadUrl (string url) { Url = url; Data = null; WebViewClient?.OnPageFinished (this, url); }
		public void LoadData (string data, string mimeType, string encoding) { Data = data; Url = "about:blank"; WebViewClient?.OnPageFinished (this, Url); }
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Data = data; Url = baseUrl; WebViewClient?.OnPageFinished (this, baseUrl); }
		public bool CanGoBack () => false;
		public void GoBack () { }
		public void Reload () { }
		public void StopLoading () { }
		public void ClearCache (bool includeDiskFiles) { }
		/// <summary>
		/// The script is not run and resultCallback is never called. Android evaluates the script
		/// and passes its result to the callback.
		/// </summary>
		public void EvaluateJavascript (string script, IValueCallback resultCallback) { }
		public void AddJavascriptInterface (Java.Lang.Object obj, string name) { }
		public void SetBackgroundColor (int color) { }

		/// <summary>As tall as the page's text: each block (paragraph, heading, line break) in lines of the default 16 px
		/// font, about 0.55 em a character, as a TextView lays out text.</summary>
		internal override (int width, int height) ContentSize (int availableWidth)
		{
			// The height is estimated from text length rather than from rendering. For example, at
			// density 1 and zoom 100 the size is 16 px and a 360 px width gives 360 / 8.8 = 40
			// characters a line; a 100-character paragraph then takes 3 lines, 3 × 16 × 1.2 =
			// 57.6, so the height is 57 px.
			float size = 16 * Resources.DisplayMetrics.Density * Settings.TextZoom / 100f;
			int perLine = Math.Max (1, (int) (availableWidth / (size * 0.55f)));
			var body = Regex.Replace (Data ?? "", "<(head|script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			int lines = Regex.Split (body, "</(?:p|h[1-6]|li|div)>|<br\\s*/?>", RegexOptions.IgnoreCase)
				.Select (b => Regex.Replace (System.Net.WebUtility.HtmlDecode (Regex.Replace (b, "<[^>]*>", " ")), "\\s+", " ").Trim ().Length)
				.Sum (n => (n + perLine - 1) / perLine);
			return (availableWidth, (int) (lines * size * 1.2f));
		}
	}

	public interface IValueCallback : IJavaObject
	{
		void OnReceiveValue (Java.Lang.Object value);
	}

	[Register ("android/webkit/WebSettings", DoNotGenerateAcw = true)]
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool AllowFileAccess { get; set; }
		public string DefaultTextEncodingName { get; set; }
		public int TextZoom { get; set; } = 100;
	}

	[Register ("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual void OnPageStarted (WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;
	}

	[Register ("android/webkit/WebChromeClient", DoNotGenerateAcw = true)]
	public class WebChromeClient : Java.Lang.Object
	{
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse ("content://media/external/images/media");
				public static Android.Net.Uri InternalContentUri => Android.Net.Uri.Parse ("content://media/internal/images/media");
			}
		}
	}

	public static class Settings
	{
		public const string ActionSettings = "android.settings.SETTINGS";
		public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
		public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
		public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

		public static class Secure
		{
			public const string AndroidId = "android_id";
			/// <summary>
			/// The same fixed string is returned for every app and device. Android returns a 64-bit
			/// hex value that differs per app signing key, user and device.
			/// </summary>
			public static string GetString (ContentResolver resolver, string name) => name == AndroidId ? "0000standin00000" : null;
		}

		public static class System
		{
			public static string GetString (ContentResolver resolver, string name) => null;
		}
	}
}

namespace Android.Icu.Text
{
	[Register ("android/icu/text/DecimalFormatSymbols", DoNotGenerateAcw = true)]
	public class DecimalFormatSymbols : Java.Lang.Object
	{
		readonly System.Globalization.NumberFormatInfo info;
		DecimalFormatSymbols (System.Globalization.NumberFormatInfo info) { this.info = info; }
		public static DecimalFormatSymbols Instance => new DecimalFormatSymbols (System.Globalization.NumberFormatInfo.CurrentInfo);
		/// <summary>
		/// The locale is ignored and the .NET current culture is used. Android returns the symbols
		/// of the given locale.
		/// </summary>
		public static DecimalFormatSymbols GetInstance (Java.Util.Locale locale) => Instance;
		public char DecimalSeparator => info.NumberDecimalSeparator [0];
		public char GroupingSeparator => info.NumberGroupSeparator.Length > 0 ? info.NumberGroupSeparator [0] : ',';
		public char MinusSign => info.NegativeSign [0];
	}
}
