/*
 * Wraps a Java reconnection helper class so managed code can create it, call its methods and
 * fields, and receive its callbacks, with every call crossing to the Java object through JNI.
 * Managed calls such as StartReconnecting go out through the shared peer-member table. Each static
 * n_ method works the other way: it receives a call from Java, finds the managed peer for the
 * handle and forwards to the matching virtual member, so a managed subclass's override runs. The
 * Error and Reconnect events sit on top of the ErrorListener and ReconnectListener properties by
 * installing one Java-visible implementor that fans out to the subscribed handlers, and the nested
 * invoker wraps Java-side ReconnectListener objects that have no managed peer. The class also
 * implements the device-found, connection and error listener interfaces, so a helper can itself be
 * handed to Java code as any of those listeners.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Reconnection {
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/ReconnectionHelper", DoNotGenerateAcw=true)]
	public partial class ReconnectionHelper : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener, global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener, global::CH.Alrinor.Sdk.Listeners.IErrorListener {

		/// <summary>
		/// Lookup table for this Java class, keyed by its JNI name; every constructor, method and
		/// field access below resolves its JNI IDs through it from the "name.signature" strings it
		/// is given.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Reconnection/ReconnectionHelper", typeof (ReconnectionHelper));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the peer type the table already resolved,
		/// for internal code that needs the class reference itself.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared table to base-class machinery so it uses this class's JNI names;
		/// managed subclasses inherit this table rather than getting their own.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, reports which Java class and which managed type this
		/// wrapper binds, for base-class code that needs to know the class level it represents.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// wrapper takes over the given reference or only borrows it.
		/// </summary>
		protected ReconnectionHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/constructor[@name='ReconnectionHelper' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Devices.Device'] and parameter[2][@type='android.content.Context']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Devices/Device;Landroid/content/Context;)V", "")]
		public unsafe ReconnectionHelper (global::CH.Alrinor.Sdk.Devices.Device p0, global::Android.Content.Context p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the instance already has a Java peer, so returning here
			// keeps the constructor from creating and binding a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The argument array lives on the stack only for the two create calls; a null
				// device or context is passed as a zero handle, which Java sees as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);

				// Passing the runtime type matters for managed subclasses: their own Java
				// counterpart type is allocated, and its constructor runs only in
				// FinishCreateInstance, after SetHandle has bound this peer, so callbacks made
				// during Java construction can find it.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Devices/Device;Landroid/content/Context;)V", this.GetType (), __args);
				// TransferLocalRef makes the wrapper take over the local reference returned by the
				// create call.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);

				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Devices/Device;Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps both argument wrappers reachable until the JNI calls that used their raw
				// handles are done, so finalization cannot release the Java objects mid-call.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached marshalling delegate for Java calls into getErrorListener; it is built on first
		/// request and reused afterwards.
		/// </summary>
		static Delegate? cb_getErrorListener;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; the runtime asks for it when registering
		/// native methods for a managed subclass, so a Java call to getErrorListener on such an
		/// object lands in n_GetErrorListener.
		/// </summary>
		static Delegate GetGetErrorListenerHandler ()
		{
			if (cb_getErrorListener is null) {
				var fn = (_JniMarshal_PP_L)n_GetErrorListener;
				cb_getErrorListener = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_getErrorListener;
		}

		/// <summary>
		/// Entry point from Java: resolves the managed peer without taking ownership of the
		/// borrowed this-reference, reads the possibly overridden ErrorListener, and returns a new
		/// local reference that Java then owns.
		/// </summary>
		static IntPtr n_GetErrorListener (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ErrorListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy delegate pattern as above, for Java calls to setErrorListener.
		/// </summary>
		static Delegate GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler ()
		{
			if (cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ is null) {
				var fn = (_JniMarshal_PPL_V)n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
				cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
		}

		/// <summary>
		/// Wraps the incoming listener handle as an IErrorListener, reusing an existing managed
		/// peer when there is one, and routes it through the virtual setter so overrides see it.
		/// </summary>
		static void n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes the error listener held by the Java object; the setter is also what the
		/// Error event uses to install or clear its implementor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		public virtual unsafe global::CH.Alrinor.Sdk.Listeners.IErrorListener ErrorListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='getErrorListener' and count(parameter)=0]"
			[Register ("getErrorListener", "()Lch/alrinor/sdk/Listeners/ErrorListener;", "GetGetErrorListenerHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getErrorListener.()Lch/alrinor/sdk/Listeners/ErrorListener;", this, null);
					// The wrapper lookup takes ownership of the returned local reference; a zero
					// handle from Java yields null.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='setErrorListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Listeners.ErrorListener']]"
			[Register ("setErrorListener", "(Lch/alrinor/sdk/Listeners/ErrorListener;)V", "GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value goes out as a zero handle, i.e. Java null, which is how the
					// Error event's remove path clears the listener.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setErrorListener.(Lch/alrinor/sdk/Listeners/ErrorListener;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_isReconnectingActive;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to isReconnectingActive on a managed subclass.
		/// </summary>
		static Delegate GetIsReconnectingActiveHandler ()
		{
			if (cb_isReconnectingActive is null) {
				var fn = (_JniMarshal_PP_Z)n_IsReconnectingActive;
				cb_isReconnectingActive = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_isReconnectingActive;
		}

		/// <summary>
		/// Returns the possibly overridden managed value to Java as the JNI boolean result.
		/// </summary>
		static bool n_IsReconnectingActive (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsReconnectingActive;
		}
#pragma warning restore 0169

		/// <summary>
		/// Nothing is cached: each read is a fresh JNI call to isReconnectingActive, so two reads
		/// can differ if reconnecting starts or stops in between.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		public virtual unsafe bool IsReconnectingActive {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='isReconnectingActive' and count(parameter)=0]"
			[Register ("isReconnectingActive", "()Z", "GetIsReconnectingActiveHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isReconnectingActive.()Z", this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getReconnectListener;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to getReconnectListener, named in that getter's Register
		/// attribute.
		/// </summary>
		static Delegate GetGetReconnectListenerHandler ()
		{
			if (cb_getReconnectListener is null) {
				var fn = (_JniMarshal_PP_L)n_GetReconnectListener;
				cb_getReconnectListener = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_getReconnectListener;
		}

		static IntPtr n_GetReconnectListener (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ReconnectListener);
		}
#pragma warning restore 0169

		static Delegate? cb_setReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to setReconnectListener on a managed subclass.
		/// </summary>
		static Delegate GetSetReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_Handler ()
		{
			if (cb_setReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_ is null) {
				var fn = (_JniMarshal_PPL_V)n_SetReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_;
				cb_setReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_ = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_setReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_;
		}

		static void n_SetReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming handle is wrapped as IReconnectListener; when it has no managed peer,
			// the nested invoker type below does the wrapping.
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ReconnectListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as ErrorListener for the nested ReconnectListener interface; the Reconnect
		/// event below drives this setter with its implementor, or with null once its last handler
		/// is removed.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		public virtual unsafe global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListener ReconnectListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='getReconnectListener' and count(parameter)=0]"
			[Register ("getReconnectListener", "()Lch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener;", "GetGetReconnectListenerHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getReconnectListener.()Lch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener;", this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='setReconnectListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Reconnection.ReconnectionHelper.ReconnectListener']]"
			[Register ("setReconnectListener", "(Lch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener;)V", "GetSetReconnectListener_Lch_alrinor_sdk_Reconnection_ReconnectionHelper_ReconnectListener_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setReconnectListener.(Lch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to onAvailableDeviceFound on a managed subclass.
		/// </summary>
		static Delegate GetOnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ is null) {
				var fn = (_JniMarshal_PPL_V)n_OnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
				cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
		}

		/// <summary>
		/// Entry point from Java: wraps the found device and forwards it to the virtual
		/// OnAvailableDeviceFound.
		/// </summary>
		static void n_OnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnAvailableDeviceFound (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Java code holding this helper as a device-found listener calls the Java method; in a
		/// managed subclass that overrides this method, the call arrives instead through the n_
		/// method above.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='onAvailableDeviceFound' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device']]"
		[Register ("onAvailableDeviceFound", "(Lch/alrinor/sdk/Devices/Device;)V", "GetOnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnAvailableDeviceFound (global::CH.Alrinor.Sdk.Devices.Device p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Like every InvokeVirtual call here, it compares the runtime type with the
				// declared peer type: a plain ReconnectionHelper gets a virtual Java call, while a
				// managed subclass gets a non-virtual call to this class's Java method, so an
				// override that calls base does not bounce back into itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onAvailableDeviceFound.(Lch/alrinor/sdk/Devices/Device;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to onConnectionStateChanged on a managed subclass.
		/// </summary>
		static Delegate GetOnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_Handler ()
		{
			if (cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ is null) {
				var fn = (_JniMarshal_PPLL_V)n_OnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_;
				cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_;
		}

		static void n_OnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The connection state arrives as a Java object of the Device$ConnectionState class
			// and is wrapped like any other peer, not converted to a managed enum value.
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnConnectionStateChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards a device and its new connection state to the Java implementation of the
		/// connection listener callback; a null argument becomes Java null.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='onConnectionStateChanged' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Devices.Device'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device.ConnectionState']]"
		[Register ("onConnectionStateChanged", "(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Devices/Device$ConnectionState;)V", "GetOnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_Handler")]
		public virtual unsafe void OnConnectionStateChanged (global::CH.Alrinor.Sdk.Devices.Device p0, global::CH.Alrinor.Sdk.Devices.Device.ConnectionState p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onConnectionStateChanged.(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Devices/Device$ConnectionState;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to onError on a managed subclass.
		/// </summary>
		static Delegate GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ is null) {
				var fn = (_JniMarshal_PPLL_V)n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
				cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
		}

		/// <summary>
		/// Entry point from Java: wraps the error object and the device it concerns, in that order,
		/// and forwards both to the virtual OnError.
		/// </summary>
		static void n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards an error and its device to the Java onError; the argument order matches the JNI
		/// signature, error object first.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device']]"
		[Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0, global::CH.Alrinor.Sdk.Devices.Device p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onError.(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_setDeviceManager;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to setDeviceManager on a managed subclass.
		/// </summary>
		static Delegate GetSetDeviceManagerHandler ()
		{
			if (cb_setDeviceManager is null) {
				var fn = (_JniMarshal_PP_V)n_SetDeviceManager;
				cb_setDeviceManager = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_setDeviceManager;
		}

		static void n_SetDeviceManager (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDeviceManager ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Parameterless setter on the Java side: no value is passed from here, so whatever it
		/// assigns is chosen by the Java implementation.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='setDeviceManager' and count(parameter)=0]"
		[Register ("setDeviceManager", "()V", "GetSetDeviceManagerHandler")]
		public virtual unsafe void SetDeviceManager ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDeviceManager.()V", this, null);
			} finally {
			}
		}

		static Delegate? cb_startReconnecting;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to startReconnecting on a managed subclass.
		/// </summary>
		static Delegate GetStartReconnectingHandler ()
		{
			if (cb_startReconnecting is null) {
				var fn = (_JniMarshal_PP_V)n_StartReconnecting;
				cb_startReconnecting = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_startReconnecting;
		}

		static void n_StartReconnecting (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartReconnecting ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Starts reconnecting on the Java object; IsReconnectingActive reports the resulting
		/// state.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='startReconnecting' and count(parameter)=0]"
		[Register ("startReconnecting", "()V", "GetStartReconnectingHandler")]
		public virtual unsafe void StartReconnecting ()
		{
			try {
				// A Java exception raised by startReconnecting surfaces here as a managed
				// exception.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("startReconnecting.()V", this, null);
			} finally {
			}
		}

		static Delegate? cb_stopReconnecting;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate for Java calls to stopReconnecting on a managed subclass.
		/// </summary>
		static Delegate GetStopReconnectingHandler ()
		{
			if (cb_stopReconnecting is null) {
				var fn = (_JniMarshal_PP_V)n_StopReconnecting;
				cb_stopReconnecting = JNINativeWrapper.CreateDelegate (fn);
			}
			return cb_stopReconnecting;
		}

		static void n_StopReconnecting (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ReconnectionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopReconnecting ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Stops reconnecting on the Java object, the counterpart of StartReconnecting.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/method[@name='stopReconnecting' and count(parameter)=0]"
		[Register ("stopReconnecting", "()V", "GetStopReconnectingHandler")]
		public virtual unsafe void StopReconnecting ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("stopReconnecting.()V", this, null);
			} finally {
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		[Register ("bleConnectDelay")]
		public int BleConnectDelay {
			get {
				const string __id = "bleConnectDelay.I";

			try {
					var __rm = _members.InstanceFields.GetInt32Value (__id, this);
					return __rm;
				} finally {
				}
			}
			set {
				const string __id = "bleConnectDelay.I";

			try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same direct int field access for bleInitialDelay; the managed side makes no range check,
		/// so any int, negative or zero included, is written as is.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
		[Register ("bleInitialDelay")]
		public int BleInitialDelay {
			get {
				const string __id = "bleInitialDelay.I";

			try {
					var __rm = _members.InstanceFields.GetInt32Value (__id, this);
					return __rm;
				} finally {
				}
			}
			set {
				const string __id = "bleInitialDelay.I";

			try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Weak reference to the current error-listener implementor, so this field alone does not
		/// keep the implementor alive.
		/// </summary>
		WeakReference? weak_implementor___SetErrorListener;
		public event global::System.EventHandler<global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs> Error {
			add {
				// On add, EventHelper reuses the live implementor and appends the handler; when
				// none is alive it creates one through __CreateIErrorListenerImplementor and
				// passes it to the ErrorListener setter, replacing whatever listener Java held.
				global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
						ref weak_implementor___SetErrorListener,
						__CreateIErrorListenerImplementor,
						__v => ErrorListener = __v,
						__h => __h.Handler += value
					);
			}
			remove {
				// On remove, the handler is taken off, and once the implementor reports no
				// handlers left, the setter is called with null so Java stops calling it.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
						ref weak_implementor___SetErrorListener,
						global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor.__IsEmpty,
						__v => ErrorListener = null,
						__h => __h.Handler -= value
					);
			}
		}

		/// <summary>
		/// Passes this helper to the new implementor, which builds the bridge between the Java
		/// error callback and the Error handlers.
		/// </summary>
		global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor __CreateIErrorListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the current reconnect-listener implementor, managed by the Reconnect
		/// event exactly as the error one is by the Error event.
		/// </summary>
		WeakReference? weak_implementor___SetReconnectListener;
		public event global::System.EventHandler<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.ReconnectEventArgs> Reconnect {
			add {
				// First subscriber, or any subscriber after the previous implementor is gone,
				// causes a new implementor to be created and set as ReconnectListener; later
				// subscribers join its Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListener, global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListenerImplementor> (
						ref weak_implementor___SetReconnectListener,
						__CreateIReconnectListenerImplementor,
						__v => ReconnectListener = __v,
						__h => __h.Handler += value
					);
			}
			remove {
				// When the last handler is removed, IReconnectListenerImplementor.__IsEmpty
				// returns true and ReconnectListener is set to null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListener, global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListenerImplementor> (
						ref weak_implementor___SetReconnectListener,
						global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListenerImplementor.__IsEmpty,
						__v => ReconnectListener = null,
						__h => __h.Handler -= value
					);
			}
		}

		/// <summary>
		/// The helper becomes the implementor's sender, which OnReconnect passes as the first
		/// argument to each Reconnect handler.
		/// </summary>
		global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListenerImplementor __CreateIReconnectListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.IReconnectListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/interface[@name='ReconnectListener']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener", "", "CH.Alrinor.Sdk.Reconnection.ReconnectionHelper/IReconnectListenerInvoker")]
		public partial interface IReconnectListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Reconnection']/class[@name='ReconnectionHelper']/interface[@name='ReconnectListener']/method[@name='onReconnect' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device']]"
			[Register ("onReconnect", "(Lch/alrinor/sdk/Devices/Device;)V", "GetOnReconnect_Lch_alrinor_sdk_Devices_Device_Handler:CH.Alrinor.Sdk.Reconnection.ReconnectionHelper/IReconnectListenerInvoker, Disto.DistoApi.Binding")]
			void OnReconnect (global::CH.Alrinor.Sdk.Devices.Device p0);

		}

		/// <summary>
		/// Wraps a Java ReconnectListener that has no managed peer so managed code can call
		/// onReconnect on it; the interface's Register attribute names this type as its invoker.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener", DoNotGenerateAcw=true)]
		internal class IReconnectListenerInvoker : global::Java.Lang.Object, IReconnectListener {

			/// <summary>
			/// Separate table keyed to the listener interface's JNI name; Validate checks handles
			/// against its class reference.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Reconnection/ReconnectionHelper$ReconnectListener", typeof (IReconnectListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Here class_ref is the instance field below, the runtime class of the wrapped
				// object, not the outer static class_ref.
				get { return class_ref; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006", Justification = "Mimic JNI name")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's actual Java class, created in the
			/// constructor and freed in Dispose; onReconnect's method ID is looked up against it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the existing managed peer for the handle when there is one, otherwise a
			/// wrapper, and null for a zero handle.
			/// </summary>
			public static new IReconnectListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IReconnectListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor binds the handle, so an object that does not
			/// implement ReconnectListener fails at once with InvalidCastException naming both
			/// types, instead of producing a wrapper whose calls fail later.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Reconnection.ReconnectionHelper.ReconnectListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Deletes the class global reference once and zeroes the field, so a repeated
				// Dispose does not delete it twice; the base then releases the object handle.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IReconnectListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference valid only in the current JNI frame, so
				// it is promoted to a global reference and the local one released right away.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onReconnect_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface's Register connector, so any managed class implementing
			/// IReconnectListener is reached from Java through n_OnReconnect.
			/// </summary>
			static Delegate GetOnReconnect_Lch_alrinor_sdk_Devices_Device_Handler ()
			{
				if (cb_onReconnect_Lch_alrinor_sdk_Devices_Device_ is null) {
					var fn = (_JniMarshal_PPL_V)n_OnReconnect_Lch_alrinor_sdk_Devices_Device_;
					cb_onReconnect_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate (fn);
				}
				return cb_onReconnect_Lch_alrinor_sdk_Devices_Device_;
			}

			static void n_OnReconnect_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Resolves the managed implementation, such as an IReconnectListenerImplementor,
				// and calls its OnReconnect with the wrapped device.
				var __this = global::Java.Lang.Object.GetObject<IReconnectListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnReconnect (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID fetched lazily on the first call and cached per invoker, since it belongs
			/// to the class held in that invoker's class_ref.
			/// </summary>
			IntPtr id_onReconnect_Lch_alrinor_sdk_Devices_Device_;
			public unsafe void OnReconnect (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				if (id_onReconnect_Lch_alrinor_sdk_Devices_Device_ == IntPtr.Zero)
					id_onReconnect_Lch_alrinor_sdk_Devices_Device_ = JNIEnv.GetMethodID (class_ref, "onReconnect", "(Lch/alrinor/sdk/Devices/Device;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Calls through the method ID of the object's own class, so the Java
				// implementation of onReconnect runs; a null device is passed as a zero handle.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onReconnect_Lch_alrinor_sdk_Devices_Device_, __args);
			}

		}

		public partial class ReconnectEventArgs : global::System.EventArgs {

			/// <summary>
			/// Carries the device from an onReconnect callback to Reconnect event handlers, exposed
			/// read-only as P0.
			/// </summary>
			public ReconnectEventArgs (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				this.p0 = p0;
			}

			global::CH.Alrinor.Sdk.Devices.Device p0;
			public global::CH.Alrinor.Sdk.Devices.Device P0 {
				get { return p0; }
			}
		}

		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Reconnection/ReconnectionHelper_ReconnectListenerImplementor")]
		internal sealed partial class IReconnectListenerImplementor : global::Java.Lang.Object, IReconnectListener {

			/// <summary>
			/// Java-visible listener object registered under its own JNI name and installed by the
			/// Reconnect event; sender is the object that created it and is handed to every
			/// handler.
			/// </summary>
			object? sender;

			/// <summary>
			/// Multicast delegate holding all current subscribers; EventHelper adds and removes
			/// handlers here, and null means no subscribers remain.
			/// </summary>
			public global::System.EventHandler<global::CH.Alrinor.Sdk.Reconnection.ReconnectionHelper.ReconnectEventArgs>? Handler;
			public unsafe IReconnectListenerImplementor (object? sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early return as the helper's constructor when a Java peer is already
				// attached.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				// Creates the Java object with its no-argument constructor through this type's
				// peer members and binds the returned local reference to this wrapper.
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}
	
			public void OnReconnect (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				// Copies the delegate to a local first, so a handler removed on another thread
				// between the null check and the call cannot cause a null invocation; with no
				// handlers the callback is dropped.
				var __h = Handler;
				if (__h != null)
					__h (sender, new ReconnectionHelper.ReconnectEventArgs (p0));
			}
	
			/// <summary>
			/// Used by the Reconnect event's remove path to decide when ReconnectListener should be
			/// cleared.
			/// </summary>
			internal static bool __IsEmpty (IReconnectListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

	}
}
