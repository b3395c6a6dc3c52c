/*
 * Wraps a Java class so managed code can call it through JNI. A static peer-members table, keyed
 * on the Java class name, looks up each Java method by a name-and-signature string. Each override
 * follows the same steps: it converts its arguments into a stack-allocated JNI argument array,
 * calls the Java method on this instance's handle, and then releases any temporary JNI references.
 * An instance either adopts an existing Java reference or creates a new Java object from a
 * WifiManager and a Context. The InvokeAbstract calls dispatch virtually on the Java side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection {
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/APConnectionManager", DoNotGenerateAcw=true)]
	public sealed class APConnectionManager : global::CH.Alrinor.Sdk.Connection.BaseConnectionManager {
		/// <summary>
		/// Hides the base class's class_ref, so code inside this type gets the JNI class handle of
		/// this Java class from the shared members table.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Every lookup and call in this type goes through this table. The class name string must
		/// match the registered Java class, or the signature strings used below resolve against the
		/// wrong class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/APConnectionManager", typeof (APConnectionManager));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports this wrapper's own JNI class, taken from the same members table, rather than
			// the base class's.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Pairs with ThresholdClass by returning the managed type that the members table was
			// built for.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists. The transfer value tells the base class whether
		/// this wrapper takes over that reference or leaves it alone.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		internal APConnectionManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/constructor[@name='APConnectionManager' and count(parameter)=2 and parameter[1][@type='android.net.wifi.WifiManager'] and parameter[2][@type='android.content.Context']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "Automatically generated.")]
		public unsafe APConnectionManager (global::Android.Net.Wifi.WifiManager? p0, global::Android.Content.Context? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the base constructor already produced a handle, returning here avoids creating a
			// second Java object for the same wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null managed argument is passed as a null JNI reference. Otherwise the
				// argument's existing Java handle is passed.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Uses the runtime type of this rather than the APConnectionManager type, so a
				// managed subclass gets a Java object of its own type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", ((object) this).GetType (), __args);
				// Takes ownership of the new local reference before the Java constructor runs, so
				// the handle is already set when FinishCreateInstance receives this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments used to allocate
				// the object.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/net/wifi/WifiManager;Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps both arguments reachable until the JNI calls above have finished, so their
				// handles stay valid for the whole call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='checkConnectionMethodsAvailable' and count(parameter)=0]"
		[global::Android.Runtime.Register ("checkConnectionMethodsAvailable", "()Z", "")]
		public unsafe override bool CheckConnectionMethodsAvailable ()
		{
			try {
				// The method takes no parameters, so no argument array is built and null is passed
				// instead.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("checkConnectionMethodsAvailable.()Z", this, null);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='connect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("connect", "()V", "")]
		public unsafe override void Connect ()
		{
			try {
				// Java performs the whole connect step; this wrapper only forwards the call and
				// returns nothing.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("connect.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='connectToDevice' and count(parameter)=0]"
		[global::Android.Runtime.Register ("connectToDevice", "()V", "")]
		protected override unsafe void ConnectToDevice ()
		{
			try {
				// Protected, so only this class and subclasses can trigger it, yet it still
				// dispatches to the Java implementation.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("connectToDevice.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='enableFunctionality' and count(parameter)=0]"
		[global::Android.Runtime.Register ("enableFunctionality", "()V", "")]
		public unsafe override void EnableFunctionality ()
		{
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod ("enableFunctionality.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='findAvailableDevices' and count(parameter)=0]"
		[global::Android.Runtime.Register ("findAvailableDevices", "()V", "")]
		public unsafe override void FindAvailableDevices ()
		{
			try {
				// Forwards the call with no arguments, and any result arrives only through
				// Java-side state or callbacks.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("findAvailableDevices.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='setConnectionParameters' and count(parameter)=1 and parameter[1][@type='java.lang.Object...']]"
		[global::Android.Runtime.Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "")]
		public unsafe override void SetConnectionParameters (params global::Java.Lang.Object?[]? p0)
		{
			// Copies the managed params array into a new Java Object array before the call.
			IntPtr native_p0 = JNIEnv.NewArray<global::Java.Lang.Object> (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("setConnectionParameters.([Ljava/lang/Object;)V", this, __args);
			} finally {
				if (p0 != null) {
					// Copies the Java array's elements back into p0, so the managed caller sees
					// any element the Java method replaced, then frees the temporary array.
					JNIEnv.CopyArray<global::Java.Lang.Object> (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps the managed array alive until the copy-back above has finished.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='stopDiscovery' and count(parameter)=0]"
		[global::Android.Runtime.Register ("stopDiscovery", "()V", "")]
		public unsafe override void StopDiscovery ()
		{
			try {
				// Forwards the call and returns nothing, like StopScan below.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("stopDiscovery.()V", this, null);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='stopScan' and count(parameter)=0]"
		[global::Android.Runtime.Register ("stopScan", "()V", "")]
		public unsafe override void StopScan ()
		{
			try {
				// Forwards with no arguments; any exception raised by the Java call passes through
				// the empty finally block unchanged.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("stopScan.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='APConnectionManager']/method[@name='verifyConnection' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("verifyConnection", "(Ljava/lang/String;)Z", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "Automatically generated.")]
		public unsafe override bool VerifyConnection (string? p0)
		{
			// Creates a Java string from p0 as a local reference, which the finally block frees
			// whether the call returns or throws.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Returns the Java method's boolean result directly, with no conversion.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("verifyConnection.(Ljava/lang/String;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
