// Stand-in for Java.Util, Java.Util.Concurrent, Java.Net, Java.Text and Java.Security of Mono.Android: the types the
// parts name (UUID, Timer, LinkedList, IComparator, Locale, Date, CountDownLatch, Socket, URI, SimpleDateFormat,
// MessageDigest), working on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Util
{
	public interface IComparator : IJavaObject
	{
		int Compare (Java.Lang.Object lhs, Java.Lang.Object rhs);
	}

	public interface ICollection : Java.Lang.IIterable { }
	public interface IList : ICollection { }
	public interface IQueue : ICollection { }
	public interface IDeque : IQueue { }
	public interface IMap : IJavaObject { }
	public interface IEventListener : IJavaObject { }

	[Register ("java/util/UUID", DoNotGenerateAcw = true)]
	public sealed class UUID : Java.Lang.Object, Java.IO.ISerializable, Java.Lang.IComparable
	{
		readonly Guid guid;
		UUID (Guid guid) { this.guid = guid; }
		internal UUID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public static UUID RandomUUID () => new UUID (Guid.NewGuid ());
		public static UUID FromString (string name) => new UUID (Guid.Parse (name));
		public static UUID NameUUIDFromBytes (byte [] name)
		{
			var h = System.Security.Cryptography.MD5.HashData (name);
			h [6] = (byte) ((h [6] & 0x0f) | 0x30);
			h [8] = (byte) ((h [8] & 0x3f) | 0x80);
			return FromString (Convert.ToHexString (h).ToLowerInvariant ().Insert (20, "-").Insert (16, "-").Insert (12, "-").Insert (8, "-"));
		}
		/// <summary>
		/// A null or non-UUID argument compares as the all-zero Guid here, unlike Java's UUID,
		/// which throws.
		/// </summary>
		public int CompareTo (Java.Lang.Object another) => guid.CompareTo ((another as UUID)?.guid ?? Guid.Empty);
		public override string ToString () => guid.ToString ("D");
		public override bool Equals (object obj) => obj is UUID u && u.guid == guid;
		public override int GetHashCode () => guid.GetHashCode ();
	}

	[Register ("java/util/TimerTask", DoNotGenerateAcw = true)]
	public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
	{
		internal System.Threading.Timer timer;
		protected TimerTask () { }
		protected TimerTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract void Run ();
		/// <summary>
		/// This returns true for a one-shot task that has already run, since its timer is never
		/// cleared after firing; Java's TimerTask returns false then.
		/// </summary>
		public virtual bool Cancel ()
		{
			var t = timer;
			timer = null;
			t?.Dispose ();
			return t != null;
		}
	}

	[Register ("java/util/Timer", DoNotGenerateAcw = true)]
	public class Timer : Java.Lang.Object
	{
		readonly List<TimerTask> tasks = new List<TimerTask> ();
		public Timer () { }
		/// <summary>
		/// The daemon flag and the name are ignored in this stub.
		/// </summary>
		public Timer (bool isDaemon) { }
		public Timer (string name) { }
		protected Timer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual void Schedule (TimerTask task, long delay) => Start (task, delay, System.Threading.Timeout.Infinite);
		public virtual void Schedule (TimerTask task, long delay, long period) => Start (task, delay, period);
		public virtual void ScheduleAtFixedRate (TimerTask task, long delay, long period) => Start (task, delay, period);
		void Start (TimerTask task, long delay, long period)
		{
			lock (tasks)
				tasks.Add (task);
			// Each task gets its own thread-pool timer, so tasks of one Timer may run at once.
			// Java's Timer runs them one after another on a single thread. A task that is already
			// scheduled is accepted again here, unlike Java, which throws.
			task.timer = new System.Threading.Timer (_ => task.Run (), null, delay, period);
		}
		public virtual void Cancel ()
		{
			lock (tasks) {
				foreach (var t in tasks)
					t.Cancel ();
				tasks.Clear ();
			}
		}
		/// <summary>
		/// Always 0 in this stub, and cancelled tasks stay in the list; Java's Purge removes them
		/// and returns how many it removed.
		/// </summary>
		public virtual int Purge () => 0;
	}

	[Register ("java/util/LinkedList", DoNotGenerateAcw = true)]
	public class LinkedList : Java.Lang.Object, IDeque, IList, IEnumerable
	{
		readonly List<Java.Lang.Object> items = new List<Java.Lang.Object> ();
		public LinkedList () { }
		protected LinkedList (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual bool Add (Java.Lang.Object item) { items.Add (item); return true; }
		public virtual Java.Lang.Object Get (int location) => items [location];
		public virtual int Size () => items.Count;
		public virtual bool IsEmpty => items.Count == 0;
		public virtual void Clear () => items.Clear ();
		public virtual Java.Lang.Object Poll ()
		{
			if (items.Count == 0)
				return null;
			var r = items [0];
			items.RemoveAt (0);
			return r;
		}
		public virtual Java.Lang.Object Peek () => items.Count == 0 ? null : items [0];
		public IEnumerator GetEnumerator () => items.GetEnumerator ();
	}

	[Register ("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed class Locale : Java.Lang.Object
	{
		readonly System.Globalization.CultureInfo culture;
		Locale (System.Globalization.CultureInfo c) { culture = c; }
		public Locale (string language) : this (System.Globalization.CultureInfo.GetCultureInfo (language)) { }
		public Locale (string language, string country) : this (System.Globalization.CultureInfo.GetCultureInfo (language + "-" + country)) { }
		public static Locale Default => new Locale (System.Globalization.CultureInfo.CurrentCulture);
		public static Locale English => new Locale (System.Globalization.CultureInfo.GetCultureInfo ("en"));
		public static Locale Us => new Locale (System.Globalization.CultureInfo.GetCultureInfo ("en-US"));
		public string Language => string.IsNullOrEmpty (culture.TwoLetterISOLanguageName) || culture.TwoLetterISOLanguageName == "iv" ? "en" : culture.TwoLetterISOLanguageName;
		public string Country => culture.Name.Contains ('-') ? culture.Name.Substring (culture.Name.IndexOf ('-') + 1) : "";
		public string DisplayName => culture.DisplayName;
		public override string ToString () => Country.Length > 0 ? Language + "_" + Country : Language;
	}

	[Register ("java/util/Date", DoNotGenerateAcw = true)]
	public class Date : Java.Lang.Object
	{
		public Date () : this (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ()) { }
		public Date (long milliseconds) { Time = milliseconds; }
		public long Time { get; set; }
		internal DateTime ToLocal () => DateTimeOffset.FromUnixTimeMilliseconds (Time).LocalDateTime;
		/// <summary>
		/// The time zone that Java's Date.toString puts before the year is left out here.
		/// </summary>
		public override string ToString () => ToLocal ().ToString ("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);
	}
}

namespace Java.Util.Concurrent
{
	[Register ("java/util/concurrent/CountDownLatch", DoNotGenerateAcw = true)]
	public class CountDownLatch : Java.Lang.Object
	{
		readonly System.Threading.CountdownEvent ev;
		public CountDownLatch (int count) { ev = new System.Threading.CountdownEvent (count); }
		protected CountDownLatch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { ev = new System.Threading.CountdownEvent (0); }
		public virtual void CountDown () { if (!ev.IsSet) ev.Signal (); }
		public virtual long Count => ev.CurrentCount;
		public virtual void Await () => ev.Wait ();
		public virtual bool Await (long timeout, TimeUnit unit) => ev.Wait (TimeSpan.FromMilliseconds (unit.ToMillis (timeout)));
	}

	[Register ("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
	public sealed class TimeUnit : Java.Lang.Object
	{
		readonly long millisPerUnit;
		TimeUnit (long millisPerUnit) { this.millisPerUnit = millisPerUnit; }
		public static TimeUnit Milliseconds { get; } = new TimeUnit (1);
		public static TimeUnit Seconds { get; } = new TimeUnit (1000);
		public static TimeUnit Minutes { get; } = new TimeUnit (60000);
		public long ToMillis (long duration) => duration * millisPerUnit;
	}
}

namespace Java.Net
{
	[Register ("java/net/URI", DoNotGenerateAcw = true)]
	public sealed class URI : Java.Lang.Object
	{
		readonly string uri;
		/// <summary>
		/// The string is not parsed here, so no syntax error is raised, unlike Java's URI
		/// constructor.
		/// </summary>
		public URI (string str) { uri = str; }
		internal URI (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string Path => Uri.TryCreate (uri, UriKind.Absolute, out var u) ? u.AbsolutePath : uri;
		public string Host => Uri.TryCreate (uri, UriKind.Absolute, out var u) ? u.Host : null;
		public override string ToString () => uri;
	}

	[Register ("java/net/Socket", DoNotGenerateAcw = true)]
	public class Socket : Java.Lang.Object, Java.IO.ICloseable
	{
		public Socket () { }
		protected Socket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual bool IsConnected => false;
		public virtual bool IsClosed { get; private set; }
		public virtual void Close () => IsClosed = true;
	}
}

namespace Java.Text
{
	[Register ("java/text/SimpleDateFormat", DoNotGenerateAcw = true)]
	public class SimpleDateFormat : Java.Lang.Object
	{
		readonly string pattern;
		public SimpleDateFormat (string pattern) { this.pattern = pattern; }
		/// <summary>
		/// The locale is ignored, and Format always uses the invariant culture.
		/// </summary>
		public SimpleDateFormat (string pattern, Java.Util.Locale locale) { this.pattern = pattern; }

		/// <summary>Formats with the Java pattern letters that map one to one onto .NET's (y M d H h m s S a E).</summary>
		public string Format (Java.Util.Date date)
		{
			var net = pattern.Replace ("S", "f").Replace ("a", "tt").Replace ("E", "ddd");
			return date.ToLocal ().ToString (net, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

namespace Java.Security
{
	[Register ("java/security/MessageDigest", DoNotGenerateAcw = true)]
	public class MessageDigest : Java.Lang.Object
	{
		readonly System.Security.Cryptography.IncrementalHash hash;
		MessageDigest (System.Security.Cryptography.HashAlgorithmName name) { hash = System.Security.Cryptography.IncrementalHash.CreateHash (name); }

		public static MessageDigest GetInstance (string algorithm)
		{
			switch (algorithm.ToUpperInvariant ().Replace ("-", "")) {
			case "MD5": return new MessageDigest (System.Security.Cryptography.HashAlgorithmName.MD5);
			case "SHA": case "SHA1": return new MessageDigest (System.Security.Cryptography.HashAlgorithmName.SHA1);
			case "SHA256": return new MessageDigest (System.Security.Cryptography.HashAlgorithmName.SHA256);
			case "SHA512": return new MessageDigest (System.Security.Cryptography.HashAlgorithmName.SHA512);
			// Names such as SHA-384, which Android's MessageDigest accepts, throw here.
			default: throw new NoSuchAlgorithmException (algorithm);
			}
		}

		public void Update (byte [] input) => hash.AppendData (input);
		public byte [] Digest () => hash.GetHashAndReset ();
		public byte [] Digest (byte [] input) { Update (input); return Digest (); }
	}

	[Register ("java/security/NoSuchAlgorithmException", DoNotGenerateAcw = true)]
	public class NoSuchAlgorithmException : Java.Lang.Exception
	{
		public NoSuchAlgorithmException (string message) : base (message) { }
	}
}
