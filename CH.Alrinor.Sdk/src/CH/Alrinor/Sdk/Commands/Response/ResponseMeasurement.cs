/*
 * Wraps the Java measurement-response class for .NET and exposes its one getter as the
 * DistanceValue property. Each read crosses JNI into the Java object and wraps the MeasuredValue
 * it returns. ResponseBLEMeasurements derives from this type and reuses the same getter.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands.Response
{
	/// <summary>
	/// Binds the base of the responses that carry measurements.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='ResponseMeasurement']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseMeasurement", DoNotGenerateAcw=true)]
	public class ResponseMeasurement : global::CH.Alrinor.Sdk.Commands.Response.Response
	{
		/// <summary>
		/// Holds the JNI lookups for this Java class; InstanceMethods resolves getDistanceValue
		/// below through the id string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseMeasurement", typeof (ResponseMeasurement));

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
			// Together with ThresholdType, this lets the Java.Lang.Object machinery tell this
			// exact type apart from a managed subclass when it dispatches calls.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal ResponseMeasurement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getDistanceValue' and count(parameter)=0]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.MeasuredValue DistanceValue {
			[Register ("getDistanceValue", "()Lch/alrinor/sdk/commands/MeasuredValue;", "")]
			get {
				// The id joins the Java method name and its JNI signature; it must match the Java
				// method exactly or the lookup fails at run time.
				const string __id = "getDistanceValue.()Lch/alrinor/sdk/commands/MeasuredValue;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetObject takes over the local reference returned by the call
					// (TransferLocalRef), releases it and returns a managed MeasuredValue wrapper;
					// no argument was marshalled, so the finally has nothing to release.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.MeasuredValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
