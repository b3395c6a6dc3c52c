using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Devices
{
	/// <summary>
	/// Binds a Yeti device; ReinstallFirmware is the firmware to put on it again.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='YetiDevice']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/YetiDevice", DoNotGenerateAcw=true)]
	public class YetiDevice : global::CH.Alrinor.Sdk.Devices.Device
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/YetiDevice", typeof (YetiDevice));

		internal static new IntPtr class_ref {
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

		protected YetiDevice (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getReinstallFirmware' and count(parameter)=0]
		public virtual unsafe global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate ReinstallFirmware {
			[Register ("getReinstallFirmware", "()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;", "")]
			get {
				const string __id = "getReinstallFirmware.()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
