/*
 * Wraps a Java result object that exposes an error, a list of received data and a void wait call.
 * All three go through virtual JNI calls on the wrapped object, and no state is kept on the
 * managed side. Error and ReceivedData therefore show the Java object's state at the moment each
 * is read.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands.Response
{
	/// <summary>
	/// Binds the response to a command: WaitForData blocks until the device answered; then Error or ReceivedData are set.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='Response']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/Response", DoNotGenerateAcw=true)]
	public class Response : global::Java.Lang.Object
	{
		/// <summary>
		/// Member table through which getError, getReceivedData and waitForData are looked up.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/Response", typeof (Response));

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
		/// Protected, so Response objects are only wrapped from Java and never created in managed
		/// code.
		/// </summary>
		protected Response (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getError' and count(parameter)=0]
		public virtual unsafe global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject Error {
			[Register ("getError", "()Lch/alrinor/sdk/ErrorHandling/ErrorObject;", "")]
			get {
				const string __id = "getError.()Lch/alrinor/sdk/ErrorHandling/ErrorObject;";
				try {
					// GetObject takes over the returned local reference and yields an ErrorObject
					// wrapper, or null when Java returned null.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getReceivedData' and count(parameter)=0]
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Commands.ReceivedData> ReceivedData {
			[Register ("getReceivedData", "()Ljava/util/List;", "")]
			get {
				const string __id = "getReceivedData.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// FromJniHandle wraps the returned Java list as an IList of ReceivedData and
					// takes over its local reference. Each read of this property makes a new JNI
					// call.
					return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Commands.ReceivedData>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='waitForData' and count(parameter)=0]
		[Register ("waitForData", "()V", "")]
		public virtual unsafe void WaitForData ()
		{
			const string __id = "waitForData.()V";
			try {
				// Returns nothing to managed code; only a later read of Error or ReceivedData
				// shows what the Java object then holds.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

	}
}
