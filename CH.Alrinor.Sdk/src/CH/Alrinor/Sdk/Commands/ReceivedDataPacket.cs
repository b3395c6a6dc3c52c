/*
 * Wraps the Java base class of the received packets. ReceivedBleDataPacket and
 * ReceivedWifiDataPacket derive from it and add their own accessors.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds the base of the data packets a device sends; DataId names the kind of packet.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ReceivedDataPacket']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedDataPacket", DoNotGenerateAcw=true)]
	public class ReceivedDataPacket : global::Java.Lang.Object
	{
		/// <summary>
		/// Member table for the base class. The DataId lookup is made here, and each subclass keeps
		/// a table of its own.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedDataPacket", typeof (ReceivedDataPacket));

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
		/// The only constructor is protected; the runtime uses it to wrap an existing Java object,
		/// and subclass bindings chain to it.
		/// </summary>
		protected ReceivedDataPacket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getDataId' and count(parameter)=0]
		public virtual unsafe string DataId {
			[Register ("getDataId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDataId.()Ljava/lang/String;";
				try {
					// This is a virtual call, so on a subclass object the Java override of
					// getDataId answers if there is one. The returned string reference is
					// converted and freed, and a null passes through as null.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
