/*
 * Wraps a Java FirmwareUpdate object and exposes its data through read-only properties. Each
 * property makes a virtual JNI call with no arguments to the matching Java getter. String results
 * go through JNIEnv.GetString. The two list getters wrap the returned java.util.List as an IList
 * of FirmwareBinary or FirmwareComponent using JavaList. Every property read is a separate JNI
 * call, and nothing is cached on the managed side.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses
{
	/// <summary>
	/// Binds a firmware update offered for a device: brand, product, name, version, its binaries and components.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='FirmwareUpdate']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate", DoNotGenerateAcw=true)]
	public class FirmwareUpdate : global::Java.Lang.Object
	{
		/// <summary>
		/// Java class name; it must match exactly, or the method lookups fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate", typeof (FirmwareUpdate));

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
		/// Protected, so subclasses can also wrap an existing Java reference.
		/// </summary>
		protected FirmwareUpdate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='getBrandIdentifier' and count(parameter)=0]
		public virtual unsafe string BrandIdentifier {
			// No parameters and a String result, per the JNI signature.
			[Register ("getBrandIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getBrandIdentifier.()Ljava/lang/String;";
				try {
					// Virtual JNI call, so an override in a Java subclass takes effect; null means
					// no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Turns the returned Java string into a managed string; TransferLocalRef hands
					// over the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getProductIdentifier' and count(parameter)=0]
		public virtual unsafe string ProductIdentifier {
			[Register ("getProductIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductIdentifier.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same call and conversion as BrandIdentifier, for getProductIdentifier.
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
					// Same steps for getName.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getVersion' and count(parameter)=0]
		public virtual unsafe string Version {
			[Register ("getVersion", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getVersion.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same steps for getVersion; the result is returned as a string, not parsed
					// here.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getBinaries' and count(parameter)=0]
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareBinary> Binaries {
			// The JNI signature names only java.util.List; the element type comes from the managed
			// declaration.
			[Register ("getBinaries", "()Ljava/util/List;", "")]
			get {
				const string __id = "getBinaries.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// FromJniHandle wraps the returned list handle as an IList of FirmwareBinary
					// and takes over the local reference.
					return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareBinary>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getComponents' and count(parameter)=0]
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareComponent> Components {
			[Register ("getComponents", "()Ljava/util/List;", "")]
			get {
				const string __id = "getComponents.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same wrapping as Binaries, with FirmwareComponent as the element type.
					return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareComponent>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
