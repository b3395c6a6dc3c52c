/*
 * Wraps a Java FirmwareComponent object and exposes three string getters: identifier, current
 * version and name. Each getter makes a virtual JNI call to the matching Java getter with no
 * arguments and converts the returned Java string to a managed string. The shared _members table
 * resolves each method id against the Java class.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses
{
	/// <summary>
	/// Binds one component of a firmware update.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='FirmwareComponent']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareComponent", DoNotGenerateAcw=true)]
	public class FirmwareComponent : global::Java.Lang.Object
	{
		/// <summary>
		/// Java class name; the method ids below are looked up in this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareComponent", typeof (FirmwareComponent));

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
		/// Protected, so subclasses can wrap a Java reference.
		/// </summary>
		protected FirmwareComponent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getIdentifier' and count(parameter)=0]
		public virtual unsafe string Identifier {
			// The signature ()Ljava/lang/String; means no parameters and a String result.
			[Register ("getIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getIdentifier.()Ljava/lang/String;";
				try {
					// Virtual invocation, so an override in a Java subclass is the one that runs;
					// null means no arguments are passed.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Converts the Java string to a managed string, with TransferLocalRef passing
					// ownership of the local reference to the conversion.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getCurrentVersion' and count(parameter)=0]
		public virtual unsafe string CurrentVersion {
			[Register ("getCurrentVersion", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCurrentVersion.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same call and conversion as Identifier, for getCurrentVersion.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getName' and count(parameter)=0]
		public virtual unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same steps for getName; a null Java string comes back as a managed null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
