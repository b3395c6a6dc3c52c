/*
 * Wraps a Java response object that reports two integer motor-status values, one per axis, so
 * managed code can read them. Each getter builds a key from the Java method name and its JNI
 * signature, and calls that method through the static _members table on the Java object behind
 * Handle. Instances come either from the public constructor, which creates a new Java object from
 * a Types.Commands value, or from the internal constructor, which adopts an existing Java
 * reference.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace CH.Alrinor.Sdk.Commands.Response {
	/// <summary>
	/// DoNotGenerateAcw keeps the Android build from emitting a Java wrapper class, because the
	/// Java class named here is expected to exist already. The string must equal the name given to
	/// _members below.
	/// </summary>
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseMotorStatus", DoNotGenerateAcw=true)]
	public sealed class ResponseMotorStatus : global::CH.Alrinor.Sdk.Commands.Response.Response {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an already existing Java object. transfer says whether
		/// this wrapper takes over the given reference or leaves the caller owning it.
		/// </summary>
		internal ResponseMotorStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseMotorStatus']/constructor[@name='ResponseMotorStatus' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Types$Commands;)V", "")]
		public unsafe ResponseMotorStatus (global::CH.Alrinor.Sdk.Types.Commands p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer is already attached. Building another Java object
			// here would leave one managed instance with two peers.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				// A null Types.Commands goes to Java as a null reference. Otherwise the slot
				// carries that object's existing JNI handle.
				__argsArray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", GetType (), __argsArray);
				// The new object is bound to this instance before FinishCreateInstance runs the
				// Java constructor. TransferLocalRef lets the wrapper take over and release the
				// local reference returned by StartCreateInstance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", this, __argsArray);
			} finally {
				// Keeps p0 reachable until the JNI calls finish, so its finalizer cannot release
				// the handle that __argsArray still points at.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseMotorStatus']/method[@name='getMotorStatusHorizontalAxis' and count(parameter)=0]"
		public unsafe int MotorStatusHorizontalAxis {
			[Register ("getMotorStatusHorizontalAxis", "()I", "")]
			get {
				// The key joins the method name and its JNI signature with a dot. "()I" means no
				// parameters and an int result.
				const string __id = "getMotorStatusHorizontalAxis.()I";
				try {
					// Dispatch is virtual, so a Java subclass override of the getter is the one
					// that runs. The int comes back without conversion.
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseMotorStatus']/method[@name='getMotorStatusVerticalAxis' and count(parameter)=0]"
		public unsafe int MotorStatusVerticalAxis {
			[Register ("getMotorStatusVerticalAxis", "()I", "")]
			get {
				const string __id = "getMotorStatusVerticalAxis.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseMotorStatus", typeof (ResponseMotorStatus));
	}
}
