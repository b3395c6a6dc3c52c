/*
 * Declares the managed view of a Java listener interface with one callback, which receives a
 * ReceivedData object when data arrives asynchronously. The Register attribute names the invoker
 * type used both to call Java implementations and to connect managed ones.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Listeners {
	[Register ("ch/alrinor/sdk/Listeners/ReceivedDataListener", "", "CH.Alrinor.Sdk.Listeners.IReceivedDataListenerInvoker")]
	public interface IReceivedDataListener : IJavaObject, IDisposable, IJavaPeerable {

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility")]
		[Register ("onAsyncDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnAsyncDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler:CH.Alrinor.Sdk.Listeners.IReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
		void OnAsyncDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0);

	}

}
