// Stand-in for Java.Interop (the JNI layer under Mono.Android): JniPeerMembers with its method/field accessors,
// JniType, JniObjectReference, JniArgumentValue, IJavaPeerable, EventHelper, ExportAttribute. There is no JVM:
// constructors get fresh handles, calls answer default values, fields keep what was set (AndroidStandIn.HandleTable).
using System;
using System.Reflection;
using AndroidStandIn;

namespace Java.Interop
{
	public enum JniObjectReferenceType
	{
		Invalid = 0,
		Local = 1,
		Global = 2,
		WeakGlobal = 3,
	}

	public struct JniObjectReference
	{
		public IntPtr Handle { get; }
		public JniObjectReferenceType Type { get; }
		public bool IsValid => Handle != IntPtr.Zero;

		public JniObjectReference (IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Invalid)
		{
			Handle = handle;
			Type = type;
		}

		public override string ToString () => $"JniObjectReference(Handle=0x{Handle.ToInt64 ():x}, Type={Type})";
	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct JniArgumentValue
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

		public JniArgumentValue (bool value) : this () { z = value; }
		public JniArgumentValue (sbyte value) : this () { b = value; }
		public JniArgumentValue (char value) : this () { c = value; }
		public JniArgumentValue (short value) : this () { s = value; }
		public JniArgumentValue (int value) : this () { i = value; }
		public JniArgumentValue (long value) : this () { j = value; }
		public JniArgumentValue (float value) : this () { f = value; }
		public JniArgumentValue (double value) : this () { d = value; }
		public JniArgumentValue (IntPtr value) : this () { l = value; }
		public JniArgumentValue (JniObjectReference value) : this () { l = value.Handle; }
		public JniArgumentValue (IJavaPeerable value) : this () { l = value == null ? IntPtr.Zero : value.PeerReference.Handle; }
	}

	public interface IJavaPeerable : IDisposable
	{
		JniObjectReference PeerReference { get; }
		JniPeerMembers JniPeerMembers { get; }
	}

	/// <summary>A Java class as seen from JNI.</summary>
	public sealed class JniType
	{
		public JniType (string classname)
		{
			Name = classname;
			// Any class name gets a handle here, even one that names no class. The real JniType
			// looks the class up through JNI and fails when the class is missing.
			PeerReference = new JniObjectReference (HandleTable.Pinned ("class:" + classname), JniObjectReferenceType.Global);
		}

		public string Name { get; }
		public JniObjectReference PeerReference { get; }

		/// <summary>No Java side to ask: every handle counts as an instance.</summary>
		public bool IsInstanceOfType (JniObjectReference value) => true;
		public bool IsInstanceOfType (IntPtr value) => true;
	}

	/// <summary>The JNI member cache of one bound Java type; here it answers defaults and keeps field values.</summary>
	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
			: this (jniPeerTypeName, managedPeerType, false)
		{
		}

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType, bool isInterface)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			IsInterface = isInterface;
			JniPeerType = new JniType (jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceFields = new JniInstanceFields (this);
			StaticFields = new JniStaticFields (this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public bool IsInterface { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		static object Resolve (JniObjectReference value)
		{
			if (!value.IsValid)
				return null;
			return HandleTable.Get (value.Handle) ?? (object) new JniObjectReference (value.Handle, JniObjectReferenceType.Global);
		}

		static JniObjectReference ToReference (object stored)
		{
			if (stored == null)
				return default;
			if (stored is JniObjectReference r)
				return r;
			if (stored is Android.Runtime.IJavaObject jo)
				return new JniObjectReference (jo.Handle, JniObjectReferenceType.Global);
			return new JniObjectReference (HandleTable.NewLocal (stored), JniObjectReferenceType.Local);
		}

		static T Read<T> (object self, string member)
		{
			return HandleTable.TryGetField (self, member, out var v) && v is T t ? t : default;
		}

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers members;
			internal JniInstanceMethods (JniPeerMembers members) { this.members = members; }

			/// <summary>A new Java instance: here a fresh handle that the caller registers through SetHandle.</summary>
			public unsafe JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters)
				=> new JniObjectReference (HandleTable.NewHandle (), JniObjectReferenceType.Local);
			/// <summary>A value object made from a float (e.g. a measured value) keeps it: its float getters answer it.</summary>
			public unsafe void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
			{
				// Only the first argument is read, and only when it is a float. No Java
				// constructor runs, so other constructor arguments are dropped.
				if (constructorSignature.StartsWith ("(F"))
					HandleTable.SetField (self, "()F", *(float*) parameters);
			}

			/// <summary>
			/// No Java code runs for any of these calls, and the arguments are ignored. Each call
			/// answers false, zero or a stored getter value. The real accessors invoke the Java
			/// method through JNI, and Java exceptions surface in managed code.
			/// </summary>
			public unsafe void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
			public unsafe bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
			public unsafe sbyte InvokeVirtualSByteMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe char InvokeVirtualCharMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => '\0';
			public unsafe short InvokeVirtualInt16Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe int InvokeVirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe long InvokeVirtualInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			/// <summary>
			/// Every float method of an object answers the same stored "()F" value, whatever its
			/// name. The real call returns what that Java method computes.
			/// </summary>
			public unsafe float InvokeVirtualSingleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Read<float> (self, "()F");
			public unsafe double InvokeVirtualDoubleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			/// <summary>A method that answers a java.util.List answers an empty one (the SDK's "none"); other objects answer null.</summary>
			public unsafe JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> Getter (self, encodedMember, out var v) ? ToReference (v) : encodedMember.EndsWith (")Ljava/util/List;") ? new JniObjectReference (HandleTable.NewLocal (new Android.Runtime.JavaList ()), JniObjectReferenceType.Local) : default;

			public unsafe void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
			public unsafe bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
			public unsafe short InvokeAbstractInt16Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe long InvokeAbstractInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe float InvokeAbstractSingleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe double InvokeAbstractDoubleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Getter (self, encodedMember, out var v) ? ToReference (v) : default;

			/// <summary>A getter (getName) answers the object's field (name) when the Java side set one.</summary>
			static bool Getter (IJavaPeerable self, string encodedMember, out object value)
			{
				value = null;
				// The getter name maps to a field key. For example, "getName.()Ljava/lang/String;"
				// becomes "name.Ljava/lang/String;", so the getter answers only a value stored
				// under exactly that key.
				return encodedMember.StartsWith ("get") && HandleTable.TryGetField (self, char.ToLowerInvariant (encodedMember [3]) + encodedMember.Substring (4).Replace (".()", "."), out value);
			}

			public unsafe void InvokeNonvirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
			public unsafe bool InvokeNonvirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
			public unsafe int InvokeNonvirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe long InvokeNonvirtualInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public unsafe float InvokeNonvirtualSingleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			/// <summary>
			/// Nonvirtual calls skip overriding methods in Java. Here they only answer defaults and
			/// never reach the stored fields.
			/// </summary>
			public unsafe JniObjectReference InvokeNonvirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
		}

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers members;
			internal JniStaticMethods (JniPeerMembers members) { this.members = members; }

			/// <summary>
			/// Static calls run nothing either. Only the object-returning one gives something other
			/// than a default.
			/// </summary>
			public unsafe void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) { }
			public unsafe bool InvokeBooleanMethod (string encodedMember, JniArgumentValue* parameters) => false;
			public unsafe int InvokeInt32Method (string encodedMember, JniArgumentValue* parameters) => 0;
			public unsafe long InvokeInt64Method (string encodedMember, JniArgumentValue* parameters) => 0;
			public unsafe float InvokeSingleMethod (string encodedMember, JniArgumentValue* parameters) => 0;
			public unsafe double InvokeDoubleMethod (string encodedMember, JniArgumentValue* parameters) => 0;
			/// <summary>A Java singleton's getInstance answers one stable object per class; a method that answers a
			/// java.util.LinkedList answers an empty one (the SDK's log holds nothing); other calls answer null.</summary>
			public unsafe JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters)
				=> encodedMember.StartsWith ("getInstance.") ? new JniObjectReference (HandleTable.Pinned (members.JniPeerTypeName + ".instance"), JniObjectReferenceType.Global)
				: encodedMember.EndsWith (")Ljava/util/LinkedList;") ? new JniObjectReference (HandleTable.NewLocal (new Java.Util.LinkedList ()), JniObjectReferenceType.Local) : default;
		}

		/// <summary>Instance fields keep the value last set on that object.</summary>
		public sealed class JniInstanceFields
		{
			readonly JniPeerMembers members;
			internal JniInstanceFields (JniPeerMembers members) { this.members = members; }

			public JniObjectReference GetObjectValue (string encodedMember, IJavaPeerable self)
				=> HandleTable.TryGetField (self, encodedMember, out var v) ? ToReference (v) : default;
			/// <summary>
			/// A field that was never set reads as default here, such as false, 0 or '\0'. The real
			/// accessor reads whatever the Java object holds.
			/// </summary>
			public bool GetBooleanValue (string encodedMember, IJavaPeerable self) => Read<bool> (self, encodedMember);
			public sbyte GetSByteValue (string encodedMember, IJavaPeerable self) => Read<sbyte> (self, encodedMember);
			public char GetCharValue (string encodedMember, IJavaPeerable self) => Read<char> (self, encodedMember);
			public short GetInt16Value (string encodedMember, IJavaPeerable self) => Read<short> (self, encodedMember);
			public int GetInt32Value (string encodedMember, IJavaPeerable self) => Read<int> (self, encodedMember);
			public long GetInt64Value (string encodedMember, IJavaPeerable self) => Read<long> (self, encodedMember);
			public float GetSingleValue (string encodedMember, IJavaPeerable self) => Read<float> (self, encodedMember);
			public double GetDoubleValue (string encodedMember, IJavaPeerable self) => Read<double> (self, encodedMember);

			public void SetValue (string encodedMember, IJavaPeerable self, JniObjectReference value) => HandleTable.SetField (self, encodedMember, Resolve (value));
			public void SetValue (string encodedMember, IJavaPeerable self, IJavaPeerable value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, bool value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, sbyte value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, char value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, short value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, int value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, long value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, float value) => HandleTable.SetField (self, encodedMember, value);
			public void SetValue (string encodedMember, IJavaPeerable self, double value) => HandleTable.SetField (self, encodedMember, value);
		}

		/// <summary>Static fields keep what was set; an unset object field answers one stable object per field
		/// (so the constants of a Java enum are distinct, non-null and compare equal to themselves).</summary>
		public sealed class JniStaticFields
		{
			readonly JniPeerMembers members;
			internal JniStaticFields (JniPeerMembers members) { this.members = members; }

			string Key (string encodedMember) => members.JniPeerTypeName + "." + encodedMember;

			public JniObjectReference GetObjectValue (string encodedMember)
			{
				if (HandleTable.TryGetField (null, Key (encodedMember), out var v))
					return ToReference (v);
				return new JniObjectReference (HandleTable.Pinned (Key (encodedMember)), JniObjectReferenceType.Global);
			}
			/// <summary>
			/// An unset static field reads 0 or false here, even where the Java class defines a
			/// constant with another value.
			/// </summary>
			public bool GetBooleanValue (string encodedMember) => Read<bool> (null, Key (encodedMember));
			public int GetInt32Value (string encodedMember) => Read<int> (null, Key (encodedMember));
			public long GetInt64Value (string encodedMember) => Read<long> (null, Key (encodedMember));
			public float GetSingleValue (string encodedMember) => Read<float> (null, Key (encodedMember));
			public double GetDoubleValue (string encodedMember) => Read<double> (null, Key (encodedMember));

			public void SetValue (string encodedMember, JniObjectReference value) => HandleTable.SetField (null, Key (encodedMember), Resolve (value));
			public void SetValue (string encodedMember, bool value) => HandleTable.SetField (null, Key (encodedMember), value);
			public void SetValue (string encodedMember, int value) => HandleTable.SetField (null, Key (encodedMember), value);
			public void SetValue (string encodedMember, long value) => HandleTable.SetField (null, Key (encodedMember), value);
			public void SetValue (string encodedMember, float value) => HandleTable.SetField (null, Key (encodedMember), value);
			public void SetValue (string encodedMember, double value) => HandleTable.SetField (null, Key (encodedMember), value);
		}
	}

	/// <summary>Adds/removes a C# event handler on a shared listener implementor, as generated bindings do.</summary>
	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			TImplementor impl = null;
			if (implementor == null || !(implementor.Target is TImplementor existing)) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			} else
				impl = existing;
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (!(implementor?.Target is TImplementor impl))
				return;
			remove (impl);
			if (empty (impl)) {
				unsetListener (impl);
				implementor = null;
				impl.Dispose ();
			}
		}
	}

	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute () { }
		public ExportAttribute (string name) { Name = name; }
		public string Name { get; }
		public string SuperArgumentsString { get; set; }
		public Type [] Throws { get; set; }
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ExportFieldAttribute : Attribute
	{
		public ExportFieldAttribute (string name) { Name = name; }
		public string Name { get; }
	}
}
