/*
 * Bridges the Java error-listener interface in both directions. Outbound, an instance wraps a Java
 * object that implements the interface, checks that object's type on construction, and forwards
 * OnError calls to it through _members. Inbound, the handler getter supplies a cached delegate for
 * the native method Java calls on a managed implementation. That static method maps each JNI
 * handle back to a managed object and calls OnError on the listener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Listeners {
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility")]
	[Register ("ch/alrinor/sdk/Listeners/ErrorListener", DoNotGenerateAcw=true)]
	internal class IErrorListenerInvoker : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IErrorListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Listeners/ErrorListener", typeof (IErrorListenerInvoker));

		public static new IErrorListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IErrorListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects handles whose Java object does not implement the interface and names both
			// classes in the message. It runs before the base constructor, so a wrongly typed
			// handle is never adopted.
			if (!_members.JniPeerType.IsInstanceOfType (handle))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type '{_members.JniPeerType.Name}'.");
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public IErrorListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
		}

		[Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler:CH.Alrinor.Sdk.Listeners.IErrorListenerInvoker, Disto.DistoApi.Binding")]
		public unsafe void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p0, global::CH.Alrinor.Sdk.Devices.Device? p1)
		{
			const string __id = "onError.(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V";
			try {
				// Two slots, one per Java parameter, in declaration order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// A void invoke fits because the Java target is an interface method with no
				// result.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Holding the delegate in a static field keeps it from being collected while Java still
		/// holds the native function pointer made from it.
		/// </summary>
		static Delegate? cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning disable CS3002 // Warning: Return type of 'CH.Alrinor.Sdk.Listeners.IErrorListenerInvoker.GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler()' is not CLS-compliant
		static Delegate GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ == null)
				cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_);
			return cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
		}

		static void n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer is used because these local references belong to the JNI call frame,
			// and the JVM frees them when the native method returns. The ! only silences the
			// nullable warning.
			global::CH.Alrinor.Sdk.Listeners.IErrorListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device? p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer);
			// Calls the managed implementation. Either argument may be null if Java passed null.
			__this.OnError (p0, p1);
		}
#pragma warning restore CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning restore CS3002 // Warning: Return type of 'CH.Alrinor.Sdk.Listeners.IErrorListenerInvoker.GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler()' is not CLS-compliant
	}
}
