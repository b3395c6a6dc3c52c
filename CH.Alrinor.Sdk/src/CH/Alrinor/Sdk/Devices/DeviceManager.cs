/*
 * Wraps a Java device-discovery object so .NET code can use it through JNI. Each public method and
 * property calls the Java method named by a name-and-signature string, through the shared _members
 * table. Calls also run the other way: each overridable member has a lazily built connector
 * delegate and a static n_ method that Java calls. That method finds the managed peer for the
 * incoming handle and calls the virtual member, so managed subclasses can override Java behaviour.
 * Instances come from GetInstance. Two events install a Java-side listener on first subscription
 * and remove it after the last handler goes, and nested types wrap Java listeners, raise those
 * events and carry the found device.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Devices {
	/// <summary>
	/// Binds this type to the named Java class, and DoNotGenerateAcw means no Java wrapper class is
	/// produced for it, because the Java class already exists. Implementing both listener
	/// interfaces lets this object be passed wherever Java expects an error or scan listener.
	/// OnError and the On…Found methods are then the callbacks.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("ch/alrinor/sdk/Devices/DeviceManager", DoNotGenerateAcw=true)]
	public class DeviceManager : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IScanDevicesListener {
		/// <summary>
		/// One table per managed type, tied to the Java class by name. Every call below passes it
		/// an id of the form "javaName.(argTypes)returnType", and the table resolves the Java class
		/// and method ID for that string. The id must match the Java signature exactly, or the
		/// lookup fails when the call is made.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/DeviceManager", typeof (DeviceManager));

		/// <summary>
		/// Raw handle of the Java class reference owned by _members. It is borrowed, not a new
		/// reference, so code that uses it must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's table, so inherited members resolve against
		/// this Java class rather than against java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// binding level stands for. The runtime compares them with an instance's actual type when
		/// it decides how to dispatch calls on managed subclasses.
		/// </summary>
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
		/// The runtime uses this to wrap an existing Java instance. The transfer argument says
		/// whether the new wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected DeviceManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Connector delegate cache, one field per overridable Java method. Each field stays null
		/// until its Get…Handler is first asked for it, and from then on the same delegate is
		/// returned on every call.
		/// </summary>
		static Delegate cb_getConnectedDevices;
		static Delegate cb_getErrorListener;
		static Delegate cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
		static Delegate cb_checkBluetoothAvailability;
		static Delegate cb_checkGPSAvailability;
		static Delegate cb_checkWifiAvailability;
		static Delegate cb_enableBLE;
		static Delegate cb_enableWifi;
		static Delegate cb_findAvailableDevices_Landroid_content_Context_;
		static Delegate cb_notifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_;
		static Delegate cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_;
		static Delegate cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
		static Delegate cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
		static Delegate cb_onHotspotDeviceFound_Ljava_lang_String_;
		static Delegate cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_registerReceivers_Landroid_content_Context_;
		static Delegate cb_reset;
		static Delegate cb_setFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_;
		static Delegate cb_stopFindingDevices;
		static Delegate cb_unregisterReceivers;
#pragma warning disable 0169
		/// <summary>
		/// This method is named in the Register attribute on ConnectedDevices and is not called
		/// directly by the code here. It builds the delegate on first use.
		/// JNINativeWrapper.CreateDelegate wraps n_GetConnectedDevices so that a managed exception
		/// raised in the callback is handled at the JNI boundary instead of unwinding through Java
		/// frames.
		/// </summary>
		static Delegate GetGetConnectedDevicesHandler ()
		{
			if (cb_getConnectedDevices == null)
				cb_getConnectedDevices = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConnectedDevices);
			return cb_getConnectedDevices;
		}

		/// <summary>
		/// Entry point when Java calls getConnectedDevices on an object that has a managed peer.
		/// The jnienv and native__this handles are borrowed from the JNI call, hence DoNotTransfer.
		/// The managed list is turned into a new local reference and returned to Java, which frees
		/// it when the native frame ends.
		/// </summary>
		static IntPtr n_GetConnectedDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<global::CH.Alrinor.Sdk.Devices.Device>.ToLocalJniHandle (__this.ConnectedDevices);
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks Java for the list on every access, with no managed field behind it. Because
		/// n_GetConnectedDevices reads this property, overriding the getter in a subclass also
		/// changes what Java receives.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Devices.Device> ConnectedDevices {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='getConnectedDevices' and count(parameter)=0]"
			[Register ("getConnectedDevices", "()Ljava/util/List;", "GetGetConnectedDevicesHandler")]
			get {
				const string __id = "getConnectedDevices.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef makes the returned wrapper own the call's local reference,
					// so the reference is released with the wrapper and does not stay in the JNI
					// local table. The finally is empty because no argument needs to be kept
					// alive.
					return JavaList<global::CH.Alrinor.Sdk.Devices.Device>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for getErrorListener. It is built once, like the others, and found by the
		/// runtime through the name in the Register attribute.
		/// </summary>
		static Delegate GetGetErrorListenerHandler ()
		{
			if (cb_getErrorListener == null)
				cb_getErrorListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetErrorListener);
			return cb_getErrorListener;
		}

		static IntPtr n_GetErrorListener (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed ErrorListener value to Java as a new local reference, so a
			// subclass override of the getter is what Java sees.
			return JNIEnv.ToLocalJniHandle (__this.ErrorListener);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Connector for setErrorListener. Its Action signature adds one IntPtr for the listener
		/// argument and returns nothing, matching the void Java method.
		/// </summary>
		static Delegate GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler ()
		{
			if (cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ == null)
				cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_);
			return cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
		}

		static void n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming listener handle without taking ownership, since Java still holds
			// it. The call then goes through the property setter so that overrides run.
			global::CH.Alrinor.Sdk.Listeners.IErrorListener p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ErrorListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors go straight to Java. The Error event below also writes through this
		/// setter, so direct assignments and event subscriptions reach the same Java setter.
		/// </summary>
		public virtual unsafe global::CH.Alrinor.Sdk.Listeners.IErrorListener ErrorListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='getErrorListener' and count(parameter)=0]"
			[Register ("getErrorListener", "()Lch/alrinor/sdk/Listeners/ErrorListener;", "GetGetErrorListenerHandler")]
			get {
				const string __id = "getErrorListener.()Lch/alrinor/sdk/Listeners/ErrorListener;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					 // Wraps the returned handle and takes ownership of the call's local
					 // reference. A null Java result gives a null listener.
					 return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='setErrorListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Listeners.ErrorListener']]"
			[Register ("setErrorListener", "(Lch/alrinor/sdk/Listeners/ErrorListener;)V", "GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler")]
			set {
				const string __id = "setErrorListener.(Lch/alrinor/sdk/Listeners/ErrorListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null listener is sent as a zero handle, which Java reads as null. A
					// non-null value must derive from Java.Lang.Object, because the cast is how
					// its handle is obtained, and the cast throws for any other implementation.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper reachable until the JNI call returns, so its
					// finalizer cannot release the Java handle while Java is still using the
					// argument.
					GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for checkBluetoothAvailability. The Func returns bool, which JNI carries as a
		/// primitive jboolean.
		/// </summary>
		static Delegate GetCheckBluetoothAvailabilityHandler ()
		{
			if (cb_checkBluetoothAvailability == null)
				cb_checkBluetoothAvailability = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CheckBluetoothAvailability);
			return cb_checkBluetoothAvailability;
		}

		static bool n_CheckBluetoothAvailability (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands the managed override's result straight back to Java. A primitive result needs
			// no reference handling.
			return __this.CheckBluetoothAvailability ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='checkBluetoothAvailability' and count(parameter)=0]"
		[Register ("checkBluetoothAvailability", "()Z", "GetCheckBluetoothAvailabilityHandler")]
		public virtual unsafe bool CheckBluetoothAvailability ()
		{
			const string __id = "checkBluetoothAvailability.()Z";
			try {
				// The boolean comes back by value, so unlike object-returning calls there is no
				// handle to wrap or release, and the finally has no work.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Same connector pattern as the Bluetooth check, bound to checkGPSAvailability.
		/// </summary>
		static Delegate GetCheckGPSAvailabilityHandler ()
		{
			if (cb_checkGPSAvailability == null)
				cb_checkGPSAvailability = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CheckGPSAvailability);
			return cb_checkGPSAvailability;
		}

		static bool n_CheckGPSAvailability (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CheckGPSAvailability ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='checkGPSAvailability' and count(parameter)=0]"
		[Register ("checkGPSAvailability", "()Z", "GetCheckGPSAvailabilityHandler")]
		public virtual unsafe bool CheckGPSAvailability ()
		{
			const string __id = "checkGPSAvailability.()Z";
			try {
				// Returns Java's answer unchanged. Nothing is cached here, so every call asks Java
				// again.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for checkWifiAvailability. Like the other cb_ fields, it is created once and
		/// then reused.
		/// </summary>
		static Delegate GetCheckWifiAvailabilityHandler ()
		{
			if (cb_checkWifiAvailability == null)
				cb_checkWifiAvailability = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CheckWifiAvailability);
			return cb_checkWifiAvailability;
		}

		static bool n_CheckWifiAvailability (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CheckWifiAvailability ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='checkWifiAvailability' and count(parameter)=0]"
		[Register ("checkWifiAvailability", "()Z", "GetCheckWifiAvailabilityHandler")]
		public virtual unsafe bool CheckWifiAvailability ()
		{
			const string __id = "checkWifiAvailability.()Z";
			try {
				// Passing null as the argument pointer is how a call with no parameters is made.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for enableBLE. Action&lt;IntPtr, IntPtr&gt; matches a void Java method whose
		/// only inputs are the JNI environment and the receiver.
		/// </summary>
		static Delegate GetEnableBLEHandler ()
		{
			if (cb_enableBLE == null)
				cb_enableBLE = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableBLE);
			return cb_enableBLE;
		}

		static void n_EnableBLE (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// When Java calls enableBLE on a managed subclass, the call arrives here and runs the
			// override.
			__this.EnableBLE ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='enableBLE' and count(parameter)=0]"
		[Register ("enableBLE", "()V", "GetEnableBLEHandler")]
		public virtual unsafe void EnableBLE ()
		{
			const string __id = "enableBLE.()V";
			try {
				// Calls the Java void method with no arguments. A Java exception it throws
				// surfaces in managed code as an exception from this call.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for enableWifi, following the same create-once rule as the other cb_ fields.
		/// </summary>
		static Delegate GetEnableWifiHandler ()
		{
			if (cb_enableWifi == null)
				cb_enableWifi = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableWifi);
			return cb_enableWifi;
		}

		static void n_EnableWifi (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableWifi ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='enableWifi' and count(parameter)=0]"
		[Register ("enableWifi", "()V", "GetEnableWifiHandler")]
		public virtual unsafe void EnableWifi ()
		{
			const string __id = "enableWifi.()V";
			try {
				// No arguments and no result, so there is nothing to release afterwards.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for findAvailableDevices(Context). Its single IntPtr parameter carries the
		/// Context handle.
		/// </summary>
		static Delegate GetFindAvailableDevices_Landroid_content_Context_Handler ()
		{
			if (cb_findAvailableDevices_Landroid_content_Context_ == null)
				cb_findAvailableDevices_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_FindAvailableDevices_Landroid_content_Context_);
			return cb_findAvailableDevices_Landroid_content_Context_;
		}

		static void n_FindAvailableDevices_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Context is borrowed from the Java caller, so it is wrapped with DoNotTransfer
			// and is not released here.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FindAvailableDevices (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='findAvailableDevices' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("findAvailableDevices", "(Landroid/content/Context;)V", "GetFindAvailableDevices_Landroid_content_Context_Handler")]
		public virtual unsafe void FindAvailableDevices (global::Android.Content.Context p0)
		{
			const string __id = "findAvailableDevices.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Context is not rejected here; it is passed to Java as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps p0 alive until Java has finished with the call, as in the other methods
				// that take an object argument.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getInstance", "(Landroid/content/Context;)Lch/alrinor/sdk/Devices/DeviceManager;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic", Justification = "Required to keep generated code simple.")]
		public static unsafe global::CH.Alrinor.Sdk.Devices.DeviceManager GetInstance (global::Android.Content.Context p0)
		{
			// Static factory that forwards to Java getInstance. Its Register entry has an empty
			// connector name because a static method cannot be overridden, so it has no n_
			// callback. Whether repeated calls return the same object is decided by the Java
			// method.
			const string __id = "getInstance.(Landroid/content/Context;)Lch/alrinor/sdk/Devices/DeviceManager;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Uses StaticMethods, so no receiver is passed, only the argument array holding
				// the Context handle.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned object and takes over its local reference. If a managed peer
				// already exists for that Java object, the existing peer is returned.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for notifyListenerAboutAvailableDevice(Device).
		/// </summary>
		static Delegate GetNotifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_notifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_ == null)
				cb_notifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_NotifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_);
			return cb_notifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_;
		}

		static void n_NotifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Turns the borrowed Device handle into its managed wrapper before calling the virtual
			// method.
			__this.NotifyListenerAboutAvailableDevice (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='notifyListenerAboutAvailableDevice' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device']]"
		[Register ("notifyListenerAboutAvailableDevice", "(Lch/alrinor/sdk/Devices/Device;)V", "GetNotifyListenerAboutAvailableDevice_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void NotifyListenerAboutAvailableDevice (global::CH.Alrinor.Sdk.Devices.Device p0)
		{
			const string __id = "notifyListenerAboutAvailableDevice.(Lch/alrinor/sdk/Devices/Device;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The device travels by handle, and a null device becomes a Java null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for onApDeviceFound(String, String). Each of the two strings arrives as its
		/// own handle parameter.
		/// </summary>
		static Delegate GetOnApDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnApDeviceFound_Ljava_lang_String_Ljava_lang_String_);
			return cb_onApDeviceFound_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_OnApDeviceFound_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each Java string handle is read into a managed string. DoNotTransfer leaves the Java
			// references with the caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnApDeviceFound (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onApDeviceFound' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onApDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnApDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void OnApDeviceFound (string p0, string p1)
		{
			const string __id = "onApDeviceFound.(Ljava/lang/String;Ljava/lang/String;)V";
			// Creates the Java strings as local references before the try, so the finally can
			// delete both. These are the only JNI references this method owns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local references in finally frees their slots in the JNI local
				// table even if the Java call throws. Without this, a thread that keeps calling
				// from native code would pile them up.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

#pragma warning disable 0169
		static Delegate GetOnBluetoothDeviceACLDisconnected_Ljava_lang_String_Handler ()
		{
			if (cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ == null)
				cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnBluetoothDeviceACLDisconnected_Ljava_lang_String_);
			return cb_onBluetoothDeviceACLDisconnected_Ljava_lang_String_;
		}

		/// <summary>
		/// Java reports the disconnection with a single string, which the managed override receives
		/// as a managed string.
		/// </summary>
		static void n_OnBluetoothDeviceACLDisconnected_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothDeviceACLDisconnected (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onBluetoothDeviceACLDisconnected' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onBluetoothDeviceACLDisconnected", "(Ljava/lang/String;)V", "GetOnBluetoothDeviceACLDisconnected_Ljava_lang_String_Handler")]
		public virtual unsafe void OnBluetoothDeviceACLDisconnected (string p0)
		{
			const string __id = "onBluetoothDeviceACLDisconnected.(Ljava/lang/String;)V";
			// Same string lifetime rule as OnApDeviceFound: one local reference is made here and
			// released in the finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for onBluetoothDeviceFound(String, BluetoothDevice, boolean, boolean). The two
		/// trailing bools are primitives and need no conversion.
		/// </summary>
		static Delegate GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler ()
		{
			if (cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ == null)
				cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool>) n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ);
			return cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
		}

		static void n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The BluetoothDevice handle is wrapped as the Android binding type without taking
			// ownership.
			global::Android.Bluetooth.BluetoothDevice p1 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothDeviceFound (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onBluetoothDeviceFound' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register ("onBluetoothDeviceFound", "(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V", "GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler")]
		public virtual unsafe void OnBluetoothDeviceFound (string p0, global::Android.Bluetooth.BluetoothDevice p1, bool p2, bool p3)
		{
			const string __id = "onBluetoothDeviceFound.(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// p2 and p3 go into the argument slots by value. Only the string made here and the
				// device wrapper need handling afterwards.
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Two kinds of cleanup: the string this method created is deleted, while the
				// caller's device wrapper is only kept alive.
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for onError(ErrorObject, Device), the IErrorListener callback this class
		/// implements.
		/// </summary>
		static Delegate GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler ()
		{
			if (cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ == null)
				cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_);
			return cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
		}

		static void n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CH.Alrinor.Sdk.Devices.Device p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer);
			// Both arguments are borrowed wrappers, and either one is null when Java passed null.
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device']]"
		[Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject p0, global::CH.Alrinor.Sdk.Devices.Device p1)
		{
			const string __id = "onError.(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Each object argument gets its own KeepAlive, so neither wrapper can be finalized
				// during the call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for onHotspotDeviceFound(String), one of the scan-listener callbacks.
		/// </summary>
		static Delegate GetOnHotspotDeviceFound_Ljava_lang_String_Handler ()
		{
			if (cb_onHotspotDeviceFound_Ljava_lang_String_ == null)
				cb_onHotspotDeviceFound_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnHotspotDeviceFound_Ljava_lang_String_);
			return cb_onHotspotDeviceFound_Ljava_lang_String_;
		}

		static void n_OnHotspotDeviceFound_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnHotspotDeviceFound (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onHotspotDeviceFound' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onHotspotDeviceFound", "(Ljava/lang/String;)V", "GetOnHotspotDeviceFound_Ljava_lang_String_Handler")]
		public virtual unsafe void OnHotspotDeviceFound (string p0)
		{
			const string __id = "onHotspotDeviceFound.(Ljava/lang/String;)V";
			// One local string reference is owned here and deleted in the finally below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for onRndisDeviceFound(String, String), which follows the same shape as
		/// onApDeviceFound.
		/// </summary>
		static Delegate GetOnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_);
			return cb_onRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_OnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnRndisDeviceFound (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='onRndisDeviceFound' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onRndisDeviceFound", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnRndisDeviceFound_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void OnRndisDeviceFound (string p0, string p1)
		{
			const string __id = "onRndisDeviceFound.(Ljava/lang/String;Ljava/lang/String;)V";
			// Both strings become local references before the try so the finally can always delete
			// them.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for registerReceivers(Context).
		/// </summary>
		static Delegate GetRegisterReceivers_Landroid_content_Context_Handler ()
		{
			if (cb_registerReceivers_Landroid_content_Context_ == null)
				cb_registerReceivers_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterReceivers_Landroid_content_Context_);
			return cb_registerReceivers_Landroid_content_Context_;
		}

		static void n_RegisterReceivers_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterReceivers (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='registerReceivers' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("registerReceivers", "(Landroid/content/Context;)V", "GetRegisterReceivers_Landroid_content_Context_Handler")]
		public virtual unsafe void RegisterReceivers (global::Android.Content.Context p0)
		{
			const string __id = "registerReceivers.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Forwards the Context to Java registerReceivers. UnregisterReceivers, by
				// contrast, takes no argument.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for reset, taking no arguments.
		/// </summary>
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Reset ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public virtual unsafe void Reset ()
		{
			const string __id = "reset.()V";
			try {
				// No arguments and no result. Any Java exception surfaces as a managed exception.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for setFoundAvailableDeviceListener.
		/// </summary>
		static Delegate GetSetFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_Handler ()
		{
			if (cb_setFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_ == null)
				cb_setFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_);
			return cb_setFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_;
		}

		static void n_SetFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the listener handle as IFoundAvailableDeviceListener. For a Java object
			// without a managed peer, the interface's Register attribute names
			// IFoundAvailableDeviceListenerInvoker as the wrapper type.
			global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetFoundAvailableDeviceListener (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='setFoundAvailableDeviceListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.DeviceManager.FoundAvailableDeviceListener']]"
		[Register ("setFoundAvailableDeviceListener", "(Lch/alrinor/sdk/Devices/DeviceManager$FoundAvailableDeviceListener;)V", "GetSetFoundAvailableDeviceListener_Lch_alrinor_sdk_Devices_DeviceManager_FoundAvailableDeviceListener_Handler")]
		public virtual unsafe void SetFoundAvailableDeviceListener (global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener p0)
		{
			const string __id = "setFoundAvailableDeviceListener.(Lch/alrinor/sdk/Devices/DeviceManager$FoundAvailableDeviceListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is passed on as a Java null. The FoundAvailableDevice event's
				// remove path relies on this to clear the listener.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for stopFindingDevices.
		/// </summary>
		static Delegate GetStopFindingDevicesHandler ()
		{
			if (cb_stopFindingDevices == null)
				cb_stopFindingDevices = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopFindingDevices);
			return cb_stopFindingDevices;
		}

		static void n_StopFindingDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopFindingDevices ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='stopFindingDevices' and count(parameter)=0]"
		[Register ("stopFindingDevices", "()V", "GetStopFindingDevicesHandler")]
		public virtual unsafe void StopFindingDevices ()
		{
			const string __id = "stopFindingDevices.()V";
			try {
				// Forwards to Java with no arguments.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Connector for unregisterReceivers.
		/// </summary>
		static Delegate GetUnregisterReceiversHandler ()
		{
			if (cb_unregisterReceivers == null)
				cb_unregisterReceivers = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UnregisterReceivers);
			return cb_unregisterReceivers;
		}

		static void n_UnregisterReceivers (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Devices.DeviceManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterReceivers ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/method[@name='unregisterReceivers' and count(parameter)=0]"
		[Register ("unregisterReceivers", "()V", "GetUnregisterReceiversHandler")]
		public virtual unsafe void UnregisterReceivers ()
		{
			const string __id = "unregisterReceivers.()V";
			try {
				// Forwards to Java with no arguments, and no Context is needed.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}
		
		/// <summary>
		/// Event form of the found-device listener. The first subscription creates an implementor,
		/// installs it in Java through SetFoundAvailableDeviceListener and adds the handler. Later
		/// subscriptions reuse the implementor held in
		/// weak_implementor_SetFoundAvailableDeviceListener while it is still alive.
		/// </summary>
		public event global::System.EventHandler<global::CH.Alrinor.Sdk.Devices.DeviceManager.FoundAvailableDeviceEventArgs> FoundAvailableDevice {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener, global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor>(
						ref weak_implementor_SetFoundAvailableDeviceListener,
						__CreateIFoundAvailableDeviceListenerImplementor,
						SetFoundAvailableDeviceListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler. When __IsEmpty reports that no handlers are left, the Java
				// listener is cleared by passing null, so an empty implementor is not left
				// installed.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener, global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor>(
						ref weak_implementor_SetFoundAvailableDeviceListener,
						global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor.__IsEmpty,
						__v => SetFoundAvailableDeviceListener (null),
						__h => __h.Handler -= value);
			}
		}
		/// <summary>
		/// Held weakly, so this field alone does not keep the implementor alive. If the implementor
		/// has been collected, the next subscription creates and installs a new one.
		/// </summary>
		System.WeakReference weak_implementor_SetFoundAvailableDeviceListener;

		/// <summary>
		/// Factory used on first subscription. It passes this object, so every event is raised with
		/// this DeviceManager as sender.
		/// </summary>
		global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor __CreateIFoundAvailableDeviceListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor (this);
		}

		/// <summary>
		/// Same pattern as FoundAvailableDevice, except that installing and clearing go through the
		/// ErrorListener property. That means the setter path, including any subclass override of
		/// it, is used.
		/// </summary>
		public event global::System.EventHandler<global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs> Error {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor>(
						ref weak_implementor___SetErrorListener,
						__CreateIErrorListenerImplementor,
						__v => ErrorListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor>(
						ref weak_implementor___SetErrorListener,
						global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor.__IsEmpty,
						__v => ErrorListener = null,
						__h => __h.Handler -= value);
			}
		}
		/// <summary>
		/// Weak slot for the error implementor. It follows the same lifetime rule as the
		/// found-device slot.
		/// </summary>
		System.WeakReference weak_implementor___SetErrorListener;

		/// <summary>
		/// Creates the error implementor with this object as the event sender.
		/// </summary>
		global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor __CreateIErrorListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor (this);
		}
		
		/// <summary>
		/// Registered under the Java interface name, but only as a managed wrapper, since
		/// DoNotGenerateAcw stops a Java class from being produced for it. It presents a
		/// Java-implemented listener as IFoundAvailableDeviceListener.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/DeviceManager$FoundAvailableDeviceListener", DoNotGenerateAcw=true)]
		internal class IFoundAvailableDeviceListenerInvoker : global::Java.Lang.Object, IFoundAvailableDeviceListener {

			/// <summary>
			/// Separate table for the Java interface. Its class reference backs java_class_ref and
			/// the Validate check.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/DeviceManager$FoundAvailableDeviceListener", typeof (IFoundAvailableDeviceListenerInvoker));

			/// <summary>
			/// Handle of the interface class that Validate tests against.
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
				// Unlike in DeviceManager, this returns the per-instance class_ref, which is the
				// concrete class of the wrapped object rather than the interface.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's concrete class. It is created in the
			/// constructor, used for method ID lookups and deleted in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed view of a handle typed as the listener interface. The transfer
			/// argument decides whether the resulting wrapper owns the reference.
			/// </summary>
			public static IFoundAvailableDeviceListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IFoundAvailableDeviceListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor, so a handle whose object does not implement the
			/// Java interface is rejected with InvalidCastException before any wrapper takes it
			/// over. The message names the object's actual class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Devices.DeviceManager.FoundAvailableDeviceListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference before base disposal and then zeroes it. A second
			/// Dispose finds zero and skips the delete, so the same reference is never freed twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IFoundAvailableDeviceListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass gives a local reference. It is promoted to a global one so it
				// outlives the current JNI frame, and the local is deleted right away.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Connector cache for the interface method, filled once on first request.
			/// </summary>
			static Delegate cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the interface's Register attribute together with the invoker type. This
			/// lets the runtime bind managed implementations of the interface, such as
			/// IFoundAvailableDeviceListenerImplementor, to Java's onAvailableDeviceFound.
			/// </summary>
			static Delegate GetOnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_Handler ()
			{
				if (cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ == null)
					cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_);
				return cb_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
			}

			static void n_OnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// The receiver is resolved as the interface, so any managed implementation is
				// reached the same way.
				global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::CH.Alrinor.Sdk.Devices.Device p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnAvailableDeviceFound (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache, where zero means it has not been looked up yet.
			/// </summary>
			IntPtr id_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_;
			public unsafe void OnAvailableDeviceFound (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				// Looked up against the object's concrete class on the first call and reused after
				// that. A method ID stays valid while its class is loaded, and the global
				// class_ref keeps that class from being unloaded.
				if (id_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ == IntPtr.Zero)
					id_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_ = JNIEnv.GetMethodID (class_ref, "onAvailableDeviceFound", "(Lch/alrinor/sdk/Devices/Device;)V");
				JValue* __args = stackalloc JValue [1];
				// Calls through JNIEnv.CallVoidMethod with the cached ID rather than through
				// _members. A null device is passed as a Java null.
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_, __args);
			}

		}
		
		/// <summary>
		/// Carries the device reported by one onAvailableDeviceFound callback. P0 is read-only and
		/// is null if Java reported null.
		/// </summary>
		public class FoundAvailableDeviceEventArgs : global::System.EventArgs {

			public FoundAvailableDeviceEventArgs (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				this.p0 = p0;
			}

			public global::CH.Alrinor.Sdk.Devices.Device P0 {
				get { return p0; }
			}

			global::CH.Alrinor.Sdk.Devices.Device p0;
		}
		
		/// <summary>
		/// Registered under its own Java name without DoNotGenerateAcw, so a Java class exists for
		/// it. Its Java object is what gets installed as the listener, and Java's callbacks land in
		/// OnAvailableDeviceFound here.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Devices/DeviceManager_FoundAvailableDeviceListenerImplementor")]
		internal sealed class IFoundAvailableDeviceListenerImplementor : global::Java.Lang.Object, IFoundAvailableDeviceListener {
			/// <summary>
			/// Object passed as sender to every handler. The event factory sets it to the owning
			/// DeviceManager.
			/// </summary>
			object sender;

			/// <summary>
			/// Multicast delegate changed by the event's add and remove paths. Null means no
			/// subscribers, which is what __IsEmpty checks.
			/// </summary>
			public EventHandler<global::CH.Alrinor.Sdk.Devices.DeviceManager.FoundAvailableDeviceEventArgs> Handler;

			/// <summary>
			/// Passes a zero handle to the base, so no Java object exists yet when the body starts.
			/// </summary>
			public unsafe IFoundAvailableDeviceListenerImplementor (object sender)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero handle here means a Java object is already bound to this instance. In
				// that case no second one is created, and the rest of the body, including storing
				// sender, is skipped.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				// Creates the Java object with its no-argument constructor and binds its handle to
				// this instance before FinishCreateInstance runs the Java constructor. That way
				// the pairing is already in place if Java calls back during construction.
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Called from Java for each found device. With no handlers it does nothing. Otherwise
			/// it wraps the device in new event args and raises the event with the stored sender.
			/// </summary>
			public void OnAvailableDeviceFound (global::CH.Alrinor.Sdk.Devices.Device p0)
			{
				// Copies the delegate first, so an unsubscribe between the null check and the call
				// cannot make it call a null delegate.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::CH.Alrinor.Sdk.Devices.DeviceManager.FoundAvailableDeviceEventArgs (p0));
			}

			#pragma warning disable 0169
			/// <summary>
			/// Used by RemoveEventHandler to decide when to clear the Java listener. It
			/// dereferences value, so it must be given an existing implementor.
			/// </summary>
			internal static bool __IsEmpty (global::CH.Alrinor.Sdk.Devices.DeviceManager.IFoundAvailableDeviceListenerImplementor value)
			{
				return value.Handler == null;
			}
			#pragma warning restore 0169
		}
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/interface[@name='FoundAvailableDeviceListener']"
		
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/DeviceManager$FoundAvailableDeviceListener", "", "CH.Alrinor.Sdk.Devices.DeviceManager/IFoundAvailableDeviceListenerInvoker")]
		public interface IFoundAvailableDeviceListener : IJavaObject, IDisposable, IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='DeviceManager']/interface[@name='FoundAvailableDeviceListener']/method[@name='onAvailableDeviceFound' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device']]"
			[Register ("onAvailableDeviceFound", "(Lch/alrinor/sdk/Devices/Device;)V", "GetOnAvailableDeviceFound_Lch_alrinor_sdk_Devices_Device_Handler:CH.Alrinor.Sdk.Devices.DeviceManager/IFoundAvailableDeviceListenerInvoker, Disto.DistoApi.Binding")]
			void OnAvailableDeviceFound (global::CH.Alrinor.Sdk.Devices.Device p0);

		}
	}
}
