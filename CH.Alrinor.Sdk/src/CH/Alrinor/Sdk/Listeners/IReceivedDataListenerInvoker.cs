/*
 * Connects the Java received-data listener interface with managed code. Wrapping a Java
 * implementation goes through the Validate check, after which OnAsyncDataReceived forwards each
 * call over JNI. When Java calls a managed implementation, the cached delegate from the handler
 * getter routes the call to the static n_ method. That method turns the JNI handles back into
 * managed objects before calling the interface method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Listeners {
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility")]
	[Register ("ch/alrinor/sdk/Listeners/ReceivedDataListener", DoNotGenerateAcw=true)]
	internal class IReceivedDataListenerInvoker : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Listeners/ReceivedDataListener", typeof (IReceivedDataListenerInvoker));

		/// <summary>
		/// Returns the managed object already paired with the handle, or builds a wrapper for it,
		/// or returns null for a null handle. transfer decides who frees the reference.
		/// </summary>
		public static new IReceivedDataListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IReceivedDataListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// A Java object that does not implement the listener interface raises
			// InvalidCastException here.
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

		public IReceivedDataListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
		}

		[Register ("onAsyncDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler:CH.Alrinor.Sdk.Listeners.IReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
		public unsafe void OnAsyncDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
		{
			const string __id = "onAsyncDataReceived.(Lch/alrinor/sdk/commands/ReceivedData;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The argument is sent as its raw JNI handle, or as a null reference when p0 is
				// null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps p0 alive across the Java call so its handle stays valid.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_onAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
#pragma warning disable CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning disable CS3002 // Warning: Return type of 'CH.Alrinor.Sdk.Listeners.IReceivedDataListenerInvoker.GetOnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler()' is not CLS-compliant
		static Delegate GetOnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler ()
		{
			// Created once; later calls return the same delegate.
			if (cb_onAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ == null)
				cb_onAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_);
			return cb_onAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
		}

		static void n_OnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the JVM-owned local reference alone, and a null native_p0
			// yields null.
			global::CH.Alrinor.Sdk.Commands.ReceivedData? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAsyncDataReceived (p0);
		}
#pragma warning restore CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning restore CS3002 // Warning: Return type of 'CH.Alrinor.Sdk.Listeners.IReceivedDataListenerInvoker.GetOnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler()' is not CLS-compliant
	}
}
