/*
 * Wraps the SDK's Java BLE scan callback class and its nested BleScanDevicesListener interface for
 * .NET. The interface declares no methods. Its Register attribute points the runtime at
 * IBleScanDevicesListenerInvoker, which it creates to stand for a Java object of that interface.
 * The outer class and the invoker each hold a separate JniPeerMembers cache for their own Java
 * type. Neither creates Java objects itself, because both constructors only wrap an existing
 * handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection.Ble
{
	/// <summary>
	/// Binds the SDK's Bluetooth LE scan callback; the connection manager listens to it through
	/// IBleScanDevicesListener.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection.ble']/class[@name='BleScanCallback']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleScanCallback", DoNotGenerateAcw=true)]
	public class BleScanCallback : global::Java.Lang.Object
	{
		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection.ble']/interface[@name='BleScanCallback.BleScanDevicesListener']"
		[Register ("ch/alrinor/sdk/connection/ble/BleScanCallback$BleScanDevicesListener", "", "CH.Alrinor.Sdk.Connection.Ble.BleScanCallback/IBleScanDevicesListenerInvoker")]
		public partial interface IBleScanDevicesListener : IJavaObject, IDisposable, IJavaPeerable {
		}

		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleScanCallback$BleScanDevicesListener", DoNotGenerateAcw=true)]
		internal partial class IBleScanDevicesListenerInvoker : global::Java.Lang.Object, IBleScanDevicesListener {
			/// <summary>
			/// The $ in the name is JNI's notation for a nested Java type, here the listener
			/// interface inside BleScanCallback; written with a dot, the class lookup would not
			/// find it.
			/// </summary>
			static readonly JniPeerMembers _members_ch_alrinor_sdk_connection_ble_BleScanCallback_BleScanDevicesListener = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleScanCallback$BleScanDevicesListener", typeof (IBleScanDevicesListenerInvoker));

			/// <summary>
			/// The invoker reports the interface's lookups, not those of the outer callback class.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_ch_alrinor_sdk_connection_ble_BleScanCallback_BleScanDevicesListener; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members_ch_alrinor_sdk_connection_ble_BleScanCallback_BleScanDevicesListener.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members_ch_alrinor_sdk_connection_ble_BleScanCallback_BleScanDevicesListener.ManagedPeerType; }
			}

			/// <summary>
			/// The runtime passes the Java handle it received; transfer decides whether the invoker
			/// owns that reference.
			/// </summary>
			public IBleScanDevicesListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}
		}

		/// <summary>
		/// Lookup cache for the outer callback class, shared by class_ref and the overridden peer
		/// properties below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleScanCallback", typeof (BleScanCallback));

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
		/// Only wraps an existing Java object; transfer says whether the reference is taken over.
		/// </summary>
		protected BleScanCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
