/*
 * Wraps the SDK's Java Yeti device class for .NET and overrides the Device members so each call
 * goes straight to the Java implementation over JNI. Each method invokes the Java method by its
 * name-and-signature id, passes any arguments in a stack-allocated JniArgumentValue array, and
 * turns the result into a managed value. It then releases the local references it created.
 * Connection setup, command sending and the read-only ModelValue and ReinstallFirmware properties
 * all go through the single _members cache.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Devices
{
	/// <summary>
	/// Binds a Yeti device; ReinstallFirmware is the firmware to put on it again.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='YetiDevice']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/YetiDevice", DoNotGenerateAcw=true)]
	public sealed class YetiDevice : global::CH.Alrinor.Sdk.Devices.Device
	{
		/// <summary>
		/// Lookup cache for the Java Yeti class; InstanceMethods resolves each method id below and
		/// caches it for later calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/YetiDevice", typeof (YetiDevice));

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

		protected YetiDevice (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: method[@name='assignConnectionManager' and count(parameter)=0]
		[Register ("assignConnectionManager", "()V", "")]
		protected override unsafe void AssignConnectionManager ()
		{
			// Protected, so only Device and its subclasses call this; the Java method takes no
			// arguments, so null is passed instead of an argument array.
			const string __id = "assignConnectionManager.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='connect' and count(parameter)=0]
		[Register ("connect", "()V", "")]
		public override unsafe void Connect ()
		{
			const string __id = "connect.()V";
			try {
				// InvokeVirtualVoidMethod dispatches through Java, so a Java-side override of
				// connect is the one that runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='onConnected' and count(parameter)=1]
		[Register ("onConnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V", "")]
		public override unsafe void OnConnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
		{
			const string __id = "onConnected.(Lch/alrinor/sdk/connection/BaseConnectionManager;)V";
			try {
				// stackalloc keeps the argument block on the stack for the length of this call
				// only; the JNI call reads it before the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 is passed to Java as a null reference instead of raising an exception
				// on the .NET side.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// KeepAlive stops the garbage collector from finalizing p0, and with it releasing
				// p0's Java handle, while the call that uses that handle is still running.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: method[@name='registerReceivers' and count(parameter)=0]
		[Register ("registerReceivers", "()V", "")]
		public override unsafe void RegisterReceivers ()
		{
			const string __id = "registerReceivers.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;)Lch/alrinor/sdk/commands/response/Response;", "")]
		public override unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0)
		{
			const string __id = "sendCommand.(Lch/alrinor/sdk/Types$Commands;)Lch/alrinor/sdk/commands/response/Response;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned Response arrives as a local reference that GetObject takes over and
				// releases, so the caller gets a managed wrapper.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: method[@name='sendCommand' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Types.Commands'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;Ljava/util/List;)Lch/alrinor/sdk/commands/response/Response;", "")]
		public override unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0, global::System.Collections.Generic.IList<string>? p1)
		{
			const string __id = "sendCommand.(Lch/alrinor/sdk/Types$Commands;Ljava/util/List;)Lch/alrinor/sdk/commands/response/Response;";
			// ToLocalJniHandle copies p1 into a new Java list and returns a local reference to it.
			// The reference is made before the try and deleted in the finally once the call
			// returns, so repeated calls do not pile up local references.
			IntPtr native_p1 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: method[@name='sendCommand' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]
		[Register ("sendCommand", "(Ljava/lang/String;J)Lch/alrinor/sdk/commands/response/Response;", "")]
		public override unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (string p0, long p1)
		{
			const string __id = "sendCommand.(Ljava/lang/String;J)Lch/alrinor/sdk/commands/response/Response;";
			// The .NET string is copied into a new Java string whose local reference the finally
			// deletes. No KeepAlive is needed here, because only the Java copy crosses JNI.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// The long crosses as a Java long (J in the signature), matching the 64-bit C#
				// type.
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: method[@name='setConnectionParameters' and count(parameter)=0]
		[Register ("setConnectionParameters", "()V", "")]
		protected override unsafe void SetConnectionParameters ()
		{
			const string __id = "setConnectionParameters.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='getAvailableCommands' and count(parameter)=0]
		[Register ("getAvailableCommands", "()[Ljava/lang/String;", "")]
		public override unsafe string[] GetAvailableCommands ()
		{
			const string __id = "getAvailableCommands.()[Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetArray copies the Java String[] into a new managed string[] and releases the
				// reference it was given, so changes to the returned array do not reach the Java
				// object.
				return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='getModelValue' and count(parameter)=0]
		public override unsafe bool ModelValue {
			[Register ("getModelValue", "()Z", "")]
			get {
				const string __id = "getModelValue.()Z";
				try {
					// A Java boolean (Z) comes back directly as a C# bool; there is no reference
					// to convert or release.
					return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getReinstallFirmware' and count(parameter)=0]
		public unsafe global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate ReinstallFirmware {
			// Declared here rather than overriding a Device member, unlike ModelValue above.
			[Register ("getReinstallFirmware", "()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;", "")]
			get {
				const string __id = "getReinstallFirmware.()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The firmware object's local reference is handed to GetObject, which releases
					// it after wrapping.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
