/*
 * Wraps a Java packet subclass, adding three read-only accessors to the DataId inherited from
 * ReceivedDataPacket. Each accessor makes a new virtual JNI call, so no value is cached on the
 * managed side.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds a data packet received over Bluetooth LE (model name, distance and its unit).
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ReceivedBleDataPacket']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedBleDataPacket", DoNotGenerateAcw=true)]
	public class ReceivedBleDataPacket : global::CH.Alrinor.Sdk.Commands.ReceivedDataPacket
	{
		/// <summary>
		/// A separate member table for the subclass, so getDistance is looked up on this Java
		/// class, apart from the getDistance of ReceivedWifiDataPacket.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedBleDataPacket", typeof (ReceivedBleDataPacket));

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

		/// <summary>
		/// Internal, so only the runtime creates these wrappers, around Java objects that already
		/// exist. One example is a packet returned by ReceivedData.DataPacket whose Java class is
		/// this one.
		/// </summary>
		internal ReceivedBleDataPacket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getModelName' and count(parameter)=0]
		public virtual unsafe string ModelName {
			[Register ("getModelName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getModelName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString converts the returned Java string and frees its local reference; a
					// null from Java comes back as null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getDistance' and count(parameter)=0]
		public virtual unsafe float Distance {
			[Register ("getDistance", "()F", "")]
			get {
				const string __id = "getDistance.()F";
				try {
					// Returned as a 32-bit float with no conversion on the managed side; read
					// DistanceUnit alongside it to interpret it.
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getDistanceUnit' and count(parameter)=0]
		public virtual unsafe short DistanceUnit {
			[Register ("getDistanceUnit", "()S", "")]
			get {
				const string __id = "getDistanceUnit.()S";
				try {
					// Returned as a 16-bit short, the same type as MeasuredValue.Unit.
					return _members.InstanceMethods.InvokeVirtualInt16Method (__id, this, null);
				} finally {
				}
			}
		}

	}
}
