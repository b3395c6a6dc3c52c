/*
 * Exposes a Java class and its nested listener interface to managed code over JNI. Managed code
 * can call handleGatt133Error, onError, onReconnect and stop on a Java object, and Java can call
 * back into managed overrides of those methods. Each Java method has three parts: a public virtual
 * wrapper that packs arguments and invokes the Java method by its JNI signature, a static n_
 * method that rebuilds managed objects from raw handles and calls that wrapper, and a Get…Handler
 * that builds the n_ delegate once and caches it. All three parts share the static _members table.
 * For the listener, an Invoker wraps listeners implemented in Java, and an Implementor turns Java
 * callbacks into EventHandler events.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Reconnection {
	/// <summary>
	/// DoNotGenerateAcw=true tells the Android runtime that the Java class already exists under
	/// this name, so no separate Java wrapper class is produced for this type.
	/// </summary>
	[Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler", DoNotGenerateAcw=true)]
	public class Gatt133ErrorHandler : Java.Lang.Object, CH.Alrinor.Sdk.Listeners.IErrorListener, ReconnectionHelper.IReconnectListener {
		/// <summary>
		/// Handle of the Java class object held by _members. It is the same value that
		/// ThresholdClass returns.
		/// </summary>
		internal static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the shared static table, so every instance resolves Java methods through one
			// cache keyed by the Java class name.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			// ThresholdClass and ThresholdType together tell the Java.Lang.Object base which Java
			// class and managed type this wrapper stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists rather than creating one. The transfer argument
		/// decides whether this wrapper takes over the passed reference or leaves it with the
		/// caller.
		/// </summary>
		protected Gatt133ErrorHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Gatt133ErrorHandler () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means this managed instance is already bound to a Java object, so
			// returning early avoids creating a second Java instance for it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The order matters here. StartCreateInstance allocates the Java object through
				// its no-argument constructor; passing GetType() lets a managed subclass be
				// matched to its own Java class. SetHandle then binds the returned local reference
				// to this wrapper, and only after that does FinishCreateInstance run the
				// constructor. Any callback made during construction can therefore already find
				// this managed instance.
				global::Java.Interop.JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Caches the callback delegate so it is built once per process, however many instances or
		/// registrations follow.
		/// </summary>
		static Delegate? cb_handleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on HandleGatt133Error. The runtime calls it when it
		/// binds the Java method to a managed override, and it returns the cached delegate,
		/// creating it on first use.
		/// </summary>
		static Delegate GetHandleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_Handler ()
		{
			if (cb_handleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_ == null)
				cb_handleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_HandleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_);
			return cb_handleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_;
		}

		static void n_HandleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			// Rebuilds managed wrappers from the raw handles Java passed in. DoNotTransfer leaves
			// each reference with the JNI call frame, so this method never frees them. The !
			// assumes Java always supplies a non-null this.
			global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device? p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener? p2 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			// Calls through the virtual method, so a managed subclass override runs when Java
			// invokes handleGatt133Error.
			__this.HandleGatt133Error (p0, p1, p2);
		}
#pragma warning restore 0169

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register ("handleGatt133Error", "(Landroid/content/Context;Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Reconnection/Gatt133ErrorHandler$Gatt133ErrorHandlerListener;)V", "GetHandleGatt133Error_Landroid_content_Context_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Reconnection_Gatt133ErrorHandler_Gatt133ErrorHandlerListener_Handler")]
		public virtual unsafe void HandleGatt133Error (global::Android.Content.Context? p0, global::CH.Alrinor.Sdk.Devices.Device? p1, global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener? p2)
		{
			// Packs three arguments into a stack-allocated array. A null argument becomes
			// IntPtr.Zero, which Java receives as null. p0 and p2 are cast to Java.Lang.Object
			// only to reach their Handle.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// The lookup key is "name.signature". The virtual invoke means an override in a
				// Java subclass of the target object is the one that runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("handleGatt133Error.(Landroid/content/Context;Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Reconnection/Gatt133ErrorHandler$Gatt133ErrorHandlerListener;)V", this, __args);
			} finally {
				// Keeps each managed wrapper reachable until the Java call has returned. Otherwise
				// the GC could finalize one and release its Java reference while Java is still
				// using it.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Cached delegate for the onError callback. Its argument order is ErrorObject then Device,
		/// the reverse of the listener's OnError.
		/// </summary>
		static Delegate? cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in OnError's Register attribute; it builds the delegate on first call
		/// and reuses it afterwards.
		/// </summary>
		static Delegate GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ == null)
				cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_);
			return cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
		}

		/// <summary>
		/// Turns both raw references into managed wrappers and forwards them to the virtual
		/// OnError. The ! marks both as assumed non-null.
		/// </summary>
		static void n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.Devices.Device p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0, global::CH.Alrinor.Sdk.Devices.Device p1)
		{
			// Two-slot argument array in Java's parameter order, with ErrorObject first and Device
			// second. A null argument is passed as a zero handle.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onError.(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", this, __args);
			} finally {
				// Keeps both wrappers alive across the JNI call so their handles stay valid.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached delegate for onReconnect, which takes only a Device.
		/// </summary>
		static Delegate? cb_onReconnect_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the onReconnect delegate on first use; the _JniMarshal_PPL_V shape means env,
		/// this and one object reference, returning nothing.
		/// </summary>
		static Delegate GetOnReconnect_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onReconnect_Lch_alrinor_sdk_Devices_Device_ == null)
				cb_onReconnect_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnReconnect_Lch_alrinor_sdk_Devices_Device_);
			return cb_onReconnect_Lch_alrinor_sdk_Devices_Device_;
		}

		/// <summary>
		/// Rebuilds this and the Device from their handles without taking ownership, then calls the
		/// overridable OnReconnect.
		/// </summary>
		static void n_OnReconnect_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.Devices.Device p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnReconnect (p0);
		}
#pragma warning restore 0169

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register ("onReconnect", "(Lch/alrinor/sdk/Devices/Device;)V", "GetOnReconnect_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnReconnect (global::CH.Alrinor.Sdk.Devices.Device p0)
		{
			// Single-argument call. A null Device is sent as a zero handle rather than rejected
			// here.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onReconnect.(Lch/alrinor/sdk/Devices/Device;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for stop, which has no parameters.
		/// </summary>
		static Delegate? cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Stop);
			return cb_stop;
		}

		/// <summary>
		/// Java-side entry for stop; it only resolves the managed instance and forwards to the
		/// virtual Stop.
		/// </summary>
		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Stop ();
		}
#pragma warning restore 0169

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Calling members annotated with \'RequiresUnreferencedCodeAttribute\' may break functionality when trimming application code. Members from Java.Interop assembly may be trimmed if not referenced directly.",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			try {
				// With no parameters, null is passed instead of an argument array.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("stop.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Built once per type and bound to the Java class name. Every wrapper, connector and
		/// constructor in the outer class reads it to find the class and its method IDs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler", typeof (Gatt133ErrorHandler));
		/// <summary>
		/// The Invoker wraps a Java object that implements the listener interface, so managed code
		/// can call OnError and OnSuccess on it. The interface's Register attribute names this
		/// type, and the runtime uses it whenever such an object crosses into managed code.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			Justification = "Java.Interop assembly is never trimmed.")]
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler$Gatt133ErrorHandlerListener", DoNotGenerateAcw=true)]
		internal class IGatt133ErrorHandlerListenerInvoker : global::Java.Lang.Object, IGatt133ErrorHandlerListener {
			/// <summary>
			/// Separate table keyed by the nested interface's Java name. It is distinct from the
			/// outer class's _members even though both share the field name.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler$Gatt133ErrorHandlerListener", typeof (IGatt133ErrorHandlerListenerInvoker));

			/// <summary>
			/// Class reference of the interface itself. Validate uses it for the type check, not
			/// for method lookup.
			/// </summary>
			static IntPtr java_class_ref {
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
				// Unlike the outer class, this returns the per-instance class_ref, which is the
				// concrete Java class of the wrapped object.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's concrete class. It is created in the
			/// constructor and released in Dispose, and method IDs are resolved against it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Converts a raw handle into the interface, letting the runtime reuse an existing
			/// wrapper or create an Invoker.
			/// </summary>
			public static IGatt133ErrorHandlerListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IGatt133ErrorHandlerListener> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, before any wrapper exists. A handle whose
			/// object does not implement the interface throws InvalidCastException, with the actual
			/// Java class name in the message.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Reconnection.Gatt133ErrorHandler.Gatt133ErrorHandlerListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference at most once and zeroes it, so a second Dispose
			/// does not release it again. It then lets the base release the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IGatt133ErrorHandlerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is only valid during the current
				// native frame. It is promoted to a global reference so later calls can use it,
				// and the local one is freed at once so it does not occupy a slot in the local
				// reference table.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for a Java call of the listener's onError, in the order Device then
			/// ErrorObject.
			/// </summary>
			static Delegate? cb_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
			/// <summary>
			/// Connector named in the interface's OnError Register attribute; it creates the
			/// delegate once.
			/// </summary>
			static Delegate GetOnError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler ()
			{
				if (cb_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == null)
					cb_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_);
				return cb_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			}

			/// <summary>
			/// Resolves the listener and both arguments from their handles and dispatches through
			/// the interface, so whichever managed implementation is behind the handle receives the
			/// call.
			/// </summary>
			static void n_OnError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Devices.Device p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				__this.OnError (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache; zero means not resolved yet. It is looked up against
			/// class_ref on the first call and reused afterwards.
			/// </summary>
			IntPtr id_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			public unsafe void OnError (global::CH.Alrinor.Sdk.Devices.Device p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p1)
			{
				if (id_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == IntPtr.Zero)
					id_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V");
				// JValue array for the raw JNIEnv call. Null arguments become zero handles.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// CallVoidMethod dispatches virtually on the wrapped Java object, so its own
				// onError implementation runs.
				JNIEnv.CallVoidMethod (Handle, id_onError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_, __args);
			}

			/// <summary>
			/// Cached delegate for onSuccess callbacks arriving from Java.
			/// </summary>
			static Delegate? cb_onSuccess_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
			static Delegate GetOnSuccess_Lch_alrinor_sdk_Devices_Device_Handler ()
			{
				if (cb_onSuccess_Lch_alrinor_sdk_Devices_Device_ == null)
					cb_onSuccess_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSuccess_Lch_alrinor_sdk_Devices_Device_);
				return cb_onSuccess_Lch_alrinor_sdk_Devices_Device_;
			}

			/// <summary>
			/// Rebuilds the listener and Device, then calls the interface's OnSuccess.
			/// </summary>
			static void n_OnSuccess_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler.IGatt133ErrorHandlerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Devices.Device p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnSuccess (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Lazily resolved method ID for onSuccess; it stays zero until the first call.
			/// </summary>
			IntPtr id_onSuccess_Lch_alrinor_sdk_Devices_Device_;
			public unsafe void OnSuccess (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				// The first call pays for the GetMethodID lookup; later calls reuse the stored ID.
				if (id_onSuccess_Lch_alrinor_sdk_Devices_Device_ == IntPtr.Zero)
					id_onSuccess_Lch_alrinor_sdk_Devices_Device_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Lch/alrinor/sdk/Devices/Device;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (Handle, id_onSuccess_Lch_alrinor_sdk_Devices_Device_, __args);
			}

		}

		/// <summary>
		/// Carries the listener's OnError arguments to EventHandler subscribers: P0 is the Device
		/// and P1 the ErrorObject, in listener order.
		/// </summary>
		public class ErrorEventArgs : global::System.EventArgs
		{
			private global::CH.Alrinor.Sdk.Devices.Device p0;
			private global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p1;
			public ErrorEventArgs (global::CH.Alrinor.Sdk.Devices.Device p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			public global::CH.Alrinor.Sdk.Devices.Device P0 {
				get { return p0; }
			}
			public global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Carries the Device passed to the listener's OnSuccess as P0.
		/// </summary>
		public class SuccessEventArgs : global::System.EventArgs
		{
			private global::CH.Alrinor.Sdk.Devices.Device p0;
			public SuccessEventArgs (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				this.p0 = p0;
			}
			public global::CH.Alrinor.Sdk.Devices.Device P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// A managed listener with its own Java peer class, registered under the given name, so it
		/// can be handed to Java wherever the listener interface is expected. Each Java callback is
		/// forwarded to the matching EventHandler field.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler_Gatt133ErrorHandlerListenerImplementor")]
		internal sealed class IGatt133ErrorHandlerListenerImplementor : global::Java.Lang.Object, IGatt133ErrorHandlerListener {
			/// <summary>
			/// Object passed as sender to every raised event. It is fixed at construction.
			/// </summary>
			object? sender;

			/// <summary>
			/// Public multicast delegate fields. Subscribers are added and removed by combining
			/// delegates, and either field may be null when no one is listening.
			/// </summary>
			public global::System.EventHandler<ErrorEventArgs>? OnErrorHandler;
			public global::System.EventHandler<SuccessEventArgs>? OnSuccessHandler;

			public unsafe IGatt133ErrorHandlerListenerImplementor (object? sender)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creating a second Java peer when this instance is already bound to one.
				if (Handle != IntPtr.Zero)
					return;
				global::Java.Interop.JniObjectReference o = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				// Recorded only after the Java object exists.
				this.sender  = sender;
			}

			public void OnError (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				// Copying the field to a local first means a subscriber removed between the null
				// check and the call cannot cause a NullReferenceException. With no subscribers
				// the callback is dropped.
				global::System.EventHandler<ErrorEventArgs>? __h = OnErrorHandler;
				if (__h != null)
					__h (sender, new ErrorEventArgs (p0!, p1!));
			}

			public void OnSuccess (global::CH.Alrinor.Sdk.Devices.Device? p0)
			{
				// Same copy-then-check pattern for OnSuccess. A missing handler simply ignores the
				// call.
				global::System.EventHandler<SuccessEventArgs>? __h = OnSuccessHandler;
				if (__h != null)
					__h (sender, new SuccessEventArgs (p0!));
			}

			/// <summary>
			/// True only when both handler fields are null. For example, once the last OnError and
			/// OnSuccess subscribers are removed, this listener has nothing left to forward.
			/// </summary>
			internal static bool __IsEmpty (IGatt133ErrorHandlerListenerImplementor value)
			{
				return value.OnErrorHandler == null && value.OnSuccessHandler == null;
			}
		}
		/// <summary>
		/// The third Register argument names the Invoker type, which is used to wrap Java objects
		/// that implement this interface.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/Gatt133ErrorHandler$Gatt133ErrorHandlerListener", "", "CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler/IGatt133ErrorHandlerListenerInvoker")]
		public interface IGatt133ErrorHandlerListener : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, IDisposable {


			/// <summary>
			/// The connector string names the Invoker's handler method and its assembly, so Java
			/// calls to onError can be routed to a managed implementation.
			/// </summary>
			[global::Android.Runtime.Register ("onError", "(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetOnError_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler:CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler/IGatt133ErrorHandlerListenerInvoker, Disto.DistoApi.Binding")]
			void OnError (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1);

			/// <summary>
			/// Receives the Device on success. Its connector resolves to the Invoker's OnSuccess
			/// handler.
			/// </summary>
			[global::Android.Runtime.Register ("onSuccess", "(Lch/alrinor/sdk/Devices/Device;)V", "GetOnSuccess_Lch_alrinor_sdk_Devices_Device_Handler:CH.Alrinor.Sdk.Reconnection.Gatt133ErrorHandler/IGatt133ErrorHandlerListenerInvoker, Disto.DistoApi.Binding")]
			void OnSuccess (global::CH.Alrinor.Sdk.Devices.Device? p0);

		}
	}
}
