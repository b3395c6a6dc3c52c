/*
 * Wraps a Java packet subclass that has seven read-only accessors besides the inherited DataId:
 * one string, five floats and one int. Every read is a separate virtual JNI call on the wrapped
 * object. Values read one after another therefore come from several calls, not from a single
 * snapshot.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds a data packet received over Wi-Fi: the raw response, distance, the angles with and without tilt and the level state.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ReceivedWifiDataPacket']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedWifiDataPacket", DoNotGenerateAcw=true)]
	public class ReceivedWifiDataPacket : global::CH.Alrinor.Sdk.Commands.ReceivedDataPacket
	{
		/// <summary>
		/// Has its own member table, so getDistance resolves on this Java class and not on the BLE
		/// packet's class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedWifiDataPacket", typeof (ReceivedWifiDataPacket));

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
		/// Internal, so these wrappers arise only when the runtime wraps a Java object of this
		/// class, for instance one returned by ReceivedData.DataPacket.
		/// </summary>
		internal ReceivedWifiDataPacket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getResponse' and count(parameter)=0]
		public virtual unsafe string Response {
			[Register ("getResponse", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getResponse.()Ljava/lang/String;";
				try {
					// The string comes back as a local reference, which GetString converts and
					// frees; a Java null becomes null.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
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
					// Returned unchanged as a 32-bit float; this class has no unit getter to go
					// with it.
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getHorizontalAnglewithTilt_hz' and count(parameter)=0]
		public virtual unsafe float HorizontalAnglewithTilt_hz {
			[Register ("getHorizontalAnglewithTilt_hz", "()F", "")]
			get {
				const string __id = "getHorizontalAnglewithTilt_hz.()F";
				try {
					// Each angle getter is looked up by its own method name, which must match the
					// Java spelling exactly, including case. For example,
					// getHorizontalAnglewithTilt_hz has a lower-case w.
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getVerticalAngleWithTilt_v' and count(parameter)=0]
		public virtual unsafe float VerticalAngleWithTilt_v {
			[Register ("getVerticalAngleWithTilt_v", "()F", "")]
			get {
				const string __id = "getVerticalAngleWithTilt_v.()F";
				try {
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getHorizontalAngleWithoutTilt_ni_hz' and count(parameter)=0]
		public virtual unsafe float HorizontalAngleWithoutTilt_ni_hz {
			[Register ("getHorizontalAngleWithoutTilt_ni_hz", "()F", "")]
			get {
				const string __id = "getHorizontalAngleWithoutTilt_ni_hz.()F";
				try {
					// The getters without tilt are separate Java methods from those with tilt, and
					// the managed side does not derive either one from the other.
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getVerticalAngleWithoutTilt_ni_v' and count(parameter)=0]
		public virtual unsafe float VerticalAngleWithoutTilt_ni_v {
			[Register ("getVerticalAngleWithoutTilt_ni_v", "()F", "")]
			get {
				const string __id = "getVerticalAngleWithoutTilt_ni_v.()F";
				try {
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getLevel_iState' and count(parameter)=0]
		public virtual unsafe int Level_iState {
			[Register ("getLevel_iState", "()I", "")]
			get {
				const string __id = "getLevel_iState.()I";
				try {
					// The only int-valued getter here; it returns the 32-bit Java int as it is,
					// with no mapping to a managed enum.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

	}
}
