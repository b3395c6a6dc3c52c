/*
 * Exposes each constant of the nested Java enum Types$Commands as a static property. Nothing is
 * cached: every read fetches the static field through JNI using the shared _members table, then
 * Java.Lang.Object.GetObject wraps the returned reference as a managed Commands instance.
 * Instances come only from this wrapping, through the internal constructor, never from managed
 * construction. Each getter repeats the same three steps and differs only in its field id.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Types
{
	/// <summary>
	/// Binds the Java enum Types.Commands: the commands a device understands (each constant is one Java enum object).
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='Commands']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Types$Commands", DoNotGenerateAcw=true)]
	public sealed class Commands : global::Java.Lang.Enum
	{
		/// <summary>
		/// The $ marks a nested Java class; this binary name must match the Java side exactly, or
		/// all the static field lookups below fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Types$Commands", typeof (Commands));

		internal static IntPtr class_ref {
			// Raw JNI handle of the Java class, for internal callers that work with JNI directly.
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
			// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
			// managed type this binding stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Called when a Java reference is wrapped; internal, so code outside this assembly cannot
		/// construct instances.
		/// </summary>
		internal Commands (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='DISTANCE']
		[Register ("DISTANCE")]
		public static global::CH.Alrinor.Sdk.Types.Commands Distance {
			get {
				// Field name, a dot, then the field's JNI type signature, which here is the enum
				// class itself written as L...;.
				const string __id = "DISTANCE.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference from GetObjectValue to the wrapper,
				// which takes ownership, so the getter does not release it separately.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='DISTANCE_DC']
		[Register ("DISTANCE_DC")]
		public static global::CH.Alrinor.Sdk.Types.Commands DistanceDC {
			get {
				const string __id = "DISTANCE_DC.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Same steps as Distance; only the Java field name in the id differs.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='LASER_ON']
		[Register ("LASER_ON")]
		public static global::CH.Alrinor.Sdk.Types.Commands LaserOn {
			get {
				const string __id = "LASER_ON.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The field id must name a constant that exists in the Java enum, or the lookup
				// fails when this property is first read.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='LASER_OFF']
		[Register ("LASER_OFF")]
		public static global::CH.Alrinor.Sdk.Types.Commands LaserOff {
			get {
				const string __id = "LASER_OFF.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='MEASURE_ANGLE']
		[Register ("MEASURE_ANGLE")]
		public static global::CH.Alrinor.Sdk.Types.Commands MeasureAngle {
			get {
				const string __id = "MEASURE_ANGLE.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Another JNI read on every access, so callers reading a constant many times may
				// keep the returned value.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='MEASURE_POLAR']
		[Register ("MEASURE_POLAR")]
		public static global::CH.Alrinor.Sdk.Types.Commands MeasurePolar {
			get {
				const string __id = "MEASURE_POLAR.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: field[@name='START_BASE_MODE']
		[Register ("START_BASE_MODE")]
		public static global::CH.Alrinor.Sdk.Types.Commands StartBaseMode {
			get {
				const string __id = "START_BASE_MODE.Lch/alrinor/sdk/Types$Commands;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Same fetch-and-wrap steps as the getters above it.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
