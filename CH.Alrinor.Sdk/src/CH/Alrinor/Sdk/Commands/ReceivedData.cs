/*
 * Wraps a Java object that carries one packet, reached through the single DataPacket accessor.
 * Response.ReceivedData returns lists of these objects.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds one piece of data received from a device; DataPacket holds the decoded packet.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ReceivedData']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedData", DoNotGenerateAcw=true)]
	public class ReceivedData : global::Java.Lang.Object
	{
		/// <summary>
		/// Member table used for the getDataPacket lookup and for the class and type overrides
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedData", typeof (ReceivedData));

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
		/// Protected, so instances come only from wrapping existing Java objects and never from
		/// managed construction.
		/// </summary>
		protected ReceivedData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getDataPacket' and count(parameter)=0]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.ReceivedDataPacket DataPacket {
			[Register ("getDataPacket", "()Lch/alrinor/sdk/commands/ReceivedDataPacket;", "")]
			get {
				const string __id = "getDataPacket.()Lch/alrinor/sdk/commands/ReceivedDataPacket;";
				try {
					// Each read calls Java again. GetObject takes over the returned local
					// reference and gives back a wrapper typed as ReceivedDataPacket, or null when
					// Java returned null. Test the result for null, and check its type before
					// casting it to ReceivedBleDataPacket or ReceivedWifiDataPacket.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedDataPacket> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
