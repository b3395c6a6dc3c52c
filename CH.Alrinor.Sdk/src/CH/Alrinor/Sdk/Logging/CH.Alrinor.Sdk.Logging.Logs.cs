/*
 * Exposes a Java logging class and its nested enum to .NET through JNI. Each property and method
 * looks up its Java member on a cached JniPeerMembers table, using a string made of the member
 * name and its JNI type signature. The call result is wrapped as a managed peer that takes
 * ownership of the returned local reference. The Log overloads turn the message into a Java
 * string, pass the enum and optional object handles, and free the string reference in a finally
 * block. GetLogs hands back the Java list wrapped as a LinkedList peer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Logging {
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/logging/Logs", DoNotGenerateAcw=true)]
	public sealed class Logs : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/logging/Logs$LogTypes", DoNotGenerateAcw=true)]
		public sealed class LogTypes : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='codeerror']"
			[global::Android.Runtime.Register ("codeerror")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Codeerror {
				// Each read does a fresh JNI static-field lookup with no managed-side caching. The
				// string pairs the Java field name with its type signature, and GetObject adopts
				// the local reference.
				get {
					var __v = _members.StaticFields.GetObjectValue ("codeerror.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='debug']"
			[global::Android.Runtime.Register ("debug")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Debug {
				// Reads the Java field named debug in the same way.
				get {
					var __v = _members.StaticFields.GetObjectValue ("debug.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='exception']"
			[global::Android.Runtime.Register ("exception")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Exception {
				// Reads the Java field exception; the managed name Exception is only a property
				// name here, not a System.Exception.
				get {
					var __v = _members.StaticFields.GetObjectValue ("exception.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='informative']"
			[global::Android.Runtime.Register ("informative")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Informative {
				// Reads the Java field informative, which is separate from informativeAll below.
				get {
					var __v = _members.StaticFields.GetObjectValue ("informative.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='informativeAll']"
			[global::Android.Runtime.Register ("informativeAll")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes InformativeAll {
				// The Java field name keeps its lower camel case (informativeAll), while the
				// managed property is capitalised.
				get {
					var __v = _members.StaticFields.GetObjectValue ("informativeAll.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='verbose']"
			[global::Android.Runtime.Register ("verbose")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Verbose {
				// Reads the Java field verbose.
				get {
					var __v = _members.StaticFields.GetObjectValue ("verbose.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='warn']"
			[global::Android.Runtime.Register ("warn")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Warn {
				// Reads the Java field warn.
				get {
					var __v = _members.StaticFields.GetObjectValue ("warn.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/field[@name='wtf']"
			[global::Android.Runtime.Register ("wtf")]
			public static global::CH.Alrinor.Sdk.Logging.Logs.LogTypes Wtf {
				// Reads the Java field wtf; the name is used exactly as Java declares it.
				get {
					var __v = _members.StaticFields.GetObjectValue ("wtf.Lch/alrinor/sdk/logging/Logs$LogTypes;");
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Raw JNI class handle taken from the cached peer type; new hides the base member of
			/// the same name.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns the shared static member table, so instance-level lookups resolve
				// against the nested enum's Java class.
				get { return _members; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Reports this binding's Java class handle to the Java.Lang.Object base.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Reports the managed type registered in _members to the base class.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer decides whether this peer takes ownership
			/// of it.
			/// </summary>
			internal LogTypes (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lch/alrinor/sdk/logging/Logs$LogTypes;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Logging.Logs.LogTypes ValueOf (string p0)
			{
				// Creates a Java string local reference that must be freed; the finally block
				// deletes it even when the call throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// One-slot argument buffer on the stack, valid only for this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Java's Enum.valueOf matches constant names exactly, so "debug" matches but
					// "Debug" does not. An unmatched name makes the Java side throw.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lch/alrinor/sdk/logging/Logs$LogTypes;", __args);
					return global::Java.Lang.Object.GetObject<CH.Alrinor.Sdk.Logging.Logs.LogTypes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/enum[@name='LogTypes']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lch/alrinor/sdk/logging/Logs$LogTypes;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Logging.Logs.LogTypes[] Values ()
			{
				// Java's values() returns the constants in declaration order. GetArray converts
				// that array to a managed LogTypes array and takes over the local reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lch/alrinor/sdk/logging/Logs$LogTypes;", null);
				return (global::CH.Alrinor.Sdk.Logging.Logs.LogTypes[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CH.Alrinor.Sdk.Logging.Logs.LogTypes));
			}

			/// <summary>
			/// Created once per type and shared by every static and instance member of LogTypes. It
			/// is keyed by the JNI name of the nested class, which uses the $ separator.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/logging/Logs$LogTypes", typeof (LogTypes));
		}

		/// <summary>
		/// JNI class handle for the outer Logs class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Shared member table for Logs, used by instance-level lookups.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Java class handle reported to the base class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets do not manage an instance local this way.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type paired with the Java class in _members.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java reference according to transfer.
		/// </summary>
		internal Logs (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/method[@name='getLogs' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getLogs", "()Ljava/util/LinkedList;", "")]
		public static unsafe global::Java.Util.LinkedList GetLogs ()
		{
			// Calls the static Java getLogs and wraps the returned list as a LinkedList peer;
			// element types are not checked here.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("getLogs.()Ljava/util/LinkedList;", null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/method[@name='log' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.logging.Logs.LogTypes'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("log", "(Lch/alrinor/sdk/logging/Logs$LogTypes;Ljava/lang/String;)V", "")]
		public static unsafe void Log (global::CH.Alrinor.Sdk.Logging.Logs.LogTypes p0, string p1)
		{
			// The message becomes a Java string local reference, released in the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null level becomes a null Java reference rather than failing here; otherwise
				// the enum's JNI handle is passed.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// Static void call, resolved by name plus the two-argument signature so that it
				// does not collide with the three-argument overload.
				_members.StaticMethods.InvokeVoidMethod ("log.(Lch/alrinor/sdk/logging/Logs$LogTypes;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps p0 reachable until the JNI call has returned, so its handle stays valid
				// during the call.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.logging']/class[@name='Logs']/method[@name='log' and count(parameter)=3 and parameter[1][@type='ch.alrinor.sdk.logging.Logs.LogTypes'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("log", "(Lch/alrinor/sdk/logging/Logs$LogTypes;Ljava/lang/String;Ljava/lang/Object;)V", "")]
		public static unsafe void Log (global::CH.Alrinor.Sdk.Logging.Logs.LogTypes p0, string p1, global::Java.Lang.Object p2)
		{
			// Same string handling as the two-argument overload; the reference is freed even if
			// the call throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// A null extra object is passed to Java as a null reference.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : p2.Handle);
				// Resolved by the three-argument signature, which ends in java.lang.Object.
				_members.StaticMethods.InvokeVoidMethod ("log.(Lch/alrinor/sdk/logging/Logs$LogTypes;Ljava/lang/String;Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Both managed peers stay reachable until after the call, which keeps their
				// handles valid.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Member table for the Logs class, shared by all of its static methods and created once.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/logging/Logs", typeof (Logs));
	}
}
