// Stand-in for Android.OS of Mono.Android: Looper/Handler/Message on a managed message queue (the host runs the
// main looper: AndroidStandIn.Platform.RunUntilIdle / Looper.Loop), Bundle as a dictionary, Build (this machine),
// Environment (folders under HOME), HandlerThread, PowerManager, Binder/IBinder, IParcelable, Vibrator.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.Runtime;
using AndroidStandIn;

namespace Android.OS
{
	/// <summary>A time-ordered queue of callbacks run by one thread.</summary>
	[Register ("android/os/MessageQueue", DoNotGenerateAcw = true)]
	public sealed class MessageQueue : Java.Lang.Object
	{
		sealed class Item
		{
			public long When;
			public long Seq;
			public Handler Target;
			public Action Callback;
			public object Token;
			public Message Message;
		}

		readonly List<Item> items = new List<Item> ();
		readonly object gate = new object ();
		long seq;
		bool quitting;
		static readonly Stopwatch clock = Stopwatch.StartNew ();

		internal static long Now => clock.ElapsedMilliseconds;

		/// <summary>Queues whose Loop holds a thread-pool thread while it waits (a task that prepares a looper and loops).</summary>
		static readonly HashSet<MessageQueue> waitingOnPool = new HashSet<MessageQueue> ();

		/// <summary>How many thread-pool threads wait in Looper.Loop with nothing due: they hold their thread, but do no work.</summary>
		internal static int IdlePoolLoopers ()
		{
			MessageQueue [] waiting;
			lock (waitingOnPool)
				waiting = waitingOnPool.ToArray ();
			return waiting.Count (q => q.IsIdle);
		}

		internal void Enqueue (Handler target, Action callback, long delayMillis, object token, Message message = null)
		{
			lock (gate) {
				items.Add (new Item { When = Now + Math.Max (0, delayMillis), Seq = seq++, Target = target, Callback = callback, Token = token, Message = message });
				Monitor.PulseAll (gate);
			}
		}

		internal void Remove (Handler target, Func<object, Action, bool> match)
		{
			lock (gate)
				items.RemoveAll (i => i.Target == target && match (i.Token, i.Callback));
		}

		internal bool HasItems (Handler target, Func<object, Action, bool> match)
		{
			lock (gate)
				return items.Any (i => i.Target == target && match (i.Token, i.Callback));
		}

		Item TakeDue (bool wait)
		{
			lock (gate) {
				while (true) {
					if (quitting)
						return null;
					Item next = null;
					foreach (var i in items)
						if (next == null || i.When < next.When || (i.When == next.When && i.Seq < next.Seq))
							next = i;
					long now = Now;
					if (next != null && next.When <= now) {
						items.Remove (next);
						return next;
					}
					if (!wait)
						return null;
					bool pool = Thread.CurrentThread.IsThreadPoolThread;
					if (pool)
						lock (waitingOnPool)
							waitingOnPool.Add (this);
					Monitor.Wait (gate, next == null ? 1000 : (int) Math.Min (1000, next.When - now));
					if (pool)
						lock (waitingOnPool)
							waitingOnPool.Remove (this);
				}
			}
		}

		static void Run (Item item)
		{
			if (item.Message != null)
				item.Target?.DispatchMessage (item.Message);
			else
				item.Callback ();
		}

		/// <summary>Runs every callback that is due now (and those they post with no delay); returns how many ran.</summary>
		internal int RunUntilIdle (int max)
		{
			int n = 0;
			Item item;
			while (n < max && (item = TakeDue (false)) != null) {
				Run (item);
				n++;
			}
			return n;
		}

		/// <summary>Milliseconds until the next queued callback is due, or -1 when the queue is empty.</summary>
		internal long NextDueIn ()
		{
			lock (gate) {
				if (items.Count == 0)
					return -1;
				return Math.Max (0, items.Min (i => i.When) - Now);
			}
		}

		internal void Loop ()
		{
			Item item;
			while ((item = TakeDue (true)) != null)
				Run (item);
		}

		internal void Quit ()
		{
			lock (gate) {
				quitting = true;
				Monitor.PulseAll (gate);
			}
		}

		public bool IsIdle { get { lock (gate) return !items.Any (i => i.When <= Now); } }
	}

	[Register ("android/os/Looper", DoNotGenerateAcw = true)]
	public sealed class Looper : Java.Lang.Object
	{
		[ThreadStatic] static Looper current;
		static Looper main;
		static readonly object mainGate = new object ();

		internal readonly MessageQueue queue = new MessageQueue ();
		internal System.Threading.Thread thread;

		Looper (System.Threading.Thread thread) { this.thread = thread; }

		public static void Prepare ()
		{
			if (current != null)
				throw new Java.Lang.RuntimeException ("Only one Looper may be created per thread");
			current = new Looper (System.Threading.Thread.CurrentThread);
		}

		/// <summary>Makes the calling thread's looper the application's main looper (the host's thread).</summary>
		public static void PrepareMainLooper ()
		{
			lock (mainGate) {
				if (main != null && main.thread != null && main.thread != System.Threading.Thread.CurrentThread)
					throw new Java.Lang.IllegalStateException ("The main Looper has already been prepared.");
				if (main == null)
					main = current ?? new Looper (System.Threading.Thread.CurrentThread);
				main.thread = System.Threading.Thread.CurrentThread;
				main.prepared = true;
				current = main;
			}
		}

		/// <summary>The main looper; until a thread prepares it, the first thread that runs it becomes the UI thread.</summary>
		public static Looper MainLooper {
			get {
				lock (mainGate)
					return main ??= new Looper (null);
			}
		}

		public static Looper MyLooper () => current ?? (MainLooper.IsCurrentThread ? main : null);

		public static MessageQueue MyQueue () => MyLooper ()?.queue;

		public static void Loop ()
		{
			var me = MyLooper () ?? throw new Java.Lang.RuntimeException ("No Looper; Looper.prepare() wasn't called on this thread.");
			me.Bind ();
			me.looping = true;
			try {
				me.queue.Loop ();
			} finally {
				me.looping = false;
			}
		}

		volatile bool looping;
		bool prepared;

		/// <summary>Makes the calling thread this looper's thread when it has none; the main looper follows the thread that
		/// drives it (Platform.RunUntilIdle) until a thread prepares it (PrepareMainLooper) or loops it.</summary>
		internal void Bind ()
		{
			lock (mainGate) {
				if (thread == null || (this == main && !looping && !prepared))
					thread = System.Threading.Thread.CurrentThread;
				if (thread == System.Threading.Thread.CurrentThread)
					current = this;
			}
		}

		public bool IsCurrentThread => thread == System.Threading.Thread.CurrentThread;
		internal bool IsUnbound => thread == null;
		public MessageQueue Queue => queue;
		public void Quit () => queue.Quit ();
		/// <summary>
		/// QuitSafely stops the same way as Quit here, so pending callbacks are dropped even when
		/// they are already due; Android's quitSafely still delivers messages that are due before
		/// the looper stops.
		/// </summary>
		public void QuitSafely () => queue.Quit ();
	}

	[Register ("android/os/Message", DoNotGenerateAcw = true)]
	public sealed class Message : Java.Lang.Object
	{
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }
		public Bundle Data { get; set; } = new Bundle ();
		public static Message Obtain () => new Message ();
		public static Message Obtain (Handler h, int what) => new Message { Target = h, What = what };
		public void SendToTarget () => Target?.SendMessage (this);
	}

	[Register ("android/os/Handler", DoNotGenerateAcw = true)]
	public class Handler : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			bool HandleMessage (Message msg);
		}

		readonly Looper looper;
		readonly Action<Message> handler;
		readonly ICallback callback;

		/// <summary>
		/// A thread with no looper falls back to the main looper here. Android throws a
		/// RuntimeException saying that Looper.prepare() wasn't called.
		/// </summary>
		public Handler () : this (Looper.MyLooper () ?? Looper.MainLooper) { }
		public Handler (Looper looper) { this.looper = looper ?? throw new ArgumentNullException (nameof (looper)); }
		public Handler (Looper looper, ICallback callback) : this (looper) { this.callback = callback; }
		public Handler (ICallback callback) : this () { this.callback = callback; }
		public Handler (Action<Message> handler) : this () { this.handler = handler; }
		protected Handler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { looper = Looper.MainLooper; }

		public Looper Looper => looper;

		public bool Post (Action action) { looper.queue.Enqueue (this, action, 0, null); return true; }
		public bool Post (Java.Lang.IRunnable r) { looper.queue.Enqueue (this, r.Run, 0, r); return true; }
		public bool PostDelayed (Action action, long delayMillis) { looper.queue.Enqueue (this, action, delayMillis, null); return true; }
		public bool PostDelayed (Java.Lang.IRunnable r, long delayMillis) { looper.queue.Enqueue (this, r.Run, delayMillis, r); return true; }
		public bool PostDelayed (Action action, Java.Lang.Object token, long delayMillis) { looper.queue.Enqueue (this, action, delayMillis, token); return true; }
		/// <summary>
		/// The negative delay is clamped to zero, so this callback runs after callbacks that are
		/// already due rather than ahead of them all. Android gives it a time of zero, which puts
		/// it at the very front of the queue.
		/// </summary>
		public bool PostAtFrontOfQueue (Action action) { looper.queue.Enqueue (this, action, -1, null); return true; }

		public void RemoveCallbacks (Java.Lang.IRunnable r) => looper.queue.Remove (this, (t, c) => ReferenceEquals (t, r));
		public void RemoveCallbacks (Action action) => looper.queue.Remove (this, (t, c) => c == action);
		/// <summary>With a null token every pending callback and message of this handler is removed.</summary>
		public void RemoveCallbacksAndMessages (Java.Lang.Object token) => looper.queue.Remove (this, (t, c) => token == null || ReferenceEquals (t, token));
		public void RemoveMessages (int what) => looper.queue.Remove (this, (t, c) => t is Message m && m.What == what);
		public bool HasMessages (int what) => looper.queue.HasItems (this, (t, c) => t is Message m && m.What == what);

		public Message ObtainMessage () => new Message { Target = this };
		public Message ObtainMessage (int what) => new Message { Target = this, What = what };
		public Message ObtainMessage (int what, Java.Lang.Object obj) => new Message { Target = this, What = what, Obj = obj };
		public bool SendMessage (Message msg) => SendMessageDelayed (msg, 0);
		public bool SendEmptyMessage (int what) => SendMessage (ObtainMessage (what));
		public bool SendEmptyMessageDelayed (int what, long delayMillis) => SendMessageDelayed (ObtainMessage (what), delayMillis);
		public bool SendMessageDelayed (Message msg, long delayMillis)
		{
			msg.Target = this;
			looper.queue.Enqueue (this, null, delayMillis, msg, msg);
			return true;
		}

		public virtual void DispatchMessage (Message msg)
		{
			if (callback != null && callback.HandleMessage (msg))
				return;
			if (handler != null)
				handler (msg);
			else
				HandleMessage (msg);
		}

		public virtual void HandleMessage (Message msg) { }
	}

	/// <summary>A thread with its own looper.</summary>
	[Register ("android/os/HandlerThread", DoNotGenerateAcw = true)]
	public class HandlerThread : Java.Lang.Thread
	{
		Looper looper;
		readonly ManualResetEventSlim ready = new ManualResetEventSlim ();

		public HandlerThread (string name) { Name = name; }
		/// <summary>
		/// The priority argument is ignored, unlike Android, which applies it to the thread.
		/// </summary>
		public HandlerThread (string name, int priority) { Name = name; }
		protected HandlerThread (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override void Run ()
		{
			Looper.Prepare ();
			looper = Looper.MyLooper ();
			ready.Set ();
			Looper.Loop ();
		}

		public Looper Looper { get { if (IsAlive) ready.Wait (); return looper; } }
		public bool Quit () { looper?.Quit (); return looper != null; }
		public bool QuitSafely () => Quit ();
	}

	/// <summary>Key/value extras, as android.os.Bundle.</summary>
	[Register ("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : Java.Lang.Object, IParcelable, Java.Lang.ICloneable
	{
		internal readonly Dictionary<string, object> map = new Dictionary<string, object> ();

		public Bundle () { }
		public Bundle (Bundle b) { if (b != null) foreach (var kv in b.map) map [kv.Key] = kv.Value; }
		internal Bundle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public static Bundle Empty => new Bundle ();
		public int Size () => map.Count;
		public bool IsEmpty => map.Count == 0;
		public ICollection<string> KeySet () => map.Keys.ToList ();
		public bool ContainsKey (string key) => map.ContainsKey (key);
		public void Remove (string key) => map.Remove (key);
		public void Clear () => map.Clear ();
		public void PutAll (Bundle b) { foreach (var kv in b.map) map [kv.Key] = kv.Value; }
		public Java.Lang.Object Get (string key) => map.TryGetValue (key, out var v) ? v as Java.Lang.Object ?? ToJava (v) : null;

		static Java.Lang.Object ToJava (object v)
		{
			switch (v) {
			case string s: return s;
			case bool b: return b;
			case int i: return i;
			case long l: return l;
			case float f: return f;
			case double d: return d;
			default: return null;
			}
		}

		T Get<T> (string key, T defaultValue) => key != null && map.TryGetValue (key, out var v) && v is T t ? t : defaultValue;

		public void PutString (string key, string value) => map [key] = value;
		public void PutBoolean (string key, bool value) => map [key] = value;
		public void PutInt (string key, int value) => map [key] = value;
		public void PutLong (string key, long value) => map [key] = value;
		public void PutFloat (string key, float value) => map [key] = value;
		public void PutDouble (string key, double value) => map [key] = value;
		public void PutByteArray (string key, byte [] value) => map [key] = value;
		public void PutIntArray (string key, int [] value) => map [key] = value;
		public void PutStringArray (string key, string [] value) => map [key] = value;
		public void PutStringArrayList (string key, IList<string> value) => map [key] = value;
		public void PutBundle (string key, Bundle value) => map [key] = value;
		public void PutParcelable (string key, IParcelable value) => map [key] = value;
		public void PutSerializable (string key, Java.IO.ISerializable value) => map [key] = value;
		public void PutCharSequence (string key, Java.Lang.ICharSequence value) => map [key] = value?.ToString ();

		public string GetString (string key) => Get<string> (key, null);
		public string GetString (string key, string defaultValue) => Get (key, defaultValue);
		public bool GetBoolean (string key) => Get (key, false);
		public bool GetBoolean (string key, bool defaultValue) => Get (key, defaultValue);
		public int GetInt (string key) => Get (key, 0);
		public int GetInt (string key, int defaultValue) => Get (key, defaultValue);
		public long GetLong (string key) => Get (key, 0L);
		public long GetLong (string key, long defaultValue) => Get (key, defaultValue);
		public float GetFloat (string key) => Get (key, 0f);
		public float GetFloat (string key, float defaultValue) => Get (key, defaultValue);
		public double GetDouble (string key) => Get (key, 0d);
		public double GetDouble (string key, double defaultValue) => Get (key, defaultValue);
		public byte [] GetByteArray (string key) => Get<byte []> (key, null);
		public int [] GetIntArray (string key) => Get<int []> (key, null);
		public string [] GetStringArray (string key) => Get<string []> (key, null);
		public IList<string> GetStringArrayList (string key) => Get<IList<string>> (key, null);
		public Bundle GetBundle (string key) => Get<Bundle> (key, null);
		public Java.Lang.Object GetParcelable (string key) => Get<object> (key, null) as Java.Lang.Object;
		public Java.IO.ISerializable GetSerializable (string key) => Get<Java.IO.ISerializable> (key, null);
		public string GetCharSequence (string key) => Get<string> (key, null);

		public int DescribeContents () => 0;
		/// <summary>
		/// The body is empty, so nothing is written, whereas Android writes the bundle's contents
		/// into the parcel.
		/// </summary>
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { }
		public override string ToString () => "Bundle[{" + string.Join (", ", map.Select (kv => kv.Key + "=" + kv.Value)) + "}]";
	}

	public interface IParcelable : IJavaObject
	{
		int DescribeContents ();
		void WriteToParcel (Parcel dest, ParcelableWriteFlags flags);
	}

	[Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
		ReturnValue = 1,
	}

	[Register ("android/os/Parcel", DoNotGenerateAcw = true)]
	public sealed class Parcel : Java.Lang.Object
	{
		readonly Queue<object> values = new Queue<object> ();
		public void WriteString (string s) => values.Enqueue (s);
		public void WriteInt (int i) => values.Enqueue (i);
		public string ReadString () => values.Count > 0 ? values.Dequeue () as string : null;
		public int ReadInt () => values.Count > 0 && values.Peek () is int ? (int) values.Dequeue () : 0;
	}

	public interface IBinder : IJavaObject
	{
		bool IsBinderAlive { get; }
	}

	[Register ("android/os/Binder", DoNotGenerateAcw = true)]
	public class Binder : Java.Lang.Object, IBinder
	{
		public Binder () { }
		protected Binder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public bool IsBinderAlive => true;
	}

	public enum BuildVersionCodes
	{
		Base = 1, Base11 = 2, Cupcake = 3, Donut = 4, Eclair = 5, Eclair01 = 6, EclairMr1 = 7, Froyo = 8, Gingerbread = 9,
		GingerbreadMr1 = 10, Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15,
		JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, KitkatWatch = 20, Lollipop = 21, LollipopMr1 = 22,
		M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34,
		VanillaIceCream = 35, Baklava = 36,
		CurDevelopment = 10000,
	}

	/// <summary>The device: this machine, reported as an Android 14 (API 34) device.</summary>
	[Register ("android/os/Build", DoNotGenerateAcw = true)]
	public class Build : Java.Lang.Object
	{
		public static string Board => "standin";
		public static string Bootloader => "unknown";
		public static string Brand => "AndroidStandIn";
		public static string CpuAbi => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture == System.Runtime.InteropServices.Architecture.Arm64 ? "arm64-v8a" : "x86_64";
		public static string CpuAbi2 => "";
		public static IList<string> SupportedAbis => new [] { CpuAbi };
		public static string Device => "standin";
		public static string Display => System.Environment.OSVersion.VersionString;
		public static string Fingerprint => "AndroidStandIn/standin/standin:14/UP1A/1:user/release-keys";
		public static string Hardware => "standin";
		public static string Host => System.Environment.MachineName;
		public static string Id => "UP1A";
		public static string Manufacturer => "AndroidStandIn";
		public static string Model => "Stand-in (" + System.Environment.MachineName + ")";
		public static string Product => "standin";
		public static string Serial => "unknown";
		public static string Tags => "release-keys";
		public static string Type => "user";
		public static string User => System.Environment.UserName;
		public static long Time => 0;
		public static string Unknown => "unknown";
		/// <summary>
		/// This always returns the fixed "unknown" value. On API 29 and later, Android's getSerial
		/// can throw a SecurityException when the caller lacks the privileged phone-state
		/// permission.
		/// </summary>
		public static string GetSerial () => Serial;

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
			public static string Sdk => "34";
			public static string Release => "14";
			public static string Codename => "REL";
			public static string Incremental => "1";
		}

		public static class VERSION_CODES
		{
			public const int M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33;
		}
	}

	/// <summary>Storage folders, all under HOME.</summary>
	[Register ("android/os/Environment", DoNotGenerateAcw = true)]
	public class Environment : Java.Lang.Object
	{
		public const string MediaMounted = "mounted";
		public static string DirectoryDocuments => "Documents";
		public static string DirectoryPictures => "Pictures";
		public static string DirectoryDownloads => "Download";
		public static string DirectoryDcim => "DCIM";
		public static string DirectoryMusic => "Music";
		public static string DirectoryMovies => "Movies";
		public static string ExternalStorageState => MediaMounted;
		public static string GetExternalStorageState () => MediaMounted;
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (Platform.ExternalStoragePath);
		public static Java.IO.File DataDirectory => new Java.IO.File (Platform.DataPath);
		public static Java.IO.File RootDirectory => new Java.IO.File ("/");
		public static Java.IO.File DownloadCacheDirectory => new Java.IO.File (System.IO.Path.Combine (Platform.DataPath, "cache"));
		/// <summary>
		/// This is always true, while Android reports true only when the app has been granted
		/// all-files access.
		/// </summary>
		public static bool IsExternalStorageManager => true;

		/// <summary>The shared folders (Pictures, Documents, ...) a phone comes with.</summary>
		public static Java.IO.File GetExternalStoragePublicDirectory (string type)
			=> new Java.IO.File (System.IO.Directory.CreateDirectory (System.IO.Path.Combine (Platform.ExternalStoragePath, type ?? "")).FullName);
	}

	[Register ("android/os/PowerManager", DoNotGenerateAcw = true)]
	public sealed class PowerManager : Java.Lang.Object
	{
		internal PowerManager () { }
		public bool IsInteractive => true;
		public bool IsScreenOn => true;
		public bool IsPowerSaveMode => false;

		public WakeLock NewWakeLock (WakeLockFlags levelAndFlags, string tag) => new WakeLock ();

		[Register ("android/os/PowerManager$WakeLock", DoNotGenerateAcw = true)]
		public sealed class WakeLock : Java.Lang.Object
		{
			int held;
			public bool IsHeld => held > 0;
			public void Acquire () => held++;
			/// <summary>
			/// The timeout is ignored, so the lock stays held until Release is called; Android
			/// releases the lock on its own once the timeout passes.
			/// </summary>
			public void Acquire (long timeout) => held++;
			/// <summary>
			/// Releasing a lock that is not held is silently ignored here. Android's
			/// reference-counted wake lock throws a RuntimeException for being under-locked.
			/// </summary>
			public void Release () { if (held > 0) held--; }
		}
	}

	[Flags]
	public enum WakeLockFlags
	{
		Partial = 1,
		ScreenDim = 6,
		ScreenBright = 10,
		Full = 26,
		AcquireCausesWakeup = 0x10000000,
		OnAfterRelease = 0x20000000,
	}

	[Register ("android/os/Vibrator", DoNotGenerateAcw = true)]
	public class Vibrator : Java.Lang.Object
	{
		internal Vibrator () { }
		public bool HasVibrator => false;
		/// <summary>
		/// The body is empty, matching HasVibrator being false; Android vibrates the device for the
		/// given time.
		/// </summary>
		public void Vibrate (long milliseconds) { }
		public void Cancel () { }
	}

	[Register ("android/os/SystemClock", DoNotGenerateAcw = true)]
	public sealed class SystemClock : Java.Lang.Object
	{
		/// <summary>
		/// Both clocks count from the start of MessageQueue's static stopwatch, not from boot.
		/// Android's elapsedRealtime also counts deep sleep, which uptimeMillis leaves out; here
		/// the two are always equal.
		/// </summary>
		public static long ElapsedRealtime () => MessageQueue.Now;
		public static long UptimeMillis () => MessageQueue.Now;
		public static void Sleep (long ms) => System.Threading.Thread.Sleep ((int) ms);
	}

	[Register ("android/os/Process", DoNotGenerateAcw = true)]
	public class Process : Java.Lang.Object
	{
		public static int MyPid () => System.Environment.ProcessId;
		public static int MyTid () => System.Threading.Thread.CurrentThread.ManagedThreadId;
		/// <summary>
		/// Any other process id is ignored, whereas Android sends that process a kill signal when
		/// it is allowed to.
		/// </summary>
		public static void KillProcess (int pid) { if (pid == MyPid ()) Platform.Exit (); }
	}

	[Register ("android/os/StatFs", DoNotGenerateAcw = true)]
	public class StatFs : Java.Lang.Object
	{
		readonly System.IO.DriveInfo drive;
		public StatFs (string path) { drive = new System.IO.DriveInfo (System.IO.Path.GetFullPath (path)); }
		public long AvailableBytes => drive.AvailableFreeSpace;
		public long TotalBytes => drive.TotalSize;
		public long FreeBytes => drive.TotalFreeSpace;
		/// <summary>
		/// The block size is a fixed 4096, where Android reports the file system's real block size.
		/// </summary>
		public long BlockSizeLong => 4096;
		public long AvailableBlocksLong => drive.AvailableFreeSpace / 4096;
	}

	[Register ("android/os/AsyncTask", DoNotGenerateAcw = true)]
	public abstract class AsyncTask : Java.Lang.Object
	{
	}

	[Register ("android/os/CancellationSignal", DoNotGenerateAcw = true)]
	public sealed class CancellationSignal : Java.Lang.Object
	{
		public bool IsCanceled { get; private set; }
		public void Cancel () => IsCanceled = true;
	}
}
