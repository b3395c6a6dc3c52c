/*
 * Turns a Java asynchronous-data callback into a .NET event. The Java side calls
 * OnAsyncDataReceived with a ReceivedData object. That method wraps the object in
 * ReceivedDataEventArgs and invokes Handler with the sender stored at construction. The
 * constructor creates the backing Java instance through JNI only when no handle exists. __IsEmpty
 * tells whether a handler is attached.
 */
using System;
using Android.Runtime;

namespace CH.Alrinor.Sdk.Listeners
{
	/// <summary>
	/// Event Args which carries a P0
	/// </summary>
	public class ReceivedDataEventArgs : global::System.EventArgs
	{
		/// <summary>
		/// Received data passed to OnAsyncDataReceived, exposed unchanged as P0.
		/// </summary>
		private readonly global::CH.Alrinor.Sdk.Commands.ReceivedData p0;

		public ReceivedDataEventArgs (global::CH.Alrinor.Sdk.Commands.ReceivedData p0)
		{
			this.p0 = p0;
		}

		/// <summary>
		/// Gets the P0.
		/// </summary>
		public global::CH.Alrinor.Sdk.Commands.ReceivedData P0 {
			get { return this.p0; }
		}
	}

	/// <summary>
	/// Implements the <see cref="global::Android.Runtime.IJavaObject" />, <see cref="global::Java.Interop.IJavaPeerable" /> and <see cref="global::System.IDisposable" /> interfaces.
	/// </summary>
	[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Listeners/ReceivedDataListenerImplementor")]
	sealed class IReceivedDataListenerImplementor : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener
	{
		
		object sender;

		public unsafe IReceivedDataListenerImplementor (object sender)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An existing handle means the Java object is already present, so creation is skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			// The Java instance is allocated, its local reference is adopted, and then its
			// constructor finishes, in that required order.
			var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
			this.sender = sender;
		}

		public global::System.EventHandler<global::CH.Alrinor.Sdk.Listeners.ReceivedDataEventArgs> Handler;

		public void OnAsyncDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData p0)
		{
			// A local copy guards against Handler turning null after the check.
			var __h = Handler;
			if (__h != null) __h (sender, new global::CH.Alrinor.Sdk.Listeners.ReceivedDataEventArgs (p0));
		}

		/// <summary>
		/// value must be non-null; returns true when Handler is unset.
		/// </summary>
		internal static bool __IsEmpty (IReceivedDataListenerImplementor value) {
			return value.Handler == null;
		}
		
	}
}
