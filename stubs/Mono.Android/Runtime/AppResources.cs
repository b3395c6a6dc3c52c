// Stand-in for the resource table and asset store of an installed APK: the ids come from the app's generated
// resource designer assembly (_Microsoft.Android.Resource.Designer), the files (layouts, values, drawables, raw,
// Assets/, AndroidManifest.xml) from the same assembly's embedded resources, as stubs/ResourceDesigner ships them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Util;

namespace AndroidStandIn
{
	public static class AppResources
	{
		static readonly object gate = new object ();
		static bool loaded;
		static Assembly designer;
		static readonly Dictionary<int, (string kind, string name)> byId = new Dictionary<int, (string, string)> ();
		static readonly Dictionary<(string kind, string name), int> byName = new Dictionary<(string, string), int> ();
		static readonly Dictionary<(string kind, string name), string> values = new Dictionary<(string, string), string> ();
		static readonly Dictionary<(string kind, string name), string []> arrays = new Dictionary<(string, string), string []> ();
		static readonly Dictionary<string, string> manifestResources = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		static XDocument manifest;
		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

		// Designer class names -> aapt resource type names.
		static readonly Dictionary<string, string> kinds = new Dictionary<string, string> {
			["Attribute"] = "attr", ["Dimension"] = "dimen", ["Boolean"] = "bool", ["Animation"] = "anim", ["Animator"] = "animator",
		};

		/// <summary>The assembly that carries the app's resources; found by name, or set by the host.</summary>
		public static Assembly DesignerAssembly {
			get { Load (); return designer; }
			set { lock (gate) { designer = value; loaded = false; Clear (); } }
		}

		static void Clear ()
		{
			byId.Clear (); byName.Clear (); values.Clear (); arrays.Clear (); manifestResources.Clear (); manifest = null;
		}

		static void Load ()
		{
			lock (gate) {
				if (loaded)
					return;
				loaded = true;
				if (designer == null) {
					designer = AppDomain.CurrentDomain.GetAssemblies ().FirstOrDefault (a => a.GetName ().Name == "_Microsoft.Android.Resource.Designer");
					if (designer == null) {
						try {
							designer = Assembly.Load ("_Microsoft.Android.Resource.Designer");
						} catch (IOException) {
						} catch (BadImageFormatException) {
						}
					}
				}
				if (designer == null)
					return;
				var resource = designer.GetType ("_Microsoft.Android.Resource.Designer.ResourceConstant") ?? designer.GetType ("_Microsoft.Android.Resource.Designer.Resource");
				for (var t = resource; t != null && t != typeof (object); t = t.BaseType) {
					foreach (var nested in t.GetNestedTypes ()) {
						var kind = kinds.TryGetValue (nested.Name, out var k) ? k : nested.Name.ToLowerInvariant ();
						foreach (var f in nested.GetFields (BindingFlags.Public | BindingFlags.Static)) {
							if (f.FieldType != typeof (int) || !f.IsLiteral)
								continue;
							if (kind == "styleable")
								continue;
							var id = (int) f.GetRawConstantValue ();
							byId [id] = (kind, f.Name);
							byName [(kind, f.Name)] = id;
						}
					}
				}
				foreach (var n in designer.GetManifestResourceNames ())
					manifestResources [n.Replace ('\\', '/')] = n;
				foreach (var n in manifestResources.Keys.Where (n => Regex.IsMatch (n, "^Resources/values/[^/]+\\.xml$", RegexOptions.IgnoreCase)).ToList ())
					ReadValues (n);
				foreach (var n in manifestResources.Keys.Where (n => Regex.IsMatch (n, "^Resources/color/[^/]+\\.xml$", RegexOptions.IgnoreCase)).ToList ())
					ReadColorSelector (n);
				using (var s = OpenResource ("AndroidManifest.xml"))
					if (s != null)
						manifest = XDocument.Load (s);
			}
		}

		static string Key (string name) => name.Replace ('.', '_');

		static void ReadValues (string resourceName)
		{
			XDocument doc;
			using (var s = OpenResource (resourceName))
				doc = XDocument.Load (s);
			foreach (var e in doc.Root?.Elements () ?? Enumerable.Empty<XElement> ()) {
				var name = (string) e.Attribute ("name");
				if (name == null)
					continue;
				var tag = e.Name.LocalName;
				switch (tag) {
				case "item":
					tag = (string) e.Attribute ("type") ?? "id";
					break;
				case "string-array": case "integer-array": case "array":
					arrays [("array", Key (name))] = e.Elements ("item").Select (i => i.Value).ToArray ();
					continue;
				case "style": case "declare-styleable": case "attr":
					values [(tag, Key (name))] = "";
					continue;
				}
				values [(tag, Key (name))] = string.Concat (e.Nodes ().Select (n => n is XText t ? t.Value : n.ToString ()));
			}
		}

		static void ReadColorSelector (string resourceName)
		{
			XDocument doc;
			using (var s = OpenResource (resourceName))
				doc = XDocument.Load (s);
			// A color selector is reduced to the color of its last item for every state. Android's
			// ColorStateList keeps each state's color.
			var last = doc.Root?.Elements ("item").LastOrDefault ();
			var color = (string) last?.Attribute (A + "color");
			if (color != null)
				values [("color", Key (Path.GetFileNameWithoutExtension (resourceName)))] = color;
		}

		static Stream OpenResource (string logicalName)
		{
			if (designer == null || !manifestResources.TryGetValue (logicalName, out var real))
				return null;
			return designer.GetManifestResourceStream (real);
		}

		public static string PackageName {
			// When the app's manifest cannot be read, this gives a fixed package name. VersionName
			// and VersionCode below likewise fall back to "1.0" and 1. Android's
			// Context.getPackageName and PackageInfo report the installed package's real values.
			get { Load (); return (string) manifest?.Root?.Attribute ("package") ?? "com.standin.app"; }
		}

		public static string VersionName {
			get { Load (); return (string) manifest?.Root?.Attribute (A + "versionName") ?? "1.0"; }
		}

		public static int VersionCode {
			get { Load (); return int.TryParse ((string) manifest?.Root?.Attribute (A + "versionCode"), out var v) ? v : 1; }
		}

		public static string ApplicationLabel {
			get { Load (); return Resolve ((string) manifest?.Root?.Element ("application")?.Attribute (A + "label")); }
		}

		/// <summary>The resources named by the meta-data of that name under the manifest's providers for that authority.</summary>
		public static IEnumerable<string> ProviderMetaData (string authority, string name)
		{
			Load ();
			return (manifest?.Root?.Element ("application")?.Elements ("provider") ?? Enumerable.Empty<XElement> ())
				.Where (p => ((string) p.Attribute (A + "authorities") ?? "").Split (';').Contains (authority))
				.SelectMany (p => p.Elements ("meta-data")).Where (m => (string) m.Attribute (A + "name") == name)
				.Select (m => (string) m.Attribute (A + "resource")).ToList ();
		}

		/// <summary>"package:kind/name" of an app resource id, or null.</summary>
		public static string NameOf (int id)
		{
			Load ();
			lock (gate)
				return byId.TryGetValue (id, out var r) ? PackageName + ":" + r.kind + "/" + r.name : null;
		}

		public static (string kind, string name)? Entry (int id)
		{
			Load ();
			lock (gate)
				return byId.TryGetValue (id, out var r) ? r : ((string, string)?) null;
		}

		public static int IdOf (string kind, string name)
		{
			Load ();
			if (name == null)
				return 0;
			int slash = name.IndexOf ('/');
			if (slash >= 0) {
				kind = name.Substring (0, slash).TrimStart ('@', '+');
				name = name.Substring (slash + 1);
			}
			lock (gate)
				return byName.TryGetValue ((kind, Key (name)), out var id) ? id : 0;
		}

		/// <summary>The id of a reference "@kind/name", "@+id/name" or "@android:kind/name", or null.</summary>
		public static int? IdOfReference (string reference)
		{
			if (string.IsNullOrEmpty (reference) || reference [0] != '@')
				return null;
			var r = reference.Substring (1).TrimStart ('+');
			int slash = r.IndexOf ('/');
			if (slash < 0)
				return null;
			var kind = r.Substring (0, slash);
			var name = r.Substring (slash + 1);
			if (kind.StartsWith ("android:", StringComparison.Ordinal))
				return Android.Resource.IdOf (kind.Substring (8), name);
			if (kind.StartsWith ("*android:", StringComparison.Ordinal))
				return Android.Resource.IdOf (kind.Substring (9), name);
			var id = IdOf (kind, name);
			return id == 0 ? (int?) null : id;
		}

		/// <summary>The raw value of a values resource (string, color, dimen, integer, bool).</summary>
		public static string Value (int id)
		{
			Load ();
			lock (gate) {
				// An unknown id gives null here. Android's Resources getters throw
				// Resources.NotFoundException instead.
				if (!byId.TryGetValue (id, out var r))
					return null;
				return values.TryGetValue (r, out var v) ? v : null;
			}
		}

		public static string [] Array (int id)
		{
			Load ();
			lock (gate)
				return byId.TryGetValue (id, out var r) && arrays.TryGetValue (r, out var v) ? v.Select (Resolve).ToArray () : null;
		}

		/// <summary>Follows "@kind/name" references to the value; plain text comes back unchanged.</summary>
		public static string Resolve (string raw)
		{
			for (int depth = 0; raw != null && depth < 8; depth++) {
				// A theme attribute reference such as "?attr/x" resolves to null here. Android
				// resolves it against the current theme.
				if (raw.StartsWith ("?", StringComparison.Ordinal))
					return null;
				if (!raw.StartsWith ("@", StringComparison.Ordinal) || raw.StartsWith ("@+id/", StringComparison.Ordinal) || raw.StartsWith ("@id/", StringComparison.Ordinal))
					return raw.StartsWith ("@", StringComparison.Ordinal) ? raw : Unescape (raw);
				var id = IdOfReference (raw);
				if (id == null)
					return null;
				var v = Value (id.Value);
				if (v == null)
					return raw;
				raw = v;
			}
			return raw;
		}

		public static string Unescape (string s)
		{
			if (s == null)
				return null;
			s = s.Trim ();
			if (s.Length >= 2 && s [0] == '"' && s [s.Length - 1] == '"')
				s = s.Substring (1, s.Length - 2);
			var sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == '\\' && i + 1 < s.Length) {
					var c = s [++i];
					sb.Append (c == 'n' ? '\n' : c == 't' ? '\t' : c);
				} else
					sb.Append (s [i]);
			}
			return sb.ToString ();
		}

		/// <summary>A Java format string (%s, %d, %1$s, %.2f) applied to the arguments.</summary>
		public static string Format (string format, object [] args)
		{
			if (format == null)
				return null;
			int next = 0;
			return Regex.Replace (format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([a-zA-Z%])", m => {
				var conv = m.Groups [5].Value;
				if (conv == "%")
					return "%";
				if (conv == "n")
					return "\n";
				int index = m.Groups [1].Success ? int.Parse (m.Groups [1].Value) - 1 : next++;
				var arg = index < args.Length ? args [index] : null;
				string text;
				switch (conv) {
				case "d":
					// A string argument to %d or %f is parsed here. Java's String.format throws
					// IllegalFormatConversionException for it. Conversions other than d, f, n and
					// % (such as %x or %e) print ToString, and flags other than '-' (such as 0 or
					// ,) are ignored, where Java applies them.
					text = Convert.ToInt64 (arg is string s1 ? long.Parse (s1, CultureInfo.InvariantCulture) : arg, CultureInfo.InvariantCulture).ToString (CultureInfo.CurrentCulture);
					break;
				case "f":
					var prec = m.Groups [4].Success ? int.Parse (m.Groups [4].Value) : 6;
					text = Convert.ToDouble (arg is string s2 ? double.Parse (s2, CultureInfo.InvariantCulture) : arg, CultureInfo.InvariantCulture).ToString ("F" + prec, CultureInfo.CurrentCulture);
					break;
				default:
					text = arg?.ToString () ?? "null";
					break;
				}
				if (m.Groups [3].Success) {
					int width = int.Parse (m.Groups [3].Value);
					text = m.Groups [2].Value.Contains ('-') ? text.PadRight (width) : text.PadLeft (width);
				}
				return text;
			});
		}

		public static int ParseColor (string s)
		{
			if (string.IsNullOrEmpty (s) || s [0] != '#')
				throw new ArgumentException ("Unknown color: " + s);
			var hex = s.Substring (1);
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat (hex.Select (c => new string (c, 2)));
			var v = uint.Parse (hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			if (hex.Length == 6)
				v |= 0xff000000;
			return unchecked ((int) v);
		}

		public static int? ColorValue (int id)
		{
			var v = Resolve (Value (id));
			if (v != null && v.StartsWith ("#", StringComparison.Ordinal))
				return ParseColor (v);
			var fw = Android.Resource.ColorOf (id);
			return fw;
		}

		public static float Dimension (string value, DisplayMetrics m)
		{
			value = Resolve (value);
			if (string.IsNullOrEmpty (value))
				return 0;
			var match = Regex.Match (value.Trim (), @"^(-?[0-9.]+)\s*(dp|dip|sp|px|pt|mm|in)?$");
			if (!match.Success)
				return 0;
			var n = float.Parse (match.Groups [1].Value, CultureInfo.InvariantCulture);
			switch (match.Groups [2].Value) {
			case "dp": case "dip": return n * m.Density;
			case "sp": return n * m.ScaledDensity;
			case "pt": return n * m.Xdpi / 72f;
			case "mm": return n * m.Xdpi / 25.4f;
			case "in": return n * m.Xdpi;
			default: return n;
			}
		}

		/// <summary>layout_width / layout_height: match_parent (-1), wrap_content (-2) or a size in pixels.</summary>
		public static int LayoutSize (string value, DisplayMetrics m)
		{
			switch (value) {
			case null: return -2;
			case "match_parent": case "fill_parent": return -1;
			case "wrap_content": return -2;
			default: return (int) (Dimension (value, m) + 0.5f);
			}
		}

		/// <summary>The layout XML of a layout id (layout-land/ first when the screen is landscape).</summary>
		public static XDocument Layout (int id, bool landscape)
		{
			var e = Entry (id);
			if (e == null || e.Value.kind != "layout")
				return null;
			// Only the -land or -port folder and the plain folder are searched. Android chooses
			// among all configuration qualifiers, such as sw600dp or night.
			foreach (var folder in landscape ? new [] { "layout-land", "layout" } : new [] { "layout-port", "layout" }) {
				using (var s = OpenResource ("Resources/" + folder + "/" + e.Value.name + ".xml") ?? OpenResource ("Resources/" + folder + "/" + e.Value.name.ToLowerInvariant () + ".xml"))
					if (s != null)
						return XDocument.Load (s, LoadOptions.SetLineInfo);
			}
			return null;
		}

		/// <summary>The file behind a file resource (raw, drawable, mipmap, xml): the first folder variant that has it.</summary>
		public static Stream OpenFile (int id)
		{
			var e = Entry (id);
			if (e == null)
				return null;
			Load ();
			var prefix = "Resources/" + e.Value.kind;
			string found;
			lock (gate)
				found = manifestResources.Keys.Where (n => n.StartsWith (prefix, StringComparison.OrdinalIgnoreCase)
						&& Key (Path.GetFileNameWithoutExtension (Path.GetFileNameWithoutExtension (n))) == e.Value.name)
					.OrderBy (n => n.Length).FirstOrDefault ();
			return found == null ? null : OpenResource (found);
		}

		public static Android.Graphics.Drawables.Drawable Drawable (int id)
		{
			var c = Entry (id)?.kind == "color" ? ColorValue (id) : null;
			if (c != null)
				return new Android.Graphics.Drawables.ColorDrawable (new Android.Graphics.Color (c.Value));
			using (var s = OpenFile (id)) {
				var bmp = s == null ? null : Android.Graphics.BitmapFactory.DecodeStream (s);
				// A missing or undecodable file gives a 1x1 bitmap here. Android's getDrawable
				// throws Resources.NotFoundException for an unknown id.
				return new Android.Graphics.Drawables.BitmapDrawable (bmp ?? Android.Graphics.Bitmap.CreateBitmap (1, 1, Android.Graphics.Bitmap.Config.Argb8888)) { ResourceId = id };
			}
		}

		public static Stream OpenAsset (string path)
		{
			Load ();
			path = (path ?? "").Replace ('\\', '/').TrimStart ('/');
			var s = OpenResource ("Assets/" + path);
			// A missing asset gives null here. Android's AssetManager.open throws an IOException.
			if (s == null)
				return null;
			var ms = new MemoryStream ();
			s.CopyTo (ms);
			s.Dispose ();
			ms.Position = 0;
			return ms;
		}

		public static string [] ListAssets (string path)
		{
			Load ();
			var prefix = "Assets/" + (string.IsNullOrEmpty (path) ? "" : path.Replace ('\\', '/').Trim ('/') + "/");
			lock (gate)
				return manifestResources.Keys.Where (n => n.StartsWith (prefix, StringComparison.Ordinal))
					.Select (n => n.Substring (prefix.Length).Split ('/') [0]).Distinct ().OrderBy (n => n, StringComparer.Ordinal).ToArray ();
		}
	}
}
