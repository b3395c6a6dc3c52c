/*
 * Wraps the SDK's Java DeviceException so Java exceptions of this class can surface in .NET and
 * new ones can be built from .NET with a message string. Building one first creates the Java
 * exception object and then ties it to this managed wrapper.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.ErrorHandling
{
	/// <summary>
	/// Binds the exception the SDK throws when a command cannot be sent to the device.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='DeviceException']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/ErrorHandling/DeviceException", DoNotGenerateAcw=true)]
	public class DeviceException : global::Java.Lang.Exception
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/ErrorHandling/DeviceException", typeof (DeviceException));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java exception object that already exists.
		/// </summary>
		protected DeviceException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: constructor[@name='DeviceException' and count(parameter)=1]
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe DeviceException (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The id is only the JNI signature of the Java constructor that takes one String;
			// constructors are looked up without a method name.
			const string __id = "(Ljava/lang/String;)V";

			// A handle already set means a derived constructor made the Java object.
			if (Handle != IntPtr.Zero)
				return;

			// p0 is copied into a Java string, and its local reference is dropped in the finally
			// whether or not construction succeeds.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// StartCreateInstance gets the runtime type so that a .NET subclass gets its own
				// Java class instantiated rather than the plain Java DeviceException.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The handle is set between the two steps so this wrapper already owns the Java
				// object when FinishCreateInstance runs the Java constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
