/*
 * Wraps the device SDK's Java class for Bluetooth LE measurement responses so .NET code can hold
 * one. It adds nothing beyond the JNI plumbing, so its data is read through the getters it
 * inherits from ResponseMeasurement.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands.Response
{
	/// <summary>
	/// Binds the measurement response of a Bluetooth LE device.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ResponseBLEMeasurements']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseBLEMeasurements", DoNotGenerateAcw=true)]
	public sealed class ResponseBLEMeasurements : global::CH.Alrinor.Sdk.Commands.Response.ResponseMeasurement
	{
		/// <summary>
		/// Caches the JNI class lookup and method IDs for the Java class named here; each peer
		/// property below reads its handle or managed type from this one field.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseBLEMeasurements", typeof (ResponseBLEMeasurements));

		/// <summary>
		/// The new modifier hides the base class's class_ref, so this type answers with its own
		/// Java class handle.
		/// </summary>
		internal static new IntPtr class_ref {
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
		/// Internal, so only this assembly can wrap an existing Java object in this type; no public
		/// constructor exists.
		/// </summary>
		internal ResponseBLEMeasurements (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
