/*
 * Exposes a Java device base class to .NET as an abstract managed peer, so C# code can call its
 * Java methods and C# subclasses can override them. Calls from C# go through _members, which finds
 * each Java field or method by the name and JNI signature held in its __id string and invokes it.
 * Calls from Java into overridden members arrive through the static n_ handlers, which the runtime
 * finds through the handler names in the Register attributes. The protected properties read and
 * write the Java object's own fields, so device state, threads and handlers live in the Java
 * object. Java listener callbacks become .NET events through small implementor classes, nested
 * invoker classes let C# call Java objects that implement the nested callback interfaces, and the
 * nested enum wrappers expose the Java enum constants as static properties.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Devices
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device", DoNotGenerateAcw=true)]
	public abstract class Device : global::Java.Lang.Object, global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IBleReceivedDataListener, global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IConnectionListener, global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.IWifiReceivedDataListener, global::Java.IO.ISerializable
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='ID_SEPERATOR']"
		[Register ("ID_SEPERATOR")]
		public const string IdSeperator = "+++";
		// The following are fields from: ch.alrinor.sdk.Devices.Device

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='bleResponseHandler']"
		[Register ("bleResponseHandler")]
		protected global::Android.OS.Handler BleResponseHandler {
			// Each read asks the Java object for the field's current value. GetObjectValue returns
			// a JNI local reference, and TransferLocalRef lets GetObject wrap it and then release
			// that local reference, so reads in a loop don't pile up local references. Nothing is
			// cached on the managed side, so a value that Java code stores is seen on the very
			// next read.
			get {
				const string __id = "bleResponseHandler.Landroid/os/Handler;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// A write turns the managed Handler into a JNI local reference, stores it in the Java
			// field, and deletes the local reference in finally whether or not SetValue throws.
			// Afterwards the Java field holds its own reference to the object, so the managed
			// wrapper may be collected without the field being cleared. The write replaces
			// whatever Java code had put there.
			set {
				const string __id = "bleResponseHandler.Landroid/os/Handler;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='bleResponseThread']"
		[Register ("bleResponseThread")]
		protected global::Android.OS.HandlerThread BleResponseThread {
			// Same read path as BleResponseHandler, typed as HandlerThread. Reading the field
			// neither starts nor stops the thread it refers to; it only hands back a wrapper over
			// the Java thread object currently stored, or null when the field holds Java null.
			get {
				const string __id = "bleResponseThread.Landroid/os/HandlerThread;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.HandlerThread> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writing only changes which object the field points to. A thread stored there before
			// is not quit by this setter, so any shutdown of the old thread has to happen before
			// it is replaced.
			set {
				const string __id = "bleResponseThread.Landroid/os/HandlerThread;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='bluetoothDevice']"
		[Register ("bluetoothDevice")]
		protected global::Android.Bluetooth.BluetoothDevice BluetoothDevice {
			// The Bluetooth device is a Java object held in a Java field. The wrapper returned
			// here is a view of that object, so reads made between two writes refer to the same
			// Java instance even though each read goes through JNI again.
			get {
				const string __id = "bluetoothDevice.Landroid/bluetooth/BluetoothDevice;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The write goes straight to the protected Java field without calling any Java method,
			// so no Java code runs in response to the change. Anything that depends on the device
			// being set must read the field later rather than expect a notification.
			set {
				const string __id = "bluetoothDevice.Landroid/bluetooth/BluetoothDevice;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='commandHandler']"
		[Register ("commandHandler")]
		protected global::Android.OS.Handler CommandHandler {
			// Read the same way as the other Handler fields. Callers get whatever Handler object
			// the field holds, and a field holding Java null comes back as null, so check before
			// posting work to it.
			get {
				const string __id = "commandHandler.Landroid/os/Handler;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The local reference made from value lives only for this call. The try/finally
			// deletes it right after SetValue, because the Java field now keeps the Handler
			// reachable on its own.
			set {
				const string __id = "commandHandler.Landroid/os/Handler;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='commandThread']"
		[Register ("commandThread")]
		protected global::Android.OS.HandlerThread CommandThread {
			// Returns the Java HandlerThread paired with CommandHandler in the field list. Whether
			// the thread is running when read depends on the Java code that set it; this getter
			// performs no start or liveness check.
			get {
				const string __id = "commandThread.Landroid/os/HandlerThread;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.HandlerThread> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// A field write through JNI has no side effects beyond the store itself. Replacing
			// this thread does not rebind CommandHandler, which keeps whatever Looper it was built
			// on.
			set {
				const string __id = "commandThread.Landroid/os/HandlerThread;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='connectionHandler']"
		[Register ("connectionHandler")]
		protected global::Android.OS.Handler ConnectionHandler {
			// Every access repeats the field lookup through _members using the name and type
			// descriptor in __id. If the Java field were renamed or retyped, this lookup is what
			// would fail at run time, not compilation.
			get {
				const string __id = "connectionHandler.Landroid/os/Handler;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// As with the other object fields, the setter builds a local reference, stores it, and
			// releases it in finally. Assigning null stores a Java null, since a null value yields
			// no object reference to store.
			set {
				const string __id = "connectionHandler.Landroid/os/Handler;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='connectionListener']"
		[Register ("connectionListener")]
		public global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener? ConnectionListener {
			// Reads the Java field directly. After a handler is added to the Connection event,
			// this field typically holds the implementor object created for that event, because
			// the event's add accessor registers it through SetConnectionListener.
			get {
				const string __id = "connectionListener.Lch/alrinor/sdk/Devices/Device$ConnectionListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Assigning here writes the Java field without calling the Java setConnectionListener
			// method, so any logic inside that method is skipped. The weak reference kept for the
			// Connection event is not updated either, so the event and this field can disagree
			// afterwards.
			set {
				const string __id = "connectionListener.Lch/alrinor/sdk/Devices/Device$ConnectionListener;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='connectionManager']"
		[Register ("connectionManager")]
		protected global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? ConnectionManager {
			// Returns the Java object's connection manager field as a managed wrapper, or null
			// when the field is unset. Subclasses that override AssignConnectionManager can store
			// their choice here through the setter.
			get {
				const string __id = "connectionManager.Lch/alrinor/sdk/connection/BaseConnectionManager;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Storing a manager here does not subscribe this device to it. Device implements the
			// BaseConnectionManager listener interfaces, but registering as a listener is left to
			// the Java methods or overrides that use this field.
			set {
				const string __id = "connectionManager.Lch/alrinor/sdk/connection/BaseConnectionManager;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='connectionThread']"
		[Register ("connectionThread")]
		protected global::Android.OS.HandlerThread ConnectionThread {
			// Third of the HandlerThread fields. Like the others it is read fresh from Java on
			// each access, so two consecutive reads can return different threads if another thread
			// writes in between.
			get {
				const string __id = "connectionThread.Landroid/os/HandlerThread;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.HandlerThread> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The field is written with no synchronization on the managed side; concurrent writers
			// race the same way two Java threads writing a plain field would.
			set {
				const string __id = "connectionThread.Landroid/os/HandlerThread;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='context']"
		[Register ("context")]
		protected global::Android.Content.Context Context {
			// The Context passed to the public constructor is handed to the Java constructor.
			// Whether it is kept in this field is up to that constructor, so this getter shows
			// what the Java side actually stored.
			get {
				const string __id = "context.Landroid/content/Context;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Replacing the Context changes only this field. Receivers registered earlier through
			// RegisterReceivers were registered with whatever Context was in use at that time.
			set {
				const string __id = "context.Landroid/content/Context;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='deviceIP']"
		[Register ("deviceIP")]
		protected string? DeviceIP {
			// The Java field is a java.lang.String. JNIEnv.GetString copies its characters into a
			// .NET string and, through TransferLocalRef, releases the local reference returned by
			// the field read.
			get {
				const string __id = "deviceIP.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// JNIEnv.NewString makes a new Java string holding the characters of value; the field
			// stores that string, and the local reference to it is deleted in finally. The public
			// IP property reads through the Java getIP method instead, which may or may not return
			// this field.
			set {
				const string __id = "deviceIP.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='eventHandler']"
		[Register ("eventHandler")]
		protected global::Android.OS.Handler EventHandler {
			// One of several Handler fields the Java object keeps. Each is read independently, so
			// code that needs a handler and its thread together should read both after any writes
			// have settled.
			get {
				const string __id = "eventHandler.Landroid/os/Handler;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Stores the handler in the Java field exactly as the other Handler setters do; no
			// message already posted to a previous handler is moved or cancelled.
			set {
				const string __id = "eventHandler.Landroid/os/Handler;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='eventThread']"
		[Register ("eventThread")]
		protected global::Android.OS.HandlerThread EventThread {
			// Returns the thread object stored for events. It is typed as HandlerThread, so
			// callers can reach its Looper through the Android API once the thread has been
			// started by Java code.
			get {
				const string __id = "eventThread.Landroid/os/HandlerThread;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.HandlerThread> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Replacing this field does not affect EventHandler, which remains tied to the Looper
			// it was created with.
			set {
				const string __id = "eventThread.Landroid/os/HandlerThread;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='hasDistoServiceBeforeConnection']"
		[Register ("hasDistoServiceBeforeConnection")]
		protected bool HasDistoServiceBeforeConnection {
			// The descriptor ends in Z, the JNI code for boolean, so GetBooleanValue returns a
			// plain bool and no object reference is created or released.
			get {
				const string __id = "hasDistoServiceBeforeConnection.Z";
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			// SetValue with a bool needs no reference handling, which is why the finally block is
			// empty; the value is written straight into the Java field.
			set {
				const string __id = "hasDistoServiceBeforeConnection.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='modelName']"
		[Register ("modelName")]
		public string? ModelName {
			// Reads the Java field modelName directly. The Model property, by contrast, calls the
			// Java getModel method, which a subclass can override, so the two can return different
			// strings.
			get {
				const string __id = "modelName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writing creates a new Java string from value and stores it in the field, releasing
			// the local reference afterwards. Because this bypasses any Java setter, code that
			// derives other state from the model name does not run.
			set {
				const string __id = "modelName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='responseHandler']"
		[Register ("responseHandler")]
		protected global::Android.OS.Handler ResponseHandler {
			// Reads the Handler the Java object keeps for responses. OnResponseReceived and
			// SaveResponseData are the callbacks with matching names, but which thread they run on
			// is decided by the Java code, not by this getter.
			get {
				const string __id = "responseHandler.Landroid/os/Handler;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Same write pattern as the other object fields: local reference in, field store,
			// local reference released in finally.
			set {
				const string __id = "responseHandler.Landroid/os/Handler;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='responseHelper']"
		[Register ("responseHelper")]
		protected global::CH.Alrinor.Sdk.Devices.ResponseHelper? ResponseHelper {
			// Wraps the Java ResponseHelper object stored in this field, or returns null if none
			// is stored. The wrapper type comes from the type parameter passed to GetObject.
			get {
				const string __id = "responseHelper.Lch/alrinor/sdk/Devices/ResponseHelper;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.ResponseHelper> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Storing a helper only replaces the field. Anything the previous helper was holding
			// stays with that Java object.
			set {
				const string __id = "responseHelper.Lch/alrinor/sdk/Devices/ResponseHelper;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='responseThread']"
		[Register ("responseThread")]
		protected global::Android.OS.HandlerThread ResponseThread {
			// The thread field paired with ResponseHandler. Reads always reflect the Java field at
			// the moment of the call.
			get {
				const string __id = "responseThread.Landroid/os/HandlerThread;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.HandlerThread> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// No thread is started or stopped here; the setter only changes the reference the
			// field holds.
			set {
				const string __id = "responseThread.Landroid/os/HandlerThread;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/field[@name='waitingForBleResponsesTime']"
		[Register ("waitingForBleResponsesTime")]
		protected int WaitingForBleResponsesTime {
			get {
				const string __id = "waitingForBleResponsesTime.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			// The value is written as a Java int. A C# int maps one to one onto it, so any value
			// in the int range can be stored without conversion.
			set {
				const string __id = "waitingForBleResponsesTime.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Member table for the Java class named in the string. Every field read, method call and
		/// constructor call in this class goes through it by passing an __id of the form
		/// name.descriptor; it resolves the matching JNI field or method and keeps the result for
		/// later calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device", typeof (Device));

		/// <summary>
		/// Handle to the Java class object itself. It is internal so other bindings in the same
		/// assembly can pass it to JNI calls that need the class, for example instance-of checks.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared _members lets helpers in the Java.Lang.Object base, and managed
		/// subclasses, reach the same member table instead of building their own.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and the managed type this binding
		/// was made for, so base-class helpers can tell a plain Device wrapper apart from a managed
		/// subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// When the runtime type of the instance differs from this type, the InvokeVirtual calls
		/// below call the Java method non-virtually on this class. That stops a managed override
		/// which calls base from being sent back into itself through the Java side.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether
		/// this wrapper takes over the passed reference or must leave it with the caller.
		/// </summary>
		protected Device (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/constructor[@name='Device' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='ch.alrinor.sdk.Types.ConnectionType']]"
		[Register (".ctor", "(Landroid/content/Context;Lch/alrinor/sdk/Types$ConnectionType;)V", "")]
		public unsafe Device (global::Android.Content.Context? p0, global::CH.Alrinor.Sdk.Types.ConnectionType? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The constructor is found by this JNI descriptor alone: one Context and one
			// ConnectionType argument, returning void.
			const string __id = "(Landroid/content/Context;Lch/alrinor/sdk/Types$ConnectionType;)V";

			// A non-zero Handle here means the Java side created the object first and is now
			// building its managed peer. Returning early keeps one Java object per managed object
			// instead of allocating a second one.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Arguments are passed as raw JNI handles in a stack buffer; a null managed
				// argument becomes IntPtr.Zero, which the Java constructor receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Passing the runtime type rather than typeof(Device) makes a managed subclass get
				// an instance of its own Java class. That matters here because Device is abstract
				// and only a concrete subclass can be instantiated.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The handle is attached before the Java constructor runs in FinishCreateInstance,
				// so that if the Java constructor calls an overridden method, the call can find
				// this managed object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Only the raw handles of p0 and p1 were copied into the argument buffer.
				// KeepAlive stops the garbage collector from finalizing their wrappers, and
				// releasing their references, before the Java constructor has returned.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached marshaling delegate for the Java getAllCharacteristics call. It is static, so one
		/// delegate serves every instance of every subclass.
		/// </summary>
		static Delegate? cb_getAllCharacteristics;
#pragma warning disable 0169
		/// <summary>
		/// This method is the one named in the Register attribute on AllCharacteristics. The
		/// runtime calls it when it binds the Java method to managed code for a subclass that
		/// overrides the property; ??= builds the delegate on the first call only.
		/// </summary>
		static Delegate GetGetAllCharacteristicsHandler () => cb_getAllCharacteristics ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAllCharacteristics));

		/// <summary>
		/// Entry point for Java calling getAllCharacteristics on an overriding subclass.
		/// DoNotTransfer is used because the reference to the Java object belongs to the JNI call
		/// frame; the returned list is turned into a java.util.List local reference, which the Java
		/// caller then owns.
		/// </summary>
		static IntPtr n_GetAllCharacteristics (IntPtr jnienv, IntPtr native__this) => global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AllCharacteristics);
#pragma warning restore 0169

		static Delegate? cb_getAvailableFirmwareUpdate;
#pragma warning disable 0169
		static Delegate GetGetAvailableFirmwareUpdateHandler () => cb_getAvailableFirmwareUpdate ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAvailableFirmwareUpdate));

		/// <summary>
		/// The firmware update object returned by the managed property is turned into a local
		/// reference for the Java caller; a null result becomes a Java null.
		/// </summary>
		static IntPtr n_GetAvailableFirmwareUpdate (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AvailableFirmwareUpdate);
#pragma warning restore 0169

		static Delegate? cb_getConnectionType;
#pragma warning disable 0169
		static Delegate GetGetConnectionTypeHandler () => cb_getConnectionType ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetConnectionType));

		/// <summary>
		/// Forwards a Java getConnectionType call to the managed ConnectionType property so that
		/// overrides of that property are seen by Java code too.
		/// </summary>
		static IntPtr n_GetConnectionType (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ConnectionType);
#pragma warning restore 0169

		static Delegate? cb_getDeviceID;
#pragma warning disable 0169
		static Delegate GetGetDeviceIDHandler () => cb_getDeviceID ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDeviceID));

		/// <summary>
		/// The managed string is copied into a new Java string with NewString, and that local
		/// reference is the return value handed back to Java.
		/// </summary>
		static IntPtr n_GetDeviceID (IntPtr jnienv, IntPtr native__this) => JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeviceID);
#pragma warning restore 0169

		static Delegate? cb_getDeviceName;
#pragma warning disable 0169
		static Delegate GetGetDeviceNameHandler () => cb_getDeviceName ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDeviceName));

		/// <summary>
		/// Same string path as DeviceID, for the device name.
		/// </summary>
		static IntPtr n_GetDeviceName (IntPtr jnienv, IntPtr native__this) => JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeviceName);
#pragma warning restore 0169

		static Delegate? cb_getDeviceType;
#pragma warning disable 0169
		static Delegate GetGetDeviceTypeHandler () => cb_getDeviceType ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDeviceType));

		/// <summary>
		/// Returns the managed DeviceType wrapper's Java handle as a new local reference for the
		/// Java caller.
		/// </summary>
		static IntPtr n_GetDeviceType (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeviceType);
#pragma warning restore 0169

		static Delegate? cb_getErrorListener;
#pragma warning disable 0169
		static Delegate GetGetErrorListenerHandler () => cb_getErrorListener ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetErrorListener));

		/// <summary>
		/// Routes Java getErrorListener to the managed ErrorListener getter, so a subclass
		/// overriding the getter controls what Java code sees as well.
		/// </summary>
		static IntPtr n_GetErrorListener (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ErrorListener);
#pragma warning restore 0169

		static Delegate? cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_;
#pragma warning disable 0169
		static Delegate GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler () => cb_setErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_));

		/// <summary>
		/// Java setErrorListener arrives here and is applied through the managed ErrorListener
		/// setter. The incoming listener is wrapped without taking its reference, since the JNI
		/// frame owns it.
		/// </summary>
		static void n_SetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ErrorListener = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_getIP;
#pragma warning disable 0169
		static Delegate GetGetIPHandler () => cb_getIP ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetIP));

		/// <summary>
		/// Java getIP calls are answered by the managed IP property, with the result copied into a
		/// new Java string.
		/// </summary>
		static IntPtr n_GetIP (IntPtr jnienv, IntPtr native__this) => JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IP);
#pragma warning restore 0169

		static Delegate? cb_isBleOperationInProgress;
#pragma warning disable 0169
		static Delegate GetIsBleOperationInProgressHandler () => cb_isBleOperationInProgress ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsBleOperationInProgress));

		/// <summary>
		/// A Java boolean is returned as a bool directly; no reference conversion is needed for
		/// primitive results.
		/// </summary>
		static bool n_IsBleOperationInProgress (IntPtr jnienv, IntPtr native__this) => global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsBleOperationInProgress;
#pragma warning restore 0169

		static Delegate? cb_isInUpdateMode;
#pragma warning disable 0169
		static Delegate GetIsInUpdateModeHandler () => cb_isInUpdateMode ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsInUpdateMode));

		/// <summary>
		/// Forwards isInUpdateMode from Java to the managed IsInUpdateMode property.
		/// </summary>
		static bool n_IsInUpdateMode (IntPtr jnienv, IntPtr native__this) => global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsInUpdateMode;
#pragma warning restore 0169

		static Delegate? cb_getModel;
#pragma warning disable 0169
		static Delegate GetGetModelHandler () => cb_getModel ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetModel));

		/// <summary>
		/// The Model getter result is copied into a Java string for the caller.
		/// </summary>
		static IntPtr n_GetModel (IntPtr jnienv, IntPtr native__this) => JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Model);
#pragma warning restore 0169

		static Delegate? cb_getModelValue;
#pragma warning disable 0169
		static Delegate GetGetModelValueHandler () => cb_getModelValue ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetModelValue));

		/// <summary>
		/// ModelValue is abstract, so this path always runs the subclass's implementation; there is
		/// no Java body to fall back to.
		/// </summary>
		static bool n_GetModelValue (IntPtr jnienv, IntPtr native__this) => global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ModelValue;
#pragma warning restore 0169

		static Delegate? cb_getReinstallFirmware;
#pragma warning disable 0169
		static Delegate GetGetReinstallFirmwareHandler () => cb_getReinstallFirmware ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetReinstallFirmware));

		/// <summary>
		/// Wraps the firmware object returned by the managed ReinstallFirmware property into a
		/// local reference for Java.
		/// </summary>
		static IntPtr n_GetReinstallFirmware (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ReinstallFirmware);
#pragma warning restore 0169

		static Delegate? cb_getTIMEOUT_LONG;
#pragma warning disable 0169
		static Delegate GetGetTIMEOUT_LONGHandler () => cb_getTIMEOUT_LONG ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_J (n_GetTIMEOUT_LONG));

		/// <summary>
		/// A Java long maps onto a C# long, so the value from the managed TIMEOUT_LONG property is
		/// returned unchanged.
		/// </summary>
		static long n_GetTIMEOUT_LONG (IntPtr jnienv, IntPtr native__this) => global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).TIMEOUT_LONG;
#pragma warning restore 0169

		static Delegate? cb_getTIMEOUT_NORMAL;
#pragma warning disable 0169
		static Delegate GetGetTIMEOUT_NORMALHandler () => cb_getTIMEOUT_NORMAL ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_J (n_GetTIMEOUT_NORMAL));

		/// <summary>
		/// Same as TIMEOUT_LONG, for TIMEOUT_NORMAL; both are instance properties, so a subclass
		/// may return different values per instance.
		/// </summary>
		static long n_GetTIMEOUT_NORMAL (IntPtr jnienv, IntPtr native__this) => global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).TIMEOUT_NORMAL;
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='assignConnectionManager' and count(parameter)=0]"
		[Register ("assignConnectionManager", "()V", "GetAssignConnectionManagerHandler")]
		protected abstract void AssignConnectionManager ();

		/// <summary>
		/// AssignConnectionManager is abstract and protected, so calls from Java land only through
		/// this cached delegate into the subclass override.
		/// </summary>
		static Delegate? cb_assignConnectionManager;
#pragma warning disable 0169
		static Delegate GetAssignConnectionManagerHandler () => cb_assignConnectionManager ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_AssignConnectionManager));

		/// <summary>
		/// Java code calling assignConnectionManager on a managed subclass reaches the override
		/// through here. The method has no managed body of its own, so every concrete subclass must
		/// supply one.
		/// </summary>
		static void n_AssignConnectionManager (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AssignConnectionManager ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='connect' and count(parameter)=0]"
		[Register ("connect", "()V", "GetConnectHandler")]
		public abstract void Connect ();

		static Delegate? cb_connect;
#pragma warning disable 0169
		static Delegate GetConnectHandler () => cb_connect ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Connect));

		/// <summary>
		/// Connect is abstract; Java calls to connect end up in the subclass's managed Connect
		/// through this handler.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Connect ();
		}
#pragma warning restore 0169

		static Delegate? cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_;
#pragma warning disable 0169
		static Delegate GetConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_Handler () => cb_connectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_ConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_));

		/// <summary>
		/// The LiveImageSpeed argument arrives as a Java enum reference and is wrapped as the
		/// managed enum class before the override is called.
		/// </summary>
		static void n_ConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConnectLiveChannel (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='connectLiveChannel' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.LiveImageSpeed']]"
		[Register ("connectLiveChannel", "(Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;)V", "GetConnectLiveChannel_Lch_alrinor_sdk_Devices_Device_LiveImageSpeed_Handler")]
		public virtual unsafe void ConnectLiveChannel (global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? p0)
		{
			// The Java method is found by name and descriptor; the enum constant is passed as its
			// object handle, and a null speed is passed as Java null.
			const string __id = "connectLiveChannel.(Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler () => cb_disconnect ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Disconnect));

		/// <summary>
		/// Java calls to disconnect on an overriding subclass come back into the managed Disconnect
		/// here.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual unsafe void Disconnect ()
		{
			// With no arguments, null is passed as the argument buffer; the empty finally exists
			// because there is nothing to release.
			const string __id = "disconnect.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_disconnectLiveChannel;
#pragma warning disable 0169
		static Delegate GetDisconnectLiveChannelHandler () => cb_disconnectLiveChannel ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_DisconnectLiveChannel));

		/// <summary>
		/// Routes Java disconnectLiveChannel into the managed method so overrides apply to calls
		/// made from Java.
		/// </summary>
		static void n_DisconnectLiveChannel (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectLiveChannel ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='disconnectLiveChannel' and count(parameter)=0]"
		[Register ("disconnectLiveChannel", "()V", "GetDisconnectLiveChannelHandler")]
		public virtual unsafe void DisconnectLiveChannel ()
		{
			// Calls the Java disconnectLiveChannel with no arguments; the virtual or non-virtual
			// choice is made from the instance's type as described at ThresholdType.
			const string __id = "disconnectLiveChannel.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_getAvailableCommands;
#pragma warning disable 0169
		static Delegate GetGetAvailableCommandsHandler () => cb_getAvailableCommands ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAvailableCommands));

		/// <summary>
		/// GetAvailableCommands returns a managed string array, and NewArray builds a Java String
		/// array from it for the Java caller.
		/// </summary>
		static IntPtr n_GetAvailableCommands (IntPtr jnienv, IntPtr native__this) => JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetAvailableCommands ());
#pragma warning restore 0169

		static Delegate? cb_getConnectionState;
#pragma warning disable 0169
		static Delegate GetGetConnectionStateHandler () => cb_getConnectionState ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetConnectionState));

		/// <summary>
		/// The ConnectionState returned by the managed method is passed back to Java as a local
		/// reference to the enum constant.
		/// </summary>
		static IntPtr n_GetConnectionState (IntPtr jnienv, IntPtr native__this) => JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetConnectionState ());
#pragma warning restore 0169

		static Delegate? cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
		static Delegate GetOnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler () => cb_onBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_OnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_));

		/// <summary>
		/// Both arguments are wrapped without taking ownership, then passed to the managed
		/// OnBleDataReceived, so an override sees Java callbacks as ordinary method calls.
		/// </summary>
		static void n_OnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnBleDataReceived (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onBleDataReceived' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData'] and parameter[2][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject']]"
		[Register ("onBleDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetOnBleDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler")]
		public virtual unsafe void OnBleDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
		{
			// Calls the Java onBleDataReceived with the received data and error object; either may
			// be null, passed as Java null.
			const string __id = "onBleDataReceived.(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				// Both wrappers are kept alive until the Java call returns, because only their raw
				// handles were placed in the argument buffer.
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
#pragma warning disable 0169
		static Delegate GetOnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler () => cb_onConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_));

		/// <summary>
		/// OnConnected is abstract here, so when a connection manager reports a connection to this
		/// device, this handler is the only route into the subclass.
		/// </summary>
		static void n_OnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnected (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onConnected' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.connection.BaseConnectionManager']]"
		[Register ("onConnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V", "GetOnConnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler")]
		public abstract void OnConnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0);

		static Delegate? cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_;
#pragma warning disable 0169
		static Delegate GetOnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler () => cb_onDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_));

		/// <summary>
		/// The connection manager passed by Java is wrapped and handed to the managed
		/// OnDisconnected, which subclasses can override.
		/// </summary>
		static void n_OnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnected (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onDisconnected' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.connection.BaseConnectionManager']]"
		[Register ("onDisconnected", "(Lch/alrinor/sdk/connection/BaseConnectionManager;)V", "GetOnDisconnected_Lch_alrinor_sdk_connection_BaseConnectionManager_Handler")]
		public virtual unsafe void OnDisconnected (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager? p0)
		{
			// Invokes the Java onDisconnected with the manager that reported it; a null manager is
			// passed through as Java null.
			const string __id = "onDisconnected.(Lch/alrinor/sdk/connection/BaseConnectionManager;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_;
#pragma warning disable 0169
		static Delegate GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler () => cb_onError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_));

		/// <summary>
		/// Device itself implements IErrorListener, so Java error reports reach it here with both
		/// the error object and the Device the error came from, which need not be this instance.
		/// </summary>
		static void n_OnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device']]"
		[Register ("onError", "(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V", "GetOnError_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Lch_alrinor_sdk_Devices_Device_Handler")]
		public virtual unsafe void OnError (global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p0, global::CH.Alrinor.Sdk.Devices.Device? p1)
		{
			// Calls the Java onError on this device, passing the error and the source device as
			// handles.
			const string __id = "onError.(Lch/alrinor/sdk/ErrorHandling/ErrorObject;Lch/alrinor/sdk/Devices/Device;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
#pragma warning disable 0169
		static Delegate GetOnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler () => cb_onEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_));

		/// <summary>
		/// Event data from Java is wrapped as ReceivedData and passed to the managed
		/// OnEventDataReceived.
		/// </summary>
		static void n_OnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnEventDataReceived (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onEventDataReceived' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData']]"
		[Register ("onEventDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnEventDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler")]
		public virtual unsafe void OnEventDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
		{
			// Calls Java onEventDataReceived with one data argument; the KeepAlive in finally
			// guards that argument during the call.
			const string __id = "onEventDataReceived.(Lch/alrinor/sdk/commands/ReceivedData;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_;
#pragma warning disable 0169
		static Delegate GetOnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler () => cb_onLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_));

		/// <summary>
		/// Live image data from Java arrives here and goes to the managed OnLiveImageDataReceived.
		/// </summary>
		static void n_OnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnLiveImageDataReceived (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onLiveImageDataReceived' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData']]"
		[Register ("onLiveImageDataReceived", "(Lch/alrinor/sdk/commands/ReceivedData;)V", "GetOnLiveImageDataReceived_Lch_alrinor_sdk_commands_ReceivedData_Handler")]
		public virtual unsafe void OnLiveImageDataReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0)
		{
			// Invokes the Java onLiveImageDataReceived; like the other callbacks, a managed
			// override calling base reaches the Java body non-virtually.
			const string __id = "onLiveImageDataReceived.(Lch/alrinor/sdk/commands/ReceivedData;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
		static Delegate GetOnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler () => cb_onResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_OnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_));

		/// <summary>
		/// Routes Java onResponseReceived, with its data and error object, into the managed method.
		/// </summary>
		static void n_OnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnResponseReceived (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='onResponseReceived' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData'] and parameter[2][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject']]"
		[Register ("onResponseReceived", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetOnResponseReceived_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler")]
		public virtual unsafe void OnResponseReceived (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
		{
			// Two-argument call; each argument is turned into a handle, with null becoming Java
			// null, before the Java method is invoked.
			const string __id = "onResponseReceived.(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		static Delegate GetPauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler () => cb_pauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_PauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_));

		/// <summary>
		/// The callback argument is returned as whatever managed object stands for that Java
		/// object: the managed implementation when it came from .NET, otherwise an
		/// IBTConnectionCallbackInvoker that calls back into Java.
		/// </summary>
		static void n_PauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PauseBTConnection (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='pauseBTConnection' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.BTConnectionCallback']]"
		[Register ("pauseBTConnection", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetPauseBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void PauseBTConnection (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0)
		{
			// Passes the callback to Java pauseBTConnection. When and whether OnFinished is called
			// on it is decided by the Java code.
			const string __id = "pauseBTConnection.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_processCommand_Lch_alrinor_sdk_commands_Command_J;
#pragma warning disable 0169
		static Delegate GetProcessCommand_Lch_alrinor_sdk_commands_Command_JHandler () => cb_processCommand_Lch_alrinor_sdk_commands_Command_J ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLJ_L (n_ProcessCommand_Lch_alrinor_sdk_commands_Command_J));

		/// <summary>
		/// The long argument arrives as a primitive and is passed on unchanged; the Response from
		/// the managed method is returned to Java as a new local reference.
		/// </summary>
		static IntPtr n_ProcessCommand_Lch_alrinor_sdk_commands_Command_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Command> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ProcessCommand (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='processCommand' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.Command'] and parameter[2][@type='long']]"
		[Register ("processCommand", "(Lch/alrinor/sdk/commands/Command;J)Lch/alrinor/sdk/commands/response/Response;", "GetProcessCommand_Lch_alrinor_sdk_commands_Command_JHandler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.Response ProcessCommand (global::CH.Alrinor.Sdk.Commands.Command? p0, long p1)
		{
			// The descriptor fixes both argument types and the Response return type; the Java
			// method must match it exactly for the lookup to succeed.
			const string __id = "processCommand.(Lch/alrinor/sdk/commands/Command;J)Lch/alrinor/sdk/commands/response/Response;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The Java method returns a local reference, which TransferLocalRef hands to the
				// new Response wrapper so it is released once wrapped.
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_readAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		static Delegate GetReadAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler () => cb_readAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_ReadAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_));

		/// <summary>
		/// The callback from Java is wrapped and passed to the managed ReadAllBleCharacteristics.
		/// </summary>
		static void n_ReadAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ReadAllBleCharacteristics (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='readAllBleCharacteristics' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.BTConnectionCallback']]"
		[Register ("readAllBleCharacteristics", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetReadAllBleCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void ReadAllBleCharacteristics (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0)
		{
			// Invokes Java readAllBleCharacteristics with the callback's handle; a null callback
			// is passed as Java null.
			const string __id = "readAllBleCharacteristics.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_registerReceivers;
#pragma warning disable 0169
		static Delegate GetRegisterReceiversHandler () => cb_registerReceivers ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_RegisterReceivers));

		/// <summary>
		/// RegisterReceivers is abstract, so Java calls reach the subclass implementation only
		/// through this handler.
		/// </summary>
		static void n_RegisterReceivers (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RegisterReceivers ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='registerReceivers' and count(parameter)=0]"
		[Register ("registerReceivers", "()V", "GetRegisterReceiversHandler")]
		public abstract void RegisterReceivers ();

		static Delegate? cb_saveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_;
#pragma warning disable 0169
		static Delegate GetSaveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler () => cb_saveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_SaveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_));

		/// <summary>
		/// Forwards Java saveResponseData with its data and error arguments to the managed method.
		/// </summary>
		static void n_SaveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.ReceivedData> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SaveResponseData (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='saveResponseData' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.commands.ReceivedData'] and parameter[2][@type='ch.alrinor.sdk.ErrorHandling.ErrorObject']]"
		[Register ("saveResponseData", "(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V", "GetSaveResponseData_Lch_alrinor_sdk_commands_ReceivedData_Lch_alrinor_sdk_ErrorHandling_ErrorObject_Handler")]
		public virtual unsafe void SaveResponseData (global::CH.Alrinor.Sdk.Commands.ReceivedData? p0, global::CH.Alrinor.Sdk.ErrorHandling.ErrorObject? p1)
		{
			// Calls Java saveResponseData; both arguments stay alive until the call returns
			// because of the KeepAlive calls.
			const string __id = "saveResponseData.(Lch/alrinor/sdk/commands/ReceivedData;Lch/alrinor/sdk/ErrorHandling/ErrorObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_sendCommand_Lch_alrinor_sdk_Types_Commands_;
#pragma warning disable 0169
		static Delegate GetSendCommand_Lch_alrinor_sdk_Types_Commands_Handler () => cb_sendCommand_Lch_alrinor_sdk_Types_Commands_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_SendCommand_Lch_alrinor_sdk_Types_Commands_));

		/// <summary>
		/// This SendCommand overload is abstract. The Commands argument from Java is wrapped, the
		/// override runs, and its Response goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_SendCommand_Lch_alrinor_sdk_Types_Commands_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCommand (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;)Lch/alrinor/sdk/commands/response/Response;", "GetSendCommand_Lch_alrinor_sdk_Types_Commands_Handler")]
		public abstract global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0);

		static Delegate? cb_sendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_Handler () => cb_sendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_L (n_SendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_));

		/// <summary>
		/// The java.util.List argument is wrapped as an IList&lt;string&gt; without taking
		/// ownership, because the reference belongs to the JNI call frame; the abstract override
		/// receives that wrapper.
		/// </summary>
		static IntPtr n_SendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCommand (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommand' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Types.Commands'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;Ljava/util/List;)Lch/alrinor/sdk/commands/response/Response;", "GetSendCommand_Lch_alrinor_sdk_Types_Commands_Ljava_util_List_Handler")]
		public abstract global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0, global::System.Collections.Generic.IList<string>? p1);

		static Delegate? cb_sendCommand_Lch_alrinor_sdk_Types_Commands_J;
#pragma warning disable 0169
		static Delegate GetSendCommand_Lch_alrinor_sdk_Types_Commands_JHandler () => cb_sendCommand_Lch_alrinor_sdk_Types_Commands_J ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLJ_L (n_SendCommand_Lch_alrinor_sdk_Types_Commands_J));

		/// <summary>
		/// Overload with a long second argument; the primitive passes through unchanged to the
		/// managed override.
		/// </summary>
		static IntPtr n_SendCommand_Lch_alrinor_sdk_Types_Commands_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCommand (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommand' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Types.Commands'] and parameter[2][@type='long']]"
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;J)Lch/alrinor/sdk/commands/response/Response;", "GetSendCommand_Lch_alrinor_sdk_Types_Commands_JHandler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0, long p1)
		{
			// Calls the Java sendCommand(Commands, long) and wraps its Response; the long needs no
			// KeepAlive, being a plain value.
			const string __id = "sendCommand.(Lch/alrinor/sdk/Types$Commands;J)Lch/alrinor/sdk/commands/response/Response;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_sendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_;
#pragma warning disable 0169
		static Delegate GetSendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_Handler () => cb_sendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLJL_L (n_SendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_));

		/// <summary>
		/// Three-argument form: the command is wrapped as an object, the long passes through, and
		/// the string list is wrapped without taking ownership before the managed override is
		/// called.
		/// </summary>
		static IntPtr n_SendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.Commands> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p2 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p2, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCommand (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommand' and count(parameter)=3 and parameter[1][@type='ch.alrinor.sdk.Types.Commands'] and parameter[2][@type='long'] and parameter[3][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register ("sendCommand", "(Lch/alrinor/sdk/Types$Commands;JLjava/util/List;)Lch/alrinor/sdk/commands/response/Response;", "GetSendCommand_Lch_alrinor_sdk_Types_Commands_JLjava_util_List_Handler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (global::CH.Alrinor.Sdk.Types.Commands? p0, long p1, global::System.Collections.Generic.IList<string>? p2)
		{
			// The descriptor has J between the two object types, so the long is the second
			// argument and the list the third.
			const string __id = "sendCommand.(Lch/alrinor/sdk/Types$Commands;JLjava/util/List;)Lch/alrinor/sdk/commands/response/Response;";
			// The managed list is turned into a JNI local reference to a java.util.List before the
			// call, because Java needs a Java list object, not a .NET one.
			IntPtr native_p2 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The list reference made above is deleted whether or not the call throws; the
				// Response was already wrapped, so deleting it here does not affect the result.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		static Delegate? cb_sendCommand_Ljava_lang_String_J;
#pragma warning disable 0169
		static Delegate GetSendCommand_Ljava_lang_String_JHandler () => cb_sendCommand_Ljava_lang_String_J ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLJ_L (n_SendCommand_Ljava_lang_String_J));

		/// <summary>
		/// The string from Java is copied into a .NET string. The null-forgiving mark only quiets
		/// the compiler: a Java null still arrives as null at the abstract override.
		/// </summary>
		static IntPtr n_SendCommand_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCommand (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommand' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("sendCommand", "(Ljava/lang/String;J)Lch/alrinor/sdk/commands/response/Response;", "GetSendCommand_Ljava_lang_String_JHandler")]
		public abstract global::CH.Alrinor.Sdk.Commands.Response.Response SendCommand (string p0, long p1);

		static Delegate? cb_sendCommandMotorPositionAbsolute_DDZ;
#pragma warning disable 0169
		static Delegate GetSendCommandMotorPositionAbsolute_DDZHandler () => cb_sendCommandMotorPositionAbsolute_DDZ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPDDZ_V (n_SendCommandMotorPositionAbsolute_DDZ));

		/// <summary>
		/// Two doubles and a bool arrive as primitives and go straight to the managed method, so
		/// there are no references to wrap.
		/// </summary>
		static void n_SendCommandMotorPositionAbsolute_DDZ (IntPtr jnienv, IntPtr native__this, double p0, double p1, bool p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMotorPositionAbsolute (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMotorPositionAbsolute' and count(parameter)=3 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='boolean']]"
		[Register ("sendCommandMotorPositionAbsolute", "(DDZ)V", "GetSendCommandMotorPositionAbsolute_DDZHandler")]
		public virtual unsafe void SendCommandMotorPositionAbsolute (double p0, double p1, bool p2)
		{
			// Primitive arguments only, so nothing needs KeepAlive and the finally block is empty.
			const string __id = "sendCommandMotorPositionAbsolute.(DDZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandMotorPositionRelative_DDZ;
#pragma warning disable 0169
		static Delegate GetSendCommandMotorPositionRelative_DDZHandler () => cb_sendCommandMotorPositionRelative_DDZ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPDDZ_V (n_SendCommandMotorPositionRelative_DDZ));

		/// <summary>
		/// Relative-position counterpart of the absolute handler above, with the same primitive
		/// argument path.
		/// </summary>
		static void n_SendCommandMotorPositionRelative_DDZ (IntPtr jnienv, IntPtr native__this, double p0, double p1, bool p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMotorPositionRelative (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMotorPositionRelative' and count(parameter)=3 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='boolean']]"
		[Register ("sendCommandMotorPositionRelative", "(DDZ)V", "GetSendCommandMotorPositionRelative_DDZHandler")]
		public virtual unsafe void SendCommandMotorPositionRelative (double p0, double p1, bool p2)
		{
			// The JNI descriptor (DDZ)V is two doubles and a boolean; argument order in the buffer
			// must follow it.
			const string __id = "sendCommandMotorPositionRelative.(DDZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandMoveMotorDown_I;
#pragma warning disable 0169
		static Delegate GetSendCommandMoveMotorDown_IHandler () => cb_sendCommandMoveMotorDown_I ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SendCommandMoveMotorDown_I));

		/// <summary>
		/// The int argument is passed unchanged to the managed SendCommandMoveMotorDown.
		/// </summary>
		static void n_SendCommandMoveMotorDown_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMoveMotorDown (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMoveMotorDown' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("sendCommandMoveMotorDown", "(I)V", "GetSendCommandMoveMotorDown_IHandler")]
		public virtual unsafe void SendCommandMoveMotorDown (int p0)
		{
			// Calls Java with a single int argument; what range of values the Java method accepts
			// is not checked on this side.
			const string __id = "sendCommandMoveMotorDown.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandMoveMotorLeft_I;
#pragma warning disable 0169
		static Delegate GetSendCommandMoveMotorLeft_IHandler () => cb_sendCommandMoveMotorLeft_I ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SendCommandMoveMotorLeft_I));

		/// <summary>
		/// Same single-int path as MoveMotorDown, for the left direction.
		/// </summary>
		static void n_SendCommandMoveMotorLeft_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMoveMotorLeft (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMoveMotorLeft' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("sendCommandMoveMotorLeft", "(I)V", "GetSendCommandMoveMotorLeft_IHandler")]
		public virtual unsafe void SendCommandMoveMotorLeft (int p0)
		{
			// Passes the int through to Java unchanged; no range or sign check is done on the
			// managed side.
			const string __id = "sendCommandMoveMotorLeft.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandMoveMotorRight_I;
#pragma warning disable 0169
		static Delegate GetSendCommandMoveMotorRight_IHandler () => cb_sendCommandMoveMotorRight_I ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SendCommandMoveMotorRight_I));

		/// <summary>
		/// Forwards Java calls for the right direction into the managed method.
		/// </summary>
		static void n_SendCommandMoveMotorRight_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMoveMotorRight (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMoveMotorRight' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("sendCommandMoveMotorRight", "(I)V", "GetSendCommandMoveMotorRight_IHandler")]
		public virtual unsafe void SendCommandMoveMotorRight (int p0)
		{
			// Single int argument, primitive, no reference handling.
			const string __id = "sendCommandMoveMotorRight.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandMoveMotorUp_I;
#pragma warning disable 0169
		static Delegate GetSendCommandMoveMotorUp_IHandler () => cb_sendCommandMoveMotorUp_I ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SendCommandMoveMotorUp_I));

		/// <summary>
		/// Forwards Java calls for the upward direction into the managed method.
		/// </summary>
		static void n_SendCommandMoveMotorUp_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandMoveMotorUp (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandMoveMotorUp' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("sendCommandMoveMotorUp", "(I)V", "GetSendCommandMoveMotorUp_IHandler")]
		public virtual unsafe void SendCommandMoveMotorUp (int p0)
		{
			// Same call shape as the other three direction methods; only the method name in __id
			// differs.
			const string __id = "sendCommandMoveMotorUp.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_sendCommandPositionStopHorizontal;
#pragma warning disable 0169
		static Delegate GetSendCommandPositionStopHorizontalHandler () => cb_sendCommandPositionStopHorizontal ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SendCommandPositionStopHorizontal));

		/// <summary>
		/// No-argument forwarder for the horizontal stop command.
		/// </summary>
		static void n_SendCommandPositionStopHorizontal (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandPositionStopHorizontal ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandPositionStopHorizontal' and count(parameter)=0]"
		[Register ("sendCommandPositionStopHorizontal", "()V", "GetSendCommandPositionStopHorizontalHandler")]
		public virtual unsafe void SendCommandPositionStopHorizontal ()
		{
			// Calls Java with no arguments; null is passed as the argument buffer.
			const string __id = "sendCommandPositionStopHorizontal.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_sendCommandPositionStopVertical;
#pragma warning disable 0169
		static Delegate GetSendCommandPositionStopVerticalHandler () => cb_sendCommandPositionStopVertical ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SendCommandPositionStopVertical));

		/// <summary>
		/// No-argument forwarder for the vertical stop command.
		/// </summary>
		static void n_SendCommandPositionStopVertical (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendCommandPositionStopVertical ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCommandPositionStopVertical' and count(parameter)=0]"
		[Register ("sendCommandPositionStopVertical", "()V", "GetSendCommandPositionStopVerticalHandler")]
		public virtual unsafe void SendCommandPositionStopVertical ()
		{
			// Same no-argument call as the horizontal stop, for the vertical axis.
			const string __id = "sendCommandPositionStopVertical.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_sendCustomCommand_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSendCustomCommand_Ljava_lang_String_Handler () => cb_sendCustomCommand_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_SendCustomCommand_Ljava_lang_String_));

		/// <summary>
		/// The command text from Java is copied into a .NET string and passed to the managed
		/// SendCustomCommand; its Response goes back as a local reference.
		/// </summary>
		static IntPtr n_SendCustomCommand_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCustomCommand (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCustomCommand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("sendCustomCommand", "(Ljava/lang/String;)Lch/alrinor/sdk/commands/response/Response;", "GetSendCustomCommand_Ljava_lang_String_Handler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCustomCommand (string? p0)
		{
			const string __id = "sendCustomCommand.(Ljava/lang/String;)Lch/alrinor/sdk/commands/response/Response;";
			// The .NET string is copied into a new Java string before the call; that local
			// reference is deleted in finally once Java has returned.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleted even when the Java call throws, so a failing command does not leave a
				// local reference behind in the current JNI frame.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_sendCustomCommand_Ljava_lang_String_J;
#pragma warning disable 0169
		static Delegate GetSendCustomCommand_Ljava_lang_String_JHandler () => cb_sendCustomCommand_Ljava_lang_String_J ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLJ_L (n_SendCustomCommand_Ljava_lang_String_J));

		/// <summary>
		/// Two-argument custom command from Java: string copied, long passed through.
		/// </summary>
		static IntPtr n_SendCustomCommand_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendCustomCommand (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='sendCustomCommand' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("sendCustomCommand", "(Ljava/lang/String;J)Lch/alrinor/sdk/commands/response/Response;", "GetSendCustomCommand_Ljava_lang_String_JHandler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.Response SendCustomCommand (string? p0, long p1)
		{
			const string __id = "sendCustomCommand.(Ljava/lang/String;J)Lch/alrinor/sdk/commands/response/Response;";
			// As in the one-argument overload, the Java string is made before try so the finally
			// can always release it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.Response> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_setConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_;
#pragma warning disable 0169
		static Delegate GetSetConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_Handler () => cb_setConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_));

		/// <summary>
		/// Java setConnectionListener calls are routed here so a managed override of
		/// SetConnectionListener sees them.
		/// </summary>
		static void n_SetConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetConnectionListener (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='setConnectionListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.ConnectionListener']]"
		[Register ("setConnectionListener", "(Lch/alrinor/sdk/Devices/Device$ConnectionListener;)V", "GetSetConnectionListener_Lch_alrinor_sdk_Devices_Device_ConnectionListener_Handler")]
		public virtual unsafe void SetConnectionListener (global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener? p0)
		{
			// Both the Connection event and direct callers use this method to hand a listener to
			// Java. A direct call here therefore affects the listener the event relies on.
			const string __id = "setConnectionListener.(Lch/alrinor/sdk/Devices/Device$ConnectionListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setConnectionParameters;
#pragma warning disable 0169
		static Delegate GetSetConnectionParametersHandler () => cb_setConnectionParameters ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SetConnectionParameters));

		/// <summary>
		/// SetConnectionParameters is abstract and protected; this handler is how Java code reaches
		/// the subclass's version.
		/// </summary>
		static void n_SetConnectionParameters (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetConnectionParameters ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='setConnectionParameters' and count(parameter)=0]"
		[Register ("setConnectionParameters", "()V", "GetSetConnectionParametersHandler")]
		protected abstract void SetConnectionParameters ();

		static Delegate? cb_setCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_;
#pragma warning disable 0169
		static Delegate GetSetCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_Handler () => cb_setCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_));

		/// <summary>
		/// The DeviceState argument from Java is wrapped as the managed enum class and passed to
		/// SetCurrentState.
		/// </summary>
		static void n_SetCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.DeviceState> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrentState (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='setCurrentState' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.DeviceState']]"
		[Register ("setCurrentState", "(Lch/alrinor/sdk/Devices/Device$DeviceState;)V", "GetSetCurrentState_Lch_alrinor_sdk_Devices_Device_DeviceState_Handler")]
		public virtual unsafe void SetCurrentState (global::CH.Alrinor.Sdk.Devices.Device.DeviceState? p0)
		{
			// Passes the enum constant's handle to Java setCurrentState; null is passed as Java
			// null.
			const string __id = "setCurrentState.(Lch/alrinor/sdk/Devices/Device$DeviceState;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_;
#pragma warning disable 0169
		static Delegate GetSetReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_Handler () => cb_setReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_));

		/// <summary>
		/// Routes Java setReceiveDataListener to the managed method, which the ReceiveData event
		/// also uses.
		/// </summary>
		static void n_SetReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetReceiveDataListener (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='setReceiveDataListener' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Listeners.ReceivedDataListener']]"
		[Register ("setReceiveDataListener", "(Lch/alrinor/sdk/Listeners/ReceivedDataListener;)V", "GetSetReceiveDataListener_Lch_alrinor_sdk_Listeners_ReceivedDataListener_Handler")]
		public virtual unsafe void SetReceiveDataListener (global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener? p0)
		{
			// Called by the ReceiveData event's add and remove accessors as well as by user code,
			// so both paths set the same Java listener.
			const string __id = "setReceiveDataListener.(Lch/alrinor/sdk/Listeners/ReceivedDataListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setupConnectionManager;
#pragma warning disable 0169
		static Delegate GetSetupConnectionManagerHandler () => cb_setupConnectionManager ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SetupConnectionManager));

		/// <summary>
		/// Forwards Java setupConnectionManager to the managed method; it is protected, so only
		/// subclasses and this path call it.
		/// </summary>
		static void n_SetupConnectionManager (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetupConnectionManager ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='setupConnectionManager' and count(parameter)=0]"
		[Register ("setupConnectionManager", "()V", "GetSetupConnectionManagerHandler")]
		protected virtual unsafe void SetupConnectionManager ()
		{
			// Calls the Java setupConnectionManager with no arguments; a subclass override can
			// call base to run the Java body.
			const string __id = "setupConnectionManager.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		static Delegate GetStartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler () => cb_startBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_StartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_));

		/// <summary>
		/// The callback from Java is wrapped and passed to the managed StartBTConnection.
		/// </summary>
		static void n_StartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartBTConnection (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='startBTConnection' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Devices.Device.BTConnectionCallback']]"
		[Register ("startBTConnection", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetStartBTConnection_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void StartBTConnection (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0)
		{
			// Passes the callback handle to Java startBTConnection; the callback wrapper is kept
			// alive until the call returns.
			const string __id = "startBTConnection.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_unpairDevice;
#pragma warning disable 0169
		static Delegate GetUnpairDeviceHandler () => cb_unpairDevice ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_UnpairDevice));

		/// <summary>
		/// No-argument forwarder for unpairDevice.
		/// </summary>
		static void n_UnpairDevice (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnpairDevice ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='unpairDevice' and count(parameter)=0]"
		[Register ("unpairDevice", "()V", "GetUnpairDeviceHandler")]
		public virtual unsafe void UnpairDevice ()
		{
			// Calls Java unpairDevice; the empty finally reflects that there is nothing to
			// release.
			const string __id = "unpairDevice.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_unregisterReceivers;
#pragma warning disable 0169
		static Delegate GetUnregisterReceiversHandler () => cb_unregisterReceivers ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_UnregisterReceivers));

		/// <summary>
		/// No-argument forwarder for unregisterReceivers.
		/// </summary>
		static void n_UnregisterReceivers (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterReceivers ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='unregisterReceivers' and count(parameter)=0]"
		[Register ("unregisterReceivers", "()V", "GetUnregisterReceiversHandler")]
		public virtual unsafe void UnregisterReceivers ()
		{
			// Calls Java unregisterReceivers. RegisterReceivers is abstract, while this one has a
			// Java body that subclasses may extend by calling base.
			const string __id = "unregisterReceivers.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_updateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_;
#pragma warning disable 0169
		static Delegate GetUpdateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_Handler () => cb_updateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_L (n_UpdateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_));

		/// <summary>
		/// The firmware update and listener from Java are wrapped, the managed method runs, and its
		/// ResponseUpdate is returned to Java as a local reference.
		/// </summary>
		static IntPtr n_UpdateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IUpdateDeviceListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.UpdateDeviceFirmwareWithFirmwareUpdate (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='updateDeviceFirmwareWithFirmwareUpdate' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.update.FirmwareUpdate.DataClasses.FirmwareUpdate'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device.UpdateDeviceListener']]"
		[Register ("updateDeviceFirmwareWithFirmwareUpdate", "(Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;Lch/alrinor/sdk/Devices/Device$UpdateDeviceListener;)Lch/alrinor/sdk/commands/response/ResponseUpdate;", "GetUpdateDeviceFirmwareWithFirmwareUpdate_Lch_alrinor_sdk_update_FirmwareUpdate_DataClasses_FirmwareUpdate_Lch_alrinor_sdk_Devices_Device_UpdateDeviceListener_Handler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Commands.Response.ResponseUpdate UpdateDeviceFirmwareWithFirmwareUpdate (global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate? p0, global::CH.Alrinor.Sdk.Devices.Device.IUpdateDeviceListener? p1)
		{
			// The descriptor returns ResponseUpdate rather than Response, so the result is wrapped
			// as that type below.
			const string __id = "updateDeviceFirmwareWithFirmwareUpdate.(Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;Lch/alrinor/sdk/Devices/Device$UpdateDeviceListener;)Lch/alrinor/sdk/commands/response/ResponseUpdate;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.Response.ResponseUpdate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				// Keeps the listener wrapper alive through the call. Keeping the listener alive
				// while the update runs afterwards depends on the Java side holding a reference to
				// it.
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getAvailableCommands' and count(parameter)=0]"
		[Register ("getAvailableCommands", "()[Ljava/lang/String;", "GetGetAvailableCommandsHandler")]
		public abstract string[] GetAvailableCommands ();

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getConnectionState' and count(parameter)=0]"
		[Register ("getConnectionState", "()Lch/alrinor/sdk/Devices/Device$ConnectionState;", "GetGetConnectionStateHandler")]
		public virtual unsafe global::CH.Alrinor.Sdk.Devices.Device.ConnectionState GetConnectionState ()
		{
			// Calls Java getConnectionState and wraps the enum constant it returns; reading it
			// twice can give different states if the connection changes in between.
			const string __id = "getConnectionState.()Lch/alrinor/sdk/Devices/Device$ConnectionState;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getAllCharacteristics' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic>? AllCharacteristics {
			// The getter calls Java getAllCharacteristics and wraps the returned java.util.List as
			// an IList, taking over the local reference so it is released once wrapped.
			[Register ("getAllCharacteristics", "()Ljava/util/List;", "GetGetAllCharacteristicsHandler")]
			get {
				const string __id = "getAllCharacteristics.()Ljava/util/List;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getAvailableFirmwareUpdate' and count(parameter)=0]"
		public virtual unsafe global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate? AvailableFirmwareUpdate {
			// Calls Java getAvailableFirmwareUpdate and wraps the result, or returns null when
			// Java returns null.
			[Register ("getAvailableFirmwareUpdate", "()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;", "GetGetAvailableFirmwareUpdateHandler")]
			get {
				const string __id = "getAvailableFirmwareUpdate.()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getConnectionType' and count(parameter)=0]"
		public virtual unsafe global::CH.Alrinor.Sdk.Types.ConnectionType? ConnectionType {
			// Each read calls Java getConnectionType; the value is not cached in managed code.
			[Register ("getConnectionType", "()Lch/alrinor/sdk/Types$ConnectionType;", "GetGetConnectionTypeHandler")]
			get {
				const string __id = "getConnectionType.()Lch/alrinor/sdk/Types$ConnectionType;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.ConnectionType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getDeviceID' and count(parameter)=0]"
		public virtual unsafe string? DeviceID {
			// Calls Java getDeviceID and copies the returned Java string into a .NET string,
			// releasing the local reference. IdSeperator is the separator constant declared on
			// this class.
			[Register ("getDeviceID", "()Ljava/lang/String;", "GetGetDeviceIDHandler")]
			get {
				const string __id = "getDeviceID.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getDeviceName' and count(parameter)=0]"
		public virtual unsafe string? DeviceName {
			// Calls Java getDeviceName; the result is a fresh .NET string on every read.
			[Register ("getDeviceName", "()Ljava/lang/String;", "GetGetDeviceNameHandler")]
			get {
				const string __id = "getDeviceName.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getDeviceType' and count(parameter)=0]"
		public virtual unsafe global::CH.Alrinor.Sdk.Types.DeviceType? DeviceType {
			// Calls Java getDeviceType and wraps the returned object.
			[Register ("getDeviceType", "()Lch/alrinor/sdk/Types$DeviceType;", "GetGetDeviceTypeHandler")]
			get {
				const string __id = "getDeviceType.()Lch/alrinor/sdk/Types$DeviceType;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Types.DeviceType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getErrorListener' and count(parameter)=0]"
		public virtual unsafe global::CH.Alrinor.Sdk.Listeners.IErrorListener? ErrorListener {
			// Reads the listener through Java getErrorListener, so the result reflects what Java
			// holds, including a listener set from Java code.
			[Register ("getErrorListener", "()Lch/alrinor/sdk/Listeners/ErrorListener;", "GetGetErrorListenerHandler")]
			get {
				const string __id = "getErrorListener.()Lch/alrinor/sdk/Listeners/ErrorListener;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Listeners.IErrorListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// The setter calls Java setErrorListener; the Error event uses this setter to install
			// its implementor and to clear it with null.
			[Register ("setErrorListener", "(Lch/alrinor/sdk/Listeners/ErrorListener;)V", "GetSetErrorListener_Lch_alrinor_sdk_Listeners_ErrorListener_Handler")]
			set {
				const string __id = "setErrorListener.(Lch/alrinor/sdk/Listeners/ErrorListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getIP' and count(parameter)=0]"
		public virtual unsafe string? IP {
			// Calls Java getIP, which may differ from the protected DeviceIP field since it goes
			// through a method a subclass can override.
			[Register ("getIP", "()Ljava/lang/String;", "GetGetIPHandler")]
			get {
				const string __id = "getIP.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='isBleOperationInProgress' and count(parameter)=0]"
		public virtual unsafe bool IsBleOperationInProgress {
			// Each read calls Java isBleOperationInProgress, so the answer can change between two
			// reads; read it once if a consistent value is needed for a decision.
			[Register ("isBleOperationInProgress", "()Z", "GetIsBleOperationInProgressHandler")]
			get {
				const string __id = "isBleOperationInProgress.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='isInUpdateMode' and count(parameter)=0]"
		public virtual unsafe bool IsInUpdateMode {
			// Calls Java isInUpdateMode on every read; like the other getters it performs no
			// caching.
			[Register ("isInUpdateMode", "()Z", "GetIsInUpdateModeHandler")]
			get {
				const string __id = "isInUpdateMode.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getModel' and count(parameter)=0]"
		public virtual unsafe string? Model {
			// Calls Java getModel, which can differ from the ModelName field read above.
			[Register ("getModel", "()Ljava/lang/String;", "GetGetModelHandler")]
			get {
				const string __id = "getModel.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getModelValue' and count(parameter)=0]"
		public abstract bool ModelValue {
			// Abstract getter: there is no Java body behind it, so every concrete subclass must
			// return a value.
			[Register ("getModelValue", "()Z", "GetGetModelValueHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getReinstallFirmware' and count(parameter)=0]"
		public virtual unsafe global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate? ReinstallFirmware {
			// Calls Java getReinstallFirmware and wraps the FirmwareUpdate it returns, or null.
			[Register ("getReinstallFirmware", "()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;", "GetGetReinstallFirmwareHandler")]
			get {
				const string __id = "getReinstallFirmware.()Lch/alrinor/sdk/update/FirmwareUpdate/DataClasses/FirmwareUpdate;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses.FirmwareUpdate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getTIMEOUT_LONG' and count(parameter)=0]"
		public virtual unsafe long TIMEOUT_LONG {
			// Calls Java getTIMEOUT_LONG; as a virtual property a subclass can return its own
			// value, and Java sees that value through n_GetTIMEOUT_LONG.
			[Register ("getTIMEOUT_LONG", "()J", "GetGetTIMEOUT_LONGHandler")]
			get {
				const string __id = "getTIMEOUT_LONG.()J";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			} finally {
			}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device']/method[@name='getTIMEOUT_NORMAL' and count(parameter)=0]"
		public virtual unsafe long TIMEOUT_NORMAL {
			// Same as TIMEOUT_LONG, calling Java getTIMEOUT_NORMAL.
			[Register ("getTIMEOUT_NORMAL", "()J", "GetGetTIMEOUT_NORMALHandler")]
			get {
				const string __id = "getTIMEOUT_NORMAL.()J";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			} finally {
			}
			}
		}

		/// <summary>
		/// Weak reference to the implementor that the Connection event registered with Java. It is
		/// weak so that this field alone does not keep the implementor alive.
		/// </summary>
		WeakReference? weak_implementor_SetConnectionListener;

		public event EventHandler<ConnectionEventArgs> Connection {
			// On the first add, or after the previous implementor was collected, EventHelper
			// creates one through __CreateIConnectionListenerImplementor and hands it to
			// SetConnectionListener; every add then appends value to that implementor's Handler.
			add { global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener, global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor> (
				ref weak_implementor_SetConnectionListener,
				__CreateIConnectionListenerImplementor,
				SetConnectionListener,
				__h => __h.Handler += value); }
			// Removing detaches value from the Handler. When __IsEmpty reports no handlers left,
			// SetConnectionListener(null) clears the Java listener and the weak reference is
			// reset, so the next add starts over.
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener, global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor> (
				ref weak_implementor_SetConnectionListener,
				global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor.__IsEmpty,
				__v => SetConnectionListener (null),
				__h => __h.Handler -= value); }
		}

		/// <summary>
		/// Passes this device as the sender, so subscribers see the Device in the sender argument,
		/// while the device reported by Java travels in ConnectionEventArgs.P0.
		/// </summary>
		global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor __CreateIConnectionListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor that the ReceiveData event registered with Java.
		/// </summary>
		WeakReference? weak_implementor_SetReceiveDataListener;

		public event EventHandler<global::CH.Alrinor.Sdk.Listeners.ReceivedDataEventArgs> ReceiveData {
			// Adding works as for the Connection event, but the implementor is the
			// IReceivedDataListenerImplementor declared with the listener interface, installed
			// through SetReceiveDataListener.
			add { global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener, global::CH.Alrinor.Sdk.Listeners.IReceivedDataListenerImplementor> (
				ref weak_implementor_SetReceiveDataListener,
				__CreateIReceivedDataListenerImplementor,
				SetReceiveDataListener,
				__h => __h.Handler += value); }
			// When the last handler is removed, SetReceiveDataListener(null) clears the Java
			// listener.
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Listeners.IReceivedDataListener, global::CH.Alrinor.Sdk.Listeners.IReceivedDataListenerImplementor> (
				ref weak_implementor_SetReceiveDataListener,
				global::CH.Alrinor.Sdk.Listeners.IReceivedDataListenerImplementor.__IsEmpty,
				__v => SetReceiveDataListener (null),
				__h => __h.Handler -= value); }
		}

		/// <summary>
		/// The implementor receives this device as its sender for raised events.
		/// </summary>
		global::CH.Alrinor.Sdk.Listeners.IReceivedDataListenerImplementor __CreateIReceivedDataListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Listeners.IReceivedDataListenerImplementor (this);
		}

		/// <summary>
		/// Weak reference to the implementor installed through the ErrorListener setter.
		/// </summary>
		WeakReference? weak_implementor___SetErrorListener;

		public event EventHandler<global::CH.Alrinor.Sdk.Listeners.ErrorEventArgs> Error {
			// Unlike the other two events, this one installs its implementor through the
			// ErrorListener property setter, which calls Java setErrorListener.
			add { global::Java.Interop.EventHelper.AddEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
				ref weak_implementor___SetErrorListener,
				__CreateIErrorListenerImplementor,
				__v => ErrorListener = __v,
				__h => __h.Handler += value); }
			// When no handlers remain, ErrorListener is set to null. Code that set ErrorListener
			// directly shares that same Java slot with this event.
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::CH.Alrinor.Sdk.Listeners.IErrorListener, global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor> (
				ref weak_implementor___SetErrorListener,
				global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor.__IsEmpty,
				__v => ErrorListener = null,
				__h => __h.Handler -= value); }
		}

		/// <summary>
		/// Creates the error implementor with this device as the sender of its events.
		/// </summary>
		global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor __CreateIErrorListenerImplementor ()
		{
			return new global::CH.Alrinor.Sdk.Listeners.IErrorListenerImplementor (this);
		}

		/// <summary>
		/// Carries the arguments of a connection state callback: P0 is the Device Java reported and
		/// P1 its new ConnectionState.
		/// </summary>
		public class ConnectionEventArgs : global::System.EventArgs
		{
			/// <summary>
			/// Values are stored as given; either may be null if Java passed null.
			/// </summary>
			public ConnectionEventArgs (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			global::CH.Alrinor.Sdk.Devices.Device? p0;
			public global::CH.Alrinor.Sdk.Devices.Device? P0 {
				get { return p0; }
			}

			global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? p1;
			public global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Carries the two string arguments of onFirmwareUpdateStarted unchanged, as P0 and P1.
		/// </summary>
		public class FirmwareUpdateStartedEventArgs : global::System.EventArgs
		{
			public FirmwareUpdateStartedEventArgs (string? p0, string? p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			string? p0;
			public string? P0 {
				get { return p0; }
			}

			string? p1;
			public string? P1 {
				get { return p1; }
			}
		}

		/// <summary>
		/// Carries the two long arguments of onProgress unchanged, as P0 and P1.
		/// </summary>
		public class ProgressEventArgs : global::System.EventArgs
		{
			public ProgressEventArgs (long p0, long p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			long p0;
			public long P0 {
				get { return p0; }
			}

			long p1;
			public long P1 {
				get { return p1; }
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.BTConnectionCallback']"
		[Register ("ch/alrinor/sdk/Devices/Device$BTConnectionCallback", "", "CH.Alrinor.Sdk.Devices.Device/IBTConnectionCallbackInvoker")]
		public interface IBTConnectionCallback : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.BTConnectionCallback']/method[@name='onFinished' and count(parameter)=0]"
			[Register ("onFinished", "()V", "GetOnFinishedHandler:CH.Alrinor.Sdk.Devices.Device/IBTConnectionCallbackInvoker, Disto.DistoApi.Binding")]
			void OnFinished ();
		}

		/// <summary>
		/// Lets C# call a Java object that implements BTConnectionCallback. The runtime uses this
		/// class when a Java callback object has no managed implementation behind it.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$BTConnectionCallback", DoNotGenerateAcw=true)]
		internal class IBTConnectionCallbackInvoker : global::Java.Lang.Object, IBTConnectionCallback {
			/// <summary>
			/// Member table keyed to the Java interface; java_class_ref below exposes its class
			/// handle for type checks.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$BTConnectionCallback", typeof (IBTConnectionCallbackInvoker));

			/// <summary>
			/// Global reference to the runtime class of the wrapped Java object, set in the
			/// constructor and released in Dispose.
			/// </summary>
			IntPtr class_ref;
			/// <summary>
			/// Class handle of the Java interface itself, used by Validate to check the wrapped
			/// object before anything else is done with it.
			/// </summary>
			static IntPtr java_class_ref {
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
				// Returns the concrete class of the wrapped object, not the interface, so lookups
				// against it find the implementing class's methods.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a handle as IBTConnectionCallback, reusing an existing managed peer where the
			/// runtime has one.
			/// </summary>
			public static new IBTConnectionCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IBTConnectionCallback> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor stores the handle. An object that does not
			/// implement the Java interface is rejected with an InvalidCastException naming its
			/// actual class, instead of failing later at the method call.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Devices.Device.BTConnectionCallback"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference first and zeroes it, so a second Dispose does not
			/// delete it twice; then the base class releases the object reference.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference valid only for this call; it is promoted to
			/// a global reference so class_ref stays usable for the life of the invoker, and the
			/// local one is deleted.
			/// </summary>
			public IBTConnectionCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onFinished;
#pragma warning disable 0169
			/// <summary>
			/// Delegate for the case where managed code implements the interface and Java calls
			/// onFinished on it.
			/// </summary>
			static Delegate GetOnFinishedHandler () => cb_onFinished ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_OnFinished));

			/// <summary>
			/// Finds the managed implementation behind the Java object and calls its OnFinished.
			/// </summary>
			static void n_OnFinished (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<IBTConnectionCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnFinished ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID of onFinished on the runtime class, looked up on the first call and reused
			/// after that.
			/// </summary>
			IntPtr id_onFinished;
			public unsafe void OnFinished ()
			{
				// Lazy lookup: IntPtr.Zero means not yet resolved; the ID is per instance because
				// class_ref is the concrete class of this particular object.
				if (id_onFinished == IntPtr.Zero)
					id_onFinished = JNIEnv.GetMethodID (class_ref, "onFinished", "()V");
				JNIEnv.CallVoidMethod (Handle, id_onFinished);
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.ConnectionListener']"
		[Register ("ch/alrinor/sdk/Devices/Device$ConnectionListener", "", "CH.Alrinor.Sdk.Devices.Device/IConnectionListenerInvoker")]
		public interface IConnectionListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.ConnectionListener']/method[@name='onConnectionStateChanged' and count(parameter)=2 and parameter[1][@type='ch.alrinor.sdk.Devices.Device'] and parameter[2][@type='ch.alrinor.sdk.Devices.Device.ConnectionState']]"
			[Register ("onConnectionStateChanged", "(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Devices/Device$ConnectionState;)V", "GetOnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_Handler:CH.Alrinor.Sdk.Devices.Device/IConnectionListenerInvoker, Disto.DistoApi.Binding")]
			void OnConnectionStateChanged (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? p1);
		}

		/// <summary>
		/// Lets C# call a Java ConnectionListener; same structure as IBTConnectionCallbackInvoker,
		/// with one two-argument method.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$ConnectionListener", DoNotGenerateAcw=true)]
		internal class IConnectionListenerInvoker : global::Java.Lang.Object, IConnectionListener {
			/// <summary>
			/// Member table for the Java ConnectionListener interface.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$ConnectionListener", typeof (IConnectionListenerInvoker));

			/// <summary>
			/// Global reference to the wrapped object's concrete class, owned by this invoker and
			/// released in Dispose.
			/// </summary>
			IntPtr class_ref;
			/// <summary>
			/// Interface class handle used only by Validate.
			/// </summary>
			static IntPtr java_class_ref {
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
				// Concrete class of the wrapped listener, which is what the method ID lookup below
				// uses.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the managed peer for a listener handle, creating an invoker when the object
			/// is purely Java.
			/// </summary>
			public static new IConnectionListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IConnectionListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles whose object does not implement ConnectionListener, naming the
			/// actual class in the exception message.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Devices.Device.ConnectionListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before the base object reference, and guards
			/// against releasing it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs as part of the base constructor call, so a wrong object type fails
			/// before class_ref is created.
			/// </summary>
			public IConnectionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_;
#pragma warning disable 0169
			/// <summary>
			/// Delegate for Java calling onConnectionStateChanged on a managed implementation, such
			/// as the Connection event's implementor.
			/// </summary>
			static Delegate GetOnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_Handler () => cb_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_OnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_));

			static void n_OnConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IConnectionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The null-forgiving marks only quiet the compiler; if Java passes null, the
				// managed listener still receives null.
				var p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				var p1 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				__this.OnConnectionStateChanged (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID for onConnectionStateChanged on the concrete class, resolved on
			/// first use.
			/// </summary>
			IntPtr id_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_;
			public unsafe void OnConnectionStateChanged (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? p1)
			{
				if (id_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ == IntPtr.Zero)
					id_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_ = JNIEnv.GetMethodID (class_ref, "onConnectionStateChanged", "(Lch/alrinor/sdk/Devices/Device;Lch/alrinor/sdk/Devices/Device$ConnectionState;)V");
				// This path builds a JValue buffer and calls JNIEnv.CallVoidMethod directly, which
				// dispatches virtually on the Java object; a null device or state is passed as a
				// zero handle.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 is null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1 is null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				JNIEnv.CallVoidMethod (Handle, id_onConnectionStateChanged_Lch_alrinor_sdk_Devices_Device_Lch_alrinor_sdk_Devices_Device_ConnectionState_, __args);
			}

		}

		/// <summary>
		/// Managed listener behind the Connection event. The Register name is the Java class paired
		/// with it, whose onConnectionStateChanged forwards into the managed method below.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Devices/Device_ConnectionListenerImplementor")]
		internal sealed class IConnectionListenerImplementor : global::Java.Lang.Object, IConnectionListener {
			/// <summary>
			/// The object reported as sender of raised events, which is the Device that created
			/// this implementor.
			/// </summary>
			object sender;

			public unsafe IConnectionListenerImplementor (object sender)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// When Java created the object first, its handle is already set and construction
				// stops here; in that case sender is never assigned.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				// Creates the Java half with its no-argument constructor, attaches the handle,
				// then runs the Java constructor.
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Multicast delegate holding every subscriber to the Connection event; EventHelper
			/// adds and removes handlers on it.
			/// </summary>
			public EventHandler<global::CH.Alrinor.Sdk.Devices.Device.ConnectionEventArgs>? Handler;

			public void OnConnectionStateChanged (global::CH.Alrinor.Sdk.Devices.Device? p0, global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? p1)
			{
				// Copying to a local first means a handler removed on another thread between the
				// null check and the call cannot cause a null reference.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::CH.Alrinor.Sdk.Devices.Device.ConnectionEventArgs (p0, p1));
			}

			/// <summary>
			/// EventHelper uses this to decide whether the Java listener can be cleared: true only
			/// when no handler remains.
			/// </summary>
			internal static bool __IsEmpty (global::CH.Alrinor.Sdk.Devices.Device.IConnectionListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.UpdateDeviceListener']"
		[Register ("ch/alrinor/sdk/Devices/Device$UpdateDeviceListener", "", "CH.Alrinor.Sdk.Devices.Device/IUpdateDeviceListenerInvoker")]
		public interface IUpdateDeviceListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.UpdateDeviceListener']/method[@name='onFirmwareUpdateStarted' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onFirmwareUpdateStarted", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_Handler:CH.Alrinor.Sdk.Devices.Device/IUpdateDeviceListenerInvoker, Disto.DistoApi.Binding")]
			void OnFirmwareUpdateStarted (string? p0, string? p1);

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/interface[@name='Device.UpdateDeviceListener']/method[@name='onProgress' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
			[Register ("onProgress", "(JJ)V", "GetOnProgress_JJHandler:CH.Alrinor.Sdk.Devices.Device/IUpdateDeviceListenerInvoker, Disto.DistoApi.Binding")]
			void OnProgress (long p0, long p1);
		}

		/// <summary>
		/// Lets C# call a Java UpdateDeviceListener, with invoker methods for both callbacks.
		/// </summary>
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$UpdateDeviceListener", DoNotGenerateAcw=true)]
		internal class IUpdateDeviceListenerInvoker : global::Java.Lang.Object, IUpdateDeviceListener {
			/// <summary>
			/// Member table for the Java UpdateDeviceListener interface.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$UpdateDeviceListener", typeof (IUpdateDeviceListenerInvoker));

			/// <summary>
			/// Global reference to the concrete class of the wrapped listener.
			/// </summary>
			IntPtr class_ref;
			/// <summary>
			/// Interface class handle, used by Validate for the instance-of check.
			/// </summary>
			static IntPtr java_class_ref {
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
				// Method lookups for both callbacks go against this concrete class.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns a managed wrapper for an UpdateDeviceListener handle.
			/// </summary>
			public static new IUpdateDeviceListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IUpdateDeviceListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException when the object does not implement the Java interface.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "ch.alrinor.sdk.Devices.Device.UpdateDeviceListener"));
				return handle;
			}

			/// <summary>
			/// Same release order as the other invokers: class reference first, then the base
			/// object reference.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Promotes the object's class to a global reference and drops the temporary local one.
			/// </summary>
			public IUpdateDeviceListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_Handler () => cb_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_OnFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_));

			/// <summary>
			/// Converts both Java strings to .NET strings and calls the managed
			/// OnFirmwareUpdateStarted; null strings arrive as null.
			/// </summary>
			static void n_OnFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IUpdateDeviceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
				__this.OnFirmwareUpdateStarted (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID, resolved against the concrete class on the first call.
			/// </summary>
			IntPtr id_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_;
			public unsafe void OnFirmwareUpdateStarted (string? p0, string? p1)
			{
				if (id_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onFirmwareUpdateStarted", "(Ljava/lang/String;Ljava/lang/String;)V");
				// Each string is copied into a new Java string; these local references are deleted
				// after the call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				// The call blocks until the Java listener returns, and the local references are
				// released only after that.
				JNIEnv.CallVoidMethod (Handle, id_onFirmwareUpdateStarted_Ljava_lang_String_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}

			static Delegate? cb_onProgress_JJ;
#pragma warning disable 0169
			static Delegate GetOnProgress_JJHandler () => cb_onProgress_JJ ??= JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJJ_V (n_OnProgress_JJ));

			/// <summary>
			/// Both longs pass through unchanged to the managed OnProgress.
			/// </summary>
			static void n_OnProgress_JJ (IntPtr jnienv, IntPtr native__this, long p0, long p1)
			{
				var __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IUpdateDeviceListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnProgress (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID for onProgress, resolved on first use.
			/// </summary>
			IntPtr id_onProgress_JJ;
			public unsafe void OnProgress (long p0, long p1)
			{
				if (id_onProgress_JJ == IntPtr.Zero)
					id_onProgress_JJ = JNIEnv.GetMethodID (class_ref, "onProgress", "(JJ)V");
				// Primitive longs need no references, so nothing is released after the call.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_onProgress_JJ, __args);
			}

		}

		/// <summary>
		/// Managed listener whose two Java callbacks raise two separate handler fields, one per
		/// callback.
		/// </summary>
		[global::Android.Runtime.Register ("mono/ch/alrinor/sdk/Devices/Device_UpdateDeviceListenerImplementor")]
		internal sealed class IUpdateDeviceListenerImplementor : global::Java.Lang.Object, IUpdateDeviceListener {
			/// <summary>
			/// Sender passed to both handlers; set only on the path where this object creates its
			/// Java half.
			/// </summary>
			object sender;

			public unsafe IUpdateDeviceListenerImplementor (object sender)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// An early return when Java already created the object, leaving sender unassigned.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Handlers for onFirmwareUpdateStarted; empty by default, in which case the callback
			/// is ignored.
			/// </summary>
			public EventHandler<global::CH.Alrinor.Sdk.Devices.Device.FirmwareUpdateStartedEventArgs>? OnFirmwareUpdateStartedHandler;

			public void OnFirmwareUpdateStarted (string? p0, string? p1)
			{
				var __h = OnFirmwareUpdateStartedHandler;
				if (__h != null)
					__h (sender, new global::CH.Alrinor.Sdk.Devices.Device.FirmwareUpdateStartedEventArgs (p0, p1));
			}

			/// <summary>
			/// Handlers for onProgress, independent of the started handlers, so subscribers can
			/// listen to one without the other.
			/// </summary>
			public EventHandler<global::CH.Alrinor.Sdk.Devices.Device.ProgressEventArgs>? OnProgressHandler;

			public void OnProgress (long p0, long p1)
			{
				// Copied to a local before the null check so a concurrent removal cannot break the
				// call.
				var __h = OnProgressHandler;
				if (__h != null)
					__h (sender, new global::CH.Alrinor.Sdk.Devices.Device.ProgressEventArgs (p0, p1));
			}

			/// <summary>
			/// Reports empty only when both handler fields are null; with either set, the Java
			/// listener must stay registered.
			/// </summary>
			internal static bool __IsEmpty (global::CH.Alrinor.Sdk.Devices.Device.IUpdateDeviceListenerImplementor value)
			{
				return value.OnFirmwareUpdateStartedHandler == null && value.OnProgressHandler == null;
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.ConnectionState']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$ConnectionState", DoNotGenerateAcw=true)]
		public sealed class ConnectionState : global::Java.Lang.Enum
		{
			/// <summary>
			/// Member table for the Java ConnectionState enum; its static field reads and static
			/// method calls below go through it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$ConnectionState", typeof (ConnectionState));

			// The following are fields from: ch.alrinor.sdk.Devices.Device.ConnectionState

			// Java declares disconnected first: ordinal 0, as DeviceConnectionState (007) mirrors it.
			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.ConnectionState']/field[@name='disconnected']"
			[Register ("disconnected")]
			public static global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? Disconnected {
				// Reads the Java enum constant from its static field on every access and wraps the
				// returned local reference.
				get {
					const string __id = "disconnected.Lch/alrinor/sdk/Devices/Device$ConnectionState;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.ConnectionState']/field[@name='connected']"
			[Register ("connected")]
			public static global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? Connected {
				// Same static field read as Disconnected, for the connected constant.
				get {
					const string __id = "connected.Lch/alrinor/sdk/Devices/Device$ConnectionState;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Hides the class_ref inherited from Java.Lang.Enum so that code using
			/// ConnectionState.class_ref gets this enum's class, not the base class.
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
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so C# code cannot create new constants; instances only come from wrapping
			/// Java constants.
			/// </summary>
			internal ConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.ConnectionState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$ConnectionState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.ConnectionState? ValueOf (string? p0)
			{
				// Calls Java valueOf with a new Java string. A name with no matching constant
				// makes the Java method throw, which surfaces here as a managed exception.
				const string __id = "valueOf.(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$ConnectionState;";
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.ConnectionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.ConnectionState']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lch/alrinor/sdk/Devices/Device$ConnectionState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.ConnectionState[]? Values ()
			{
				// Calls Java values, which returns a new array each time, and converts it to a
				// managed array of wrappers.
				const string __id = "values.()[Lch/alrinor/sdk/Devices/Device$ConnectionState;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (global::CH.Alrinor.Sdk.Devices.Device.ConnectionState[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CH.Alrinor.Sdk.Devices.Device.ConnectionState));
			} finally {
			}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.DeviceState']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$DeviceState", DoNotGenerateAcw=true)]
		public sealed class DeviceState : global::Java.Lang.Enum
		{
			/// <summary>
			/// Member table for the Java DeviceState enum; the values SetCurrentState accepts come
			/// from here.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$DeviceState", typeof (DeviceState));

			// The following are fields from: ch.alrinor.sdk.Devices.Device.DeviceState

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.DeviceState']/field[@name='normal']"
			[Register ("normal")]
			public static global::CH.Alrinor.Sdk.Devices.Device.DeviceState? Normal {
				// Reads the normal constant from its Java static field on each access.
				get {
					const string __id = "normal.Lch/alrinor/sdk/Devices/Device$DeviceState;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.DeviceState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.DeviceState']/field[@name='update']"
			[Register ("update")]
			public static global::CH.Alrinor.Sdk.Devices.Device.DeviceState? Update {
				// Reads the update constant from its Java static field on each access.
				get {
					const string __id = "update.Lch/alrinor/sdk/Devices/Device$DeviceState;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.DeviceState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Hides the inherited class_ref so this enum's own class handle is used.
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
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal constructor; DeviceState values come only from the Java constants.
			/// </summary>
			internal DeviceState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.DeviceState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$DeviceState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.DeviceState? ValueOf (string? p0)
			{
				// Looks a constant up by its exact Java name through valueOf; the temporary Java
				// string is deleted in finally.
				const string __id = "valueOf.(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$DeviceState;";
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.DeviceState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.DeviceState']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lch/alrinor/sdk/Devices/Device$DeviceState;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.DeviceState[]? Values ()
			{
				// Returns every DeviceState constant, converted from the Java array returned by
				// values.
				const string __id = "values.()[Lch/alrinor/sdk/Devices/Device$DeviceState;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (global::CH.Alrinor.Sdk.Devices.Device.DeviceState[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CH.Alrinor.Sdk.Devices.Device.DeviceState));
			} finally {
			}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']"
		[global::Android.Runtime.Register ("ch/alrinor/sdk/Devices/Device$LiveImageSpeed", DoNotGenerateAcw=true)]
		public sealed class LiveImageSpeed : global::Java.Lang.Enum
		{
			/// <summary>
			/// Member table for the Java LiveImageSpeed enum, used as the argument type of
			/// ConnectLiveChannel.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/Devices/Device$LiveImageSpeed", typeof (LiveImageSpeed));

			// The following are fields from: ch.alrinor.sdk.Devices.Device.LiveImageSpeed

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/field[@name='FAST']"
			[Register ("FAST")]
			public static global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? Fast {
				// Static field read of the FAST constant, wrapped as LiveImageSpeed.
				get {
					const string __id = "FAST.Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/field[@name='MEDIUM']"
			[Register ("MEDIUM")]
			public static global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? Medium {
				// Static field read of the MEDIUM constant.
				get {
					const string __id = "MEDIUM.Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/field[@name='SLOW']"
			[Register ("SLOW")]
			public static global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? Slow {
				// Static field read of the SLOW constant.
				get {
					const string __id = "SLOW.Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/field[@name='VERYSLOW']"
			[Register ("VERYSLOW")]
			public static global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? Veryslow {
				// Static field read of the VERYSLOW constant; the C# property name keeps the Java
				// spelling apart from the first letter.
				get {
					const string __id = "VERYSLOW.Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/field[@name='VERYVERYSLOW']"
			[Register ("VERYVERYSLOW")]
			public static global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? Veryveryslow {
				// Static field read of the VERYVERYSLOW constant.
				get {
					const string __id = "VERYVERYSLOW.Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Hides the inherited class_ref, returning this enum's class handle.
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
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal constructor, used only when wrapping the Java constants.
			/// </summary>
			internal LiveImageSpeed (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed? ValueOf (string? p0)
			{
				// valueOf needs the Java constant name, such as FAST, not the C# property name
				// Fast.
				const string __id = "valueOf.(Ljava/lang/String;)Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.Devices']/class[@name='Device.LiveImageSpeed']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;", "")]
			public static unsafe global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed[]? Values ()
			{
				// Returns every LiveImageSpeed constant, in the order the Java values method gives
				// them.
				const string __id = "values.()[Lch/alrinor/sdk/Devices/Device$LiveImageSpeed;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CH.Alrinor.Sdk.Devices.Device.LiveImageSpeed));
			} finally {
			}
			}
		}

	}
}
