// Stand-in for Android.Runtime of Mono.Android: JniHandleOwnership, IJavaObject, RegisterAttribute, JNIEnv,
// JValue, JNINativeWrapper, XAPeerMembers, JavaList/JavaDictionary, InputStreamInvoker, ResourceIdManager and the
// manifest-free attributes. JNIEnv works on AndroidStandIn.HandleTable: strings and arrays round-trip, calls into
// Java are no-ops (there is no JVM).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidStandIn;
using Java.Interop;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
		DoNotRegister = 0x10,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector)
		{
			Name = name;
			Signature = signature;
			Connector = connector;
		}
		public string Name { get; set; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.All)]
	public sealed class IntDefinitionAttribute : Attribute
	{
		public IntDefinitionAttribute (string constantMember) { ConstantMember = constantMember; }
		public string ConstantMember { get; }
		public string JniField { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}

	/// <summary>The Mono.Android member cache of a bound type.</summary>
	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType, bool isInterface) : base (jniPeerTypeName, managedPeerType, isInterface) { }
	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct JValue
	{
		[System.Runtime.InteropServices.FieldOffset (0)] bool z;
		[System.Runtime.InteropServices.FieldOffset (0)] sbyte b;
		[System.Runtime.InteropServices.FieldOffset (0)] char c;
		[System.Runtime.InteropServices.FieldOffset (0)] short s;
		[System.Runtime.InteropServices.FieldOffset (0)] int i;
		[System.Runtime.InteropServices.FieldOffset (0)] long j;
		[System.Runtime.InteropServices.FieldOffset (0)] float f;
		[System.Runtime.InteropServices.FieldOffset (0)] double d;
		[System.Runtime.InteropServices.FieldOffset (0)] IntPtr l;

		public static JValue Zero => default;

		public JValue (bool value) : this () { z = value; }
		public JValue (sbyte value) : this () { b = value; }
		public JValue (char value) : this () { c = value; }
		public JValue (short value) : this () { s = value; }
		public JValue (int value) : this () { i = value; }
		public JValue (long value) : this () { j = value; }
		public JValue (float value) : this () { f = value; }
		public JValue (double value) : this () { d = value; }
		public JValue (IntPtr value) : this () { l = value; }
		public JValue (IJavaObject value) : this () { l = value == null ? IntPtr.Zero : value.Handle; }
	}

	public static class JNINativeWrapper
	{
		/// <summary>Java never calls back here, so the marshal delegate is used as it is.</summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg ?? throw new ArgumentNullException (nameof (dlg));
	}

	/// <summary>JNI entry points, answered from the handle table.</summary>
	public static class JNIEnv
	{
		/// <summary>
		/// Gives zero in this stub, while Mono.Android gives the JNIEnv pointer of the calling
		/// thread.
		/// </summary>
		public static IntPtr Handle => IntPtr.Zero;

		public static void DeleteLocalRef (IntPtr jobject) => HandleTable.DeleteLocal (jobject);
		/// <summary>
		/// A global reference is the same table entry as the local one it came from, so deleting
		/// either removes the single object behind both.
		/// </summary>
		public static void DeleteGlobalRef (IntPtr jobject) => HandleTable.DeleteLocal (jobject);
		public static void DeleteWeakGlobalRef (IntPtr jobject) { }
		/// <summary>
		/// The handle comes back unchanged in this stub, unlike JNI, which makes a separate
		/// reference with its own lifetime.
		/// </summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;
		public static IntPtr NewLocalRef (IntPtr jobject) => jobject;

		public static IntPtr GetObjectClass (IntPtr jobject)
		{
			var o = HandleTable.Get (jobject);
			return HandleTable.Pinned ("class:" + (o == null ? "java/lang/Object" : GetJniName (o.GetType ())));
		}

		public static IntPtr FindClass (string classname) => HandleTable.Pinned ("class:" + classname);
		public static IntPtr FindClass (Type type) => FindClass (GetJniName (type));
		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => HandleTable.Pinned ("method:" + name + signature);
		public static IntPtr GetStaticMethodID (IntPtr kls, string name, string signature) => HandleTable.Pinned ("method:" + name + signature);
		public static IntPtr GetFieldID (IntPtr kls, string name, string signature) => HandleTable.Pinned ("field:" + name + signature);
		/// <summary>
		/// Always true in this stub; JNI checks the object's class against the given class.
		/// </summary>
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => true;
		/// <summary>
		/// Compares handle values. JNI compares the referenced objects, so two different references
		/// to one object count as the same there.
		/// </summary>
		public static bool IsSameObject (IntPtr ref1, IntPtr ref2) => ref1 == ref2;

		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod) { }
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) { }
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue [] parms) { }
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue [] parms) => IntPtr.Zero;
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => false;
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => false;
		public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod) => 0;
		public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;
		public static unsafe long CallLongMethod (IntPtr jobject, IntPtr jmethod) => 0;
		public static unsafe long CallLongMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;
		public static unsafe float CallFloatMethod (IntPtr jobject, IntPtr jmethod) => 0;
		public static unsafe float CallFloatMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;

		public static string GetClassNameFromInstance (IntPtr jobject)
		{
			var o = HandleTable.Get (jobject);
			return o == null ? "java/lang/Object" : GetJniName (o.GetType ());
		}

		/// <summary>The Java name of a managed type: its [Register] name, else the namespace path in lower case.</summary>
		public static string GetJniName (Type type)
		{
			if (type == null)
				return null;
			var reg = type.GetCustomAttribute<RegisterAttribute> (false);
			if (reg != null)
				return reg.Name;
			if (type == typeof (string))
				return "java/lang/String";
			var ns = (type.Namespace ?? "").ToLowerInvariant ().Replace ('.', '/');
			return (ns.Length > 0 ? ns + "/" : "") + type.Name.Replace ('+', '_');
		}

		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
		public static IntPtr ToJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		public static IntPtr NewString (string text) => text == null ? IntPtr.Zero : HandleTable.NewLocal (text);
		public static IntPtr NewString (Java.Lang.ICharSequence text) => text == null ? IntPtr.Zero : HandleTable.NewLocal (text.ToString ());

		public static string GetString (IntPtr value, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (value);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (value);
			return o?.ToString ();
		}

		public static Java.Lang.ICharSequence GetCharSequence (IntPtr value, JniHandleOwnership transfer)
		{
			var s = GetString (value, transfer);
			return s == null ? null : new Java.Lang.String (s);
		}

		/// <summary>A Java array: here a copy of the managed array.</summary>
		public static IntPtr NewArray<T> (T [] array) => array == null ? IntPtr.Zero : HandleTable.NewLocal (array.Clone ());
		public static IntPtr NewArray<T> (IList<T> array) => array == null ? IntPtr.Zero : HandleTable.NewLocal (array.ToArray ());
		public static IntPtr NewArray (int length, Type elementType) => HandleTable.NewLocal (Array.CreateInstance (elementType, length));

		public static int GetArrayLength (IntPtr array_ptr) => (HandleTable.Get (array_ptr) as Array)?.Length ?? 0;

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var src = HandleTable.Get (array_ptr) as Array;
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (array_ptr);
			if (src == null)
				return null;
			element_type = element_type ?? src.GetType ().GetElementType ();
			var result = Array.CreateInstance (element_type, src.Length);
			for (int i = 0; i < src.Length; i++)
				result.SetValue (Convert (src.GetValue (i), element_type), i);
			return result;
		}

		public static T [] GetArray<T> (IntPtr array_ptr) => (T []) GetArray (array_ptr, JniHandleOwnership.DoNotTransfer, typeof (T));

		public static T GetArrayItem<T> (IntPtr array_ptr, int index)
		{
			var src = HandleTable.Get (array_ptr) as Array;
			return src == null ? default : (T) Convert (src.GetValue (index), typeof (T));
		}

		public static void CopyArray<T> (IntPtr src, T [] dest)
		{
			if (dest == null || !(HandleTable.Get (src) is Array a))
				return;
			for (int i = 0; i < Math.Min (a.Length, dest.Length); i++)
				dest [i] = (T) Convert (a.GetValue (i), typeof (T));
		}

		public static void CopyArray<T> (T [] src, IntPtr dest)
		{
			if (src == null || !(HandleTable.Get (dest) is Array a))
				return;
			for (int i = 0; i < Math.Min (a.Length, src.Length); i++)
				a.SetValue (Convert (src [i], a.GetType ().GetElementType ()), i);
		}

		public static void CopyArray (IntPtr src, Array dest, Type elementType)
		{
			if (dest == null || !(HandleTable.Get (src) is Array a))
				return;
			for (int i = 0; i < Math.Min (a.Length, dest.Length); i++)
				dest.SetValue (Convert (a.GetValue (i), elementType), i);
		}

		static object Convert (object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance (type) : null;
			if (type.IsInstanceOfType (value))
				return value;
			if (value is IJavaObject jo && typeof (IJavaObject).IsAssignableFrom (type))
				return Java.Lang.Object.GetObject (jo.Handle, JniHandleOwnership.DoNotTransfer, type);
			if (type == typeof (string))
				return value.ToString ();
			return System.Convert.ChangeType (value, type);
		}
	}

	public static class JavaConvert
	{
		public static T FromJniHandle<T> (IntPtr handle, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			// A stored object that is not a T gives default in this stub, while Mono.Android
			// converts values such as boxed Java primitives and strings.
			return o is T t ? t : default;
		}
	}

	/// <summary>java.util.ArrayList as a managed list.</summary>
	[Register ("java/util/ArrayList", DoNotGenerateAcw = true)]
	public class JavaList : Java.Lang.Object, IList
	{
		/// <summary>
		/// Items live only in this managed list; no java.util.ArrayList stands behind it.
		/// </summary>
		protected readonly List<object> items = new List<object> ();

		public JavaList () { }
		public JavaList (IEnumerable items) { foreach (var i in items) this.items.Add (i); }
		public JavaList (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public static IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			return o as IList;
		}

		public static IntPtr ToLocalJniHandle (IList items)
		{
			if (items == null)
				return IntPtr.Zero;
			var list = items as JavaList ?? new JavaList (items);
			return list.Handle;
		}

		public object this [int index] { get => items [index]; set => items [index] = value; }
		public int Count => items.Count;
		public bool IsFixedSize => false;
		public bool IsReadOnly => false;
		public bool IsSynchronized => false;
		public object SyncRoot => this;
		public virtual int Add (object item) { items.Add (item); return items.Count - 1; }
		public void Clear () => items.Clear ();
		public bool Contains (object item) => items.Contains (item);
		public void CopyTo (Array array, int index) => ((ICollection) items).CopyTo (array, index);
		public IEnumerator GetEnumerator () => items.GetEnumerator ();
		public int IndexOf (object item) => items.IndexOf (item);
		public void Insert (int index, object item) => items.Insert (index, item);
		public void Remove (object item) => items.Remove (item);
		public void RemoveAt (int index) => items.RemoveAt (index);
		/// <summary>
		/// An item that is not a Java.Lang.Object, such as a plain string, gives null here. In the
		/// Java-backed list every item comes back as a Java object.
		/// </summary>
		public virtual Java.Lang.Object Get (int location) => items [location] as Java.Lang.Object;
		public virtual int Size () => items.Count;
	}

	[Register ("java/util/ArrayList", DoNotGenerateAcw = true)]
	public class JavaList<T> : JavaList, IList<T>
	{
		public JavaList () { }
		public JavaList (IEnumerable<T> items) { foreach (var i in items) this.items.Add (i); }
		public JavaList (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public static new IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			if (o is IList<T> typed)
				return typed;
			if (o is IEnumerable e)
				return new JavaList<T> (e.Cast<T> ());
			return null;
		}

		public static IntPtr ToLocalJniHandle (IList<T> items)
		{
			if (items == null)
				return IntPtr.Zero;
			var list = items as JavaList<T> ?? new JavaList<T> (items);
			return list.Handle;
		}

		public new T this [int index] { get => (T) items [index]; set => items [index] = value; }
		public void Add (T item) => items.Add (item);
		public bool Contains (T item) => items.Contains (item);
		public void CopyTo (T [] array, int arrayIndex) { for (int i = 0; i < items.Count; i++) array [arrayIndex + i] = (T) items [i]; }
		public int IndexOf (T item) => items.IndexOf (item);
		public void Insert (int index, T item) => items.Insert (index, item);
		public bool Remove (T item) => items.Remove (item);
		IEnumerator<T> IEnumerable<T>.GetEnumerator () => items.Cast<T> ().GetEnumerator ();
		bool ICollection<T>.IsReadOnly => false;
		int ICollection<T>.Count => items.Count;
		void ICollection<T>.Clear () => items.Clear ();
		void IList<T>.RemoveAt (int index) => items.RemoveAt (index);
	}

	/// <summary>java.util.HashMap as a managed dictionary.</summary>
	[Register ("java/util/HashMap", DoNotGenerateAcw = true)]
	public class JavaDictionary : Java.Lang.Object, IDictionary
	{
		/// <summary>
		/// Hashtable throws on a null key, whereas the java.util.HashMap behind Mono.Android's
		/// JavaDictionary accepts null keys.
		/// </summary>
		protected readonly Hashtable map = new Hashtable ();

		public JavaDictionary () { }
		public JavaDictionary (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public static IDictionary FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			return o as IDictionary;
		}

		public static IntPtr ToLocalJniHandle (IDictionary dictionary)
		{
			if (dictionary == null)
				return IntPtr.Zero;
			if (dictionary is JavaDictionary jd)
				return jd.Handle;
			var d = new JavaDictionary ();
			foreach (DictionaryEntry e in dictionary)
				d.map [e.Key] = e.Value;
			return d.Handle;
		}

		public object this [object key] { get => map [key]; set => map [key] = value; }
		public ICollection Keys => map.Keys;
		public ICollection Values => map.Values;
		public int Count => map.Count;
		public bool IsFixedSize => false;
		public bool IsReadOnly => false;
		public bool IsSynchronized => false;
		public object SyncRoot => this;
		public void Add (object key, object value) => map.Add (key, value);
		public void Clear () => map.Clear ();
		public bool Contains (object key) => map.ContainsKey (key);
		public void CopyTo (Array array, int index) => map.CopyTo (array, index);
		public IDictionaryEnumerator GetEnumerator () => map.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => map.GetEnumerator ();
		public void Remove (object key) => map.Remove (key);
	}

	[Register ("java/util/HashMap", DoNotGenerateAcw = true)]
	public class JavaDictionary<K, V> : JavaDictionary, IDictionary<K, V>
	{
		public JavaDictionary () { }
		public JavaDictionary (IDictionary<K, V> items) { foreach (var kv in items) map [kv.Key] = kv.Value; }
		public JavaDictionary (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		public static new IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			if (o is IDictionary<K, V> typed)
				return typed;
			if (o is IDictionary d) {
				var r = new JavaDictionary<K, V> ();
				foreach (DictionaryEntry e in d)
					r.map [e.Key] = e.Value;
				return r;
			}
			return null;
		}

		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary)
		{
			if (dictionary == null)
				return IntPtr.Zero;
			return (dictionary as JavaDictionary<K, V> ?? new JavaDictionary<K, V> (dictionary)).Handle;
		}

		public V this [K key] { get => map.ContainsKey (key) ? (V) map [key] : default; set => map [key] = value; }
		public new ICollection<K> Keys => map.Keys.Cast<K> ().ToList ();
		public new ICollection<V> Values => map.Values.Cast<V> ().ToList ();
		public void Add (K key, V value) => map.Add (key, value);
		public bool ContainsKey (K key) => map.ContainsKey (key);
		public bool Remove (K key) { bool had = map.ContainsKey (key); map.Remove (key); return had; }
		public bool TryGetValue (K key, out V value)
		{
			if (map.ContainsKey (key)) { value = (V) map [key]; return true; }
			value = default;
			return false;
		}
		public void Add (KeyValuePair<K, V> item) => map.Add (item.Key, item.Value);
		public bool Contains (KeyValuePair<K, V> item) => map.ContainsKey (item.Key) && Equals (map [item.Key], item.Value);
		public void CopyTo (KeyValuePair<K, V> [] array, int arrayIndex) { foreach (var kv in (IEnumerable<KeyValuePair<K, V>>) this) array [arrayIndex++] = kv; }
		public bool Remove (KeyValuePair<K, V> item) => Contains (item) && Remove (item.Key);
		bool ICollection<KeyValuePair<K, V>>.IsReadOnly => false;
		int ICollection<KeyValuePair<K, V>>.Count => map.Count;
		void ICollection<KeyValuePair<K, V>>.Clear () => map.Clear ();
		IEnumerator<KeyValuePair<K, V>> IEnumerable<KeyValuePair<K, V>>.GetEnumerator ()
		{
			foreach (DictionaryEntry e in map)
				yield return new KeyValuePair<K, V> ((K) e.Key, (V) e.Value);
		}
	}

	/// <summary>A java.io.InputStream handed back as a Stream.</summary>
	public class InputStreamInvoker : Stream
	{
		readonly Stream inner;
		/// <summary>
		/// Wraps a managed Stream; Mono.Android's InputStreamInvoker wraps a Java.IO.InputStream
		/// instead.
		/// </summary>
		public InputStreamInvoker (Stream inner) { this.inner = inner ?? Stream.Null; }

		public static Stream FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return null;
			var o = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			// A stored Stream is returned as it is, and a byte array is read through a read-only
			// MemoryStream. Any other object reads as empty, with no Java stream behind it.
			if (o is Stream s)
				return s;
			if (o is byte [] bytes)
				return new MemoryStream (bytes, false);
			return new InputStreamInvoker (Stream.Null);
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => false;
		public override long Length => throw new NotSupportedException ();
		public override long Position { get => throw new NotSupportedException (); set => throw new NotSupportedException (); }
		public override void Flush () { }
		public override int Read (byte [] buffer, int offset, int count) => inner.Read (buffer, offset, count);
		public override long Seek (long offset, SeekOrigin origin) => throw new NotSupportedException ();
		public override void SetLength (long value) => throw new NotSupportedException ();
		public override void Write (byte [] buffer, int offset, int count) => throw new NotSupportedException ();
	}

	public static class ResourceIdManager
	{
		/// <summary>The ids are compile-time constants of the generated designer: nothing to update.</summary>
		public static void UpdateIdValues () { }
	}

	public static class Extensions
	{
		/// <summary>Casts a peer to another bound type, as Java would: same peer when it already is one, else a
		/// wrapper of that type around the same handle.</summary>
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			if (instance is TResult r)
				return r;
			return (TResult) (object) Java.Lang.Object.GetObject (instance.Handle, JniHandleOwnership.DoNotTransfer, typeof (TResult));
		}
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		/// <summary>
		/// The throwable is thrown at once as a managed exception, whereas Mono.Android sets it as
		/// the pending exception on the Java side.
		/// </summary>
		public static void RaiseThrowable (Java.Lang.Throwable throwable) => throw throwable;

		internal static bool Raise (Exception e)
		{
			var h = UnhandledExceptionRaiser;
			if (h == null)
				return false;
			var args = new RaiseThrowableEventArgs (e);
			h (null, args);
			return args.Handled;
		}
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs (Exception e) { Exception = e; }
		public bool Handled { get; set; }
		public Exception Exception { get; }
	}
}
