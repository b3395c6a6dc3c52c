/*
 * Wraps an existing Java scan-configuration object so managed code can read and write its two
 * boolean instance fields, the Wi-Fi and BLE adapter flags, through direct JNI field access, with
 * the static _members table resolving every field id against the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk
{
	/// <summary>
	/// Binds the SDK's scan configuration: which adapters a device search uses.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk']/class[@name='ScanConfig']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/ScanConfig", DoNotGenerateAcw=true)]
	public sealed class ScanConfig : global::Java.Lang.Object
	{
		/// <summary>
		/// Keyed by the JNI class name, which must match the Java class exactly, or every field
		/// lookup below fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/ScanConfig", typeof (ScanConfig));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps a reference that already exists on the Java side; transfer tells the base
		/// class how to own that handle.
		/// </summary>
		internal ScanConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='wifiAdapterOn']
		[Register ("wifiAdapterOn")]
		public bool WifiAdapterOn {
			get {
				// Field name, a dot, then the JNI type code Z for boolean; it must match the Java
				// field's name and type.
				const string __id = "wifiAdapterOn.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "wifiAdapterOn.Z";
				// Writes straight into the Java object's field, so Java code reading it sees the
				// new value.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: field[@name='bleAdapterOn']
		[Register ("bleAdapterOn")]
		public bool BleAdapterOn {
			get {
				const string __id = "bleAdapterOn.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "bleAdapterOn.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}
	}
}
