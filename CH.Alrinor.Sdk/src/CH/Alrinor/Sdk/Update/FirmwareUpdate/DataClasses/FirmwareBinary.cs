/*
 * Wraps a Java FirmwareBinary object without exposing any field or method; it carries the JNI
 * class binding so the elements of FirmwareUpdate.Binaries can be typed as FirmwareBinary.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses
{
	/// <summary>
	/// Binds one binary file of a firmware update.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='FirmwareBinary']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareBinary", DoNotGenerateAcw=true)]
	public class FirmwareBinary : global::Java.Lang.Object
	{
		/// <summary>
		/// Keyed by the Java class name under the update package; it must match exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareBinary", typeof (FirmwareBinary));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the shared member table that the base class uses for JNI access.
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
		/// Protected rather than internal, so subclasses can also wrap a Java reference through it.
		/// </summary>
		protected FirmwareBinary (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
