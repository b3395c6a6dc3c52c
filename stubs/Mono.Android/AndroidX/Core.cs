// Stand-in for AndroidX.Core (ContextCompat, FileProvider, ActivityCompat, ViewCompat) and AndroidX.DocumentFile of
// the AndroidX bindings: they hand on to the platform stand-in; FileProvider maps content:// URIs to files under the
// paths of the xml/*_paths resource that the provider of the URI's authority names (files-path, cache-path,
// external-path ...), a <provider> of AndroidManifest.xml or a [ContentProvider] class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Color = Android.Graphics.Color;
using Drawable = Android.Graphics.Drawables.Drawable;
using Android.Runtime;
using AndroidStandIn;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Color GetColor (Context context, int id) => context.Resources.GetColor (id, context.Theme);
		public static ColorStateList GetColorStateList (Context context, int id) => context.Resources.GetColorStateList (id, context.Theme);
		public static Drawable GetDrawable (Context context, int id) => context.Resources.GetDrawable (id, context.Theme);
		public static int CheckSelfPermission (Context context, string permission) => (int) context.CheckSelfPermission (permission);
		public static Java.IO.File [] GetExternalFilesDirs (Context context, string type) => context.GetExternalFilesDirs (type);
		public static void StartActivity (Context context, Intent intent, Android.OS.Bundle options) => context.StartActivity (intent, options);
		public static void StartForegroundService (Context context, Intent intent) => context.StartForegroundService (intent);
		public static Java.IO.File GetDataDir (Context context) => context.DataDir;
	}

	/// <summary>content://AUTHORITY/NAME/relative-path URIs for files under the roots its paths XML names.</summary>
	[Register ("androidx/core/content/FileProvider", DoNotGenerateAcw = true)]
	public class FileProvider : ContentProvider
	{
		public FileProvider () { }
		protected FileProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>The roots of the paths XML of the provider with that authority: a [ContentProvider] class of the app
		/// or a &lt;provider&gt; of its AndroidManifest.xml.</summary>
		static List<(string name, string root)> Roots (Context context, string authority)
		{
			const string Paths = "android.support.FILE_PROVIDER_PATHS";
			var resources = AppResources.ProviderMetaData (authority, Paths).ToList ();
			foreach (var type in Platform.AllTypes ())
				if (type.GetCustomAttributes (typeof (ContentProviderAttribute), false).Cast<ContentProviderAttribute> ().Any (p => p.Authorities.Any (a => a.Replace ("${applicationId}", context.PackageName) == authority)))
					resources.AddRange (type.GetCustomAttributes (typeof (MetaDataAttribute), false).Cast<MetaDataAttribute> ().Where (m => m.Name == Paths).Select (m => m.Resource));
			var roots = new List<(string, string)> ();
			foreach (var resource in resources)
				using (var s = AppResources.OpenFile (AppResources.IdOfReference (resource) ?? 0))
					if (s != null)
						foreach (var e in XDocument.Load (s).Root.Elements ())
							roots.Add (((string) e.Attribute ("name"), Path.Combine (RootOf (context, e.Name.LocalName), ((string) e.Attribute ("path") ?? "").TrimStart ('.', '/'))));
			return roots;
		}

		static string RootOf (Context context, string tag)
		{
			switch (tag) {
			case "files-path": return context.FilesDir.Path;
			case "cache-path": return context.CacheDir.Path;
			case "external-path": return Platform.ExternalStoragePath;
			case "external-files-path": return context.GetExternalFilesDir (null).Path;
			case "external-cache-path": return context.ExternalCacheDir.Path;
			// Any other tag maps to the file system root here. AndroidX also maps root-path there,
			// but gives external-media-path the app's external media directory and skips tags it
			// does not know.
			default: return "/";
			}
		}

		public static Android.Net.Uri GetUriForFile (Context context, string authority, Java.IO.File file)
		{
			// GetFullPath only normalizes the path, unlike AndroidX, which matches the file's
			// canonical path with symbolic links resolved.
			var full = Path.GetFullPath (file.AbsolutePath);
			var roots = Roots (context, authority);
			if (roots.Count == 0)
				throw new Java.Lang.IllegalArgumentException ("Couldn't find meta-data for provider with authority " + authority);
			foreach (var (name, root) in roots.OrderByDescending (r => r.root.Length)) {
				var r = Path.GetFullPath (root).TrimEnd ('/') + "/";
				if (full.StartsWith (r, StringComparison.Ordinal) || full + "/" == r)
					return Android.Net.Uri.Parse ("content://" + authority + "/" + Android.Net.Uri.Encode (name) + "/" + string.Join ("/", full.Substring (Math.Min (full.Length, r.Length)).Split ('/').Select (Android.Net.Uri.Encode)));
			}
			throw new Java.Lang.IllegalArgumentException ("Failed to find configured root that contains " + full);
		}

		internal static string PathOf (Android.Net.Uri uri)
		{
			var segs = uri.PathSegments;
			if (segs.Count == 0 || Platform.Application == null)
				return null;
			var root = Roots (Platform.Application, uri.Authority).FirstOrDefault (r => r.name == segs [0]);
			return root.root == null ? null : Path.Combine (new [] { root.root }.Concat (segs.Skip (1)).ToArray ());
		}
	}
}

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions (global::Android.App.Activity activity, string [] permissions, int requestCode) => activity.RequestPermissions (permissions, requestCode);
		public static bool ShouldShowRequestPermissionRationale (global::Android.App.Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale (permission);
		public static void FinishAffinity (global::Android.App.Activity activity) => activity.FinishAffinity ();
	}

	[Register ("androidx/core/app/NotificationCompat", DoNotGenerateAcw = true)]
	public class NotificationCompat : Java.Lang.Object
	{
		[Register ("androidx/core/app/NotificationCompat$Builder", DoNotGenerateAcw = true)]
		public class Builder : Notification.Builder
		{
			public Builder (Context context, string channelId) : base (context, channelId) { }
		}
	}

	/// <summary>
	/// No members in this stub, unlike AndroidX, whose NotificationManagerCompat offers From,
	/// Notify, Cancel and AreNotificationsEnabled.
	/// </summary>
	public static class NotificationManagerCompat
	{
	}
}

namespace AndroidX.Core.View
{
	public static class ViewCompat
	{
		public static void SetElevation (Android.Views.View view, float elevation) => view.Elevation = elevation;
		public static int GenerateViewId () => Android.Views.View.GenerateViewId ();
		public static bool IsAttachedToWindow (Android.Views.View view) => view.IsAttachedToWindow;
	}
}

namespace AndroidX.DocumentFile.Provider
{
	/// <summary>A document behind a URI (a file here).</summary>
	[Register ("androidx/documentfile/provider/DocumentFile", DoNotGenerateAcw = true)]
	public abstract class DocumentFile : Java.Lang.Object
	{
		sealed class Single : DocumentFile
		{
			public Single (Android.Net.Uri uri) : base (uri) { }
		}

		readonly Android.Net.Uri uri;
		protected DocumentFile (Android.Net.Uri uri) { this.uri = uri; }

		public static DocumentFile FromSingleUri (Context context, Android.Net.Uri singleUri) => new Single (singleUri);
		public static DocumentFile FromFile (Java.IO.File file) => new Single (Android.Net.Uri.FromFile (file));

		string FilePath => Platform.PathOfUri (uri);
		public Android.Net.Uri Uri => uri;
		public string Name => FilePath == null ? uri.LastPathSegment : Path.GetFileName (FilePath);
		public string Type => Platform.MimeTypeOf (FilePath ?? uri.LastPathSegment);
		public bool Exists () => FilePath != null && (File.Exists (FilePath) || Directory.Exists (FilePath));
		public bool IsFile => FilePath != null && File.Exists (FilePath);
		public bool IsDirectory => FilePath != null && Directory.Exists (FilePath);
		public long Length () => IsFile ? new FileInfo (FilePath).Length : 0;
		public long LastModified () => IsFile ? new DateTimeOffset (File.GetLastWriteTimeUtc (FilePath)).ToUnixTimeMilliseconds () : 0;
		/// <summary>
		/// Any existing path counts as readable and writable here, unlike AndroidX, which checks
		/// the file's access rights or the document's flags and granted URI permissions.
		/// </summary>
		public bool CanRead () => Exists ();
		public bool CanWrite () => Exists ();
		/// <summary>
		/// A directory is never deleted here, unlike AndroidX. There a file-backed DocumentFile
		/// deletes a directory together with its contents, and a content URI goes to
		/// DocumentsContract.DeleteDocument.
		/// </summary>
		public bool Delete () { if (!IsFile) return false; File.Delete (FilePath); return true; }
	}
}
