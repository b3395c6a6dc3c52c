// Stand-in for Java.Lang of Mono.Android: Object (the peer base of every bound type, with Handle, GetObject<T>,
// SetHandle and the JNI overrides), Enum, String/ICharSequence, the boxed primitives, Throwable and its exceptions,
// IRunnable/Runnable, Thread, Class, Runtime/Process. Peers live in AndroidStandIn.HandleTable; there is no JVM.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using AndroidStandIn;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public partial class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		IntPtr handle;

		public Object ()
		{
			if (handle != IntPtr.Zero)
				return;
			SetHandle (HandleTable.NewHandle (), JniHandleOwnership.TransferLocalRef);
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference (handle, JniObjectReferenceType.Global);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => typeof (Object);
		public int JniIdentityHashCode => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero && (transfer & JniHandleOwnership.DoNotRegister) == 0)
				HandleTable.RegisterPeer (value, this);
		}

		/// <summary>Disposes the peer: Dispose(true), then the handle is released (Handle becomes zero).</summary>
		public void Dispose ()
		{
			Dispose (true);
			if (handle != IntPtr.Zero) {
				HandleTable.Unregister (handle, this);
				handle = IntPtr.Zero;
			}
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
		}

		public Class Class => Class.Of (GetType ());

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> (T) GetObject (handle, transfer, typeof (T));

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> (T) GetObject (handle, transfer, typeof (T));

		public static Object GetObject (IntPtr handle, JniHandleOwnership transfer)
			=> GetObject (handle, transfer, typeof (Object)) as Object;

		/// <summary>The managed peer of a handle: the registered peer when it has the type asked for, else a new
		/// wrapper of that type (an interface or abstract class through its Invoker, as the Android runtime does).</summary>
		public static IJavaObject GetObject (IntPtr handle, JniHandleOwnership transfer, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			type = type ?? typeof (Object);
			var existing = HandleTable.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				HandleTable.DeleteLocal (handle);
			if (existing != null && type.IsInstanceOfType (existing))
				return (IJavaObject) existing;
			if (existing is string s && type.IsAssignableFrom (typeof (String)))
				return new String (s);
			var concrete = type;
			if (concrete.IsInterface || concrete.IsAbstract)
				concrete = FindInvoker (type) ?? (type.IsAssignableFrom (typeof (Object)) ? typeof (Object) : null);
			if (concrete == null)
				throw new InvalidCastException ($"No invoker for '{type.FullName}'.");
			var own = existing is IJavaObject ? JniHandleOwnership.DoNotRegister : JniHandleOwnership.DoNotTransfer;
			return (IJavaObject) Activator.CreateInstance (concrete, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new object [] { handle, own }, null);
		}

		static Type FindInvoker (Type type)
		{
			var reg = type.GetCustomAttribute<RegisterAttribute> (false);
			string name = type.IsGenericType ? null : (type.FullName + "Invoker");
			if (reg?.Connector != null && reg.Connector.Length > 0 && !reg.Connector.Contains (":"))
				name = reg.Connector.Split (',') [0].Trim ().Replace ('/', '+');
			var t = name == null ? null : type.Assembly.GetType (name, false) ?? type.Assembly.GetType (name.Replace ('+', '.'), false);
			if (t == null && type.DeclaringType != null)
				t = type.Assembly.GetType (type.DeclaringType.FullName + "+" + type.Name + "Invoker", false);
			return t;
		}

		public override bool Equals (object obj)
		{
			if (ReferenceEquals (this, obj))
				return true;
			return obj is Object other && handle != IntPtr.Zero && other.handle == handle;
		}

		public override int GetHashCode () => JniIdentityHashCode;

		public override string ToString () => JNIEnv.GetJniName (GetType ()).Replace ('/', '.') + "@" + JniIdentityHashCode.ToString ("x");

		/// <summary>
		/// Notify, NotifyAll and both Wait overloads do nothing in this stub. Wait returns at once
		/// instead of blocking until notified or timed out, and none of them throws
		/// IllegalMonitorStateException when the caller does not hold the monitor, as Java does.
		/// </summary>
		public virtual void Notify () { }
		public virtual void NotifyAll () { }
		public void Wait () { }
		public void Wait (long millis) { }

		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static implicit operator Object (bool value) => new Boolean (value);
		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (long value) => new Long (value);
		public static implicit operator Object (float value) => new Float (value);
		public static implicit operator Object (double value) => new Double (value);
		public static explicit operator string (Object value) => value?.ToString ();
		public static explicit operator bool (Object value) => ((Boolean) value).BooleanValue ();
		public static explicit operator int (Object value) => ((Integer) value).IntValue ();
		public static explicit operator long (Object value) => ((Long) value).LongValue ();
		public static explicit operator float (Object value) => ((Float) value).FloatValue ();
		public static explicit operator double (Object value) => ((Double) value).DoubleValue ();
	}

	[Register ("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		static readonly Dictionary<Type, Class> classes = new Dictionary<Type, Class> ();
		Type type;
		internal Class (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		internal static Class Of (Type t)
		{
			lock (classes) {
				if (!classes.TryGetValue (t, out var c))
					classes [t] = c = new Class (HandleTable.NewHandle (), JniHandleOwnership.DoNotTransfer) { type = t };
				return c;
			}
		}

		public static Class FromType (Type type) => Of (type);
		public string Name => type == null ? "java.lang.Object" : JNIEnv.GetJniName (type).Replace ('/', '.');
		public string SimpleName => type?.Name;

		/// <summary>Finds a managed type registered under that Java name; a Java-only class is not there.</summary>
		public static Class ForName (string className)
		{
			var jni = className.Replace ('.', '/');
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type [] types;
				try { types = asm.GetTypes (); } catch (ReflectionTypeLoadException e) { types = e.Types.Where (t => t != null).ToArray (); }
				foreach (var t in types)
					if (t.GetCustomAttribute<RegisterAttribute> (false)?.Name == jni || t.FullName == className)
						return Of (t);
			}
			throw new ClassNotFoundException (className);
		}

		/// <summary>
		/// parameterTypes is ignored and the lookup is by name alone through Type.GetMethod, which
		/// throws AmbiguousMatchException for an overloaded name, while Java picks the overload
		/// whose parameter types match.
		/// </summary>
		public Java.Lang.Reflect.Method GetMethod (string name, params Class [] parameterTypes)
		{
			var m = type?.GetMethod (name);
			if (m == null)
				throw new NoSuchMethodException (name);
			return new Java.Lang.Reflect.Method (m);
		}

		public Java.Lang.Reflect.Method GetDeclaredMethod (string name, params Class [] parameterTypes)
		{
			// The parameter types are ignored here too, so only the name and the declaring type
			// narrow the search.
			var m = type?.GetMethod (name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (m == null)
				throw new NoSuchMethodException (name);
			return new Java.Lang.Reflect.Method (m);
		}

		public override string ToString () => "class " + Name;
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char>, IEnumerable
	{
		char CharAt (int index);
		int Length ();
		ICharSequence SubSequenceFormatted (int start, int end);
		string ToString ();
	}

	public interface IComparable : IJavaObject
	{
		int CompareTo (Object another);
	}

	public interface ICloneable : IJavaObject { }

	public interface IIterable : IJavaObject { }

	public interface IAppendable : IJavaObject { }

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public interface IAutoCloseable : IJavaObject
	{
		void Close ();
	}

	[Register ("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence, IComparable
	{
		readonly string value;
		public String () : this ("") { }
		/// <summary>
		/// A null string gives an empty String here, while Java's constructor throws
		/// NullPointerException.
		/// </summary>
		public String (string value) { this.value = value ?? ""; }
		public String (char [] value) : this (new string (value)) { }
		internal String (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { value = HandleTable.Get (handle) as string ?? ""; }

		public char CharAt (int index) => value [index];
		public int Length () => value.Length;
		public ICharSequence SubSequenceFormatted (int start, int end) => new String (value.Substring (start, end - start));
		/// <summary>
		/// A null argument yields a positive result here, while Java throws NullPointerException.
		/// </summary>
		public int CompareTo (Object another) => string.CompareOrdinal (value, another?.ToString ());
		public IEnumerator<char> GetEnumerator () => value.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => value.GetEnumerator ();
		public override string ToString () => value;
		public override bool Equals (object obj) => obj is String s ? s.value == value : obj is string t && t == value;
		public override int GetHashCode () => value.GetHashCode ();
	}

	[Register ("java/lang/StringBuilder", DoNotGenerateAcw = true)]
	public sealed class StringBuilder : Object, ICharSequence, IAppendable
	{
		readonly System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		public StringBuilder () { }
		public StringBuilder (string s) { sb.Append (s); }
		public StringBuilder Append (string s) { sb.Append (s); return this; }
		public StringBuilder Append (Object o) { sb.Append (o); return this; }
		public char CharAt (int index) => sb [index];
		public int Length () => sb.Length;
		public ICharSequence SubSequenceFormatted (int start, int end) => new String (sb.ToString (start, end - start));
		public IEnumerator<char> GetEnumerator () => sb.ToString ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => sb.ToString ();
	}

	public abstract class Number : Object
	{
		protected Number () { }
		protected Number (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		public abstract double DoubleValue ();
		public virtual float FloatValue () => (float) DoubleValue ();
		public virtual int IntValue () => (int) DoubleValue ();
		public virtual long LongValue () => (long) DoubleValue ();
		public virtual short ShortValue () => (short) IntValue ();
		public virtual sbyte ByteValue () => (sbyte) IntValue ();
	}

	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Number, IComparable
	{
		readonly int value;
		public const int MaxValue = int.MaxValue;
		public const int MinValue = int.MinValue;
		public Integer (int value) { this.value = value; }
		public override double DoubleValue () => value;
		public override int IntValue () => value;
		/// <summary>
		/// Each call makes a new Integer, so references differ even for the small values that
		/// Java's cache returns as one object. Equals still compares the values.
		/// </summary>
		public static Integer ValueOf (int i) => new Integer (i);
		/// <summary>
		/// Bad input throws .NET's FormatException or OverflowException, not NumberFormatException,
		/// and int.Parse with its default style accepts surrounding whitespace, which Java rejects.
		/// </summary>
		public static int ParseInt (string s) => int.Parse (s, System.Globalization.CultureInfo.InvariantCulture);
		public int CompareTo (Object another) => value.CompareTo (((Number) another).IntValue ());
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals (object obj) => obj is Integer i && i.value == value;
		public override int GetHashCode () => value;
	}

	[Register ("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Number, IComparable
	{
		readonly long value;
		public Long (long value) { this.value = value; }
		public override double DoubleValue () => value;
		public override long LongValue () => value;
		public static Long ValueOf (long l) => new Long (l);
		public int CompareTo (Object another) => value.CompareTo (((Number) another).LongValue ());
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals (object obj) => obj is Long l && l.value == value;
		public override int GetHashCode () => value.GetHashCode ();
	}

	[Register ("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Number, IComparable
	{
		readonly float value;
		public Float (float value) { this.value = value; }
		public override double DoubleValue () => value;
		public override float FloatValue () => value;
		public int CompareTo (Object another) => value.CompareTo (((Number) another).FloatValue ());
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals (object obj) => obj is Float f && f.value.Equals (value);
		public override int GetHashCode () => value.GetHashCode ();
	}

	[Register ("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Number, IComparable
	{
		readonly double value;
		public Double (double value) { this.value = value; }
		public override double DoubleValue () => value;
		public int CompareTo (Object another) => value.CompareTo (((Number) another).DoubleValue ());
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals (object obj) => obj is Double d && d.value.Equals (value);
		public override int GetHashCode () => value.GetHashCode ();
	}

	[Register ("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object, IComparable
	{
		readonly bool value;
		public static readonly Boolean True = new Boolean (true);
		public static readonly Boolean False = new Boolean (false);
		public Boolean (bool value) { this.value = value; }
		public bool BooleanValue () => value;
		public int CompareTo (Object another) => value.CompareTo (((Boolean) another).value);
		public override string ToString () => value ? "true" : "false";
		public override bool Equals (object obj) => obj is Boolean b && b.value == value;
		public override int GetHashCode () => value ? 1231 : 1237;
	}

	/// <summary>A Java enum. Its constants are the stable objects that static fields answer; the name is the field's.</summary>
	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object, IComparable, Java.IO.ISerializable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Enum", typeof (Enum));

		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// This returns null when the handle's key is missing or does not start with the type's JNI
		/// name and a dot, while Java's name() always gives the constant's name.
		/// </summary>
		public string Name ()
		{
			var key = HandleTable.KeyOf (Handle);
			var type = JniPeerMembers.JniPeerTypeName + ".";
			if (key == null || !key.StartsWith (type, StringComparison.Ordinal))
				return null;
			var rest = key.Substring (type.Length);
			int dot = rest.IndexOf ('.');
			return dot < 0 ? rest : rest.Substring (0, dot);
		}

		/// <summary>The position of this constant among the enum's static properties, in declaration order.</summary>
		public int Ordinal ()
		{
			int i = 0;
			foreach (var p in GetType ().GetProperties (BindingFlags.Public | BindingFlags.Static)) {
				if (p.PropertyType != GetType () || p.GetIndexParameters ().Length != 0)
					continue;
				if (ReferenceEquals (p.GetValue (null), this))
					return i;
				i++;
			}
			return -1;
		}

		public int CompareTo (Object o) => Ordinal ().CompareTo ((o as Enum)?.Ordinal () ?? -1);
		public override string ToString () => Name () ?? base.ToString ();
	}

	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public partial class Throwable : System.Exception, IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Throwable", typeof (Throwable));
		IntPtr handle;
		readonly Throwable cause;

		public Throwable () : this (null, null) { }
		public Throwable (string message) : this (message, null) { }
		public Throwable (string message, Throwable cause) : base (message, cause)
		{
			this.cause = cause;
			SetHandle (HandleTable.NewHandle (), JniHandleOwnership.TransferLocalRef);
		}
		public Throwable (Throwable cause) : this (cause?.ToString (), cause) { }
		public Throwable (IntPtr javaReference, JniHandleOwnership transfer) : base ()
		{
			SetHandle (javaReference, transfer);
		}

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference (handle, JniObjectReferenceType.Global);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => typeof (Throwable);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero && (transfer & JniHandleOwnership.DoNotRegister) == 0)
				HandleTable.RegisterPeer (value, this);
		}

		public Throwable Cause => cause;
		public virtual string LocalizedMessage => Message;
		public virtual void PrintStackTrace () => Console.Error.WriteLine (ToString ());
		public static Throwable FromException (System.Exception e) => e as Throwable ?? new Throwable (e?.Message, null);
		public static System.Exception ToException (Throwable e) => e;

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing) { }
	}

	[Register ("java/lang/Exception", DoNotGenerateAcw = true)]
	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
		public Exception (string message, Throwable cause) : base (message, cause) { }
		public Exception (Throwable cause) : base (cause) { }
		protected Exception (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/lang/RuntimeException", DoNotGenerateAcw = true)]
	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
		public RuntimeException (string message, Throwable cause) : base (message, cause) { }
		protected RuntimeException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException () { }
		public IllegalArgumentException (string message) : base (message) { }
		protected IllegalArgumentException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException () { }
		public IllegalStateException (string message) : base (message) { }
		protected IllegalStateException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/lang/NullPointerException", DoNotGenerateAcw = true)]
	public class NullPointerException : RuntimeException
	{
		public NullPointerException () { }
		public NullPointerException (string message) : base (message) { }
	}

	[Register ("java/lang/SecurityException", DoNotGenerateAcw = true)]
	public class SecurityException : RuntimeException
	{
		public SecurityException () { }
		public SecurityException (string message) : base (message) { }
	}

	[Register ("java/lang/InterruptedException", DoNotGenerateAcw = true)]
	public class InterruptedException : Exception
	{
		public InterruptedException () { }
		public InterruptedException (string message) : base (message) { }
	}

	[Register ("java/lang/ClassNotFoundException", DoNotGenerateAcw = true)]
	public class ClassNotFoundException : ReflectiveOperationException
	{
		public ClassNotFoundException () { }
		public ClassNotFoundException (string message) : base (message) { }
	}

	[Register ("java/lang/NoSuchMethodException", DoNotGenerateAcw = true)]
	public class NoSuchMethodException : ReflectiveOperationException
	{
		public NoSuchMethodException () { }
		public NoSuchMethodException (string message) : base (message) { }
	}

	[Register ("java/lang/ReflectiveOperationException", DoNotGenerateAcw = true)]
	public class ReflectiveOperationException : Exception
	{
		public ReflectiveOperationException () { }
		public ReflectiveOperationException (string message) : base (message) { }
	}

	[Register ("java/lang/Runnable", DoNotGenerateAcw = true)]
	public sealed class Runnable : Object, IRunnable
	{
		readonly Action handler;
		public Runnable (Action handler) { this.handler = handler ?? throw new ArgumentNullException (nameof (handler)); }
		public void Run () => handler ();
	}

	/// <summary>java.lang.Thread on a managed thread.</summary>
	[Register ("java/lang/Thread", DoNotGenerateAcw = true)]
	public class Thread : Object, IRunnable
	{
		readonly Action action;
		System.Threading.Thread thread;
		public Thread () { }
		public Thread (Action runHandler) { action = runHandler; }
		public Thread (IRunnable runnable) { action = runnable == null ? null : (Action) runnable.Run; }
		public Thread (IRunnable runnable, string threadName) : this (runnable) { Name = threadName; }
		protected Thread (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// Name is null unless set, while Java names an unnamed thread Thread-N.
		/// </summary>
		public string Name { get; set; }
		public bool IsAlive => thread != null && thread.IsAlive;
		public bool Daemon { get; set; }
		public virtual void Run () => action?.Invoke ();
		public virtual void Start ()
		{
			// Every started thread is a background thread whatever Daemon says, and a second Start
			// makes another thread instead of throwing IllegalThreadStateException as Java does.
			thread = new System.Threading.Thread (Run) { IsBackground = true, Name = Name };
			thread.Start ();
		}
		public void Join () => thread?.Join ();
		/// <summary>
		/// Interrupt does nothing here. No interrupt status is set and a sleeping or joining thread
		/// is not woken, unlike Java.
		/// </summary>
		public virtual void Interrupt () { }
		public static void Sleep (long millis) => System.Threading.Thread.Sleep ((int) millis);
		/// <summary>
		/// This returns a new, unstarted Thread on each call rather than the object for the calling
		/// thread, so IsAlive is false and Name is null.
		/// </summary>
		public static Thread CurrentThread () => new Thread ();
	}

	[Register ("java/lang/Process", DoNotGenerateAcw = true)]
	public abstract class Process : Object
	{
		protected Process () { }
		public abstract System.IO.Stream InputStream { get; }
		public abstract System.IO.Stream ErrorStream { get; }
		public abstract System.IO.Stream OutputStream { get; }
		public abstract int WaitFor ();
		public abstract int ExitValue ();
		public abstract void Destroy ();
	}

	sealed class ProcessInvoker : Process
	{
		readonly System.Diagnostics.Process p;
		internal ProcessInvoker (System.Diagnostics.Process p) { this.p = p; }
		public override System.IO.Stream InputStream => p.StandardOutput.BaseStream;
		public override System.IO.Stream ErrorStream => p.StandardError.BaseStream;
		public override System.IO.Stream OutputStream => p.StandardInput.BaseStream;
		public override int WaitFor () { p.WaitForExit (); return p.ExitCode; }
		public override int ExitValue () => p.ExitCode;
		public override void Destroy () { try { p.Kill (); } catch (InvalidOperationException) { } }
	}

	/// <summary>java.lang.Runtime: Exec runs the command on this machine.</summary>
	[Register ("java/lang/Runtime", DoNotGenerateAcw = true)]
	public class Runtime : Object
	{
		static readonly Runtime current = new Runtime ();
		Runtime () { }
		public static Runtime GetRuntime () => current;
		public int AvailableProcessors () => Environment.ProcessorCount;
		public long FreeMemory () => Math.Max (0, GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes - GC.GetTotalMemory (false));
		public long TotalMemory () => GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes;
		public long MaxMemory () => GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes;
		public void Gc () => GC.Collect ();

		/// <summary>
		/// The command is split on spaces only, while Java's exec tokenizes on any whitespace, tabs
		/// and line breaks included.
		/// </summary>
		public Process Exec (string command) => Exec (command.Split (' ', StringSplitOptions.RemoveEmptyEntries));
		public Process Exec (string [] cmdarray) => Exec (cmdarray, null, null);
		public Process Exec (string command, string [] envp, Java.IO.File dir) => Exec (command.Split (' ', StringSplitOptions.RemoveEmptyEntries), envp, dir);

		/// <summary>Runs the program on this machine; envp entries are NAME=value, dir the working directory.</summary>
		public Process Exec (string [] cmdarray, string [] envp, Java.IO.File dir)
		{
			var psi = new System.Diagnostics.ProcessStartInfo (cmdarray [0]) {
				RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true, UseShellExecute = false,
			};
			if (dir != null)
				psi.WorkingDirectory = dir.Path;
			// psi.Environment starts as a copy of this process's environment, and envp entries
			// only add to or replace it. Java gives the child just the envp entries when envp is
			// not null.
			if (envp != null)
				foreach (var e in envp) {
					int eq = e.IndexOf ('=');
					if (eq > 0)
						psi.Environment [e.Substring (0, eq)] = e.Substring (eq + 1);
				}
			foreach (var a in cmdarray.Skip (1))
				psi.ArgumentList.Add (a);
			try {
				return new ProcessInvoker (System.Diagnostics.Process.Start (psi));
			} catch (System.ComponentModel.Win32Exception e) {
				throw new Java.IO.IOException (e.Message);
			}
		}
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
		public static long NanoTime () => System.Diagnostics.Stopwatch.GetTimestamp () * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
		/// <summary>
		/// This returns null for every key, while Java returns system properties such as
		/// line.separator and throws NullPointerException for a null key.
		/// </summary>
		public static string GetProperty (string key) => null;
		public static string LineSeparator () => "\n";
		public static void Gc () => GC.Collect ();
	}
}

namespace Java.Lang.Reflect
{
	[Register ("java/lang/reflect/Method", DoNotGenerateAcw = true)]
	public sealed class Method : Java.Lang.Object
	{
		readonly MethodInfo method;
		internal Method (MethodInfo method) { this.method = method; }
		public string Name => method.Name;
		public Java.Lang.Object Invoke (Java.Lang.Object receiver, params Java.Lang.Object [] args)
			=> method.Invoke (receiver, args) as Java.Lang.Object;
	}
}
