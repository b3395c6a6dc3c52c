// Stand-in for the compiled XML attribute set (android.util.AttributeSet) that Android's LayoutInflater hands to a
// view's (Context, IAttributeSet) constructor: here the attributes of one element of the app's layout XML.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace AndroidStandIn
{
	/// <summary>
	/// Wraps one layout XML element, without its namespace declarations, as the attribute set a
	/// view's constructor reads. Get matches android: names in the Android namespace; other names
	/// match a prefixed non-Android attribute first, then an unprefixed one. Typed getters pass
	/// values through AppResources to follow references before parsing.
	/// </summary>
	public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly XElement element;
		readonly XAttribute [] attributes;

		public XmlAttributeSet (XElement element, Context context)
		{
			this.element = element;
			attributes = element.Attributes ().Where (a => !a.IsNamespaceDeclaration).ToArray ();
		}

		public XElement Element => element;

		/// <summary>The raw value of android:NAME (android = true) or of NAME in the app's namespace.</summary>
		public string Get (string name, bool android)
		{
			foreach (var a in attributes)
				if (a.Name.LocalName == name && (a.Name.Namespace == AndroidNs) == android && (android || a.Name.Namespace != XNamespace.None || name == "style"))
					return a.Value;
			if (!android)
				foreach (var a in attributes)
					if (a.Name.LocalName == name && a.Name.Namespace == XNamespace.None)
						return a.Value;
			return null;
		}

		/// <summary>The value with resource references (@string/..) followed.</summary>
		public string GetResolved (string name, bool android) => AppResources.Resolve (Get (name, android));

		public int IdValue {
			get {
				var v = Get ("id", true);
				return v == null ? 0 : AppResources.IdOfReference (v) ?? 0;
			}
		}

		internal static Android.Graphics.Drawables.Drawable Drawable (string value)
		{
			if (value == null)
				return null;
			if (value.StartsWith ("#", StringComparison.Ordinal))
				return new Android.Graphics.Drawables.ColorDrawable (new Android.Graphics.Color (AppResources.ParseColor (value)));
			var id = AppResources.IdOfReference (value);
			if (id != null && AppResources.NameOf (id.Value) != null)
				return AppResources.Drawable (id.Value);
			var resolved = AppResources.Resolve (value);
			if (resolved != null && resolved.StartsWith ("#", StringComparison.Ordinal))
				return new Android.Graphics.Drawables.ColorDrawable (new Android.Graphics.Color (AppResources.ParseColor (resolved)));
			return null;
		}

		XAttribute Find (string ns, string name)
			=> attributes.FirstOrDefault (a => a.Name.LocalName == name && (ns == null || a.Name.NamespaceName == ns || (ns.Contains ("res-auto") && a.Name.Namespace != AndroidNs)));

		public int AttributeCount => attributes.Length;
		public string ClassAttribute => (string) element.Attribute ("class");
		public string IdAttribute => Get ("id", true);
		public int StyleAttribute => AppResources.IdOfReference ((string) element.Attribute ("style")) ?? 0;
		public string PositionDescription => "Binary XML file line #" + ((System.Xml.IXmlLineInfo) element).LineNumber;
		public string GetAttributeName (int index) => attributes [index].Name.LocalName;
		public string GetAttributeNamespace (int index) => attributes [index].Name.NamespaceName;
		public string GetAttributeValue (int index) => attributes [index].Value;
		public string GetAttributeValue (string @namespace, string name) => Find (@namespace, name)?.Value;
		public bool GetAttributeBooleanValue (string @namespace, string attribute, bool defaultValue)
		{
			var v = AppResources.Resolve (GetAttributeValue (@namespace, attribute));
			return v == null ? defaultValue : v == "true";
		}
		public int GetAttributeIntValue (string @namespace, string attribute, int defaultValue)
			=> int.TryParse (AppResources.Resolve (GetAttributeValue (@namespace, attribute)), out var v) ? v : defaultValue;
		public float GetAttributeFloatValue (string @namespace, string attribute, float defaultValue)
			=> float.TryParse (AppResources.Resolve (GetAttributeValue (@namespace, attribute)), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public int GetAttributeResourceValue (string @namespace, string attribute, int defaultValue)
			=> AppResources.IdOfReference (GetAttributeValue (@namespace, attribute)) ?? defaultValue;
		public int GetAttributeResourceValue (int index, int defaultValue) => AppResources.IdOfReference (attributes [index].Value) ?? defaultValue;
		/// <summary>
		/// Always 0 in this stub, unlike Android, which gives the resource identifier of the
		/// attribute's name when it has one.
		/// </summary>
		public int GetAttributeNameResource (int index) => 0;
	}
}
