/*
 * Declares the managed shape of a Java error-callback interface whose single method receives an
 * error object and the device it concerns. Managed classes implement it to be called from Java,
 * and Java implementations are reached through IErrorListenerInvoker.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Listeners {
	[Register ("ch/alrinor/sdk/Listeners/ErrorListener", "", "CH.Alrinor.Sdk.Listeners.IErrorListenerInvoker")]
	public interface IErrorListener : IJavaObject, IDisposable, IJavaPeerable {

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility")]
		[Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler:CH.Alrinor.Sdk.Listeners.IErrorListenerInvoker, Disto.DistoApi.Binding")]
		void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p0, global::CH.Alrinor.Sdk.Devices.Device? p1);

	}

}
