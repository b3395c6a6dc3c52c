/*
 * Wraps Java objects of the abstract BaseConnectionManager class, so a Java instance known only by
 * that type can be held and called from C#. Every override marshals its arguments into JNI values
 * and calls the same-named Java method through the shared _members table. It then frees any JNI
 * local reference it created. The calls use the abstract-invoke path, so dispatch happens on the
 * Java object's own class and that class's implementation runs.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection;

// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']"
[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager", DoNotGenerateAcw=true)]
internal class BaseConnectionManagerInvoker : BaseConnectionManager {

	/// <summary>
	/// Wraps a Java object that already exists; transfer tells the base class whether to take over
	/// or leave the JNI reference in handle. No Java object is created here.
	/// </summary>
	public BaseConnectionManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

	/// <summary>
	/// One lookup table for the Java class name. It caches the class and method IDs that every call
	/// below resolves from a name-plus-signature key, and each key must match the Java declaration
	/// exactly or the lookup fails at run time.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager", typeof (BaseConnectionManagerInvoker));

	/// <summary>
	/// Returning this table makes base-class machinery resolve members against
	/// BaseConnectionManager's Java class.
	/// </summary>
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Reports BaseConnectionManagerInvoker as the managed type bound to _members.
	/// </summary>
	protected override System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='checkConnectionMethodsAvailable' and count(parameter)=0]"
	[global::Android.Runtime.Register ("checkConnectionMethodsAvailable", "()Z", "GetCheckConnectionMethodsAvailableHandler")]
	public override unsafe bool CheckConnectionMethodsAvailable ()
	{
		try {
			// The key joins the Java method name and its JNI signature; ()Z means no arguments and
			// a boolean result, so the argument pointer is null.
			bool __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("checkConnectionMethodsAvailable.()Z", this, null);
			return __rm;
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connect' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connect", "()V", "GetConnectHandler")]
	public override unsafe void Connect ()
	{
		try {
			// No arguments and no result; an exception thrown by the Java method surfaces here as
			// a managed exception.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("connect.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connectToDevice' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connectToDevice", "()V", "GetConnectToDeviceHandler")]
	protected override unsafe void ConnectToDevice ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("connectToDevice.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='enableFunctionality' and count(parameter)=0]"
	[global::Android.Runtime.Register ("enableFunctionality", "()V", "GetEnableFunctionalityHandler")]
	public override unsafe void EnableFunctionality ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("enableFunctionality.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='findAvailableDevices' and count(parameter)=0]"
	[global::Android.Runtime.Register ("findAvailableDevices", "()V", "GetFindAvailableDevicesHandler")]
	public override unsafe void FindAvailableDevices ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("findAvailableDevices.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setConnectionParameters' and count(parameter)=1 and parameter[1][@type='java.lang.Object...']]"
	[global::Android.Runtime.Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "GetSetConnectionParameters_arrayLjava_lang_Object_Handler")]
	public override unsafe void SetConnectionParameters (params global::Java.Lang.Object?[] p0)
	{
		// Builds a new Java Object[] holding the handles of p0's elements; a params call with no
		// arguments gives an empty array, while an explicit null p0 skips the copy-back and
		// release below.
		var array = global::Android.Runtime.JNIEnv.NewArray (p0);
		try {
			// One stack slot for the single argument; it lives only for this call and needs no
			// freeing.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (array);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("setConnectionParameters.([Ljava/lang/Object;)V", this, __args);
		} finally {
			// After the call, elements the Java side wrote into its array are copied back into p0
			// before the local reference is released; both steps are guarded so a null p0 is never
			// touched.
			if (p0 != null) {
				global::Android.Runtime.JNIEnv.CopyArray (array, p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (array);
			}
			// Keeps p0 reachable until the Java call and copy-back are done, so its elements
			// cannot be collected while Java still uses their handles.
			System.GC.KeepAlive (p0);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='stopDiscovery' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopDiscovery", "()V", "GetStopDiscoveryHandler")]
	public override unsafe void StopDiscovery ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("stopDiscovery.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='stopScan' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopScan", "()V", "GetStopScanHandler")]
	public override unsafe void StopScan ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("stopScan.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='verifyConnection' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("verifyConnection", "(Ljava/lang/String;)Z", "GetVerifyConnection_Ljava_lang_String_Handler")]
	public override unsafe bool VerifyConnection (string? p0)
	{
		// Converts p0 into a new Java string local reference, which the finally block deletes
		// whether the call returns or throws.
		var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			// One string argument and a boolean result, returned unchanged to the caller.
			bool __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("verifyConnection.(Ljava/lang/String;)Z", this, __args);
			return __rm;
		} finally {
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
		}
	}

}
