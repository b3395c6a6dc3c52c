/*
 * Exposes a Java connection-manager class to managed code over JNI. Each non-abstract property and
 * method forwards to the Java object through the shared peer-member cache in _members. Each Java
 * method also gets a lazily built handler and a static n_ callback, so Java calls reach managed
 * overrides and the abstract members a subclass must supply. Instance fields of the Java object
 * (listeners, sockets, context, timer, scan flag) are read and written directly, and nested types
 * wrap the ConnectionState enum and four listener interfaces, each with an invoker for Java
 * implementations and an implementor that raises .NET events. Incoming references are borrowed,
 * returned local references are handed to wrappers, and references created here are released in
 * finally blocks; the Error event at the end installs an implementor through ErrorListener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection {

	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager", DoNotGenerateAcw=true)]
	public abstract class BaseConnectionManager : global::Java.Lang.Object {
		/// <summary>
		/// Peer-member cache for the Java class named in the Register attribute. It resolves that
		/// class once and caches method and field IDs keyed by the "name.signature" strings used by
		/// every wrapper below. The typeof argument ties it to this managed type, which is what the
		/// runtime compares against when it decides how to dispatch calls for subclass instances.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager", typeof (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the shared cache. It is internal so other
		/// binding types in the assembly can reach it, and it is declared new because it hides a
		/// base member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the same static cache for every instance, so the Java.Lang.Object base machinery
		/// resolves constructors, methods and fields against this Java class rather than
		/// java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this class as the boundary between behaviour
		/// declared in Java and behaviour added by managed subclasses. Here the threshold class is
		/// the declared Java class itself, not the runtime class of the instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// When an instance's GetType() equals this type, the InvokeVirtual* calls below dispatch
		/// virtually. For a managed subclass they call the Java implementation non-virtually, so an
		/// override that calls base reaches Java instead of looping back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer states whether
		/// this wrapper takes over the given reference or must leave it to its owner.
		/// </summary>
		protected BaseConnectionManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		/// <summary>
		/// Cached delegate for Java calls to getBluetoothDevice. It stays null until the runtime
		/// first asks for the handler named in the getter's Register attribute.
		/// </summary>
		static Delegate cb_getBluetoothDevice;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate the runtime registers as the native implementation of
		/// getBluetoothDevice. JNINativeWrapper.CreateDelegate wraps n_GetBluetoothDevice so that a
		/// managed exception is passed on to Java rather than unwinding through the JNI frame.
		/// </summary>
		static Delegate GetGetBluetoothDeviceHandler ()
		{
			// Lazy creation: the first request builds and stores the wrapped delegate, and every
			// later request returns the stored one.
			if (cb_getBluetoothDevice == null)
				cb_getBluetoothDevice = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBluetoothDevice);
			return cb_getBluetoothDevice;
		}

		/// <summary>
		/// Entry point when Java calls getBluetoothDevice on an object backed by a managed
		/// subclass. It finds the managed peer for native__this and reads the virtual property, so
		/// an override's value is what Java receives.
		/// </summary>
		static IntPtr n_GetBluetoothDevice (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the calling JNI frame; the wrapper may
			// use it but must not delete it.
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the device's Java object. The
			// JVM frees that reference when this native call returns.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.BluetoothDevice);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setter direction. It follows the same lazy pattern, with an
		/// Action delegate because setBluetoothDevice returns void.
		/// </summary>
		static Delegate cb_setBluetoothDevice_Landroid_bluetooth_BluetoothDevice_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the setter's Register attribute. Its delegate shape (env, this,
		/// argument) matches the one-parameter JNI signature.
		/// </summary>
		static Delegate GetSetBluetoothDevice_Landroid_bluetooth_BluetoothDevice_Handler ()
		{
			if (cb_setBluetoothDevice_Landroid_bluetooth_BluetoothDevice_ == null)
				cb_setBluetoothDevice_Landroid_bluetooth_BluetoothDevice_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetBluetoothDevice_Landroid_bluetooth_BluetoothDevice_);
			return cb_setBluetoothDevice_Landroid_bluetooth_BluetoothDevice_;
		}

		/// <summary>
		/// Java-to-managed path for setBluetoothDevice. The receiver and the argument both arrive
		/// as borrowed references, the argument is mapped to its BluetoothDevice wrapper, and the
		/// virtual setter runs so that an override sees the assignment.
		/// </summary>
		static void n_SetBluetoothDevice_Landroid_bluetooth_BluetoothDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A JNI null argument maps to a null wrapper, which is passed to the setter unchanged.
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.BluetoothDevice = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors call the Java getter and setter rather than reading a field, so any logic
		/// in getBluetoothDevice or setBluetoothDevice, including a Java subclass's version,
		/// applies to managed callers as well.
		/// </summary>
		public virtual unsafe global::Android.Bluetooth.BluetoothDevice BluetoothDevice {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getBluetoothDevice' and count(parameter)=0]"
			[Register ("getBluetoothDevice", "()Landroid/bluetooth/BluetoothDevice;", "GetGetBluetoothDeviceHandler")]
			get {
				// The key joins the Java method name with its JNI signature: no parameters,
				// returns android.bluetooth.BluetoothDevice. The cache looks up and stores the
				// method ID under this string.
				const string __id = "getBluetoothDevice.()Landroid/bluetooth/BluetoothDevice;";
		
				// The finally is empty because a parameterless call creates no argument reference
				// that needs releasing.
				try {
					// A null argument pointer is valid only because the signature takes no
					// parameters.
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef hands the returned local reference to the wrapper lookup,
					// which takes ownership and releases it. A Java null comes back as null.
					return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setBluetoothDevice' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothDevice']]"
			[Register ("setBluetoothDevice", "(Landroid/bluetooth/BluetoothDevice;)V", "GetSetBluetoothDevice_Landroid_bluetooth_BluetoothDevice_Handler")]
			set {
				// Signature (Landroid/bluetooth/BluetoothDevice;)V: one object parameter and a
				// void result.
				const string __id = "setBluetoothDevice.(Landroid/bluetooth/BluetoothDevice;)V";
		
				try {
					// One argument slot, matching the single parameter. stackalloc keeps it on the
					// stack only for the duration of the call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Only the wrapper's raw handle is passed. A null device becomes IntPtr.Zero,
					// which Java receives as null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper reachable until the Java call returns. Without it,
					// a collection during the call could release the handle that was just passed.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Handler cache for Java calls to getErrorListener, using the same lazy pattern as the
		/// BluetoothDevice accessors.
		/// </summary>
		static Delegate cb_getErrorListener;
#pragma warning disable 0169
		/// <summary>
		/// Builds the Func delegate once; the IntPtr result carries the listener reference back to
		/// Java.
		/// </summary>
		static Delegate GetGetErrorListenerHandler ()
		{
			if (cb_getErrorListener == null)
				cb_getErrorListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetErrorListener);
			return cb_getErrorListener;
		}

		/// <summary>
		/// Lets Java read an overridden ErrorListener. The managed value is converted to a new
		/// local reference for the return value.
		/// </summary>
		static IntPtr n_GetErrorListener (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener's Java peer is returned as a local reference that the JVM frees when
			// this native call ends.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.ErrorListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for Java calls to setErrorListener.
		/// </summary>
		static Delegate cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the ErrorListener setter's Register attribute.
		/// </summary>
		static Delegate GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler ()
		{
			if (cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ == null)
				cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_);
			return cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
		}

		/// <summary>
		/// Java-to-managed setter path. The borrowed argument is resolved to its IErrorListener
		/// wrapper and handed to the virtual property setter.
		/// </summary>
		static void n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer: the listener reference still belongs to the Java caller's frame.
			global::CH.Alrinor.Sdk.Listeners.IErrorListener p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ErrorListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Error event below assigns an implementor here when the first handler is added and
		/// assigns null when the last one is removed. Assigning this property directly therefore
		/// replaces whatever listener the event installed.
		/// </summary>
		public virtual unsafe global::CH.Alrinor.Sdk.Listeners.IErrorListener? ErrorListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getErrorListener' and count(parameter)=0]"
			[Register ("getErrorListener", "()Lch/alrinor/sdk/Listeners/ErrorListener;", "GetGetErrorListenerHandler")]
			get {
				// The descriptor spells the package path ch/alrinor/sdk/Listeners with a capital
				// L. JNI names are case-sensitive, so the string has to match the Java package
				// exactly or the method lookup fails.
				const string __id = "getErrorListener.()Lch/alrinor/sdk/Listeners/ErrorListener;";
		
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The returned local reference is taken over by the lookup, and a Java null
					// becomes a null listener, which matches the nullable property type.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setErrorListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Listeners.ErrorListener']]"
			[Register ("setErrorListener", "(Lch/alrinor/sdk/Listeners/ErrorListener;)V", "GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler")]
			set {
				// Signature: one ErrorListener parameter and a void result.
				const string __id = "setErrorListener.(Lch/alrinor/sdk/Listeners/ErrorListener;)V";
		
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null listener reaches Java as IntPtr.Zero. The Error event's remove path
					// relies on this to clear the Java listener.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Holds the listener's wrapper until Java has stored or used the handle.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Handler cache for hasNewBleService. Its delegate returns bool because the signature ()Z
		/// returns a Java boolean.
		/// </summary>
		static Delegate cb_hasNewBleService;
#pragma warning disable 0169
		/// <summary>
		/// Builds the boolean-returning delegate that the runtime binds to the Java native method.
		/// </summary>
		static Delegate GetHasNewBleServiceHandler ()
		{
			if (cb_hasNewBleService == null)
				cb_hasNewBleService = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasNewBleService);
			return cb_hasNewBleService;
		}

		/// <summary>
		/// Lets Java read an overridden HasNewBleService. The managed property value is returned
		/// directly as the jboolean result.
		/// </summary>
		static bool n_HasNewBleService (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasNewBleService;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only: only a query method is bound, so there is no setter and no setter handler.
		/// </summary>
		public virtual unsafe bool HasNewBleService {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='hasNewBleService' and count(parameter)=0]"
			[Register ("hasNewBleService", "()Z", "GetHasNewBleServiceHandler")]
			get {
				// ()Z: no parameters, and the result is a boolean.
				const string __id = "hasNewBleService.()Z";
		
				try {
					// InvokeVirtualBooleanMethod returns a primitive, so there is no reference to
					// transfer or free.
					bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __result;
				} finally {
				}
			}
		}

		/// <summary>
		/// Handler cache for Java calls to getIP.
		/// </summary>
		static Delegate cb_getIP;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Func delegate once; its IntPtr result is a Java string reference.
		/// </summary>
		static Delegate GetGetIPHandler ()
		{
			if (cb_getIP == null)
				cb_getIP = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIP);
			return cb_getIP;
		}

		/// <summary>
		/// Returns the managed IP value to Java. NewString creates a Java string as a local
		/// reference, which the JVM frees when the native call returns.
		/// </summary>
		static IntPtr n_GetIP (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.NewString (__this.IP);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for Java calls to setIP.
		/// </summary>
		static Delegate cb_setIP_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the IP setter's Register attribute.
		/// </summary>
		static Delegate GetSetIP_Ljava_lang_String_Handler ()
		{
			if (cb_setIP_Ljava_lang_String_ == null)
				cb_setIP_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetIP_Ljava_lang_String_);
			return cb_setIP_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed setIP path. The Java string is copied into a managed string and passed
		/// to the virtual IP setter.
		/// </summary>
		static void n_SetIP_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the characters and leaves native_p0 to its owner. The trailing !
			// only silences the nullable warning; a Java null still arrives as null.
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.IP = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors call Java each time. The value is whatever getIP returns, not a copy kept
		/// on the managed side.
		/// </summary>
		public virtual unsafe string? IP {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getIP' and count(parameter)=0]"
			[Register ("getIP", "()Ljava/lang/String;", "GetGetIPHandler")]
			get {
				// ()Ljava/lang/String;: no parameters, and the result is a String.
				const string __id = "getIP.()Ljava/lang/String;";
		
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString with TransferLocalRef copies the characters into a managed string
					// and then deletes the returned local reference.
					return global::Android.Runtime.JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setIP' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setIP", "(Ljava/lang/String;)V", "GetSetIP_Ljava_lang_String_Handler")]
			set {
				// (Ljava/lang/String;)V: one String parameter and no result.
				const string __id = "setIP.(Ljava/lang/String;)V";
				// The Java string is created before the try so that the finally can always delete
				// it. It lives only for the duration of the call.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Local references last until control returns to Java. Deleting this one right
					// away keeps repeated assignments made from managed code from piling up
					// references.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handler cache for isDiscoverServicesIsRunning, a boolean query with no arguments.
		/// </summary>
		static Delegate cb_isDiscoverServicesIsRunning;
#pragma warning disable 0169
		/// <summary>
		/// Builds the bool-returning delegate for Java calls to this query.
		/// </summary>
		static Delegate GetIsDiscoverServicesIsRunningHandler ()
		{
			if (cb_isDiscoverServicesIsRunning == null)
				cb_isDiscoverServicesIsRunning = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDiscoverServicesIsRunning);
			return cb_isDiscoverServicesIsRunning;
		}

		/// <summary>
		/// Java reads the managed property, including any override, and gets its value as a
		/// jboolean.
		/// </summary>
		static bool n_IsDiscoverServicesIsRunning (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsDiscoverServicesIsRunning;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only boolean query. The value comes from the Java method on every read and is never
		/// cached here.
		/// </summary>
		public virtual unsafe bool IsDiscoverServicesIsRunning {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='isDiscoverServicesIsRunning' and count(parameter)=0]"
			[Register ("isDiscoverServicesIsRunning", "()Z", "GetIsDiscoverServicesIsRunningHandler")]
			get {
				const string __id = "isDiscoverServicesIsRunning.()Z";
		
				try {
					// A primitive result, so nothing needs to be released afterwards.
					bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __result;
				} finally {
				}
			}
		}

		/// <summary>
		/// Handler cache for Java calls to getSSID.
		/// </summary>
		static Delegate cb_getSSID;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once, returning a Java string handle.
		/// </summary>
		static Delegate GetGetSSIDHandler ()
		{
			if (cb_getSSID == null)
				cb_getSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSSID);
			return cb_getSSID;
		}

		/// <summary>
		/// Returns the managed SSID as a new Java string local reference that the JVM releases when
		/// the native call ends.
		/// </summary>
		static IntPtr n_GetSSID (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.NewString (__this.SSID);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for Java calls to setSSID.
		/// </summary>
		static Delegate cb_setSSID_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the SSID setter's Register attribute.
		/// </summary>
		static Delegate GetSetSSID_Ljava_lang_String_Handler ()
		{
			if (cb_setSSID_Ljava_lang_String_ == null)
				cb_setSSID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSSID_Ljava_lang_String_);
			return cb_setSSID_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the incoming Java string and hands it to the virtual SSID setter so that an
		/// override sees the assignment.
		/// </summary>
		static void n_SetSSID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The copy does not take ownership of native_p0, and a Java null becomes null despite
			// the !.
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SSID = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// String property that is stored on the Java side; both accessors go through getSSID and
		/// setSSID.
		/// </summary>
		public virtual unsafe string? SSID {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getSSID' and count(parameter)=0]"
			[Register ("getSSID", "()Ljava/lang/String;", "GetGetSSIDHandler")]
			get {
				const string __id = "getSSID.()Ljava/lang/String;";
		
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The result's local reference is released after its characters are copied
					// out.
					return global::Android.Runtime.JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setSSID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setSSID", "(Ljava/lang/String;)V", "GetSetSSID_Ljava_lang_String_Handler")]
			set {
				const string __id = "setSSID.(Ljava/lang/String;)V";
				// The Java string exists only for the call and is deleted in the finally whether
				// or not the call throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Releases the temporary Java string; the Java object keeps its own reference
					// if it stores the value.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handler cache for Java calls to getState.
		/// </summary>
		static Delegate cb_getState;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate whose IntPtr result is a ConnectionState reference.
		/// </summary>
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// Gives Java the managed State value, including any override's, as a new local reference
		/// to the enum constant's Java object.
		/// </summary>
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.State);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only here. Changes go through SetState, which also takes a boolean argument.
		/// </summary>
		public virtual unsafe global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState State {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getState' and count(parameter)=0]"
			[Register ("getState", "()Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;", "GetGetStateHandler")]
			get {
				// The return descriptor uses $ because ConnectionState is a nested class of
				// BaseConnectionManager in Java.
				const string __id = "getState.()Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;";
		
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Maps the returned Java enum constant to its ConnectionState wrapper. Callers
					// compare it against ConnectionState.Connected, Connecting or Disconnected.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// CheckConnectionMethodsAvailable is abstract, so no managed-to-Java body exists. This
		/// handler is the only link between the Java method and a subclass's implementation.
		/// </summary>
		static Delegate cb_checkConnectionMethodsAvailable;
#pragma warning disable 0169
		/// <summary>
		/// Delegate built once for Java calls to checkConnectionMethodsAvailable, returning a
		/// boolean.
		/// </summary>
		static Delegate GetCheckConnectionMethodsAvailableHandler ()
		{
			if (cb_checkConnectionMethodsAvailable == null)
				cb_checkConnectionMethodsAvailable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CheckConnectionMethodsAvailable);
			return cb_checkConnectionMethodsAvailable;
		}

		/// <summary>
		/// Runs the subclass's override and returns its bool to Java as the method's result.
		/// </summary>
		static bool n_CheckConnectionMethodsAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CheckConnectionMethodsAvailable ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='checkConnectionMethodsAvailable' and count(parameter)=0]"
		[Register ("checkConnectionMethodsAvailable", "()Z", "GetCheckConnectionMethodsAvailableHandler")]
		public abstract bool CheckConnectionMethodsAvailable ();

		/// <summary>
		/// Connect is abstract, so a managed subclass must implement it. Java calls to connect()
		/// reach that implementation only through this cached handler.
		/// </summary>
		static Delegate cb_connect;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action delegate once; connect takes no arguments and returns nothing.
		/// </summary>
		static Delegate GetConnectHandler ()
		{
			if (cb_connect == null)
				cb_connect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Connect);
			return cb_connect;
		}

		/// <summary>
		/// Resolves the managed peer and calls its Connect. If that throws, the wrapper delegate
		/// passes the exception on to Java.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Connect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connect' and count(parameter)=0]"
		[Register ("connect", "()V", "GetConnectHandler")]
		public abstract void Connect ();

		/// <summary>
		/// Handler cache for Java calls to connectEventChannel with one String argument.
		/// </summary>
		static Delegate cb_connectEventChannel_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate whose shape (env, this, string) matches the signature.
		/// </summary>
		static Delegate GetConnectEventChannel_Ljava_lang_String_Handler ()
		{
			if (cb_connectEventChannel_Ljava_lang_String_ == null)
				cb_connectEventChannel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ConnectEventChannel_Ljava_lang_String_);
			return cb_connectEventChannel_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the string argument and calls the virtual ConnectEventChannel, so an override
		/// intercepts calls made from Java too.
		/// </summary>
		static void n_ConnectEventChannel_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConnectEventChannel (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connectEventChannel' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("connectEventChannel", "(Ljava/lang/String;)V", "GetConnectEventChannel_Ljava_lang_String_Handler")]
		public virtual unsafe void ConnectEventChannel (string p0)
		{
			// (Ljava/lang/String;)V: one String parameter and no result.
			const string __id = "connectEventChannel.(Ljava/lang/String;)V";
			// The Java string is created before the try so that the finally can release it even
			// when the call throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the temporary string reference created for this call.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Handler cache for Java calls to connectLiveChannel with a Device.LiveImageSpeed
		/// argument.
		/// </summary>
		static Delegate cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once; the argument arrives as a raw object reference.
		/// </summary>
		static Delegate GetConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_Handler ()
		{
			if (cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_ == null)
				cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_);
			return cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_;
		}

		/// <summary>
		/// Maps the speed argument to its Device.LiveImageSpeed wrapper and calls the virtual
		/// ConnectLiveChannel.
		/// </summary>
		static void n_ConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A JNI null speed becomes a null wrapper, which matches the nullable parameter type
			// of the managed method.
			global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConnectLiveChannel (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connectLiveChannel' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.LiveImageSpeed']]"
		[Register ("connectLiveChannel", "(Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;)V", "GetConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_Handler")]
		public virtual unsafe void ConnectLiveChannel (global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? p0)
		{
			// Device$LiveImageSpeed is the JNI spelling of the nested Java class
			// Device.LiveImageSpeed; the $ separates outer and inner class names.
			const string __id = "connectLiveChannel.(Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null speed reaches Java as IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the speed wrapper alive until Java has finished with its handle.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// ConnectToDevice is protected and abstract. Managed code can call it only from
		/// subclasses, but Java can still invoke the implementation through this handler.
		/// </summary>
		static Delegate cb_connectToDevice;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action delegate once for the parameterless connectToDevice.
		/// </summary>
		static Delegate GetConnectToDeviceHandler ()
		{
			if (cb_connectToDevice == null)
				cb_connectToDevice = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ConnectToDevice);
			return cb_connectToDevice;
		}

		/// <summary>
		/// Finds the managed peer and runs its ConnectToDevice override.
		/// </summary>
		static void n_ConnectToDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ConnectToDevice ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connectToDevice' and count(parameter)=0]"
		[Register ("connectToDevice", "()V", "GetConnectToDeviceHandler")]
		protected abstract void ConnectToDevice ();

		/// <summary>
		/// Handler cache for Java calls to connectToResponseChannel.
		/// </summary>
		static Delegate cb_connectToResponseChannel_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for the one-String-argument shape.
		/// </summary>
		static Delegate GetConnectToResponseChannel_Ljava_lang_String_Handler ()
		{
			if (cb_connectToResponseChannel_Ljava_lang_String_ == null)
				cb_connectToResponseChannel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ConnectToResponseChannel_Ljava_lang_String_);
			return cb_connectToResponseChannel_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the channel string and passes it to the virtual ConnectToResponseChannel.
		/// </summary>
		static void n_ConnectToResponseChannel_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConnectToResponseChannel (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='connectToResponseChannel' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("connectToResponseChannel", "(Ljava/lang/String;)V", "GetConnectToResponseChannel_Ljava_lang_String_Handler")]
		public virtual unsafe void ConnectToResponseChannel (string? p0)
		{
			// Same one-String, void shape as connectEventChannel, but keyed by a different method
			// name.
			const string __id = "connectToResponseChannel.(Ljava/lang/String;)V";
			// The string argument may be null per the managed signature; its converted reference
			// is deleted in the finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Handler cache for the parameterless disconnectLiveChannel.
		/// </summary>
		static Delegate cb_disconnectLiveChannel;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action delegate once.
		/// </summary>
		static Delegate GetDisconnectLiveChannelHandler ()
		{
			if (cb_disconnectLiveChannel == null)
				cb_disconnectLiveChannel = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisconnectLiveChannel);
			return cb_disconnectLiveChannel;
		}

		/// <summary>
		/// Runs the managed DisconnectLiveChannel, including any override, when Java calls the
		/// method.
		/// </summary>
		static void n_DisconnectLiveChannel (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectLiveChannel ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='disconnectLiveChannel' and count(parameter)=0]"
		[Register ("disconnectLiveChannel", "()V", "GetDisconnectLiveChannelHandler")]
		public virtual unsafe void DisconnectLiveChannel ()
		{
			// ()V: no parameters and no result, so the argument pointer below is null.
			const string __id = "disconnectLiveChannel.()V";
		
			try {
				// No arguments are created, so the finally has nothing to release.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Handler cache for Java calls to disconnectedACLBluetoothDevice with a String argument.
		/// </summary>
		static Delegate cb_disconnectedACLBluetoothDevice_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for the one-String-argument, void shape.
		/// </summary>
		static Delegate GetDisconnectedACLBluetoothDevice_Ljava_lang_String_Handler ()
		{
			if (cb_disconnectedACLBluetoothDevice_Ljava_lang_String_ == null)
				cb_disconnectedACLBluetoothDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DisconnectedACLBluetoothDevice_Ljava_lang_String_);
			return cb_disconnectedACLBluetoothDevice_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the string and forwards it to the virtual DisconnectedACLBluetoothDevice.
		/// </summary>
		static void n_DisconnectedACLBluetoothDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectedACLBluetoothDevice (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='disconnectedACLBluetoothDevice' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("disconnectedACLBluetoothDevice", "(Ljava/lang/String;)V", "GetDisconnectedACLBluetoothDevice_Ljava_lang_String_Handler")]
		public virtual unsafe void DisconnectedACLBluetoothDevice (string p0)
		{
			// Signature with one String parameter and no result.
			const string __id = "disconnectedACLBluetoothDevice.(Ljava/lang/String;)V";
			// The temporary Java string is released in the finally after the call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// EnableFunctionality is abstract with no parameters. This handler lets Java invoke the
		/// subclass's implementation.
		/// </summary>
		static Delegate cb_enableFunctionality;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once for enableFunctionality.
		/// </summary>
		static Delegate GetEnableFunctionalityHandler ()
		{
			if (cb_enableFunctionality == null)
				cb_enableFunctionality = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableFunctionality);
			return cb_enableFunctionality;
		}

		/// <summary>
		/// Resolves the peer and calls its EnableFunctionality override.
		/// </summary>
		static void n_EnableFunctionality (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableFunctionality ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='enableFunctionality' and count(parameter)=0]"
		[Register ("enableFunctionality", "()V", "GetEnableFunctionalityHandler")]
		public abstract void EnableFunctionality ();

		/// <summary>
		/// FindAvailableDevices is abstract. Java reaches the managed implementation only through
		/// this cached handler.
		/// </summary>
		static Delegate cb_findAvailableDevices;
#pragma warning disable 0169
		/// <summary>
		/// Builds the Action delegate once for the parameterless findAvailableDevices.
		/// </summary>
		static Delegate GetFindAvailableDevicesHandler ()
		{
			if (cb_findAvailableDevices == null)
				cb_findAvailableDevices = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_FindAvailableDevices);
			return cb_findAvailableDevices;
		}

		/// <summary>
		/// Runs the subclass's FindAvailableDevices when Java calls it.
		/// </summary>
		static void n_FindAvailableDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FindAvailableDevices ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='findAvailableDevices' and count(parameter)=0]"
		[Register ("findAvailableDevices", "()V", "GetFindAvailableDevicesHandler")]
		public abstract void FindAvailableDevices ();

		/// <summary>
		/// Handler cache for foundAvailableApDevice, which takes two Strings. The field name lists
		/// both parameter types.
		/// </summary>
		static Delegate cb_foundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds a delegate with two IntPtr argument slots after env and this.
		/// </summary>
		static Delegate GetFoundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_foundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_foundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_FoundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_);
			return cb_foundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies both Java strings into managed strings before running the virtual
		/// FoundAvailableApDevice, so a subclass override intercepts calls made by Java code.
		/// </summary>
		static void n_FoundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.FoundAvailableApDevice (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='foundAvailableApDevice' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("foundAvailableApDevice", "(Ljava/lang/String;Ljava/lang/String;)V", "GetFoundAvailableApDevice_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void FoundAvailableApDevice (string p0, string? p1)
		{
			// (Ljava/lang/String;Ljava/lang/String;)V: two String parameters and no result.
			const string __id = "foundAvailableApDevice.(Ljava/lang/String;Ljava/lang/String;)V";
			// Each argument gets its own Java string local reference, and both are released in the
			// finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				// Two slots, in signature order: p0 first, then p1.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both temporary references are released once the call completes or throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Handler cache for foundAvailableBluetoothDevice. The ZZ suffix mirrors the signature's
		/// two trailing boolean parameters.
		/// </summary>
		static Delegate cb_foundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
#pragma warning disable 0169
		/// <summary>
		/// Builds a delegate whose last two parameters are plain bools, matching the Z entries in
		/// the signature.
		/// </summary>
		static Delegate GetFoundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler ()
		{
			if (cb_foundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ == null)
				cb_foundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool>) n_FoundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ);
			return cb_foundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
		}

		/// <summary>
		/// The booleans arrive as values. Only the string and the device need converting from
		/// references.
		/// </summary>
		static void n_FoundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The device is mapped to its BluetoothDevice wrapper without taking over native_p1.
			global::Android.Bluetooth.BluetoothDevice p1 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.FoundAvailableBluetoothDevice (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='foundAvailableBluetoothDevice' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register ("foundAvailableBluetoothDevice", "(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V", "GetFoundAvailableBluetoothDevice_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler")]
		public virtual unsafe void FoundAvailableBluetoothDevice (string p0, global::Android.Bluetooth.BluetoothDevice p1, bool p2, bool p3)
		{
			// Signature: a String, a BluetoothDevice, two booleans, and a void result.
			const string __id = "foundAvailableBluetoothDevice.(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V";
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Four slots: the string, the device handle, then the two booleans passed by
				// value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				// A null device becomes IntPtr.Zero for Java.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the string was created here, so it is the only reference deleted. The
				// device's handle belongs to its wrapper, which KeepAlive holds until the call
				// ends.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Handler cache for Java calls to foundAvailableHotspotDevice with one String.
		/// </summary>
		static Delegate cb_foundAvailableHotspotDevice_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once for this one-String, void method.
		/// </summary>
		static Delegate GetFoundAvailableHotspotDevice_Ljava_lang_String_Handler ()
		{
			if (cb_foundAvailableHotspotDevice_Ljava_lang_String_ == null)
				cb_foundAvailableHotspotDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_FoundAvailableHotspotDevice_Ljava_lang_String_);
			return cb_foundAvailableHotspotDevice_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the string and calls the virtual FoundAvailableHotspotDevice.
		/// </summary>
		static void n_FoundAvailableHotspotDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FoundAvailableHotspotDevice (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='foundAvailableHotspotDevice' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("foundAvailableHotspotDevice", "(Ljava/lang/String;)V", "GetFoundAvailableHotspotDevice_Ljava_lang_String_Handler")]
		public virtual unsafe void FoundAvailableHotspotDevice (string p0)
		{
			// One String parameter and no result.
			const string __id = "foundAvailableHotspotDevice.(Ljava/lang/String;)V";
			// The temporary Java string is freed in the finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Handler cache for foundAvailableRndisDevice, which takes two Strings.
		/// </summary>
		static Delegate cb_foundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the two-string delegate once.
		/// </summary>
		static Delegate GetFoundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_foundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_foundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_FoundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_);
			return cb_foundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies both strings and forwards them to the virtual FoundAvailableRndisDevice.
		/// </summary>
		static void n_FoundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.FoundAvailableRndisDevice (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='foundAvailableRndisDevice' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("foundAvailableRndisDevice", "(Ljava/lang/String;Ljava/lang/String;)V", "GetFoundAvailableRndisDevice_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void FoundAvailableRndisDevice (string p0, string p1)
		{
			// Same two-String, void shape as foundAvailableApDevice, but a different method name.
			const string __id = "foundAvailableRndisDevice.(Ljava/lang/String;Ljava/lang/String;)V";
			// Both strings are converted before the try and deleted together in the finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Handler cache for getisSocketConnected, a boolean query. It is bound as a method rather
		/// than a property.
		/// </summary>
		static Delegate cb_getisSocketConnected;
#pragma warning disable 0169
		/// <summary>
		/// Builds the bool-returning delegate once.
		/// </summary>
		static Delegate GetGetisSocketConnectedHandler ()
		{
			if (cb_getisSocketConnected == null)
				cb_getisSocketConnected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetisSocketConnected);
			return cb_getisSocketConnected;
		}

		/// <summary>
		/// Returns the managed GetisSocketConnected result, including any override's, to Java.
		/// </summary>
		static bool n_GetisSocketConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetisSocketConnected ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='getisSocketConnected' and count(parameter)=0]"
		[Register ("getisSocketConnected", "()Z", "GetGetisSocketConnectedHandler")]
		public virtual unsafe bool GetisSocketConnected ()
		{
			// ()Z: no parameters and a boolean result.
			const string __id = "getisSocketConnected.()Z";
		
			try {
				// Primitive result; nothing to release.
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __result;
			} finally {
			}
		}

		/// <summary>
		/// Handler cache for the parameterless killConnection.
		/// </summary>
		static Delegate cb_killConnection;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action delegate once.
		/// </summary>
		static Delegate GetKillConnectionHandler ()
		{
			if (cb_killConnection == null)
				cb_killConnection = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_KillConnection);
			return cb_killConnection;
		}

		/// <summary>
		/// Runs the managed KillConnection, so an override also handles calls that originate in
		/// Java.
		/// </summary>
		static void n_KillConnection (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.KillConnection ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='killConnection' and count(parameter)=0]"
		[Register ("killConnection", "()V", "GetKillConnectionHandler")]
		public virtual unsafe void KillConnection ()
		{
			// ()V: no arguments, so null is passed for the argument pointer.
			const string __id = "killConnection.()V";
		
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Handler cache for pauseBTConnection, which takes a Device.BTConnectionCallback.
		/// </summary>
		static Delegate cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for the one-object-argument shape.
		/// </summary>
		static Delegate GetPauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler ()
		{
			if (cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ == null)
				cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_);
			return cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
		}

		/// <summary>
		/// Maps the callback argument to its IBTConnectionCallback wrapper and calls the virtual
		/// PauseBTConnection.
		/// </summary>
		static void n_PauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PauseBTConnection (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='pauseBTConnection' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.BTConnectionCallback']]"
		[Register ("pauseBTConnection", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetPauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void PauseBTConnection (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0)
		{
			// Device$BTConnectionCallback names the nested Java interface; the method returns
			// void.
			const string __id = "pauseBTConnection.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A managed callback is passed by its Java peer's handle, and a null callback
				// reaches Java as null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the callback wrapper alive for the duration of the Java call.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Handler cache for readModelCharacteristic, a parameterless boolean method.
		/// </summary>
		static Delegate cb_readModelCharacteristic;
#pragma warning disable 0169
		/// <summary>
		/// Creates the bool-returning delegate once.
		/// </summary>
		static Delegate GetReadModelCharacteristicHandler ()
		{
			if (cb_readModelCharacteristic == null)
				cb_readModelCharacteristic = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ReadModelCharacteristic);
			return cb_readModelCharacteristic;
		}

		/// <summary>
		/// Returns the managed ReadModelCharacteristic result to Java.
		/// </summary>
		static bool n_ReadModelCharacteristic (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ReadModelCharacteristic ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='readModelCharacteristic' and count(parameter)=0]"
		[Register ("readModelCharacteristic", "()Z", "GetReadModelCharacteristicHandler")]
		public virtual unsafe bool ReadModelCharacteristic ()
		{
			// ()Z: no parameters and a boolean result.
			const string __id = "readModelCharacteristic.()Z";
		
			try {
				// Returns the Java boolean directly; no references are involved.
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __result;
			} finally {
			}
		}

		/// <summary>
		/// Handler cache for registerReceivers, which takes an Android Context.
		/// </summary>
		static Delegate cb_registerReceivers_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for the single Context argument.
		/// </summary>
		static Delegate GetRegisterReceivers_Landroid_content_Context_Handler ()
		{
			if (cb_registerReceivers_Landroid_content_Context_ == null)
				cb_registerReceivers_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterReceivers_Landroid_content_Context_);
			return cb_registerReceivers_Landroid_content_Context_;
		}

		/// <summary>
		/// Maps the Context reference to its wrapper and calls the virtual RegisterReceivers.
		/// </summary>
		static void n_RegisterReceivers_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterReceivers (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='registerReceivers' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("registerReceivers", "(Landroid/content/Context;)V", "GetRegisterReceivers_Landroid_content_Context_Handler")]
		public virtual unsafe void RegisterReceivers (global::Android.Content.Context? p0)
		{
			// One android.content.Context parameter and no result.
			const string __id = "registerReceivers.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context reaches Java as IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the Context wrapper until the Java call has returned.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Handler cache for sendCommand, which takes a Command and returns a boolean.
		/// </summary>
		static Delegate cb_sendCommand_Lch_alrinor_sdk_commands_Command_;
#pragma warning disable 0169
		/// <summary>
		/// Builds a Func delegate whose final bool is the Java result.
		/// </summary>
		static Delegate GetSendCommand_Lch_alrinor_sdk_commands_Command_Handler ()
		{
			if (cb_sendCommand_Lch_alrinor_sdk_commands_Command_ == null)
				cb_sendCommand_Lch_alrinor_sdk_commands_Command_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SendCommand_Lch_alrinor_sdk_commands_Command_);
			return cb_sendCommand_Lch_alrinor_sdk_commands_Command_;
		}

		/// <summary>
		/// Maps the Command to its wrapper, runs the virtual SendCommand, and returns its bool to
		/// Java.
		/// </summary>
		static bool n_SendCommand_Lch_alrinor_sdk_commands_Command_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Commands.Command p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Command> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __result = __this.SendCommand (p0);
			return __result;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.commands.Command']]"
		[Register ("sendCommand", "(Lch/alrinor/sdk/commands/Command;)Z", "GetSendCommand_Lch_alrinor_sdk_commands_Command_Handler")]
		public virtual unsafe bool SendCommand (global::CH.Alrinor.Sdk.Commands.Command? p0)
		{
			// Signature: one Command parameter and a boolean result.
			const string __id = "sendCommand.(Lch/alrinor/sdk/commands/Command;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null command is passed to Java as IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The boolean comes straight from the Java method.
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __result;
			} finally {
				// Keeps the command wrapper alive until after the result is read.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// SetConnectionParameters is abstract and takes a params Object array, so this handler is
		/// its only path from Java.
		/// </summary>
		static Delegate cb_setConnectionParameters_arrayLjava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate; the array arrives as a single reference.
		/// </summary>
		static Delegate GetSetConnectionParameters_arrayLjava_lang_Object_Handler ()
		{
			if (cb_setConnectionParameters_arrayLjava_lang_Object_ == null)
				cb_setConnectionParameters_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetConnectionParameters_arrayLjava_lang_Object_);
			return cb_setConnectionParameters_arrayLjava_lang_Object_;
		}

		/// <summary>
		/// Java passes an Object[]. GetArray builds a managed array of wrappers, the abstract
		/// method runs, and CopyArray then writes the elements back into the Java array.
		/// </summary>
		static void n_SetConnectionParameters_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A Java null array comes back as null, and the copy-back below is then skipped.
			global::Java.Lang.Object[] p0 = (global::Java.Lang.Object[]) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			__this.SetConnectionParameters (p0);
			// The copy-back runs after the call, so elements replaced by the implementation are
			// visible to the Java caller. For example, if p0[1] is reassigned, the Java array's
			// index 1 changes too.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setConnectionParameters' and count(parameter)=1 and parameter[1][@type='java.lang.Object[]']]"
		[Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "GetSetConnectionParameters_arrayLjava_lang_Object_Handler")]
		public abstract void SetConnectionParameters (params global::Java.Lang.Object[]? p0);

		/// <summary>
		/// Handler cache for setContext with one Context argument.
		/// </summary>
		static Delegate cb_setContext_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once.
		/// </summary>
		static Delegate GetSetContext_Landroid_content_Context_Handler ()
		{
			if (cb_setContext_Landroid_content_Context_ == null)
				cb_setContext_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetContext_Landroid_content_Context_);
			return cb_setContext_Landroid_content_Context_;
		}

		/// <summary>
		/// Maps the Context and calls the virtual SetContext.
		/// </summary>
		static void n_SetContext_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetContext (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setContext' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("setContext", "(Landroid/content/Context;)V", "GetSetContext_Landroid_content_Context_Handler")]
		public virtual unsafe void SetContext (global::Android.Content.Context? p0)
		{
			// One Context parameter and no result.
			const string __id = "setContext.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent as a JNI null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the Context wrapper reachable through the call.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Handler cache for setState, which takes a ConnectionState and a boolean. The trailing Z
		/// in the name is that boolean.
		/// </summary>
		static Delegate cb_setState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate whose last parameter is a plain bool.
		/// </summary>
		static Delegate GetSetState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_ZHandler ()
		{
			if (cb_setState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z == null)
				cb_setState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z);
			return cb_setState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z;
		}

		/// <summary>
		/// Receives the new state and the boolean flag from Java and forwards both to the virtual
		/// SetState.
		/// </summary>
		static void n_SetState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The state reference is mapped to its ConnectionState wrapper without taking
			// ownership.
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetState (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='setState' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.connection.BaseConnectionManager.ConnectionState'] and parameter[2][@type='boolean']]"
		[Register ("setState", "(Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;Z)V", "GetSetState_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_ZHandler")]
		public virtual unsafe void SetState (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState? p0, bool p1)
		{
			// Signature: a nested ConnectionState, then Z (boolean), and a void result.
			const string __id = "setState.(Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null state is passed as IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The boolean is passed by value in the second slot.
				__args [1] = new JniArgumentValue (p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the state wrapper needs to stay alive; the boolean has no handle.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Handler cache for startBTConnection with a BTConnectionCallback argument.
		/// </summary>
		static Delegate cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for the single callback argument.
		/// </summary>
		static Delegate GetStartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler ()
		{
			if (cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ == null)
				cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_);
			return cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
		}

		/// <summary>
		/// Maps the callback and runs the virtual StartBTConnection.
		/// </summary>
		static void n_StartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartBTConnection (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='startBTConnection' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.BTConnectionCallback']]"
		[Register ("startBTConnection", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetStartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void StartBTConnection (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0)
		{
			// Same callback parameter type as pauseBTConnection, but a different method.
			const string __id = "startBTConnection.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The callback's Java peer handle, or IntPtr.Zero for null, fills the only slot.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the callback wrapper until Java returns.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// StopDiscovery is abstract. Java calls to stopDiscovery reach the subclass's
		/// implementation through this handler.
		/// </summary>
		static Delegate cb_stopDiscovery;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Action delegate once.
		/// </summary>
		static Delegate GetStopDiscoveryHandler ()
		{
			if (cb_stopDiscovery == null)
				cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopDiscovery);
			return cb_stopDiscovery;
		}

		/// <summary>
		/// Runs the subclass's StopDiscovery.
		/// </summary>
		static void n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopDiscovery ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='stopDiscovery' and count(parameter)=0]"
		[Register ("stopDiscovery", "()V", "GetStopDiscoveryHandler")]
		public abstract void StopDiscovery ();

		/// <summary>
		/// StopScan is abstract and parameterless; this handler is its Java entry point.
		/// </summary>
		static Delegate cb_stopScan;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once.
		/// </summary>
		static Delegate GetStopScanHandler ()
		{
			if (cb_stopScan == null)
				cb_stopScan = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopScan);
			return cb_stopScan;
		}

		/// <summary>
		/// Calls the subclass's StopScan implementation.
		/// </summary>
		static void n_StopScan (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopScan ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='stopScan' and count(parameter)=0]"
		[Register ("stopScan", "()V", "GetStopScanHandler")]
		public abstract void StopScan ();

		/// <summary>
		/// Handler cache for the parameterless unregisterReceivers.
		/// </summary>
		static Delegate cb_unregisterReceivers;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once.
		/// </summary>
		static Delegate GetUnregisterReceiversHandler ()
		{
			if (cb_unregisterReceivers == null)
				cb_unregisterReceivers = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UnregisterReceivers);
			return cb_unregisterReceivers;
		}

		/// <summary>
		/// Runs the managed UnregisterReceivers, including any override.
		/// </summary>
		static void n_UnregisterReceivers (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterReceivers ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='unregisterReceivers' and count(parameter)=0]"
		[Register ("unregisterReceivers", "()V", "GetUnregisterReceiversHandler")]
		public virtual unsafe void UnregisterReceivers ()
		{
			// ()V: no arguments.
			const string __id = "unregisterReceivers.()V";
		
			try {
				// No arguments, so null is passed and nothing is released.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// VerifyConnection is abstract and returns a boolean. Java's result comes from the
		/// subclass's return value through this handler.
		/// </summary>
		static Delegate cb_verifyConnection_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds a Func delegate with one string argument and a bool result.
		/// </summary>
		static Delegate GetVerifyConnection_Ljava_lang_String_Handler ()
		{
			if (cb_verifyConnection_Ljava_lang_String_ == null)
				cb_verifyConnection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_VerifyConnection_Ljava_lang_String_);
			return cb_verifyConnection_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the string argument, calls the subclass's VerifyConnection, and returns its bool
		/// to Java.
		/// </summary>
		static bool n_VerifyConnection_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __result = __this.VerifyConnection (p0);
			return __result;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/method[@name='verifyConnection' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("verifyConnection", "(Ljava/lang/String;)Z", "GetVerifyConnection_Ljava_lang_String_Handler")]
		public abstract bool VerifyConnection (string? p0);

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='bleReceivedDataListener']"
		[Register ("bleReceivedDataListener")]
		public BaseConnectionManager.IBleReceivedDataListener? BleReceivedDataListener {
			// Reads the Java instance field directly through InstanceFields, bypassing any Java
			// accessor. The field ID is looked up once by name and type descriptor.
			get {
				// The key is the field name followed by its type descriptor; a mismatch in either
				// part makes the field lookup fail.
				const string __id = "bleReceivedDataListener.Lch/alrinor/sdk/connection/BaseConnectionManager$BleReceivedDataListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The field read yields a local reference that the lookup takes over and frees. An
				// unset field reads as null.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IBleReceivedDataListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writing stores the listener's Java peer in the field. The Java object then holds its
			// own reference to it.
			set {
				const string __id = "bleReceivedDataListener.Lch/alrinor/sdk/connection/BaseConnectionManager$BleReceivedDataListener;";
				// ToLocalJniHandle makes a temporary local reference to the listener's peer so
				// that it can be written.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Frees only the temporary reference; the value stored in the field stays
					// reachable from the Java object.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='connectionListener']"
		[Register ("connectionListener")]
		public BaseConnectionManager.IConnectionListener? ConnectionListener {
			// Direct field access to the connection listener. No managed event wraps this field,
			// so an IConnectionListener implementation is assigned here directly.
			get {
				const string __id = "connectionListener.Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The read reference is transferred to the lookup. A Java listener with no managed
				// peer is wrapped by IConnectionListenerInvoker, as named in the interface's
				// Register attribute.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "connectionListener.Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionListener;";
				// Temporary local reference for the write, deleted in the finally below.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='context']"
		[Register ("context")]
		public global::Android.Content.Context? Context {
			// Direct field access to the stored Context. Unlike SetContext, assigning here writes
			// the field without running any Java method.
			get {
				const string __id = "context.Landroid/content/Context;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Transfers the field's local reference to the wrapper lookup.
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "context.Landroid/content/Context;";
				// A temporary reference to the new Context, released after it is stored.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='currentBluetoothGatt']"
		[Register ("currentBluetoothGatt")]
		protected global::Android.Bluetooth.BluetoothGatt? CurrentBluetoothGatt {
			// Protected access to the Java field holding the current BluetoothGatt, available to
			// subclasses only.
			get {
				const string __id = "currentBluetoothGatt.Landroid/bluetooth/BluetoothGatt;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The field's local reference is handed to the wrapper, and null stays null.
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "currentBluetoothGatt.Landroid/bluetooth/BluetoothGatt;";
				// A temporary reference is used for the write and deleted afterwards.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='eventSocket']"
		[Register ("eventSocket")]
		protected global::Java.Net.Socket? EventSocket {
			// Protected access to the eventSocket field, a java.net.Socket held by the Java
			// object.
			get {
				const string __id = "eventSocket.Ljava/net/Socket;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Maps the field value to a Java.Net.Socket wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Net.Socket> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "eventSocket.Ljava/net/Socket;";
				// A temporary reference for writing the socket, released in the finally.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='findTimer']"
		[Register ("findTimer")]
		protected global::Java.Util.Timer? FindTimer {
			// Protected access to the findTimer field, a java.util.Timer.
			get {
				const string __id = "findTimer.Ljava/util/Timer;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Reads the timer reference and transfers it to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Timer> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "findTimer.Ljava/util/Timer;";
				// A temporary local reference for the write.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='scanDevicesListener']"
		[Register ("scanDevicesListener")]
		public BaseConnectionManager.IScanDevicesListener? ScanDevicesListener {
			// Direct field access to the scan-devices listener. Its five callbacks are declared by
			// IScanDevicesListener below.
			get {
				const string __id = "scanDevicesListener.Lch/alrinor/sdk/connection/BaseConnectionManager$ScanDevicesListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Java listeners without a managed peer are wrapped by
				// IScanDevicesListenerInvoker.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "scanDevicesListener.Lch/alrinor/sdk/connection/BaseConnectionManager$ScanDevicesListener;";
				// A temporary reference for storing the listener, freed right after.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='shouldScan']"
		[Register ("shouldScan")]
		protected bool ShouldScan {
			// Primitive boolean field (descriptor Z). Values are read and written by value, so no
			// reference is created or freed.
			get {
				const string __id = "shouldScan.Z";
				// Reads the boolean directly through the cached field ID.
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			set {
				const string __id = "shouldScan.Z";
				try {
					// Writes the boolean. The finally is empty because nothing was allocated.
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='socket']"
		[Register ("socket")]
		protected global::Java.Net.Socket? Socket {
			// Protected access to the socket field; it has the same type as EventSocket but is a
			// separate field.
			get {
				const string __id = "socket.Ljava/net/Socket;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Transfers the read reference to the Socket wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Net.Socket> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "socket.Ljava/net/Socket;";
				// A temporary reference for the write, deleted below.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/field[@name='wifiReceivedDataListener']"
		[Register ("wifiReceivedDataListener")]
		public BaseConnectionManager.IWifiReceivedDataListener? WifiReceivedDataListener {
			// Direct field access to the Wi-Fi data listener with its three callbacks.
			get {
				const string __id = "wifiReceivedDataListener.Lch/alrinor/sdk/connection/BaseConnectionManager$WifiReceivedDataListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Java implementations are wrapped by IWifiReceivedDataListenerInvoker when they
				// have no managed peer.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "wifiReceivedDataListener.Lch/alrinor/sdk/connection/BaseConnectionManager$WifiReceivedDataListener;";
				// A temporary reference for storing the listener.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager']/constructor[@name='BaseConnectionManager' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe BaseConnectionManager (global::Android.Content.Context? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When Java created the object first, the runtime has already bound a handle before
			// this constructor runs. It must then not create a second Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The (Context) constructor is invoked in two steps so that the managed peer is
			// attached before Java construction code runs.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to the Java constructor as a JNI null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// StartCreateInstance allocates the Java object for GetType(), so a managed
				// subclass gets an instance of its own Java class rather than of this base class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// Binds the handle before the Java constructor runs, so virtual calls made during
				// Java construction can find this managed peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the (Context) constructor on the already allocated object with the same
				// argument slots.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context wrapper alive until both creation steps are done.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Carries the two strings of an AP-device-found callback to event handlers. p1 may be null
		/// while p0 is declared non-null, which matches OnApDeviceFound's parameters.
		/// </summary>
		public class ApDeviceFoundEventArgs : global::System.EventArgs
		{
			/// <summary>
			/// Stores the values unchanged; the args object is read-only after construction.
			/// </summary>
			public ApDeviceFoundEventArgs (string p0, string? p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			string p0;
			public string P0 {
				get { return p0; }
			}
			string? p1;
			public string? P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Holds the single, possibly null, string of an ACL-disconnect callback.
		/// </summary>
		public class BluetoothDeviceACLDisconnectedEventArgs : global::System.EventArgs
		{
			public BluetoothDeviceACLDisconnectedEventArgs (string? p0)
			{
				this.p0 = p0;
			}
			string? p0;
			public string? P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Holds all four values of a Bluetooth-device-found callback: the name string, the device,
		/// and the two booleans, in callback order.
		/// </summary>
		public class BluetoothDeviceFoundEventArgs : global::System.EventArgs
		{
			/// <summary>
			/// Copies each argument into its own read-only field.
			/// </summary>
			public BluetoothDeviceFoundEventArgs (string p0, global::Android.Bluetooth.BluetoothDevice p1, bool p2, bool p3)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
				this.p3 = p3;
			}
			string p0;
			public string P0 {
				get { return p0; }
			}
			global::Android.Bluetooth.BluetoothDevice p1;
			public global::Android.Bluetooth.BluetoothDevice P1 {
				get { return p1; }
			}
			bool p2;
			public bool P2 {
				get { return p2; }
			}
			bool p3;
			public bool P3 {
				get { return p3; }
			}
		}

		/// <summary>
		/// Holds the string of a hotspot-device-found callback.
		/// </summary>
		public class HotspotDeviceFoundEventArgs : global::System.EventArgs
		{
			public HotspotDeviceFoundEventArgs (string p0)
			{
				this.p0 = p0;
			}
			string p0;
			public string P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Holds both strings of an RNDIS-device-found callback in the order they arrived.
		/// </summary>
		public class RndisDeviceFoundEventArgs : global::System.EventArgs
		{
			public RndisDeviceFoundEventArgs (string p0, string p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			string p0;
			public string P0 {
				get { return p0; }
			}
			string p1;
			public string P1 {
				get { return p1; }
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.BleReceivedDataListener']"
		[Register ("ch/alrinor/sdk/connection/BaseConnectionManager$BleReceivedDataListener", "", "CH.Alrinor.Sdk.Connection.BaseConnectionManager/IBleReceivedDataListenerInvoker")]
		public interface IBleReceivedDataListener : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.BleReceivedDataListener']/method[@name='onBleDataReceived' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData'] and parameter[2][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject']]"
			[Register ("onBleDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetOnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IBleReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
			void OnBleDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1);
		}

		/// <summary>
		/// Managed proxy for a Java object that implements BleReceivedDataListener. The interface's
		/// Register attribute names this type, so a lookup returns it for a Java implementation
		/// that has no managed peer.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager$BleReceivedDataListener", DoNotGenerateAcw=true)]
		internal class IBleReceivedDataListenerInvoker : global::Java.Lang.Object, IBleReceivedDataListener {
			/// <summary>
			/// Peer-member cache for the interface class itself.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager$BleReceivedDataListener", typeof (IBleReceivedDataListenerInvoker));

			/// <summary>
			/// Handle of the interface class. Validate uses it only for its instance-of check.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns the interface's member cache for the base machinery.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Unlike the outer class, the threshold is the object's concrete Java class held
				// in class_ref, not the interface.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Managed type registered with the interface's cache.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class. It is created in the
			/// constructor, freed in Dispose, and used to resolve method IDs.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the existing peer or a new wrapper for the handle. The new keyword hides
			/// Java.Lang.Object's GetObject.
			/// </summary>
			public static new IBleReceivedDataListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IBleReceivedDataListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor stores the handle, so an object that does not
			/// implement the interface is rejected with InvalidCastException naming its real class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.connection.BaseConnectionManager.BleReceivedDataListener"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference. Zeroing it afterwards means a second Dispose does
			/// not delete it again.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs as part of the base call, before this body.
			/// </summary>
			public IBleReceivedDataListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// A local class reference is valid only in the current frame. It is promoted to a
				// global reference for later calls, and the local one is deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for the Java-to-managed direction of onBleDataReceived.
			/// </summary>
			static Delegate? cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate with two object argument slots once.
			/// </summary>
			static Delegate GetOnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler ()
			{
				if (cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == null)
					cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_);
				return cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			}

			/// <summary>
			/// Converts both arguments to wrappers (null stays null) and calls the managed
			/// implementation of OnBleDataReceived.
			/// </summary>
			static void n_OnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				// The ! asserts that the receiver resolves; it has no runtime effect.
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IBleReceivedDataListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IBleReceivedDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Commands.ReceivedData? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnBleDataReceived (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache. Zero means not yet looked up.
			/// </summary>
			IntPtr id_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			/// <summary>
			/// Calls the Java object's onBleDataReceived with the received data and error object.
			/// </summary>
			public unsafe void OnBleDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				// The first call looks up the method on this object's concrete class, and later
				// calls reuse the cached ID.
				if (id_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == IntPtr.Zero)
					id_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNIEnv.GetMethodID (class_ref, "onBleDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V");
				JValue* __args = stackalloc JValue [2];
				// JValue built from a wrapper carries its handle; a null argument becomes a JNI
				// null.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// CallVoidMethod dispatches virtually, so the Java object's own implementation
				// runs.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_, __args);
			}

		}

		/// <summary>
		/// Java peer created from managed code that implements BleReceivedDataListener and raises a
		/// .NET event for each callback. The Register name places its Java class under the mono/
		/// package.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/connection/BaseConnectionManager_BleReceivedDataListenerImplementor")]
		internal sealed class IBleReceivedDataListenerImplementor : global::Java.Lang.Object, IBleReceivedDataListener {

			/// <summary>
			/// Value passed as the sender of every raised event. It is set once, after the Java
			/// peer exists.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates the Java peer through its no-argument constructor ()V, binding the handle
			/// between the two creation steps as the outer constructor does.
			/// </summary>
			public unsafe IBleReceivedDataListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If the runtime already bound a handle, no new Java object is created and the
				// early return happens before sender is assigned.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Multicast handler for data callbacks; it is null when nothing is subscribed.
			/// </summary>
			public global::System.EventHandler<BleReceivedDataEventArgs>? Handler;

			public void OnBleDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				// Copying to a local first means that a handler removed on another thread between
				// the check and the call cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new BleReceivedDataEventArgs (p0, p1));
			}

			/// <summary>
			/// Reports whether no handler remains. Event helpers use such a check to decide when
			/// the implementor can be detached.
			/// </summary>
			internal static bool __IsEmpty (IBleReceivedDataListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Holds the received data and the error object of a BLE data callback. Either may be null.
		/// </summary>
		public class BleReceivedDataEventArgs : global::System.EventArgs
		{
			public BleReceivedDataEventArgs (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			global::CH.Alrinor.Sdk.Commands.ReceivedData? p0;
			public global::CH.Alrinor.Sdk.Commands.ReceivedData? P0 {
				get { return p0; }
			}
			global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1;
			public global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? P1 {
				get { return p1; }
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionListener']"
		[Register ("ch/alrinor/sdk/connection/BaseConnectionManager$ConnectionListener", "", "CH.Alrinor.Sdk.Connection.BaseConnectionManager/IConnectionListenerInvoker")]
		public interface IConnectionListener : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionListener']/method[@name='onConnected' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.connection.BaseConnectionManager']]"
			[Register ("onConnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V", "GetOnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IConnectionListenerInvoker, Disto.DistoApi.Binding")]
			void OnConnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionListener']/method[@name='onDisconnected' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.connection.BaseConnectionManager']]"
			[Register ("onDisconnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V", "GetOnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IConnectionListenerInvoker, Disto.DistoApi.Binding")]
			void OnDisconnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0);
		}

		/// <summary>
		/// Managed proxy for Java implementations of ConnectionListener. It is chosen by the
		/// interface's Register attribute when the Java object has no managed peer.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager$ConnectionListener", DoNotGenerateAcw=true)]
		internal class IConnectionListenerInvoker : global::Java.Lang.Object, IConnectionListener {
			/// <summary>
			/// Member cache for the ConnectionListener interface class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager$ConnectionListener", typeof (IConnectionListenerInvoker));

			/// <summary>
			/// The interface class handle, used by Validate's instance-of check.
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
				// Threshold is the wrapped object's concrete class, kept as a global reference.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global class reference owned by this invoker; it is released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Hides the base GetObject with a version typed to IConnectionListener.
			/// </summary>
			public static new IConnectionListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IConnectionListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles whose Java object does not implement ConnectionListener, before the
			/// base constructor keeps them.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.connection.BaseConnectionManager.ConnectionListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference at most once, then lets the base release the
			/// object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle, then caches the object's class as a global reference and frees
			/// the temporary local reference.
			/// </summary>
			public IConnectionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for Java calls to onConnected on a managed implementation.
			/// </summary>
			static Delegate? cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the one-argument delegate once.
			/// </summary>
			static Delegate GetOnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler ()
			{
				if (cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ == null)
					cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_);
				return cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
			}

			/// <summary>
			/// Maps the manager argument to its BaseConnectionManager wrapper and calls the
			/// implementation's OnConnected.
			/// </summary>
			static void n_OnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnConnected (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onConnected, resolved lazily against class_ref.
			/// </summary>
			IntPtr id_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
			/// <summary>
			/// Calls the Java listener's onConnected with the manager that connected.
			/// </summary>
			public unsafe void OnConnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				// Lookup on first use; this instance reuses the cached ID afterwards.
				if (id_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ == IntPtr.Zero)
					id_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ = JNIEnv.GetMethodID (class_ref, "onConnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V");
				JValue* __args = stackalloc JValue [1];
				// The manager's handle, or null, fills the single slot.
				__args [0] = new JValue (p0);
				// Virtual call, so the Java implementation of the listener runs.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_, __args);
			}

			/// <summary>
			/// Delegate cache for Java calls to onDisconnected.
			/// </summary>
			static Delegate? cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate once, with the same shape as onConnected.
			/// </summary>
			static Delegate GetOnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler ()
			{
				if (cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ == null)
					cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_);
				return cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
			}

			/// <summary>
			/// Maps the manager argument and calls the implementation's OnDisconnected.
			/// </summary>
			static void n_OnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnDisconnected (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Separate cached method ID for onDisconnected.
			/// </summary>
			IntPtr id_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
			/// <summary>
			/// Calls the Java listener's onDisconnected.
			/// </summary>
			public unsafe void OnDisconnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				// Resolved on first call against the object's class.
				if (id_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ == IntPtr.Zero)
					id_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ = JNIEnv.GetMethodID (class_ref, "onDisconnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Dispatches virtually to the Java implementation.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_, __args);
			}

		}

		/// <summary>
		/// Java peer from managed code implementing ConnectionListener. It turns onConnected and
		/// onDisconnected into two separate .NET handlers sharing one sender.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/connection/BaseConnectionManager_ConnectionListenerImplementor")]
		internal sealed class IConnectionListenerImplementor : global::Java.Lang.Object, IConnectionListener {

			/// <summary>
			/// Sender passed to both handlers.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates the Java peer with the no-argument constructor, then records the sender.
			/// </summary>
			public unsafe IConnectionListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Handler for connect callbacks; null when unsubscribed.
			/// </summary>
			public global::System.EventHandler<ConnectedEventArgs>? OnConnectedHandler;
			/// <summary>
			/// Handler for disconnect callbacks; independent of the connect handler.
			/// </summary>
			public global::System.EventHandler<DisconnectedEventArgs>? OnDisconnectedHandler;

			public void OnConnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				// A local copy guards against the handler being cleared between the null check and
				// the call.
				var __h = OnConnectedHandler;
				if (__h != null)
					__h (sender, new ConnectedEventArgs (p0));
			}

			public void OnDisconnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				// Same local-copy guard for the disconnect handler.
				var __h = OnDisconnectedHandler;
				if (__h != null)
					__h (sender, new DisconnectedEventArgs (p0));
			}

			/// <summary>
			/// True only when both handlers are null; one subscriber on either callback keeps the
			/// implementor in use.
			/// </summary>
			internal static bool __IsEmpty (IConnectionListenerImplementor value)
			{
				return value.OnConnectedHandler == null && value.OnDisconnectedHandler == null;
			}
		}

		/// <summary>
		/// Holds the manager reported by an onConnected callback; it may be null.
		/// </summary>
		public class ConnectedEventArgs : global::System.EventArgs
		{
			public ConnectedEventArgs (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				this.p0 = p0;
			}
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0;
			public global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Holds the manager reported by an onDisconnected callback; it may be null.
		/// </summary>
		public class DisconnectedEventArgs : global::System.EventArgs
		{
			public DisconnectedEventArgs (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
			{
				this.p0 = p0;
			}
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0;
			public global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? P0 {
				get { return p0; }
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState", DoNotGenerateAcw=true)]
		public sealed class ConnectionState : global::Java.Lang.Enum {
			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']/field[@name='connected']"
			[Register ("connected")]
			public static global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState Connected {
				// Each read fetches the static field from Java anew. Connected, Connecting and
				// Disconnected are the three constants bound here, and they are the values State
				// reports and SetState takes.
				get {
					const string __id = "connected.Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;";
		
					// Static field read; no instance is needed.
					var __v = _members.StaticFields.GetObjectValue (__id);
					// The local reference to the constant is transferred to the wrapper lookup.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']/field[@name='connecting']"
			[Register ("connecting")]
			public static global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState Connecting {
				// Reads the connecting constant on every access.
				get {
					const string __id = "connecting.Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;";
		
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']/field[@name='disconnected']"
			[Register ("disconnected")]
			public static global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState Disconnected {
				// Reads the disconnected constant on every access.
				get {
					const string __id = "disconnected.Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;";
		
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Member cache for the Java enum class, used by the static fields and methods above
			/// and below.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState", typeof (ConnectionState));

			/// <summary>
			/// JNI handle of the enum class, internal for use by other binding types.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Threshold is the enum class itself.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal: wrappers are created only by the runtime for existing constants, never by
			/// callers.
			/// </summary>
			internal ConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState? ValueOf (string? p0)
			{
				// Java's valueOf matches the exact, case-sensitive constant name and throws for
				// anything else. For example, ValueOf("connected") yields the constant behind
				// Connected, while ValueOf("Connected") fails. The ! only silences nullability.
				IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Static call with the name as its single argument.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;", __args);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// The temporary name string is deleted whether or not valueOf throws.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ConnectionState']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState[]? Values ()
			{
				// Java's values() returns a new array on each call, so changing the managed array
				// does not affect later calls.
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;", null);
					// GetArray copies the elements into a managed array of wrappers and, through
					// TransferLocalRef, releases the Java array reference.
					return (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState));
				} finally {
				}
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']"
		[Register ("ch/alrinor/sdk/connection/BaseConnectionManager$ScanDevicesListener", "", "CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker")]
		public interface IScanDevicesListener : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']/method[@name='onApDeviceFound' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onApDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnApDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker, Disto.DistoApi.Binding")]
			void OnApDeviceFound (string p0, string? p1);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']/method[@name='onBluetoothDeviceACLDisconnected' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("onBluetoothDeviceACLDisconnected", "(Ljava/lang/String;)V", "GetOnBluetoothDeviceACLDisconnected_Ljava_lang_String_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker, Disto.DistoApi.Binding")]
			void OnBluetoothDeviceACLDisconnected (string? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']/method[@name='onBluetoothDeviceFound' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
			[Register ("onBluetoothDeviceFound", "(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V", "GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker, Disto.DistoApi.Binding")]
			void OnBluetoothDeviceFound (string p0, global::Android.Bluetooth.BluetoothDevice? p1, bool p2, bool p3);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']/method[@name='onHotspotDeviceFound' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("onHotspotDeviceFound", "(Ljava/lang/String;)V", "GetOnHotspotDeviceFound_Ljava_lang_String_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker, Disto.DistoApi.Binding")]
			void OnHotspotDeviceFound (string? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.ScanDevicesListener']/method[@name='onRndisDeviceFound' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onRndisDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IScanDevicesListenerInvoker, Disto.DistoApi.Binding")]
			void OnRndisDeviceFound (string? p0, string? p1);
		}

		/// <summary>
		/// Managed proxy for Java implementations of ScanDevicesListener, covering its five
		/// callbacks.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager$ScanDevicesListener", DoNotGenerateAcw=true)]
		internal class IScanDevicesListenerInvoker : global::Java.Lang.Object, IScanDevicesListener {
			/// <summary>
			/// Member cache for the ScanDevicesListener interface.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager$ScanDevicesListener", typeof (IScanDevicesListenerInvoker));

			/// <summary>
			/// The interface class handle used by Validate.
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
				// Threshold is the concrete class of the wrapped object.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global class reference owned by this invoker.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Typed lookup that returns the existing peer or a new wrapper.
			/// </summary>
			public static new IScanDevicesListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IScanDevicesListener> (handle, transfer);
			}

			/// <summary>
			/// Ensures the Java object implements ScanDevicesListener; otherwise it throws
			/// InvalidCastException with both class names.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.connection.BaseConnectionManager.ScanDevicesListener"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference once before the base disposal.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Promotes the object's class to a global reference for the method lookups below.
			/// </summary>
			public IScanDevicesListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for onApDeviceFound on a managed implementation.
			/// </summary>
			static Delegate? cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the two-string delegate once.
			/// </summary>
			static Delegate GetOnApDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnApDeviceFound_Ljava_lang_String_Ljava_lang_String_);
				return cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies both strings and calls the implementation. p0 is asserted non-null and p1 is
			/// nullable, matching the interface declaration.
			/// </summary>
			static void n_OnApDeviceFound_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnApDeviceFound (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onApDeviceFound, resolved on first call.
			/// </summary>
			IntPtr id_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_;
			/// <summary>
			/// Calls the Java listener's onApDeviceFound with two strings.
			/// </summary>
			public unsafe void OnApDeviceFound (string p0, string? p1)
			{
				// Looks up the method against class_ref once per invoker.
				if (id_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onApDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V");
				// Both strings become local references for the call and are deleted right after
				// it.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				// Virtual call into the Java listener.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_, __args);
				// Frees both temporary strings once the call returns.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}

			/// <summary>
			/// Delegate cache for onBluetoothDeviceACLDisconnected.
			/// </summary>
			static Delegate? cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the one-string delegate once.
			/// </summary>
			static Delegate GetOnBluetoothDeviceACLDisconnected_Ljava_lang_String_Handler ()
			{
				if (cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ == null)
					cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnBluetoothDeviceACLDisconnected_Ljava_lang_String_);
				return cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the string, which may be null, and calls the implementation.
			/// </summary>
			static void n_OnBluetoothDeviceACLDisconnected_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnBluetoothDeviceACLDisconnected (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onBluetoothDeviceACLDisconnected.
			/// </summary>
			IntPtr id_onBluetoothDeviceACLDisconnected_Ljava_lang_String_;
			/// <summary>
			/// Calls the Java listener with the string argument.
			/// </summary>
			public unsafe void OnBluetoothDeviceACLDisconnected (string? p0)
			{
				if (id_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ == IntPtr.Zero)
					id_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onBluetoothDeviceACLDisconnected", "(Ljava/lang/String;)V");
				// The string becomes a local reference for the call only.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBluetoothDeviceACLDisconnected_Ljava_lang_String_, __args);
				// Frees the temporary string.
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Delegate cache for onBluetoothDeviceFound, which takes four arguments.
			/// </summary>
			static Delegate? cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate with a string, a device and two bool slots.
			/// </summary>
			static Delegate GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler ()
			{
				if (cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ == null)
					cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool>) n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ);
				return cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
			}

			/// <summary>
			/// Copies the name, maps the device (null stays null), and passes the two booleans
			/// through unchanged.
			/// </summary>
			static void n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Bluetooth.BluetoothDevice? p1 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnBluetoothDeviceFound (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onBluetoothDeviceFound.
			/// </summary>
			IntPtr id_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
			/// <summary>
			/// Calls the Java listener with all four values in signature order.
			/// </summary>
			public unsafe void OnBluetoothDeviceFound (string p0, global::Android.Bluetooth.BluetoothDevice? p1, bool p2, bool p3)
			{
				if (id_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ == IntPtr.Zero)
					id_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ = JNIEnv.GetMethodID (class_ref, "onBluetoothDeviceFound", "(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V");
				// Only the string needs a new local reference; the device is passed by its
				// wrapper's handle and the booleans by value.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ, __args);
				// Frees the one string reference created above.
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Delegate cache for onHotspotDeviceFound.
			/// </summary>
			static Delegate? cb_onHotspotDeviceFound_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the one-string delegate once.
			/// </summary>
			static Delegate GetOnHotspotDeviceFound_Ljava_lang_String_Handler ()
			{
				if (cb_onHotspotDeviceFound_Ljava_lang_String_ == null)
					cb_onHotspotDeviceFound_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnHotspotDeviceFound_Ljava_lang_String_);
				return cb_onHotspotDeviceFound_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the string and calls the implementation.
			/// </summary>
			static void n_OnHotspotDeviceFound_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnHotspotDeviceFound (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onHotspotDeviceFound.
			/// </summary>
			IntPtr id_onHotspotDeviceFound_Ljava_lang_String_;
			/// <summary>
			/// Calls the Java listener with one string.
			/// </summary>
			public unsafe void OnHotspotDeviceFound (string? p0)
			{
				if (id_onHotspotDeviceFound_Ljava_lang_String_ == IntPtr.Zero)
					id_onHotspotDeviceFound_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onHotspotDeviceFound", "(Ljava/lang/String;)V");
				// Temporary string reference, deleted after the call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onHotspotDeviceFound_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Delegate cache for onRndisDeviceFound.
			/// </summary>
			static Delegate? cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the two-string delegate once.
			/// </summary>
			static Delegate GetOnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_);
				return cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies both strings, each possibly null, and calls the implementation.
			/// </summary>
			static void n_OnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnRndisDeviceFound (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onRndisDeviceFound.
			/// </summary>
			IntPtr id_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_;
			/// <summary>
			/// Calls the Java listener with two strings.
			/// </summary>
			public unsafe void OnRndisDeviceFound (string? p0, string? p1)
			{
				if (id_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onRndisDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V");
				// Two temporary string references, released after the call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_, __args);
				// Deletes both string references in creation order.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}

		}

		/// <summary>
		/// Java peer from managed code implementing ScanDevicesListener. Each of the five callbacks
		/// raises its own .NET handler with the stored sender.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/connection/BaseConnectionManager_ScanDevicesListenerImplementor")]
		internal sealed class IScanDevicesListenerImplementor : global::Java.Lang.Object, IScanDevicesListener {

			/// <summary>
			/// Sender passed to all five handlers.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates the Java peer with ()V and then stores the sender.
			/// </summary>
			public unsafe IScanDevicesListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Handler for AP-device callbacks.
			/// </summary>
			public global::System.EventHandler<ApDeviceFoundEventArgs>? OnApDeviceFoundHandler;
			/// <summary>
			/// Handler for ACL-disconnect callbacks.
			/// </summary>
			public global::System.EventHandler<BluetoothDeviceACLDisconnectedEventArgs>? OnBluetoothDeviceACLDisconnectedHandler;
			/// <summary>
			/// Handler for Bluetooth-device callbacks.
			/// </summary>
			public global::System.EventHandler<BluetoothDeviceFoundEventArgs>? OnBluetoothDeviceFoundHandler;
			/// <summary>
			/// Handler for hotspot-device callbacks.
			/// </summary>
			public global::System.EventHandler<HotspotDeviceFoundEventArgs>? OnHotspotDeviceFoundHandler;
			/// <summary>
			/// Handler for RNDIS-device callbacks.
			/// </summary>
			public global::System.EventHandler<RndisDeviceFoundEventArgs>? OnRndisDeviceFoundHandler;

			public void OnApDeviceFound (string p0, string? p1)
			{
				// Local copy so that a concurrent removal cannot null the handler mid-call.
				var __h = OnApDeviceFoundHandler;
				if (__h != null)
					__h (sender, new ApDeviceFoundEventArgs (p0, p1));
			}

			public void OnBluetoothDeviceACLDisconnected (string? p0)
			{
				// Same guard for the ACL-disconnect handler.
				var __h = OnBluetoothDeviceACLDisconnectedHandler;
				if (__h != null)
					__h (sender, new BluetoothDeviceACLDisconnectedEventArgs (p0));
			}

			public void OnBluetoothDeviceFound (string p0, global::Android.Bluetooth.BluetoothDevice? p1, bool p2, bool p3)
			{
				// Same guard; all four callback values are packed into one args object.
				var __h = OnBluetoothDeviceFoundHandler;
				if (__h != null)
					__h (sender, new BluetoothDeviceFoundEventArgs (p0, p1, p2, p3));
			}

			public void OnHotspotDeviceFound (string? p0)
			{
				// Same guard for hotspot callbacks.
				var __h = OnHotspotDeviceFoundHandler;
				if (__h != null)
					__h (sender, new HotspotDeviceFoundEventArgs (p0));
			}

			public void OnRndisDeviceFound (string? p0, string? p1)
			{
				// Same guard for RNDIS callbacks.
				var __h = OnRndisDeviceFoundHandler;
				if (__h != null)
					__h (sender, new RndisDeviceFoundEventArgs (p0, p1));
			}

			/// <summary>
			/// True only when all five handlers are null; any single subscriber keeps the
			/// implementor in use.
			/// </summary>
			internal static bool __IsEmpty (IScanDevicesListenerImplementor value)
			{
				return value.OnApDeviceFoundHandler == null && value.OnBluetoothDeviceACLDisconnectedHandler == null && value.OnBluetoothDeviceFoundHandler == null && value.OnHotspotDeviceFoundHandler == null && value.OnRndisDeviceFoundHandler == null;
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.WifiReceivedDataListener']"
		[Register ("ch/alrinor/sdk/connection/BaseConnectionManager$WifiReceivedDataListener", "", "CH.Alrinor.Sdk.Connection.BaseConnectionManager/IWifiReceivedDataListenerInvoker")]
		public interface IWifiReceivedDataListener : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.WifiReceivedDataListener']/method[@name='onEventDataReceived' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData']]"
			[Register ("onEventDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IWifiReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
			void OnEventDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.WifiReceivedDataListener']/method[@name='onLiveImageDataReceived' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData']]"
			[Register ("onLiveImageDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IWifiReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
			void OnLiveImageDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.connection']/class[@name='BaseConnectionManager.WifiReceivedDataListener']/method[@name='onResponseReceived' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData'] and parameter[2][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject']]"
			[Register ("onResponseReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetOnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler:CH.Alrinor.Sdk.Connection.BaseConnectionManager/IWifiReceivedDataListenerInvoker, Disto.DistoApi.Binding")]
			void OnResponseReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1);
		}

		/// <summary>
		/// Managed proxy for Java implementations of WifiReceivedDataListener with its three
		/// callbacks.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/BaseConnectionManager$WifiReceivedDataListener", DoNotGenerateAcw=true)]
		internal class IWifiReceivedDataListenerInvoker : global::Java.Lang.Object, IWifiReceivedDataListener {
			/// <summary>
			/// Member cache for the WifiReceivedDataListener interface.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/BaseConnectionManager$WifiReceivedDataListener", typeof (IWifiReceivedDataListenerInvoker));

			/// <summary>
			/// The interface class handle used by Validate.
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
				// Threshold is the concrete class of the wrapped object.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global class reference owned by this invoker and freed in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Typed lookup that returns the existing peer or a new wrapper.
			/// </summary>
			public static new IWifiReceivedDataListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IWifiReceivedDataListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles that do not implement WifiReceivedDataListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.connection.BaseConnectionManager.WifiReceivedDataListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once, then disposes the base.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Caches the object's class as a global reference after validation.
			/// </summary>
			public IWifiReceivedDataListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for onEventDataReceived.
			/// </summary>
			static Delegate? cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the one-object delegate once.
			/// </summary>
			static Delegate GetOnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler ()
			{
				if (cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ == null)
					cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_);
				return cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
			}

			/// <summary>
			/// Maps the received data (null stays null) and calls the implementation.
			/// </summary>
			static void n_OnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Commands.ReceivedData? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnEventDataReceived (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onEventDataReceived.
			/// </summary>
			IntPtr id_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
			/// <summary>
			/// Calls the Java listener's onEventDataReceived.
			/// </summary>
			public unsafe void OnEventDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				if (id_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ == IntPtr.Zero)
					id_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ = JNIEnv.GetMethodID (class_ref, "onEventDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V");
				JValue* __args = stackalloc JValue [1];
				// The data wrapper's handle, or null, fills the single slot.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_, __args);
			}

			/// <summary>
			/// Delegate cache for onLiveImageDataReceived.
			/// </summary>
			static Delegate? cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate once.
			/// </summary>
			static Delegate GetOnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler ()
			{
				if (cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ == null)
					cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_);
				return cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
			}

			/// <summary>
			/// Maps the data and calls the implementation's OnLiveImageDataReceived.
			/// </summary>
			static void n_OnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Commands.ReceivedData? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnLiveImageDataReceived (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onLiveImageDataReceived.
			/// </summary>
			IntPtr id_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
			/// <summary>
			/// Calls the Java listener with the live-image data.
			/// </summary>
			public unsafe void OnLiveImageDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				if (id_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ == IntPtr.Zero)
					id_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ = JNIEnv.GetMethodID (class_ref, "onLiveImageDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V");
				// One slot holding the data's handle.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_, __args);
			}

			/// <summary>
			/// Delegate cache for onResponseReceived, which takes data and an error object.
			/// </summary>
			static Delegate? cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
			/// <summary>
			/// Builds the two-object delegate once.
			/// </summary>
			static Delegate GetOnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler ()
			{
				if (cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == null)
					cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_);
				return cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			}

			/// <summary>
			/// Maps both arguments and calls the implementation's OnResponseReceived.
			/// </summary>
			static void n_OnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::CH.Alrinor.Sdk.Commands.ReceivedData? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnResponseReceived (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onResponseReceived.
			/// </summary>
			IntPtr id_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
			/// <summary>
			/// Calls the Java listener with the response data and the error object.
			/// </summary>
			public unsafe void OnResponseReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				if (id_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ == IntPtr.Zero)
					id_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ = JNIEnv.GetMethodID (class_ref, "onResponseReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V");
				// Two slots, data first and error second, as in the signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Virtual dispatch to the Java implementation.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_, __args);
			}

		}

		/// <summary>
		/// Java peer from managed code implementing WifiReceivedDataListener. Each of its three
		/// callbacks raises its own .NET handler.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/connection/BaseConnectionManager_WifiReceivedDataListenerImplementor")]
		internal sealed class IWifiReceivedDataListenerImplementor : global::Java.Lang.Object, IWifiReceivedDataListener {

			/// <summary>
			/// Sender passed to all three handlers.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates the Java peer with ()V and then records the sender.
			/// </summary>
			public unsafe IWifiReceivedDataListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Handler for event-data callbacks.
			/// </summary>
			public global::System.EventHandler<EventDataReceivedEventArgs>? OnEventDataReceivedHandler;
			/// <summary>
			/// Handler for live-image callbacks.
			/// </summary>
			public global::System.EventHandler<LiveImageDataReceivedEventArgs>? OnLiveImageDataReceivedHandler;
			/// <summary>
			/// Handler for response callbacks.
			/// </summary>
			public global::System.EventHandler<ResponseReceivedEventArgs>? OnResponseReceivedHandler;

			public void OnEventDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				// A local copy guards against concurrent removal between check and call.
				var __h = OnEventDataReceivedHandler;
				if (__h != null)
					__h (sender, new EventDataReceivedEventArgs (p0));
			}

			public void OnLiveImageDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				// Same guard for live-image data.
				var __h = OnLiveImageDataReceivedHandler;
				if (__h != null)
					__h (sender, new LiveImageDataReceivedEventArgs (p0));
			}

			public void OnResponseReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				// Same guard; the data and the error are packed together.
				var __h = OnResponseReceivedHandler;
				if (__h != null)
					__h (sender, new ResponseReceivedEventArgs (p0, p1));
			}

			/// <summary>
			/// True only when all three handlers are null.
			/// </summary>
			internal static bool __IsEmpty (IWifiReceivedDataListenerImplementor value)
			{
				return value.OnEventDataReceivedHandler == null && value.OnLiveImageDataReceivedHandler == null && value.OnResponseReceivedHandler == null;
			}
		}

		/// <summary>
		/// Holds the data of an event-data callback.
		/// </summary>
		public class EventDataReceivedEventArgs : global::System.EventArgs
		{
			public EventDataReceivedEventArgs (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				this.p0 = p0;
			}
			global::CH.Alrinor.Sdk.Commands.ReceivedData? p0;
			public global::CH.Alrinor.Sdk.Commands.ReceivedData? P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Holds the data of a live-image callback.
		/// </summary>
		public class LiveImageDataReceivedEventArgs : global::System.EventArgs
		{
			public LiveImageDataReceivedEventArgs (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
			{
				this.p0 = p0;
			}
			global::CH.Alrinor.Sdk.Commands.ReceivedData? p0;
			public global::CH.Alrinor.Sdk.Commands.ReceivedData? P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Holds the data and error object of a response callback, either of which may be null.
		/// </summary>
		public class ResponseReceivedEventArgs : global::System.EventArgs
		{
			public ResponseReceivedEventArgs (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			global::CH.Alrinor.Sdk.Commands.ReceivedData? p0;
			public global::CH.Alrinor.Sdk.Commands.ReceivedData? P0 {
				get { return p0; }
			}
			global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1;
			public global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? P1 {
				get { return p1; }
			}
		}
		/// <summary>
		/// Weak reference to the implementor currently installed as ErrorListener. It is weak so
		/// that this object does not keep the implementor alive by itself, and it is reused while
		/// its target lives so that several handlers share one Java listener.
		/// </summary>
		global::System.WeakReference? weak_implementor___SetErrorListener;

		/// <summary>
		/// .NET event view of the error listener. Subscribing installs an implementor through
		/// ErrorListener, and removing the last handler clears it.
		/// </summary>
		public event global::System.EventHandler<global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs> Error {
			add {
				// If the weak reference still holds an implementor, the handler is added to it.
				// Otherwise a new one is created, assigned to ErrorListener (calling
				// setErrorListener in Java), remembered, and then given the handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
						ref weak_implementor___SetErrorListener,
						__CreateIErrorListenerImplementor,
						__v => ErrorListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler from the current implementor. When __IsEmpty then reports no
				// handlers left, ErrorListener is set to null so Java stops calling back, and the
				// weak reference is dropped.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
						ref weak_implementor___SetErrorListener,
						global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor.__IsEmpty,
						__v => ErrorListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory used by the add path. It passes this object as the constructor argument, which
		/// for the implementors above is the sender given to handlers.
		/// </summary>
		global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor __CreateIErrorListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor (this);
		}
	}
}
