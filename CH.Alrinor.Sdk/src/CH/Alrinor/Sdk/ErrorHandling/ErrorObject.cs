/*
 * Wraps the SDK's Java error class, which holds an integer code and a message, for .NET. The
 * public constructor builds a new Java object from a code and a string. The ErrorCode and
 * ErrorMessage getters read those values back through JNI on each access, and nothing is stored on
 * the .NET side.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.ErrorHandling
{
	/// <summary>
	/// Binds the SDK's error value: an error code and its message, handed to the error listeners and set on responses.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ErrorObject']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/ErrorHandling/ErrorObject", DoNotGenerateAcw=true)]
	public class ErrorObject : global::Java.Lang.Object
	{
		/// <summary>
		/// Lookup cache for the Java error class, used by the constructor and by both getters.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/ErrorHandling/ErrorObject", typeof (ErrorObject));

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

		protected ErrorObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: constructor[@name='ErrorObject' and count(parameter)=2]
		[Register (".ctor", "(ILjava/lang/String;)V", "")]
		public unsafe ErrorObject (int p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of a constructor taking an int and then a String; the argument array
			// below must keep the same order.
			const string __id = "(ILjava/lang/String;)V";

			// A handle already set means a derived constructor made the Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Only the string needs a Java copy; the int goes into the argument array by value.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// For new ErrorObject(3, "x"), slot 0 holds 3 and slot 1 holds the local reference
				// to the Java copy of "x".
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Ties the new Java object to this wrapper before FinishCreateInstance runs its
				// Java constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: method[@name='getErrorCode' and count(parameter)=0]
		public virtual unsafe int ErrorCode {
			[Register ("getErrorCode", "()I", "")]
			get {
				const string __id = "getErrorCode.()I";
				try {
					// Calls getErrorCode on every read and returns the Java int directly; no value
					// is cached in .NET.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getErrorMessage' and count(parameter)=0]
		public virtual unsafe string ErrorMessage {
			[Register ("getErrorMessage", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getErrorMessage.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the returned Java string into a .NET string and releases
					// the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
