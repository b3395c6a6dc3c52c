/*
 * Exposes a Java response object that carries received data as text. One getter returns the whole
 * string, and one method asks Java to split a given string into segments. Both members go through
 * _members, which caches method IDs keyed by name and JNI signature, and both turn Java strings
 * into managed ones. The public constructor creates the Java object from a Types.Commands value,
 * and the internal one wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace CH.Alrinor.Sdk.Commands.Response {
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponsePlain", DoNotGenerateAcw=true)]
	public sealed class ResponsePlain : global::CH.Alrinor.Sdk.Commands.Response.Response {
		/// <summary>
		/// The new modifier hides the base type's class_ref, so code in this assembly gets this
		/// class's JNI class handle rather than the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Supplies the base Java.Lang.Object with this class's JNI class as its threshold.
			// ThresholdType below is the managed counterpart.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal ResponsePlain (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponsePlain']/constructor[@name='ResponsePlain' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Types$Commands;)V", "")]
		public unsafe ResponsePlain (global::CH.Alrinor.Sdk.Types.Commands p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				__argsArray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// GetType() lets StartCreateInstance pick the Java class that matches the runtime
				// type. Because the class is sealed, that type is always ResponsePlain.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", GetType (), __argsArray);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", this, __argsArray);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponsePlain']/method[@name='getReceivedDataString' and count(parameter)=0]"
		public unsafe string ReceivedDataString {
			[Register ("getReceivedDataString", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getReceivedDataString.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// GetString turns the returned java.lang.String into a managed string. Under
					// TransferLocalRef it also frees the local reference afterwards.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponsePlain']/method[@name='getResponseSegments' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getResponseSegments", "(Ljava/lang/String;)[Ljava/lang/String;", "")]
		public unsafe string[] GetResponseSegments (string? p0)
		{
			// NewString creates a JNI local reference for p0, or a null reference when p0 is null.
			// This method owns that reference and must delete it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				__argsArray [0] = new JniArgumentValue (native_p0);
				const string __id = "getResponseSegments.(Ljava/lang/String;)[Ljava/lang/String;";
				// The signature "(Ljava/lang/String;)[Ljava/lang/String;" means one String
				// argument and a String array result.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __argsArray);
				// GetArray converts each element of the Java String[] into a managed string[] and
				// takes over the array's local reference.
				return (string[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
				// Runs whether or not the Java call throws, so the argument's local reference does
				// not outlive this call.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponsePlain", typeof (ResponsePlain));
	}
}
