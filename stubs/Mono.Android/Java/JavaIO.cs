// Stand-in for Java.IO of Mono.Android: File on the machine's file system, the exceptions, ISerializable,
// ICloseable, ByteArrayOutputStream, readers (BufferedReader over a .NET Stream/TextReader).
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO
{
	public interface ISerializable : IJavaObject { }

	public interface ICloseable : Java.Lang.IAutoCloseable { }

	public interface IFlushable : IJavaObject
	{
		void Flush ();
	}

	[Register ("java/io/IOException", DoNotGenerateAcw = true)]
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
		public IOException (string message, Java.Lang.Throwable cause) : base (message, cause) { }
		protected IOException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
	public class FileNotFoundException : IOException
	{
		public FileNotFoundException () { }
		public FileNotFoundException (string message) : base (message) { }
	}

	/// <summary>java.io.File: a path on this machine.</summary>
	[Register ("java/io/File", DoNotGenerateAcw = true)]
	public class File : Java.Lang.Object, ISerializable, Java.Lang.IComparable
	{
		readonly string path;

		public File (string pathname) { path = pathname ?? throw new Java.Lang.NullPointerException (); }
		public File (string parent, string child) { path = parent == null ? child : System.IO.Path.Combine (parent, child); }
		public File (File parent, string child) : this (parent?.path, child) { }
		protected File (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public static readonly string Separator = "/";
		public static readonly char SeparatorChar = '/';

		public string Path => path;
		public string AbsolutePath => System.IO.Path.GetFullPath (path);
		public File AbsoluteFile => new File (AbsolutePath);
		/// <summary>
		/// This gives the same as AbsolutePath and resolves no symbolic link, while Java's
		/// getCanonicalPath resolves links.
		/// </summary>
		public string CanonicalPath => System.IO.Path.GetFullPath (path);
		public string Name => System.IO.Path.GetFileName (path.TrimEnd ('/'));
		public string Parent => System.IO.Path.GetDirectoryName (path.TrimEnd ('/'));
		public File ParentFile => Parent == null ? null : new File (Parent);
		public bool IsDirectory => Directory.Exists (path);
		public bool IsFile => System.IO.File.Exists (path);
		public long FreeSpace => new DriveInfo (AbsolutePath).AvailableFreeSpace;
		public long TotalSpace => new DriveInfo (AbsolutePath).TotalSize;
		public long UsableSpace => new DriveInfo (AbsolutePath).AvailableFreeSpace;

		public bool Exists () => System.IO.File.Exists (path) || Directory.Exists (path);
		/// <summary>
		/// CanRead and CanWrite only test that the path exists, while Java checks the process's
		/// read or write permission.
		/// </summary>
		public bool CanRead () => Exists ();
		public bool CanWrite () => Exists ();
		public long Length () => System.IO.File.Exists (path) ? new FileInfo (path).Length : 0;
		public long LastModified () => Exists () ? new DateTimeOffset (System.IO.File.GetLastWriteTimeUtc (path)).ToUnixTimeMilliseconds () : 0;

		public bool CreateNewFile ()
		{
			if (Exists ())
				return false;
			try {
				using (new FileStream (path, FileMode.CreateNew)) { }
				return true;
			} catch (System.IO.IOException e) {
				throw new IOException (e.Message);
			}
		}

		public bool Mkdir ()
		{
			if (Exists () || !Directory.Exists (Parent ?? "."))
				return false;
			Directory.CreateDirectory (path);
			return true;
		}

		public bool Mkdirs ()
		{
			if (Exists ())
				return false;
			Directory.CreateDirectory (path);
			return true;
		}

		public bool Delete ()
		{
			try {
				if (System.IO.File.Exists (path)) {
					System.IO.File.Delete (path);
					return true;
				}
				if (Directory.Exists (path) && Directory.GetFileSystemEntries (path).Length == 0) {
					Directory.Delete (path);
					return true;
				}
			} catch (System.IO.IOException) {
			} catch (UnauthorizedAccessException) {
			}
			return false;
		}

		public bool RenameTo (File dest)
		{
			try {
				if (System.IO.File.Exists (path))
					System.IO.File.Move (path, dest.path);
				else if (Directory.Exists (path))
					Directory.Move (path, dest.path);
				else
					return false;
				return true;
			} catch (System.IO.IOException) {
				return false;
			}
		}

		public string [] List () => IsDirectory ? Array.ConvertAll (Directory.GetFileSystemEntries (path), System.IO.Path.GetFileName) : null;
		public File [] ListFiles () => IsDirectory ? Array.ConvertAll (Directory.GetFileSystemEntries (path), p => new File (p)) : null;

		public static File CreateTempFile (string prefix, string suffix) => CreateTempFile (prefix, suffix, null);
		public static File CreateTempFile (string prefix, string suffix, File directory)
		{
			var dir = directory?.path ?? System.IO.Path.GetTempPath ();
			// There is no check on the prefix here, while Java throws IllegalArgumentException for
			// a prefix under three characters.
			var name = System.IO.Path.Combine (dir, prefix + Guid.NewGuid ().ToString ("N").Substring (0, 12) + (suffix ?? ".tmp"));
			using (new FileStream (name, FileMode.CreateNew)) { }
			return new File (name);
		}

		public Java.Net.URI ToURI () => new Java.Net.URI ("file://" + AbsolutePath);
		public int CompareTo (Java.Lang.Object another) => string.CompareOrdinal (path, (another as File)?.path);
		public override string ToString () => path;
		public override bool Equals (object obj) => obj is File f && f.path == path;
		public override int GetHashCode () => path.GetHashCode ();
	}

	[Register ("java/io/OutputStream", DoNotGenerateAcw = true)]
	public abstract class OutputStream : Java.Lang.Object, ICloseable, IFlushable
	{
		protected OutputStream () { }
		protected OutputStream (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract void Write (int oneByte);
		public virtual void Write (byte [] buffer) => Write (buffer, 0, buffer.Length);
		public virtual void Write (byte [] buffer, int offset, int count) { for (int i = 0; i < count; i++) Write (buffer [offset + i]); }
		public virtual void Flush () { }
		public virtual void Close () { }
	}

	[Register ("java/io/ByteArrayOutputStream", DoNotGenerateAcw = true)]
	public class ByteArrayOutputStream : OutputStream
	{
		readonly MemoryStream buffer = new MemoryStream ();
		public ByteArrayOutputStream () { }
		/// <summary>
		/// The size is ignored in this stub, while Java uses it as the initial capacity and throws
		/// IllegalArgumentException when it is negative.
		/// </summary>
		public ByteArrayOutputStream (int size) { }
		public override void Write (int oneByte) => buffer.WriteByte ((byte) oneByte);
		public override void Write (byte [] b, int offset, int count) => buffer.Write (b, offset, count);
		public byte [] ToByteArray () => buffer.ToArray ();
		public int Size () => (int) buffer.Length;
		public void Reset () => buffer.SetLength (0);
		public override string ToString () => System.Text.Encoding.UTF8.GetString (buffer.ToArray ());
	}

	[Register ("java/io/Reader", DoNotGenerateAcw = true)]
	public abstract class Reader : Java.Lang.Object, ICloseable
	{
		protected Reader () { }
		internal abstract TextReader Text { get; }
		public virtual int Read () => Text.Read ();
		public virtual void Close () => Text.Dispose ();
	}

	[Register ("java/io/InputStreamReader", DoNotGenerateAcw = true)]
	public class InputStreamReader : Reader
	{
		readonly StreamReader reader;
		public InputStreamReader (Stream @in) { reader = new StreamReader (@in); }
		public InputStreamReader (Stream @in, string charsetName) { reader = new StreamReader (@in, System.Text.Encoding.GetEncoding (charsetName)); }
		internal override TextReader Text => reader;
	}

	[Register ("java/io/BufferedReader", DoNotGenerateAcw = true)]
	public class BufferedReader : Reader
	{
		readonly Reader inner;
		public BufferedReader (Reader @in) { inner = @in; }
		/// <summary>
		/// The size is ignored, while Java throws IllegalArgumentException when it is zero or less.
		/// </summary>
		public BufferedReader (Reader @in, int size) { inner = @in; }
		internal override TextReader Text => inner.Text;
		public virtual string ReadLine () => Text.ReadLine ();
	}
}
