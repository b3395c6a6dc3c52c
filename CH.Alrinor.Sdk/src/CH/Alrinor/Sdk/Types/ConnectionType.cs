/*
 * Maps each constant of the nested Java enum Types$ConnectionType to a static property. Each read
 * looks up the static field by its id through the shared _members table and wraps the returned
 * local reference as a ConnectionType. Nothing is stored on the managed side, so every access
 * costs one JNI field read.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Types
{
	/// <summary>
	/// Binds the Java enum Types.ConnectionType: how a device is connected. The order of the constants is the Java ordinal order.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ConnectionType']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Types$ConnectionType", DoNotGenerateAcw=true)]
	public sealed class ConnectionType : global::Java.Lang.Enum
	{
		/// <summary>
		/// Binary name of the nested Java class; a mismatch breaks every field lookup.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Types$ConnectionType", typeof (ConnectionType));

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
		/// Only wraps an existing Java reference; it does not create a Java enum constant.
		/// </summary>
		internal ConnectionType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='WIFI_HOTSPOT']
		[Register ("WIFI_HOTSPOT")]
		public static global::CH.Alrinor.Sdk.Types.ConnectionType WifiHotspot {
			get {
				// Id is the Java field name, a dot, then the JNI signature of ConnectionType.
				const string __id = "WIFI_HOTSPOT.Lch/alrinor/sdk/Types$ConnectionType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The wrapper takes over the local reference, so nothing is released here.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.ConnectionType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='WIFI_AP']
		[Register ("WIFI_AP")]
		public static global::CH.Alrinor.Sdk.Types.ConnectionType WifiAP {
			get {
				const string __id = "WIFI_AP.Lch/alrinor/sdk/Types$ConnectionType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Same fetch-and-wrap steps as WifiHotspot, for the WIFI_AP field.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.ConnectionType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='BLUETOOTH']
		[Register ("BLUETOOTH")]
		public static global::CH.Alrinor.Sdk.Types.ConnectionType Bluetooth {
			get {
				const string __id = "BLUETOOTH.Lch/alrinor/sdk/Types$ConnectionType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Reads the BLUETOOTH static field through JNI on every access.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.ConnectionType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='BLE']
		[Register ("BLE")]
		public static global::CH.Alrinor.Sdk.Types.ConnectionType Ble {
			get {
				// Id must match the Java constant BLE exactly, including case.
				const string __id = "BLE.Lch/alrinor/sdk/Types$ConnectionType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Local reference ownership moves to the wrapper, as in the other getters.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.ConnectionType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
