/*
 * Binds the nested Java enum Types$DeviceType, exposing its single constant YETI as a static
 * property that fetches the field through JNI on each read and wraps the returned reference.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Types
{
	/// <summary>
	/// Binds the Java enum Types.DeviceType.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='DeviceType']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Types$DeviceType", DoNotGenerateAcw=true)]
	public sealed class DeviceType : global::Java.Lang.Enum
	{
		/// <summary>
		/// Java binary name with $ for the nested class; every field id is resolved against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Types$DeviceType", typeof (DeviceType));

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
		/// Wraps an existing Java reference only; instances are not created from managed code.
		/// </summary>
		internal DeviceType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='YETI']
		[Register ("YETI")]
		public static global::CH.Alrinor.Sdk.Types.DeviceType Yeti {
			get {
				// Field name, a dot, and the JNI signature of the enum type itself.
				const string __id = "YETI.Lch/alrinor/sdk/Types$DeviceType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef gives the local reference to the wrapper, which takes
				// ownership.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.DeviceType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
