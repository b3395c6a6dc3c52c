/*
 * Exposes a Java HSConnectionManager to C#. The public constructor creates the Java object from a
 * WifiManager and a Context and binds it to this managed instance. Each override then forwards to
 * the same-named Java method with marshalled arguments. The class is sealed and its Register
 * attributes name no handler, so calls flow only from C# into Java, and Java code calling these
 * methods runs the Java implementation without entering managed code.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection;

// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']"
[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/HSConnectionManager", DoNotGenerateAcw=true)]
public sealed class HSConnectionManager : global::CH.Alrinor.Sdk.Connection.BaseConnectionManager {
	/// <summary>
	/// Bound to the Java class name; every method ID below is looked up in this table by name and
	/// JNI signature.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/HSConnectionManager", typeof (HSConnectionManager));

	/// <summary>
	/// Raw JNI handle of the Java class, for other code in the assembly; it comes from the same
	/// table, so it names the class the methods are resolved against.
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
	/// ThresholdClass and ThresholdType report HSConnectionManager's own Java class and managed
	/// type from _members, rather than those of BaseConnectionManager.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps a Java object that already exists, such as one returned from a Java call, without
	/// running a Java constructor.
	/// </summary>
	internal HSConnectionManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/constructor[@name='HSConnectionManager' and count(parameter)=2 and parameter[1][@type='android.net.wifi.WifiManager'] and parameter[2][@type='android.content.Context']]"
	[global::Android.Runtime.Register (".ctor", "(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", "")]
	public unsafe HSConnectionManager (global::Android.Net.Wifi.WifiManager? p0, global::Android.Content.Context? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// The base constructor was given IntPtr.Zero, so a non-zero Handle here means this peer
		// was bound to a Java object before the body ran; the body then returns instead of
		// creating a second Java object.
		if (Handle != IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null WifiManager or Context is passed as a JNI null; otherwise the wrapper's own
			// handle is passed, and that wrapper keeps owning it.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Allocation and construction are split: this step only allocates a Java object for
			// the runtime type given by GetType() and returns a local reference to it.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", GetType (), __args);
			// Binding the handle before the Java constructor runs lets any callback made during
			// construction find this managed instance. TransferLocalRef hands the local reference
			// to the peer, which takes ownership of it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor matching the signature on the object now bound to this
			// peer, passing the same two arguments.
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", this, __args);
		} finally {
			// Keeps both wrappers alive until the Java constructor returns, so the handles stored
			// in __args stay valid throughout.
			global::System.GC.KeepAlive (p0);
			global::System.GC.KeepAlive (p1);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='checkConnectionMethodsAvailable' and count(parameter)=0]"
	[global::Android.Runtime.Register ("checkConnectionMethodsAvailable", "()Z", "")]
	public override unsafe bool CheckConnectionMethodsAvailable ()
	{
		try {
			// Calls the Java method with no arguments and returns its boolean as is; the
			// abstract-invoke path dispatches on the Java object's own class.
			bool __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("checkConnectionMethodsAvailable.()Z", this, null);
			return __rm;
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='connect' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connect", "()V", "")]
	public override unsafe void Connect ()
	{
		try {
			// Forwards with no arguments and no result; a Java exception thrown by connect
			// propagates to the caller.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("connect.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='connectToDevice' and count(parameter)=0]"
	[global::Android.Runtime.Register ("connectToDevice", "()V", "")]
	protected override unsafe void ConnectToDevice ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("connectToDevice.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='enableFunctionality' and count(parameter)=0]"
	[global::Android.Runtime.Register ("enableFunctionality", "()V", "")]
	public override unsafe void EnableFunctionality ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("enableFunctionality.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='findAvailableDevices' and count(parameter)=0]"
	[global::Android.Runtime.Register ("findAvailableDevices", "()V", "")]
	public override unsafe void FindAvailableDevices ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("findAvailableDevices.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='setConnectionParameters' and count(parameter)=1 and parameter[1][@type='java.lang.Object...']]"
	[global::Android.Runtime.Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "")]
	public override unsafe void SetConnectionParameters (params global::Java.Lang.Object?[] p0)
	{
		// Copies p0's element handles into a new Java Object[]; calling with no params arguments
		// yields an empty array, not null.
		var array = global::Android.Runtime.JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (array);
			// The Java method receives the array as its varargs parameter; its elements are read
			// back afterwards.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("setConnectionParameters.([Ljava/lang/Object;)V", this, __args);
		} finally {
			// Copy-back comes before release, so Java-side changes to the array reach p0 while the
			// reference is still valid; a null p0 skips both steps.
			if (p0 != null) {
				global::Android.Runtime.JNIEnv.CopyArray (array, p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (array);
			}
			// Holds p0 reachable through the whole call so its elements' handles stay valid.
			global::System.GC.KeepAlive (p0);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='stopDiscovery' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopDiscovery", "()V", "")]
	public override unsafe void StopDiscovery ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("stopDiscovery.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='stopScan' and count(parameter)=0]"
	[global::Android.Runtime.Register ("stopScan", "()V", "")]
	public override unsafe void StopScan ()
	{
		try {
			_members.InstanceMethods.InvokeAbstractVoidMethod ("stopScan.()V", this, null);
		} finally {
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='HSConnectionManager']/method[@name='verifyConnection' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("verifyConnection", "(Ljava/lang/String;)Z", "")]
	public override unsafe bool VerifyConnection (string? p0)
	{
		// New Java string local reference for p0, freed in the finally block on every exit path.
		var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			// One string argument, boolean result.
			bool __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("verifyConnection.(Ljava/lang/String;)Z", this, __args);
			return __rm;
		} finally {
			// Deletes the string reference even when the Java call throws, so repeated calls do
			// not accumulate local references.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
		}
	}

}
