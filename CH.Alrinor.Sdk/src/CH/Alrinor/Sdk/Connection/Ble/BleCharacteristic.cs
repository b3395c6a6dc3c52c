/*
 * Wraps the SDK's Java BLE characteristic class as a .NET type with no callable members of its
 * own. Instances reach .NET only by wrapping Java objects, because the only constructor takes an
 * existing handle.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection.Ble
{
	/// <summary>
	/// Binds a GATT characteristic of a device as the SDK describes it.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='BleCharacteristic']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleCharacteristic", DoNotGenerateAcw=true)]
	public class BleCharacteristic : global::Java.Lang.Object
	{
		/// <summary>
		/// Caches the class and method lookups for this Java class; class_ref, JniPeerMembers and
		/// both threshold properties all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleCharacteristic", typeof (BleCharacteristic));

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
		/// Protected, so a .NET subclass or the runtime can wrap an existing Java object; transfer
		/// says whether this wrapper takes over the given reference.
		/// </summary>
		protected BleCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
