/*
 * Wraps the SDK's Java response-helper class as a .NET type without bound methods. Objects of it
 * reach .NET only by wrapping a Java reference through the protected constructor.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Devices
{
	/// <summary>
	/// Binds the helper a device uses to match responses to commands.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ResponseHelper']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/ResponseHelper", DoNotGenerateAcw=true)]
	public class ResponseHelper : global::Java.Lang.Object
	{
		/// <summary>
		/// The class path uses the package segment Devices with a capital D; it must match the Java
		/// class name exactly for the JNI lookup to find the class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/ResponseHelper", typeof (ResponseHelper));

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
		/// transfer tells the base wrapper whether it takes over javaReference or leaves the
		/// caller's reference alone.
		/// </summary>
		protected ResponseHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
