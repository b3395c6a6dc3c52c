/*
 * Wraps the SDK's Java GATT callback class together with its nested listener interface
 * BleProcessListener. The interface declares no methods here. The interface's Register attribute
 * names IBleProcessListenerInvoker, which the runtime creates when a Java object of that interface
 * is handed to .NET code. Each of the two types keeps its own JniPeerMembers field for its own
 * Java type, and the outer class only wraps existing Java objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection.Ble
{
	/// <summary>
	/// Binds the SDK's GATT callback of a connection; the connection manager follows it through
	/// IBleProcessListener.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection.ble']/class[@name='BleManagerGattCallback']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleManagerGattCallback", DoNotGenerateAcw=true)]
	public class BleManagerGattCallback : global::Java.Lang.Object
	{
		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection.ble']/interface[@name='BleManagerGattCallback.BleProcessListener']"
		[Register ("ch/alrinor/sdk/connection/ble/BleManagerGattCallback$BleProcessListener", "", "CH.Alrinor.Sdk.Connection.Ble.BleManagerGattCallback/IBleProcessListenerInvoker")]
		public partial interface IBleProcessListener : IJavaObject, IDisposable, IJavaPeerable {
		}

		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleManagerGattCallback$BleProcessListener", DoNotGenerateAcw=true)]
		internal partial class IBleProcessListenerInvoker : global::Java.Lang.Object, IBleProcessListener {
			/// <summary>
			/// Keyed on the nested class name with $, which is how JNI names a nested Java type. It
			/// is kept separate from the outer _members because the interface is a different Java
			/// type.
			/// </summary>
			static readonly JniPeerMembers _members_ch_alrinor_sdk_connection_ble_BleManagerGattCallback_BleProcessListener = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleManagerGattCallback$BleProcessListener", typeof (IBleProcessListenerInvoker));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_ch_alrinor_sdk_connection_ble_BleManagerGattCallback_BleProcessListener; }
			}

			/// <summary>
			/// The invoker's threshold values point at the listener interface, not at
			/// BleManagerGattCallback.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members_ch_alrinor_sdk_connection_ble_BleManagerGattCallback_BleProcessListener.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members_ch_alrinor_sdk_connection_ble_BleManagerGattCallback_BleProcessListener.ManagedPeerType; }
			}

			/// <summary>
			/// Public so the runtime can build an invoker for a Java handle that implements the
			/// listener interface.
			/// </summary>
			public IBleProcessListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleManagerGattCallback", typeof (BleManagerGattCallback));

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
		/// Protected constructor that wraps an existing Java reference; nothing in this class
		/// creates a new Java callback object.
		/// </summary>
		protected BleManagerGattCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
