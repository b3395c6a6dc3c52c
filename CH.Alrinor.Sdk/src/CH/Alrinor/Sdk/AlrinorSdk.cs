/*
 * Wraps a Java class and its nested settings class so managed code can call their static members
 * through JNI. A caller first builds an InitObject from a string, which creates its Java peer at
 * once, and then passes it with an Android Context to Init. SetScanConfig, SetLicenses and the
 * ScanConfig property reach Java statics directly; the only managed state is the cached member
 * tables. Each call finds its Java member by a name-and-signature key held in a const string, so
 * every key must match the Java declaration exactly or the lookup fails at run time.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk
{
	/// <summary>
	/// Binds the SDK's entry class: Init with the command file, the scan configuration and the
	/// licences the SDK checks.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk']/class[@name='AlrinorSdk']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/AlrinorSdk", DoNotGenerateAcw=true)]
	public sealed class AlrinorSdk : global::Java.Lang.Object
	{
		/// <summary>
		/// Binds the initialisation settings; the argument names the command file in the app's assets.
		/// </summary>
		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk']/class[@name='AlrinorSdk.InitObject']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/AlrinorSdk$InitObject", DoNotGenerateAcw=true)]
		public sealed class InitObject : global::Java.Lang.Object
		{
			/// <summary>
			/// Caches the nested Java class and the method IDs looked up by signature; every
			/// InitObject wrapper shares it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/AlrinorSdk$InitObject", typeof (InitObject));

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType report to the Java.Lang.Object base the Java class
			/// handle and the managed type that this binding stands for.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The runtime uses this to wrap a Java object that already exists; transfer says
			/// whether the wrapper takes over the reference it is given.
			/// </summary>
			internal InitObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: constructor[@name='AlrinorSdk.InitObject' and count(parameter)=1 and parameter[1][@type='java.lang.String']]
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe InitObject (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				const string __id = "(Ljava/lang/String;)V";

				// A handle already set means the Java object was made before this body ran, so a
				// second one is not created.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// The managed string becomes a JNI local reference, and the finally block frees it
				// even when construction throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// StartCreateInstance makes the Java object for this signature and the
					// wrapper's runtime type. SetHandle binds the object to the wrapper and takes
					// over the local reference. FinishCreateInstance then completes construction
					// with the same arguments, so these three calls must stay in this order.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Member table for the outer Java class; ScanConfig, Init, SetScanConfig and SetLicenses
		/// all look up their static members in it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/AlrinorSdk", typeof (AlrinorSdk));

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

		internal AlrinorSdk (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='scanConfig']
		[Register ("scanConfig")]
		public static global::CH.Alrinor.Sdk.ScanConfig ScanConfig {
			get {
				const string __id = "scanConfig.Lch/alrinor/sdk/ScanConfig;";
				// The static field is read afresh on every access. GetObject takes the returned
				// local reference and gives back a wrapper, or null when the field holds null.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ScanConfig> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: method[@name='init' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='ch.alrinor.sdk.AlrinorSdk.InitObject']]
		[Register ("init", "(Landroid/content/Context;Lch/alrinor/sdk/AlrinorSdk$InitObject;)V", "")]
		public static unsafe void Init (global::Android.Content.Context p0, global::CH.Alrinor.Sdk.AlrinorSdk.InitObject p1)
		{
			const string __id = "init.(Landroid/content/Context;Lch/alrinor/sdk/AlrinorSdk$InitObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument goes to Java as a null reference, and the Java side decides what
				// to do with it.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// KeepAlive stops both wrappers, and with them their Java peers, from being
				// collected before the Java call returns.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: method[@name='setScanConfig' and count(parameter)=4]
		[Register ("setScanConfig", "(ZZZZ)V", "")]
		public static unsafe void SetScanConfig (bool p0, bool p1, bool p2, bool p3)
		{
			const string __id = "setScanConfig.(ZZZZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// The four flags go to Java in declaration order as Java booleans, so callers must
				// keep that order.
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='setLicenses' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]
		[Register ("setLicenses", "(Ljava/util/List;)V", "")]
		public static unsafe void SetLicenses (global::System.Collections.Generic.IList<string> p0)
		{
			const string __id = "setLicenses.(Ljava/util/List;)V";
			// Turns the managed list into a Java list local reference for the call. The finally
			// block frees that reference and keeps p0 alive until the call has finished.
			IntPtr native_p0 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
