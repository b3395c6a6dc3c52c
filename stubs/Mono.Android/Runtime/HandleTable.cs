// Stand-in for the Java VM side of Mono.Android / Java.Interop: there is no JVM here. This table hands out
// fake JNI handles and maps them to the managed peers (Java.Lang.Object) and the managed values (strings,
// arrays, boxed objects) that generated binding code passes through JNI, so calls round-trip with defaults.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace AndroidStandIn
{
	/// <summary>Fake JNI handle table: peers (weak), local values (freed by DeleteLocalRef) and pinned values.</summary>
	public static class HandleTable
	{
		sealed class Entry
		{
			public WeakReference<object> Peer;
			public object Value;
			public bool Pinned;
		}

		static readonly object gate = new object ();
		static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry> ();
		static readonly Dictionary<string, IntPtr> pinnedByKey = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<IntPtr, string> keyByPinned = new Dictionary<IntPtr, string> ();
		static long next = 0x10000;

		/// <summary>A new unique, non-zero handle.</summary>
		public static IntPtr NewHandle ()
		{
			return new IntPtr (Interlocked.Add (ref next, 4));
		}

		/// <summary>Registers a managed peer under its handle (weakly: the peer's lifetime is managed).</summary>
		public static void RegisterPeer (IntPtr handle, object peer)
		{
			if (handle == IntPtr.Zero)
				return;
			lock (gate) {
				if (entries.TryGetValue (handle, out var e) && e.Pinned) {
					e.Value = peer; // a pinned handle (static field value) keeps its peer alive
					return;
				}
				entries [handle] = new Entry { Peer = new WeakReference<object> (peer) };
				if (++registrations % 4096 == 0)
					Purge ();
			}
		}

		static int registrations;

		/// <summary>Forgets the handles of peers that were collected.</summary>
		static void Purge ()
		{
			var dead = new List<IntPtr> ();
			foreach (var kv in entries)
				if (kv.Value.Peer != null && kv.Value.Value == null && !kv.Value.Peer.TryGetTarget (out _))
					dead.Add (kv.Key);
			foreach (var h in dead)
				entries.Remove (h);
		}

		/// <summary>Drops a peer's handle (Dispose).</summary>
		public static void Unregister (IntPtr handle, object peer)
		{
			lock (gate) {
				if (entries.TryGetValue (handle, out var e) && !e.Pinned && e.Peer != null && e.Peer.TryGetTarget (out var p) && ReferenceEquals (p, peer))
					entries.Remove (handle);
			}
		}

		/// <summary>A local handle for a managed value (string, array, boxed value); freed by DeleteLocalRef.</summary>
		public static IntPtr NewLocal (object value)
		{
			if (value == null)
				return IntPtr.Zero;
			if (value is Android.Runtime.IJavaObject jo && jo.Handle != IntPtr.Zero)
				return jo.Handle;
			var h = NewHandle ();
			lock (gate)
				entries [h] = new Entry { Value = value };
			return h;
		}

		/// <summary>One stable handle per key (e.g. a static field of a Java class); its value lives for the process.</summary>
		public static IntPtr Pinned (string key)
		{
			lock (gate) {
				if (pinnedByKey.TryGetValue (key, out var h))
					return h;
				h = NewHandle ();
				pinnedByKey [key] = h;
				keyByPinned [h] = key;
				entries [h] = new Entry { Pinned = true };
				return h;
			}
		}

		/// <summary>The key a pinned handle was made for, or null.</summary>
		public static string KeyOf (IntPtr handle)
		{
			lock (gate)
				return keyByPinned.TryGetValue (handle, out var k) ? k : null;
		}

		/// <summary>The managed peer or value behind a handle, or null.</summary>
		public static object Get (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (gate) {
				if (!entries.TryGetValue (handle, out var e))
					return null;
				if (e.Value != null)
					return e.Value;
				if (e.Peer != null && e.Peer.TryGetTarget (out var p))
					return p;
				return null;
			}
		}

		/// <summary>True when the handle is known (a live peer, a value or a pinned handle).</summary>
		public static bool IsKnown (IntPtr handle)
		{
			lock (gate)
				return handle != IntPtr.Zero && entries.ContainsKey (handle);
		}

		/// <summary>DeleteLocalRef: frees a local value handle; peers and pinned handles stay.</summary>
		public static void DeleteLocal (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return;
			lock (gate) {
				if (entries.TryGetValue (handle, out var e) && !e.Pinned && e.Peer == null)
					entries.Remove (handle);
			}
		}

		// Field values of Java objects and classes (InstanceFields / StaticFields), keyed by "name.signature".
		static readonly ConditionalWeakTable<object, Dictionary<string, object>> instanceFields = new ConditionalWeakTable<object, Dictionary<string, object>> ();
		static readonly Dictionary<string, object> staticFields = new Dictionary<string, object> ();

		public static void SetField (object self, string member, object value)
		{
			lock (gate) {
				if (self == null)
					staticFields [member] = value;
				else
					instanceFields.GetOrCreateValue (self) [member] = value;
			}
		}

		public static bool TryGetField (object self, string member, out object value)
		{
			lock (gate) {
				if (self == null)
					return staticFields.TryGetValue (member, out value);
				if (instanceFields.TryGetValue (self, out var d))
					return d.TryGetValue (member, out value);
				value = null;
				return false;
			}
		}
	}
}
