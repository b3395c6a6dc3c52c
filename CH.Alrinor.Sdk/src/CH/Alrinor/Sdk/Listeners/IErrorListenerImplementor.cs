/*
 * Turns a Java error-listener callback into a .NET event. The Java side calls OnError, the
 * IErrorListener callback, with an error object and a device. OnError wraps both in ErrorEventArgs
 * and invokes the Handler delegate, passing the sender captured in the constructor. The
 * constructor creates the matching Java instance through JNI only when the peer has no handle yet.
 * __IsEmpty reports whether any handler is still attached.
 */
using System;
using Android.Runtime;

namespace CH.Alrinor.Sdk.Listeners
{
	/// <summary>
	/// Event Args which carries a P0, P1
	/// </summary>
	public class ErrorEventArgs : global::System.EventArgs
	{
		/// <summary>
		/// Error object passed to OnError, exposed unchanged as P0.
		/// </summary>
		private readonly global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0;
		/// <summary>
		/// Device passed to OnError alongside the error, exposed unchanged as P1.
		/// </summary>
		private readonly global::CH.Alrinor.Sdk.Devices.Device p1;

		public ErrorEventArgs (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0, global::CH.Alrinor.Sdk.Devices.Device p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		/// <summary>
		/// Gets the P0.
		/// </summary>
		public global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject P0 {
			get { return this.p0; }
		}

		/// <summary>
		/// Gets the P1.
		/// </summary>
		public global::CH.Alrinor.Sdk.Devices.Device P1 {
			get { return this.p1; }
		}
	}

	/// <summary>
	/// Implements the <see cref="global::Android.Runtime.IJavaObject" />, <see cref="global::Java.Interop.IJavaPeerable" /> and <see cref="global::System.IDisposable" /> interfaces.
	/// </summary>
	[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Listeners/ErrorListenerImplementor")]
	sealed class IErrorListenerImplementor : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IErrorListener
	{
		
		object sender;

		public unsafe IErrorListenerImplementor (object sender)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already set, Java-side creation is skipped, so this peer never gets
			// a second Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			// These three calls must stay in this order: start allocates the Java object with its
			// no-argument constructor, SetHandle takes ownership of the returned local reference,
			// and finish runs the constructor against this peer.
			var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
			this.sender = sender;
		}

		public global::System.EventHandler<global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs> Handler;

		public void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0, global::CH.Alrinor.Sdk.Devices.Device p1)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			var __h = Handler;
			if (__h != null) __h (sender, new global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs (p0, p1));
		}

		/// <summary>
		/// Dereferences value, so value must not be null; the result is true when no handler is
		/// set.
		/// </summary>
		internal static bool __IsEmpty (IErrorListenerImplementor value) {
			return value.Handler == null;
		}
		
	}
}
