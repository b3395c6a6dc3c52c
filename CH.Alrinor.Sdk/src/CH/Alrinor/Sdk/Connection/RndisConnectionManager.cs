/*
 * Binds the Java RndisConnectionManager class in both directions. Calls made in C# go out through
 * the InvokeVirtual methods to the Java implementation. Each Java method is also paired with a
 * lazily built delegate and a static n_ method, named by the Register attribute. When Java calls
 * that method on an object with a managed peer, control lands in the C# virtual method, so a
 * managed subclass override runs. Calling base from such an override reaches the Java code rather
 * than looping back through the n_ method.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection;

// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']"
[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/RndisConnectionManager", DoNotGenerateAcw=true)]
public class RndisConnectionManager : global::CH.Alrinor.Sdk.Connection.BaseConnectionManager {
	/// <summary>
	/// One table for the Java class name; method IDs are resolved in it from the
	/// name-plus-signature keys used below, so each key must match the Java declaration exactly.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/RndisConnectionManager", typeof (RndisConnectionManager));

	/// <summary>
	/// JNI handle of the Java class, taken from the same table, for use elsewhere in the assembly.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType name RndisConnectionManager's Java class and managed type,
	/// as distinct from those of any managed subclass.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Protected, so managed subclasses can chain to it; wraps an existing Java object without
	/// running its constructor.
	/// </summary>
	protected RndisConnectionManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/constructor[@name='RndisConnectionManager' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
	[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
	public unsafe RndisConnectionManager (global::Android.Content.Context? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A non-zero Handle means this peer was already bound to a Java object before the body
		// ran; the body then returns so no second Java object is made.
		if (Handle != IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Passing GetType() instead of a fixed type lets a managed subclass allocate its own
			// Java class; only allocation happens here.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
			// The handle is bound before the Java constructor runs, so overrides called from that
			// constructor through the n_ methods can find this object. TransferLocalRef gives the
			// peer ownership of the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
		} finally {
			// Keeps the Context wrapper alive until the Java constructor finishes.
			global::System.GC.KeepAlive (p0);
		}
	}

	/// <summary>
	/// Cached delegate for the Java-to-C# path of checkConnectionMethodsAvailable; null until the
	/// handler is first requested.
	/// </summary>
	static Delegate? cb_checkConnectionMethodsAvailable;
#pragma warning disable 0169
	static Delegate GetCheckConnectionMethodsAvailableHandler ()
	{
		if (cb_checkConnectionMethodsAvailable == null)
			cb_checkConnectionMethodsAvailable = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_CheckConnectionMethodsAvailable);
		return cb_checkConnectionMethodsAvailable;
	}

	/// <summary>
	/// Entry point from Java: jnienv is the calling thread's JNI environment and native__this the
	/// Java object the method was called on.
	/// </summary>
	static bool n_CheckConnectionMethodsAvailable (IntPtr jnienv, IntPtr native__this)
	{
		// Finds the managed peer for native__this; DoNotTransfer leaves that reference owned by
		// the Java caller.
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, so a managed subclass override runs here; its boolean goes straight back
		// to Java.
		return __this.CheckConnectionMethodsAvailable ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='checkConnectionMethodsAvailable' and count(parameter)=0]"
	[global::Android.Runtime.Register ("checkConnectionMethodsAvailable", "()Z", "GetCheckConnectionMethodsAvailableHandler")]
	public override unsafe bool CheckConnectionMethodsAvailable ()
	{
		try {
			// On a plain RndisConnectionManager the Java method is called virtually. From a
			// managed subclass, the Java implementation is called directly, so
			// base.CheckConnectionMethodsAvailable() does not loop back through
			// n_CheckConnectionMethodsAvailable.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("checkConnectionMethodsAvailable.()Z", this, null);
			return __rm;
		} finally {
		}
	}

	static Delegate? cb_connect;
#pragma warning disable 0169
	/// <summary>
	/// Same lazy pattern, caching the delegate for n_Connect.
	/// </summary>
	static Delegate GetConnectHandler ()
	{
		if (cb_connect == null)
			cb_connect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Connect);
		return cb_connect;
	}

	static void n_Connect (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Runs the most derived managed Connect for the Java caller.
		__this.Connect ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='connect' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connect", "()V", "GetConnectHandler")]
	public override unsafe void Connect ()
	{
		try {
			// Outgoing call to Java connect, routed for subclasses the same way as
			// CheckConnectionMethodsAvailable.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("connect.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_connectToDevice;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for n_ConnectToDevice on first request.
	/// </summary>
	static Delegate GetConnectToDeviceHandler ()
	{
		if (cb_connectToDevice == null)
			cb_connectToDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ConnectToDevice);
		return cb_connectToDevice;
	}

	static void n_ConnectToDevice (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// ConnectToDevice is protected, but this static method sits inside the class and may call
		// it on Java's behalf.
		__this.ConnectToDevice ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='connectToDevice' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connectToDevice", "()V", "GetConnectToDeviceHandler")]
	protected override unsafe void ConnectToDevice ()
	{
		try {
			// Outgoing call to Java connectToDevice through the virtual-invoke path.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("connectToDevice.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_enableFunctionality;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for n_EnableFunctionality on first request.
	/// </summary>
	static Delegate GetEnableFunctionalityHandler ()
	{
		if (cb_enableFunctionality == null)
			cb_enableFunctionality = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnableFunctionality);
		return cb_enableFunctionality;
	}

	static void n_EnableFunctionality (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, reaching any managed override.
		__this.EnableFunctionality ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='enableFunctionality' and count(parameter)=0]"
	[global::Android.Runtime.Register ("enableFunctionality", "()V", "GetEnableFunctionalityHandler")]
	public override unsafe void EnableFunctionality ()
	{
		try {
			// Outgoing call to Java enableFunctionality.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableFunctionality.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_findAvailableDevices;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for n_FindAvailableDevices; the same instance is returned on
	/// every later request.
	/// </summary>
	static Delegate GetFindAvailableDevicesHandler ()
	{
		if (cb_findAvailableDevices == null)
			cb_findAvailableDevices = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_FindAvailableDevices);
		return cb_findAvailableDevices;
	}

	static void n_FindAvailableDevices (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, reaching any managed override.
		__this.FindAvailableDevices ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='findAvailableDevices' and count(parameter)=0]"
	[global::Android.Runtime.Register ("findAvailableDevices", "()V", "GetFindAvailableDevicesHandler")]
	public override unsafe void FindAvailableDevices ()
	{
		try {
			// Outgoing call to Java findAvailableDevices.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("findAvailableDevices.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_setConnectionParameters_arrayLjava_lang_Object_;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for the array-taking callback on first request.
	/// </summary>
	static Delegate GetSetConnectionParameters_arrayLjava_lang_Object_Handler ()
	{
		if (cb_setConnectionParameters_arrayLjava_lang_Object_ == null)
			cb_setConnectionParameters_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConnectionParameters_arrayLjava_lang_Object_);
		return cb_setConnectionParameters_arrayLjava_lang_Object_;
	}

	/// <summary>
	/// Java passes the Object[] as native_p0, which may be a null reference.
	/// </summary>
	static void n_SetConnectionParameters_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Builds a managed array of wrappers for the Java array's elements; DoNotTransfer leaves
		// native_p0 owned by the Java caller, and p0 may come back null.
		global::Java.Lang.Object?[]? p0 = (global::Java.Lang.Object?[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
		// The override receives the managed array and may replace its elements.
		__this.SetConnectionParameters (p0);
		// Writes p0's elements back into the Java array so the Java caller sees changes made by
		// the override; skipped when p0 is null.
		if (p0 != null) JNIEnv.CopyArray (p0, native_p0);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='setConnectionParameters' and count(parameter)=1 and parameter[1][@type='java.lang.Object...']]"
	[global::Android.Runtime.Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "GetSetConnectionParameters_arrayLjava_lang_Object_Handler")]
	public override unsafe void SetConnectionParameters (params global::Java.Lang.Object?[] p0)
	{
		// Copies p0's element handles into a new Java Object[]; an explicit null p0 skips the
		// cleanup below.
		var array = global::Android.Runtime.JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (array);
			// Virtual-invoke path, so base calls from a managed subclass reach the Java
			// implementation.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setConnectionParameters.([Ljava/lang/Object;)V", this, __args);
		} finally {
			// Java-side changes to the array are copied into p0 before the local reference is
			// deleted.
			if (p0 != null) {
				global::Android.Runtime.JNIEnv.CopyArray (array, p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (array);
			}
			// Keeps p0 and its elements reachable until the call and copy-back finish.
			global::System.GC.KeepAlive (p0);
		}
	}

	static Delegate? cb_stopDiscovery;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for n_StopDiscovery on first request.
	/// </summary>
	static Delegate GetStopDiscoveryHandler ()
	{
		if (cb_stopDiscovery == null)
			cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopDiscovery);
		return cb_stopDiscovery;
	}

	static void n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, reaching any managed override.
		__this.StopDiscovery ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='stopDiscovery' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopDiscovery", "()V", "GetStopDiscoveryHandler")]
	public override unsafe void StopDiscovery ()
	{
		try {
			// Outgoing call to Java stopDiscovery.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopDiscovery.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_stopScan;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for n_StopScan on first request.
	/// </summary>
	static Delegate GetStopScanHandler ()
	{
		if (cb_stopScan == null)
			cb_stopScan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopScan);
		return cb_stopScan;
	}

	static void n_StopScan (IntPtr jnienv, IntPtr native__this)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, reaching any managed override.
		__this.StopScan ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='stopScan' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopScan", "()V", "GetStopScanHandler")]
	public override unsafe void StopScan ()
	{
		try {
			// Outgoing call to Java stopScan.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopScan.()V", this, null);
		} finally {
		}
	}

	static Delegate? cb_verifyConnection_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Builds and caches the delegate for the string-taking callback on first request.
	/// </summary>
	static Delegate GetVerifyConnection_Ljava_lang_String_Handler ()
	{
		if (cb_verifyConnection_Ljava_lang_String_ == null)
			cb_verifyConnection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_VerifyConnection_Ljava_lang_String_);
		return cb_verifyConnection_Ljava_lang_String_;
	}

	/// <summary>
	/// Java supplies the string argument as native_p0; the boolean result is returned to Java.
	/// </summary>
	static bool n_VerifyConnection_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::CH.Alrinor.Sdk.Connection.RndisConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.RndisConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the Java string into a managed string without taking over the reference; the !
		// changes nothing at run time, so a null Java string still reaches VerifyConnection as
		// null.
		string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
		// Virtual call, reaching any managed override.
		bool __rm = __this.VerifyConnection (p0);
		return __rm;
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='RndisConnectionManager']/method[@name='verifyConnection' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("verifyConnection", "(Ljava/lang/String;)Z", "GetVerifyConnection_Ljava_lang_String_Handler")]
	public override unsafe bool VerifyConnection (string? p0)
	{
		// New Java string local reference for p0, deleted in the finally block.
		var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			// One string argument and a boolean result, routed for subclasses like the other
			// virtual calls.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("verifyConnection.(Ljava/lang/String;)Z", this, __args);
			return __rm;
		} finally {
			// Frees the string reference whether the call returns or throws.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
		}
	}

}
