/*
 * Wraps a Java response object that reports a data string, a success flag and an integer value
 * named IsUpdateMode. Each property calls its Java getter through the shared _members table. The
 * string getter converts and frees the returned Java string, while the boolean and int getters
 * return the primitive as it is. Construction works as in the other response types: either a new
 * Java object from a Types.Commands value, or adoption of an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace CH.Alrinor.Sdk.Commands.Response {
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseUpdate", DoNotGenerateAcw=true)]
	public sealed class ResponseUpdate : global::CH.Alrinor.Sdk.Commands.Response.Response {
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the base class access to this type's cached method table.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal ResponseUpdate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseUpdate']/constructor[@name='ResponseUpdate' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Types$Commands;)V", "")]
		public unsafe ResponseUpdate (global::CH.Alrinor.Sdk.Types.Commands p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returning here leaves the existing peer untouched, and the constructor argument is
			// not used at all.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Has one slot because the Java constructor takes exactly one argument. stackalloc
				// keeps the array on the stack, so there is nothing to free.
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				__argsArray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", GetType (), __argsArray);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", this, __argsArray);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseUpdate']/method[@name='getDataString' and count(parameter)=0]"
		public unsafe string DataString {
			[Register ("getDataString", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDataString.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// Each read calls into Java again; the result is not cached on the managed
					// side.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseUpdate']/method[@name='isCallSuccessful' and count(parameter)=0]"
		public unsafe bool IsCallSuccessful {
			[Register ("isCallSuccessful", "()Z", "")]
			get {
				const string __id = "isCallSuccessful.()Z";
				try {
					// "()Z" is the JNI code for a boolean result, which comes back as a C# bool.
					var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseUpdate']/method[@name='getIsUpdateMode' and count(parameter)=0]"
		public unsafe int IsUpdateMode {
			[Register ("getIsUpdateMode", "()I", "")]
			get {
				const string __id = "getIsUpdateMode.()I";
				try {
					// The Java int is returned unchanged; no mapping to named values is done here.
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
		/// <summary>
		/// Initialised with the type's other statics, before any member here can use it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseUpdate", typeof (ResponseUpdate));
	}
}
