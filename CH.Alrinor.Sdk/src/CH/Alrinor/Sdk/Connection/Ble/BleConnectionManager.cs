/*
 * Wraps the Java class ch/alrinor/sdk/connection/ble/BleConnectionManager for C# over JNI. Each
 * property reads or writes a Java field, looked up by name and type descriptor, and each method
 * forwards to the Java method with the matching name and signature, all through the shared
 * _members table. Calls run both ways: a C# call enters Java through an InvokeVirtual* call, and a
 * Java call to a method that a managed subclass overrides comes back through a cached cb_ delegate
 * and its n_ static method, which finds the C# peer for the Java this. Object references that
 * cross the boundary are JNI local references, and each wrapper either hands one to the returned
 * peer or deletes it in a finally block. An instance needs a live Java handle, from either
 * constructor, before any instance member is used.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Connection.Ble
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.connection.ble']/class[@name='BleConnectionManager']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/connection/ble/BleConnectionManager", DoNotGenerateAcw=true)]
	public class BleConnectionManager : global::CH.Alrinor.Sdk.Connection.BaseConnectionManager, global::CH.Alrinor.Sdk.Connection.Ble.BleManagerGattCallback.IBleProcessListener, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable, global::CH.Alrinor.Sdk.Connection.Ble.BleScanCallback.IBleScanDevicesListener
	{
		/// <summary>
		/// Resolves every field and method of the Java class from a "name.descriptor" string and
		/// keeps the looked-up IDs for later calls. It is static, so all instances share one table,
		/// and the managed type given here is what the runtime compares an object's actual type
		/// against when it dispatches calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/connection/ble/BleConnectionManager", typeof (BleConnectionManager));

		/// <summary>
		/// This is a static Java field, so a write through the setter changes the value for every
		/// instance and for Java code that reads the field. The descriptor Ljava/util/UUID; in the
		/// lookup string must match the Java declaration exactly, or the lookup fails at run time.
		/// </summary>
		[Register ("BATTERY_SERVICE")]
		public static global::Java.Util.UUID BatteryService {
			get {
				// GetObjectValue yields a new local reference, and TransferLocalRef hands it to
				// the returned UUID wrapper, which takes over releasing it; that is why no
				// DeleteLocalRef appears in getters. If the Java field holds null, the zero handle
				// comes back as a null C# value.
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.StaticFields.GetObjectValue ("BATTERY_SERVICE.Ljava/util/UUID;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// ToLocalJniHandle makes a fresh local reference for the value, or zero for null,
				// which stores Java null. The finally block deletes that reference even when
				// SetValue throws, so repeated writes don't fill the thread's local reference
				// table.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// JniObjectReference only carries the raw handle into SetValue and doesn't own
					// it; the DeleteLocalRef below stays responsible for releasing it.
					_members.StaticFields.SetValue ("BATTERY_SERVICE.Ljava/util/UUID;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This property has a getter only, so C# callers can read the map held by the static field
		/// but cannot point the field at a different map object.
		/// </summary>
		[Register ("BLEUIIDMap")]
		public static global::System.Collections.IDictionary BLEUIIDMap {
			get {
				// FromJniHandle turns the Java Map into a non-generic IDictionary and takes
				// ownership of the local reference. A zero handle, meaning the field is Java null,
				// gives null instead of an empty dictionary.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.StaticFields.GetObjectValue ("BLEUIIDMap.Ljava/util/Map;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This is a protected instance field, so only subclasses see it. Unlike the static fields,
		/// each manager object has its own value, which is why this is passed to InstanceFields on
		/// every access.
		/// </summary>
		[Register ("bluetoothAdapter")]
		protected global::Android.Bluetooth.BluetoothAdapter BluetoothAdapter {
			get {
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter> (_members.InstanceFields.GetObjectValue ("bluetoothAdapter.Landroid/bluetooth/BluetoothAdapter;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// The instance setter names the target object (this) as well as the field.
					// Without a live Handle, which the constructors set up, there is no Java
					// object to write into.
					_members.InstanceFields.SetValue ("bluetoothAdapter.Landroid/bluetooth/BluetoothAdapter;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The property has no C# backing storage: reads and writes go straight to the Java
		/// instance field, so Java code that reads bluetoothLEScanner sees whatever a subclass last
		/// wrote here.
		/// </summary>
		[Register ("bluetoothLEScanner")]
		protected global::Android.Bluetooth.LE.BluetoothLeScanner BluetoothLEScanner {
			get {
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.LE.BluetoothLeScanner> (_members.InstanceFields.GetObjectValue ("bluetoothLEScanner.Landroid/bluetooth/le/BluetoothLeScanner;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("bluetoothLEScanner.Landroid/bluetooth/le/BluetoothLeScanner;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is a public instance field of the same type as the constructor's first argument.
		/// Each read fetches the current Java field value, so it reflects any later assignment made
		/// on the Java side.
		/// </summary>
		[Register ("bluetoothManager")]
		public global::Android.Bluetooth.BluetoothManager BluetoothManager {
			get {
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothManager> (_members.InstanceFields.GetObjectValue ("bluetoothManager.Landroid/bluetooth/BluetoothManager;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("bluetoothManager.Landroid/bluetooth/BluetoothManager;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Despite its constant-style name, this UUID is an instance field with a setter, so each
		/// manager object holds its own reference and the reference can be reassigned.
		/// </summary>
		[Register ("BT_BATTERY_LEVEL")]
		public global::Java.Util.UUID BtBatteryLevel {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("BT_BATTERY_LEVEL.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("BT_BATTERY_LEVEL.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This follows the same per-instance pattern as BT_BATTERY_LEVEL. Each get makes one JNI
		/// field read and returns a peer for the current Java UUID object.
		/// </summary>
		[Register ("BT_BATTERY_POWER_STATE")]
		public global::Java.Util.UUID BtBatteryPowerState {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("BT_BATTERY_POWER_STATE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("BT_BATTERY_POWER_STATE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The field's descriptor names the Java class BleManagerGattCallback, and the C# property
		/// type names the same class. The two must be kept in step whenever the Java type changes.
		/// </summary>
		[Register ("CALLBACK_gatt")]
		protected global::CH.Alrinor.Sdk.Connection.Ble.BleManagerGattCallback CALLBACKGatt {
			get {
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleManagerGattCallback> (_members.InstanceFields.GetObjectValue ("CALLBACK_gatt.Lch/alrinor/sdk/connection/ble/BleManagerGattCallback;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("CALLBACK_gatt.Lch/alrinor/sdk/connection/ble/BleManagerGattCallback;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This uses the same access pattern as CALLBACK_gatt but holds the BleScanCallback object.
		/// The descriptor after the dot must spell the full Java class path with slashes and a
		/// trailing semicolon.
		/// </summary>
		[Register ("CALLBACK_scan")]
		protected global::CH.Alrinor.Sdk.Connection.Ble.BleScanCallback CALLBACKScan {
			get {
				return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleScanCallback> (_members.InstanceFields.GetObjectValue ("CALLBACK_scan.Lch/alrinor/sdk/connection/ble/BleScanCallback;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("CALLBACK_scan.Lch/alrinor/sdk/connection/ble/BleScanCallback;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The .J suffix selects a Java long, which is read with GetInt64Value. Primitives travel
		/// by value and need no JNI reference, which is why the finally blocks in this property are
		/// empty.
		/// </summary>
		[Register ("checkScanCallbackSuccessfulStartTime")]
		protected long CheckScanCallbackSuccessfulStartTime
		{
			get {
				const string __id = "checkScanCallbackSuccessfulStartTime.J";
				var __rm = _members.InstanceFields.GetInt64Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "checkScanCallbackSuccessfulStartTime.J";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This field holds a java.util.Timer. The wrapper returned by the getter refers to that
		/// same Java Timer object, so calls made on it act on the timer stored in the manager.
		/// </summary>
		[Register ("commandStaller")]
		protected global::Java.Util.Timer CommandStaller {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.Timer> (_members.InstanceFields.GetObjectValue ("commandStaller.Ljava/util/Timer;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("commandStaller.Ljava/util/Timer;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The four *_SERVICE UUIDs in this class are the only static UUID fields, and every other
		/// UUID property here reads a per-instance field.
		/// </summary>
		[Register ("DEVICE_INFORMATION_SERVICE")]
		public static global::Java.Util.UUID DeviceInformationService {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.StaticFields.GetObjectValue ("DEVICE_INFORMATION_SERVICE.Ljava/util/UUID;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("DEVICE_INFORMATION_SERVICE.Ljava/util/UUID;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The .I suffix is a Java int, so the value is a 32-bit signed number. This field also has
		/// a public setter method, SetDiscoverServicesDelay, further down, which calls the Java
		/// method instead of writing the field directly.
		/// </summary>
		[Register ("discoverServicesDelay")]
		protected int DiscoverServicesDelay
		{
			get {
				const string __id = "discoverServicesDelay.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "discoverServicesDelay.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Because this field is static, a write from C# replaces the value for every manager
		/// instance at once, not just for the object used to make the call.
		/// </summary>
		[Register ("DISTO_SERVICE")]
		public static global::Java.Util.UUID DistoService {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.StaticFields.GetObjectValue ("DISTO_SERVICE.Ljava/util/UUID;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("DISTO_SERVICE.Ljava/util/UUID;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The DI_ group of UUID properties all follow one pattern: public get and set on a Java
		/// instance field with descriptor Ljava/util/UUID;, returning null when the field holds
		/// Java null.
		/// </summary>
		[Register ("DI_FIRMWARE_REVISION")]
		public global::Java.Util.UUID DiFirmwareRevision {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_FIRMWARE_REVISION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_FIRMWARE_REVISION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DI_HARDWARE_REVISION")]
		public global::Java.Util.UUID DiHardwareRevision {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_HARDWARE_REVISION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_HARDWARE_REVISION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Every DI_ lookup string carries the exact Java field name. Renaming the C# property is
		/// harmless, but editing the string changes which Java field is addressed.
		/// </summary>
		[Register ("DI_MANUFACTURER_NAME_STRING")]
		public global::Java.Util.UUID DiManufacturerNameString {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_MANUFACTURER_NAME_STRING.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_MANUFACTURER_NAME_STRING.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DI_MODEL_NUMBER")]
		public global::Java.Util.UUID DiModelNumber {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_MODEL_NUMBER.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_MODEL_NUMBER.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DI_PNP_ID")]
		public global::Java.Util.UUID DiPnpId {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_PNP_ID.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_PNP_ID.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DI_SERIAL_NUMBER")]
		public global::Java.Util.UUID DiSerialNumber {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DI_SERIAL_NUMBER.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DI_SERIAL_NUMBER.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This starts the DS_ group of UUID properties. Each access makes a JNI field read and a
		/// peer lookup, so a caller that needs the value repeatedly can keep the returned UUID
		/// instead of reading the property again.
		/// </summary>
		[Register ("DS_COMMAND")]
		public global::Java.Util.UUID DsCommand {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_COMMAND.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_COMMAND.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_DIRECTION")]
		public global::Java.Util.UUID DsDirection {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_DIRECTION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_DIRECTION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_DIRECTION_UNIT")]
		public global::Java.Util.UUID DsDirectionUnit {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_DIRECTION_UNIT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_DIRECTION_UNIT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_DISTANCE")]
		public global::Java.Util.UUID DsDistance {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_DISTANCE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_DISTANCE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_DISTANCE_UNIT")]
		public global::Java.Util.UUID DsDistanceUnit {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_DISTANCE_UNIT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_DISTANCE_UNIT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_HORIZONTAL_INCLINE")]
		public global::Java.Util.UUID DsHorizontalIncline {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_HORIZONTAL_INCLINE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_HORIZONTAL_INCLINE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_INCLINATION")]
		public global::Java.Util.UUID DsInclination {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_INCLINATION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_INCLINATION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_INCLINATION_UNIT")]
		public global::Java.Util.UUID DsInclinationUnit {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_INCLINATION_UNIT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_INCLINATION_UNIT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_MODEL_NAME")]
		public global::Java.Util.UUID DsModelName {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_MODEL_NAME.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_MODEL_NAME.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The setter stores the reference into the Java object. Any Java code that later reads
		/// DS_RESPONSE on this instance gets the new UUID, or null if null was assigned.
		/// </summary>
		[Register ("DS_RESPONSE")]
		public global::Java.Util.UUID DsResponse {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_RESPONSE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_RESPONSE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("DS_VERTICAL_INCLINE")]
		public global::Java.Util.UUID DsVerticalIncline {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("DS_VERTICAL_INCLINE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("DS_VERTICAL_INCLINE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This starts the IMU_ group. The registered name string must match the Java field name
		/// and descriptor character for character, and the C# property name simply follows it.
		/// </summary>
		[Register ("IMU_ACELERATION_AND_ROTATION")]
		public global::Java.Util.UUID ImuAcelerationAndRotation {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_ACELERATION_AND_ROTATION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_ACELERATION_AND_ROTATION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_BASIC_MEASUREMENTS")]
		public global::Java.Util.UUID ImuBasicMeasurements {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_BASIC_MEASUREMENTS.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_BASIC_MEASUREMENTS.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_DISTOCOM_EVENT")]
		public global::Java.Util.UUID ImuDistocomEvent {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_DISTOCOM_EVENT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_DISTOCOM_EVENT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_DISTOCOM_RECEIVE")]
		public global::Java.Util.UUID ImuDistocomReceive {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_DISTOCOM_RECEIVE.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_DISTOCOM_RECEIVE.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_DISTOCOM_TRANSMIT")]
		public global::Java.Util.UUID ImuDistocomTransmit {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_DISTOCOM_TRANSMIT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_DISTOCOM_TRANSMIT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_MAGNETOMETER")]
		public global::Java.Util.UUID ImuMagnetometer {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_MAGNETOMETER.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_MAGNETOMETER.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_MODEL_NAME")]
		public global::Java.Util.UUID ImuModelName {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_MODEL_NAME.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_MODEL_NAME.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_P2P")]
		public global::Java.Util.UUID ImuP2p {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_P2P.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_P2P.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("IMU_QUATERNION")]
		public global::Java.Util.UUID ImuQuaternion {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("IMU_QUATERNION.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("IMU_QUATERNION.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This field holds a plain java.lang.Object. Reading it through this property only returns
		/// a peer for that object and does not acquire any lock.
		/// </summary>
		[Register ("lock")]
		protected global::Java.Lang.Object Lock {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceFields.GetObjectValue ("lock.Ljava/lang/Object;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("lock.Ljava/lang/Object;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This latch is static, so one CountDownLatch is shared by every manager instance. If the
		/// setter replaces it, any thread already blocked on the earlier latch object keeps waiting
		/// on that object, not on the new one.
		/// </summary>
		[Register ("pairingLatch")]
		protected static global::Java.Util.Concurrent.CountDownLatch PairingLatch {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.CountDownLatch> (_members.StaticFields.GetObjectValue ("pairingLatch.Ljava/util/concurrent/CountDownLatch;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("pairingLatch.Ljava/util/concurrent/CountDownLatch;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is an instance int, while the latch it is named after is static, so managers can
		/// carry different await times while sharing one latch.
		/// </summary>
		[Register ("pairingLatchAwaitTime")]
		protected int PairingLatchAwaitTime
		{
			get {
				const string __id = "pairingLatchAwaitTime.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "pairingLatchAwaitTime.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This is a public instance int, so callers outside subclasses can change it, and the
		/// write lands directly in the Java field.
		/// </summary>
		[Register ("pairingTimeDelay")]
		public int PairingTimeDelay
		{
			get {
				const string __id = "pairingTimeDelay.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "pairingTimeDelay.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		[Register ("pairingTimeDelayDelta")]
		public int PairingTimeDelayDelta
		{
			get {
				const string __id = "pairingTimeDelayDelta.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "pairingTimeDelayDelta.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This is a writable instance int. Because it lives in the Java object, values set from C#
		/// and from Java both end up in the same field.
		/// </summary>
		[Register ("retryPairing")]
		public int RetryPairing
		{
			get {
				const string __id = "retryPairing.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "retryPairing.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This has a constant-style name but is an instance field with a public setter, so the
		/// value is per object and can be changed at run time.
		/// </summary>
		[Register ("RETRYPAIRINGLIMIT")]
		public int Retrypairinglimit
		{
			get {
				const string __id = "RETRYPAIRINGLIMIT.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "RETRYPAIRINGLIMIT.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// The .Z suffix marks a Java boolean, which is read with GetBooleanValue and arrives as a
		/// C# bool.
		/// </summary>
		[Register ("scanning")]
		protected bool Scanning
		{
			get {
				const string __id = "scanning.Z";
				var __rm = _members.InstanceFields.GetBooleanValue (__id, this);
				return __rm;
			}
			set {
				const string __id = "scanning.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This is a protected boolean field with the same direct read and write pattern as
		/// scanning; nothing in this class guards concurrent access to it.
		/// </summary>
		[Register ("skipCommand")]
		protected bool SkipCommand
		{
			get {
				const string __id = "skipCommand.Z";
				var __rm = _members.InstanceFields.GetBooleanValue (__id, this);
				return __rm;
			}
			set {
				const string __id = "skipCommand.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This is static like the other *_SERVICE UUIDs, so the class-level value is shared by all
		/// instances.
		/// </summary>
		[Register ("THERMOMETER_SERVICE")]
		public static global::Java.Util.UUID ThermometerService {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.StaticFields.GetObjectValue ("THERMOMETER_SERVICE.Ljava/util/UUID;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("THERMOMETER_SERVICE.Ljava/util/UUID;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is the only TH_ UUID property; it is stored per instance even though
		/// THERMOMETER_SERVICE is static.
		/// </summary>
		[Register ("TH_TEMPERATURE_MEASUREMENT")]
		public global::Java.Util.UUID ThTemperatureMeasurement {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceFields.GetObjectValue ("TH_TEMPERATURE_MEASUREMENT.Ljava/util/UUID;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("TH_TEMPERATURE_MEASUREMENT.Ljava/util/UUID;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This latch is shared across instances like pairingLatch, and the await time below it is
		/// again stored per instance.
		/// </summary>
		[Register ("unBondingLatch")]
		protected static global::Java.Util.Concurrent.CountDownLatch UnBondingLatch {
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.CountDownLatch> (_members.StaticFields.GetObjectValue ("unBondingLatch.Ljava/util/concurrent/CountDownLatch;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("unBondingLatch.Ljava/util/concurrent/CountDownLatch;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is an instance int read and written through InstanceFields, so it needs a live Java
		/// object for this.
		/// </summary>
		[Register ("unBondingLatchAwaitTime")]
		protected int UnBondingLatchAwaitTime
		{
			get {
				const string __id = "unBondingLatchAwaitTime.I";
				var __rm = _members.InstanceFields.GetInt32Value (__id, this);
				return __rm;
			}
			set {
				const string __id = "unBondingLatchAwaitTime.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// This property has a getter only and is wrapped the same way as BLEUIIDMap; a null field
		/// gives a null IDictionary.
		/// </summary>
		[Register ("YetiUIIDMap")]
		public static global::System.Collections.IDictionary YetiUIIDMap {
			get {
				return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.StaticFields.GetObjectValue ("YetiUIIDMap.Ljava/util/Map;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This is the raw JNI handle of the Java class, taken from the same peer type that
		/// _members uses. The handle belongs to _members, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning the static _members lets code in the base class reach this class's field
			// and method table instead of its own.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which class this wrapper binds. When
		/// an object's managed type is a subclass, calls through _members go non-virtually to this
		/// Java class's implementation, so a C# override that calls base does not loop back into
		/// itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// This is the managed side of that comparison: an object's runtime type is checked
			// against BleConnectionManager to choose between virtual and non-virtual dispatch.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor when it wraps an existing Java object. The handle and
		/// the ownership flag go straight to the base class, and no Java constructor runs.
		/// </summary>
		protected BleConnectionManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/bluetooth/BluetoothManager;Landroid/content/Context;)V", "")]
		public unsafe BleConnectionManager (global::Android.Bluetooth.BluetoothManager p0, global::Android.Content.Context p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Chaining with IntPtr.Zero leaves the object without a Java peer so that the body can
			// create one. If Handle is already set, Java is constructing this object itself, so
			// creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The arguments are packed as raw handles in a stack buffer, and a null argument
				// becomes a zero handle, which Java sees as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// For a managed subclass, StartCreateInstance only allocates the Java object and
				// FinishCreateInstance then runs the constructor. SetHandle sits between them so
				// the peer is bound before constructor code can call back into C#. Passing the
				// runtime type lets a subclass get its own Java class instead of this one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/bluetooth/BluetoothManager;Landroid/content/Context;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/bluetooth/BluetoothManager;Landroid/content/Context;)V", this, __args);
			} finally {
				// KeepAlive keeps the argument wrappers, and with them their Java references,
				// reachable until the Java constructor returns. Otherwise the garbage collector
				// could collect them once their handles had been copied into the buffer.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// This caches the marshaling delegate for Java calls to getAllCharacteristics on a managed
		/// subclass. It stays null until the runtime first asks for it.
		/// </summary>
		static Delegate cb_getAllCharacteristics;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of the Register attribute on
		/// the getter below. The null check means the delegate is created once and then reused for
		/// every later registration.
		/// </summary>
		static Delegate GetGetAllCharacteristicsHandler ()
		{
			if (cb_getAllCharacteristics == null)
				cb_getAllCharacteristics = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAllCharacteristics);
			return cb_getAllCharacteristics;
		}

		/// <summary>
		/// This is the entry point from Java. DoNotTransfer is used because the Java caller still
		/// owns native__this. The list is turned into a new local reference, which Java receives as
		/// the return value.
		/// </summary>
		static IntPtr n_GetAllCharacteristics (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic>.ToLocalJniHandle (__this.AllCharacteristics);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read calls the Java getter and wraps the returned java.util.List as a list of
		/// BleCharacteristic; a null Java list gives null.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic> AllCharacteristics {
			[Register ("getAllCharacteristics", "()Ljava/util/List;", "GetGetAllCharacteristicsHandler")]
			get {
				const string __id = "getAllCharacteristics.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef gives the returned list reference to the JavaList wrapper,
					// which releases it when the wrapper is disposed or collected.
					return global::Android.Runtime.JavaList<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getGattStatus;
#pragma warning disable 0169
		static Delegate GetGetGattStatusHandler ()
		{
			if (cb_getGattStatus == null)
				cb_getGattStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetGattStatus);
			return cb_getGattStatus;
		}

		/// <summary>
		/// Java reaches this when a managed subclass overrides GattStatus, and receives the C#
		/// value as a plain int return.
		/// </summary>
		static int n_GetGattStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GattStatus;
		}
#pragma warning restore 0169

		static Delegate cb_setGattStatus_I;
#pragma warning disable 0169
		static Delegate GetSetGattStatus_IHandler ()
		{
			if (cb_setGattStatus_I == null)
				cb_setGattStatus_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetGattStatus_I);
			return cb_setGattStatus_I;
		}

		/// <summary>
		/// The int arrives by value, so unlike the object-taking callbacks there is no peer lookup
		/// for the argument and nothing to release.
		/// </summary>
		static void n_SetGattStatus_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GattStatus = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter and setter carry separate Register attributes, so the Java getGattStatus and
		/// setGattStatus map to the two accessors independently, each with its own cb_ delegate and
		/// handler.
		/// </summary>
		public virtual unsafe int GattStatus {
			[Register ("getGattStatus", "()I", "GetGetGattStatusHandler")]
			get {
				const string __id = "getGattStatus.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setGattStatus", "(I)V", "GetSetGattStatus_IHandler")]
			set {
				const string __id = "setGattStatus.(I)V";
				try {
					// The buffer holds exactly one argument slot, matching the (I)V signature. A
					// slot count that differs from the signature would pass the wrong arguments to
					// Java.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getIsBTStarted;
#pragma warning disable 0169
		static Delegate GetGetIsBTStartedHandler ()
		{
			if (cb_getIsBTStarted == null)
				cb_getIsBTStarted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetIsBTStarted);
			return cb_getIsBTStarted;
		}

		/// <summary>
		/// This is reached only for managed overrides. The bool result goes back to Java as a
		/// jboolean return value.
		/// </summary>
		static bool n_GetIsBTStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsBTStarted;
		}
#pragma warning restore 0169

		static Delegate cb_setIsBTStarted_Z;
#pragma warning disable 0169
		static Delegate GetSetIsBTStarted_ZHandler ()
		{
			if (cb_setIsBTStarted_Z == null)
				cb_setIsBTStarted_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetIsBTStarted_Z);
			return cb_setIsBTStarted_Z;
		}

		static void n_SetIsBTStarted_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.IsBTStarted = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java methods are named getIsBTStarted and setIsBTStarted; the Register strings, not
		/// the C# property name, decide which Java methods are called.
		/// </summary>
		public virtual unsafe bool IsBTStarted {
			[Register ("getIsBTStarted", "()Z", "GetGetIsBTStartedHandler")]
			get {
				const string __id = "getIsBTStarted.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setIsBTStarted", "(Z)V", "GetSetIsBTStarted_ZHandler")]
			set {
				const string __id = "setIsBTStarted.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Only the getter is bound for this property, so it has no set accessor and just one cb_
		/// delegate.
		/// </summary>
		static Delegate cb_isBleOperationInProgress;
#pragma warning disable 0169
		static Delegate GetIsBleOperationInProgressHandler ()
		{
			if (cb_isBleOperationInProgress == null)
				cb_isBleOperationInProgress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsBleOperationInProgress);
			return cb_isBleOperationInProgress;
		}

		static bool n_IsBleOperationInProgress (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsBleOperationInProgress;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read makes a fresh Java call, so two reads in a row can differ if the Java state
		/// changes between them.
		/// </summary>
		public virtual unsafe bool IsBleOperationInProgress {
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

		static Delegate cb_isNoPairingNeeded;
#pragma warning disable 0169
		static Delegate GetIsNoPairingNeededHandler ()
		{
			if (cb_isNoPairingNeeded == null)
				cb_isNoPairingNeeded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsNoPairingNeeded);
			return cb_isNoPairingNeeded;
		}

		static bool n_IsNoPairingNeeded (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NoPairingNeeded;
		}
#pragma warning restore 0169

		static Delegate cb_setNoPairingNeeded_Z;
#pragma warning disable 0169
		static Delegate GetSetNoPairingNeeded_ZHandler ()
		{
			if (cb_setNoPairingNeeded_Z == null)
				cb_setNoPairingNeeded_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNoPairingNeeded_Z);
			return cb_setNoPairingNeeded_Z;
		}

		static void n_SetNoPairingNeeded_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NoPairingNeeded = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java getter uses an is prefix (isNoPairingNeeded) while the setter uses set. Each
		/// accessor's Register attribute names its own Java method.
		/// </summary>
		public virtual unsafe bool NoPairingNeeded {
			[Register ("isNoPairingNeeded", "()Z", "GetIsNoPairingNeededHandler")]
			get {
				const string __id = "isNoPairingNeeded.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setNoPairingNeeded", "(Z)V", "GetSetNoPairingNeeded_ZHandler")]
			set {
				const string __id = "setNoPairingNeeded.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_checkConnectionMethodsAvailable;
#pragma warning disable 0169
		static Delegate GetCheckConnectionMethodsAvailableHandler ()
		{
			if (cb_checkConnectionMethodsAvailable == null)
				cb_checkConnectionMethodsAvailable = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_CheckConnectionMethodsAvailable);
			return cb_checkConnectionMethodsAvailable;
		}

		static bool n_CheckConnectionMethodsAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CheckConnectionMethodsAvailable ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This overrides the base manager's member. InvokeVirtualBooleanMethod dispatches on the
		/// Java object, so a Java subclass's implementation runs when there is one.
		/// </summary>
		[Register ("checkConnectionMethodsAvailable", "()Z", "GetCheckConnectionMethodsAvailableHandler")]
		public override unsafe bool CheckConnectionMethodsAvailable ()
		{
			const string __id = "checkConnectionMethodsAvailable.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_connect;
#pragma warning disable 0169
		static Delegate GetConnectHandler ()
		{
			if (cb_connect == null)
				cb_connect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Connect);
			return cb_connect;
		}

		/// <summary>
		/// This runs when Java calls connect() on an object whose managed type overrides Connect,
		/// and it hands control to that override.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Connect ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This override takes no arguments and returns nothing. Its work happens on the Java side,
		/// and a Java exception thrown there is raised into the C# caller.
		/// </summary>
		[Register ("connect", "()V", "GetConnectHandler")]
		public override unsafe void Connect ()
		{
			const string __id = "connect.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_connectToDevice;
#pragma warning disable 0169
		static Delegate GetConnectToDeviceHandler ()
		{
			if (cb_connectToDevice == null)
				cb_connectToDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ConnectToDevice);
			return cb_connectToDevice;
		}

		static void n_ConnectToDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ConnectToDevice ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This method is protected, so only subclasses can call it from C#, while Java can still
		/// reach a managed override through n_ConnectToDevice.
		/// </summary>
		[Register ("connectToDevice", "()V", "GetConnectToDeviceHandler")]
		protected override unsafe void ConnectToDevice ()
		{
			const string __id = "connectToDevice.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_enableFunctionality;
#pragma warning disable 0169
		static Delegate GetEnableFunctionalityHandler ()
		{
			if (cb_enableFunctionality == null)
				cb_enableFunctionality = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnableFunctionality);
			return cb_enableFunctionality;
		}

		static void n_EnableFunctionality (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableFunctionality ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Like Connect, this passes a null argument buffer because the Java signature ()V takes no
		/// parameters.
		/// </summary>
		[Register ("enableFunctionality", "()V", "GetEnableFunctionalityHandler")]
		public override unsafe void EnableFunctionality ()
		{
			const string __id = "enableFunctionality.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_findAvailableDevices;
#pragma warning disable 0169
		static Delegate GetFindAvailableDevicesHandler ()
		{
			if (cb_findAvailableDevices == null)
				cb_findAvailableDevices = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_FindAvailableDevices);
			return cb_findAvailableDevices;
		}

		static void n_FindAvailableDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FindAvailableDevices ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This is an override of the base manager. Any results reach C# only through the callbacks
		/// and fields this class exposes, not through a return value.
		/// </summary>
		[Register ("findAvailableDevices", "()V", "GetFindAvailableDevicesHandler")]
		public override unsafe void FindAvailableDevices ()
		{
			const string __id = "findAvailableDevices.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_getCharacteristic_Ljava_util_UUID_Ljava_util_UUID_;
#pragma warning disable 0169
		static Delegate GetGetCharacteristic_Ljava_util_UUID_Ljava_util_UUID_Handler ()
		{
			if (cb_getCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ == null)
				cb_getCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetCharacteristic_Ljava_util_UUID_Ljava_util_UUID_);
			return cb_getCharacteristic_Ljava_util_UUID_Ljava_util_UUID_;
		}

		/// <summary>
		/// Both UUID arguments arrive as borrowed references, hence DoNotTransfer. The returned
		/// characteristic goes back to Java as a new local reference, or as zero when the override
		/// returns null.
		/// </summary>
		static IntPtr n_GetCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.UUID? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.UUID? p1 = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_p1, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetCharacteristic (p0!, p1!));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The two UUIDs are passed in order p0 then p1, matching the Java signature (UUID, UUID).
		/// Swapping them still compiles, so the order has to be kept by hand. The result wrapper
		/// owns the returned reference, and a Java null gives null.
		/// </summary>
		[Register ("getCharacteristic", "(Ljava/util/UUID;Ljava/util/UUID;)Landroid/bluetooth/BluetoothGattCharacteristic;", "GetGetCharacteristic_Ljava_util_UUID_Ljava_util_UUID_Handler")]
		protected virtual unsafe global::Android.Bluetooth.BluetoothGattCharacteristic GetCharacteristic (global::Java.Util.UUID p0, global::Java.Util.UUID p1)
		{
			const string __id = "getCharacteristic.(Ljava/util/UUID;Ljava/util/UUID;)Landroid/bluetooth/BluetoothGattCharacteristic;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGattCharacteristic> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// These calls keep both UUID wrappers reachable until the Java call returns,
				// because only their raw handles were placed in the argument buffer.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
#pragma warning disable 0169
		static Delegate GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler ()
		{
			if (cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ == null)
				cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZZ_V) n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ);
			return cb_onBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ;
		}

		/// <summary>
		/// The Java string is converted to a C# string, and the device is converted to its peer,
		/// before the managed override is called. The two booleans pass by value.
		/// </summary>
		static void n_OnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothDevice? p1 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothDeviceFound (p0!, p1!, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// The four arguments keep the Java order: a string, a device, then two booleans. Unlike
		/// the device, the string needs its own Java object, which is made before the try block.
		/// </summary>
		[Register ("onBluetoothDeviceFound", "(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V", "GetOnBluetoothDeviceFound_Ljava_lang_String_Landroid_bluetooth_BluetoothDevice_ZZHandler")]
		public virtual unsafe void OnBluetoothDeviceFound (string p0, global::Android.Bluetooth.BluetoothDevice p1, bool p2, bool p3)
		{
			// NewString creates a Java string as a local reference, and the finally block deletes
			// it. The device only needs KeepAlive, because its reference belongs to its wrapper.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "onBluetoothDeviceFound.(Ljava/lang/String;Landroid/bluetooth/BluetoothDevice;ZZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate cb_onCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_;
#pragma warning disable 0169
		static Delegate GetOnCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_Handler ()
		{
			if (cb_onCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_ == null)
				cb_onCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_);
			return cb_onCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_;
		}

		/// <summary>
		/// The characteristic is wrapped without taking ownership, and the ! lets a Java null
		/// through to the override as null.
		/// </summary>
		static void n_OnCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCharacteristicFound (p0!);
		}
#pragma warning restore 0169

		/// <summary>
		/// A null characteristic is sent to Java as a zero handle, and it is up to the Java side
		/// what happens then.
		/// </summary>
		[Register ("onCharacteristicFound", "(Lch/alrinor/sdk/connection/ble/BleCharacteristic;)V", "GetOnCharacteristicFound_Lch_alrinor_sdk_connection_ble_BleCharacteristic_Handler")]
		public virtual unsafe void OnCharacteristicFound (global::CH.Alrinor.Sdk.Connection.Ble.BleCharacteristic p0)
		{
			const string __id = "onCharacteristicFound.(Lch/alrinor/sdk/connection/ble/BleCharacteristic;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_onConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z;
#pragma warning disable 0169
		static Delegate GetOnConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_ZHandler ()
		{
			if (cb_onConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z == null)
				cb_onConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_OnConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z);
			return cb_onConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z;
		}

		/// <summary>
		/// ConnectionState is a nested Java type of BaseConnectionManager, and its peer is looked
		/// up like any other object argument; the boolean passes by value.
		/// </summary>
		static void n_OnConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectionStateChange (p0!, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// The $ in the signature string is how JNI names the nested ConnectionState class. A
		/// signature written with a dot there would not find the method.
		/// </summary>
		[Register ("onConnectionStateChange", "(Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;Z)V", "GetOnConnectionStateChange_Lch_alrinor_sdk_connection_BaseConnectionManager_ConnectionState_ZHandler")]
		public virtual unsafe void OnConnectionStateChange (global::CH.Alrinor.Sdk.Connection.BaseConnectionManager.ConnectionState p0, bool p1)
		{
			const string __id = "onConnectionStateChange.(Lch/alrinor/sdk/connection/BaseConnectionManager$ConnectionState;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_onGattStatusChanged_I;
#pragma warning disable 0169
		static Delegate GetOnGattStatusChanged_IHandler ()
		{
			if (cb_onGattStatusChanged_I == null)
				cb_onGattStatusChanged_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnGattStatusChanged_I);
			return cb_onGattStatusChanged_I;
		}

		static void n_OnGattStatusChanged_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnGattStatusChanged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// This sends the status int to the Java onGattStatusChanged method. On the C# side it does
		/// not go through the GattStatus setter above.
		/// </summary>
		[Register ("onGattStatusChanged", "(I)V", "GetOnGattStatusChanged_IHandler")]
		public virtual unsafe void OnGattStatusChanged (int p0)
		{
			const string __id = "onGattStatusChanged.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onNewBleServiceDetected;
#pragma warning disable 0169
		static Delegate GetOnNewBleServiceDetectedHandler ()
		{
			if (cb_onNewBleServiceDetected == null)
				cb_onNewBleServiceDetected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnNewBleServiceDetected);
			return cb_onNewBleServiceDetected;
		}

		static void n_OnNewBleServiceDetected (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnNewBleServiceDetected ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This has no arguments and no result, so the whole effect lies in what the Java method
		/// does to the object's state.
		/// </summary>
		[Register ("onNewBleServiceDetected", "()V", "GetOnNewBleServiceDetectedHandler")]
		public virtual unsafe void OnNewBleServiceDetected ()
		{
			const string __id = "onNewBleServiceDetected.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onQueueStateChanged_Z;
#pragma warning disable 0169
		static Delegate GetOnQueueStateChanged_ZHandler ()
		{
			if (cb_onQueueStateChanged_Z == null)
				cb_onQueueStateChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnQueueStateChanged_Z);
			return cb_onQueueStateChanged_Z;
		}

		static void n_OnQueueStateChanged_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnQueueStateChanged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The boolean is the only argument and is copied into a one-slot buffer before the call.
		/// </summary>
		[Register ("onQueueStateChanged", "(Z)V", "GetOnQueueStateChanged_ZHandler")]
		public virtual unsafe void OnQueueStateChanged (bool p0)
		{
			const string __id = "onQueueStateChanged.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_;
#pragma warning disable 0169
		static Delegate GetOnReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_Handler ()
		{
			if (cb_onReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_ == null)
				cb_onReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_);
			return cb_onReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_;
		}

		static void n_OnReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Bluetooth.BluetoothGattCharacteristic? p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGattCharacteristic> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnReceivedCommandResponse (p0!);
		}
#pragma warning restore 0169

		/// <summary>
		/// The characteristic is passed as a borrowed handle and its wrapper remains the owner;
		/// KeepAlive in finally stops the wrapper from being collected during the call.
		/// </summary>
		[Register ("onReceivedCommandResponse", "(Landroid/bluetooth/BluetoothGattCharacteristic;)V", "GetOnReceivedCommandResponse_Landroid_bluetooth_BluetoothGattCharacteristic_Handler")]
		public virtual unsafe void OnReceivedCommandResponse (global::Android.Bluetooth.BluetoothGattCharacteristic p0)
		{
			const string __id = "onReceivedCommandResponse.(Landroid/bluetooth/BluetoothGattCharacteristic;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_onScanCallbackSuccessful;
#pragma warning disable 0169
		static Delegate GetOnScanCallbackSuccessfulHandler ()
		{
			if (cb_onScanCallbackSuccessful == null)
				cb_onScanCallbackSuccessful = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnScanCallbackSuccessful);
			return cb_onScanCallbackSuccessful;
		}

		static void n_OnScanCallbackSuccessful (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnScanCallbackSuccessful ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This has the same no-argument shape as OnNewBleServiceDetected. The method name in the
		/// signature string must match Java exactly, including capitalization.
		/// </summary>
		[Register ("onScanCallbackSuccessful", "()V", "GetOnScanCallbackSuccessfulHandler")]
		public virtual unsafe void OnScanCallbackSuccessful ()
		{
			const string __id = "onScanCallbackSuccessful.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_onSetupisFinished;
#pragma warning disable 0169
		static Delegate GetOnSetupisFinishedHandler ()
		{
			if (cb_onSetupisFinished == null)
				cb_onSetupisFinished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnSetupisFinished);
			return cb_onSetupisFinished;
		}

		static void n_OnSetupisFinished (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSetupisFinished ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The registered name keeps the Java spelling onSetupisFinished, and the C# method mirrors
		/// it.
		/// </summary>
		[Register ("onSetupisFinished", "()V", "GetOnSetupisFinishedHandler")]
		public virtual unsafe void OnSetupisFinished ()
		{
			const string __id = "onSetupisFinished.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_pairAndBond;
#pragma warning disable 0169
		static Delegate GetPairAndBondHandler ()
		{
			if (cb_pairAndBond == null)
				cb_pairAndBond = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_PairAndBond);
			return cb_pairAndBond;
		}

		static bool n_PairAndBond (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.PairAndBond ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java boolean result is returned directly. A Java exception propagates out of the
		/// call rather than turning into false.
		/// </summary>
		[Register ("pairAndBond", "()Z", "GetPairAndBondHandler")]
		public virtual unsafe bool PairAndBond ()
		{
			const string __id = "pairAndBond.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_readAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
#pragma warning disable 0169
		static Delegate GetReadAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler ()
		{
			if (cb_readAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ == null)
				cb_readAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ReadAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_);
			return cb_readAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_;
		}

		static void n_ReadAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The callback arrives as an interface type. GetObject yields a managed object that
			// implements IBTConnectionCallback for the Java object, so the override can call it.
			global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback? p0 = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ReadAllCharacteristics (p0!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Device$BTConnectionCallback in the signature is a nested Java interface. Only a
		/// Java-backed object can be passed, because the argument is cast to Java.Lang.Object to
		/// get its Handle; any other implementation throws InvalidCastException.
		/// </summary>
		[Register ("readAllCharacteristics", "(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V", "GetReadAllCharacteristics_Lch_alrinor_sdk_Devices_Device_BTConnectionCallback_Handler")]
		public virtual unsafe void ReadAllCharacteristics (global::CH.Alrinor.Sdk.Devices.Device.IBTConnectionCallback p0)
		{
			const string __id = "readAllCharacteristics.(Lch/alrinor/sdk/Devices/Device$BTConnectionCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readCharacteristic_Ljava_util_UUID_Ljava_util_UUID_;
#pragma warning disable 0169
		static Delegate GetReadCharacteristic_Ljava_util_UUID_Ljava_util_UUID_Handler ()
		{
			if (cb_readCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ == null)
				cb_readCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_ReadCharacteristic_Ljava_util_UUID_Ljava_util_UUID_);
			return cb_readCharacteristic_Ljava_util_UUID_Ljava_util_UUID_;
		}

		static bool n_ReadCharacteristic_Ljava_util_UUID_Ljava_util_UUID_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.UUID? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.UUID? p1 = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_p1, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.ReadCharacteristic (p0!, p1!);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// This is protected and returns the Java boolean for the UUID pair. Like
		/// GetCharacteristic, it takes both UUIDs in signature order.
		/// </summary>
		[Register ("readCharacteristic", "(Ljava/util/UUID;Ljava/util/UUID;)Z", "GetReadCharacteristic_Ljava_util_UUID_Ljava_util_UUID_Handler")]
		protected virtual unsafe bool ReadCharacteristic (global::Java.Util.UUID p0, global::Java.Util.UUID p1)
		{
			const string __id = "readCharacteristic.(Ljava/util/UUID;Ljava/util/UUID;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate cb_scanLeDevice_Z;
#pragma warning disable 0169
		static Delegate GetScanLeDevice_ZHandler ()
		{
			if (cb_scanLeDevice_Z == null)
				cb_scanLeDevice_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_ScanLeDevice_Z);
			return cb_scanLeDevice_Z;
		}

		static void n_ScanLeDevice_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ScanLeDevice (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The boolean argument is the only input, so its meaning is decided entirely by the Java
		/// implementation of scanLeDevice.
		/// </summary>
		[Register ("scanLeDevice", "(Z)V", "GetScanLeDevice_ZHandler")]
		protected virtual unsafe void ScanLeDevice (bool p0)
		{
			const string __id = "scanLeDevice.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_setBLEUUIDMap;
#pragma warning disable 0169
		static Delegate GetSetBLEUUIDMapHandler ()
		{
			if (cb_setBLEUUIDMap == null)
				cb_setBLEUUIDMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetBLEUUIDMap);
			return cb_setBLEUUIDMap;
		}

		static void n_SetBLEUUIDMap (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetBLEUUIDMap ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This method is protected and takes no arguments. It is a separate member from the
		/// read-only BLEUIIDMap property.
		/// </summary>
		[Register ("setBLEUUIDMap", "()V", "GetSetBLEUUIDMapHandler")]
		protected virtual unsafe void SetBLEUUIDMap ()
		{
			const string __id = "setBLEUUIDMap.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_setBroadcastReceivers;
#pragma warning disable 0169
		static Delegate GetSetBroadcastReceiversHandler ()
		{
			if (cb_setBroadcastReceivers == null)
				cb_setBroadcastReceivers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetBroadcastReceivers);
			return cb_setBroadcastReceivers;
		}

		static void n_SetBroadcastReceivers (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetBroadcastReceivers ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This takes no arguments. Any registration it makes lives on the Java side and isn't
		/// reflected in a C# field of this class.
		/// </summary>
		[Register ("setBroadcastReceivers", "()V", "GetSetBroadcastReceiversHandler")]
		protected virtual unsafe void SetBroadcastReceivers ()
		{
			const string __id = "setBroadcastReceivers.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_setConnectionParameters_arrayLjava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSetConnectionParameters_arrayLjava_lang_Object_Handler ()
		{
			if (cb_setConnectionParameters_arrayLjava_lang_Object_ == null)
				cb_setConnectionParameters_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConnectionParameters_arrayLjava_lang_Object_);
			return cb_setConnectionParameters_arrayLjava_lang_Object_;
		}

		/// <summary>
		/// Java passes an Object array, and GetArray makes a managed copy of it. After the override
		/// runs, CopyArray writes the elements back into the Java array so that the Java caller
		/// sees any changes made in C#. A null array skips the copy-back.
		/// </summary>
		static void n_SetConnectionParameters_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object[]? p0 = (global::Java.Lang.Object[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			__this.SetConnectionParameters (p0!);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// params lets callers pass loose arguments, which C# collects into an array. NewArray
		/// builds a Java copy, and after the call its contents are copied back into p0. For
		/// example, SetConnectionParameters(a, b) sends a two-element Java array, and on return
		/// p0[0] and p0[1] hold whatever Java left there.
		/// </summary>
		[Register ("setConnectionParameters", "([Ljava/lang/Object;)V", "GetSetConnectionParameters_arrayLjava_lang_Object_Handler")]
		public override unsafe void SetConnectionParameters (params global::Java.Lang.Object[] p0)
		{
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			const string __id = "setConnectionParameters.([Ljava/lang/Object;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The copy-back and the cleanup happen in finally, so the local array reference is
				// deleted even when Java throws. The two checks skip both steps when no array was
				// passed or none was created.
				if (p0 != null) {
					if (native_p0 != IntPtr.Zero) {
						global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
						global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
					}
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setDiscoverServicesDelay_I;
#pragma warning disable 0169
		static Delegate GetSetDiscoverServicesDelay_IHandler ()
		{
			if (cb_setDiscoverServicesDelay_I == null)
				cb_setDiscoverServicesDelay_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDiscoverServicesDelay_I);
			return cb_setDiscoverServicesDelay_I;
		}

		static void n_SetDiscoverServicesDelay_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetDiscoverServicesDelay (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// This goes through the Java setter method, unlike the DiscoverServicesDelay property,
		/// which writes the field directly and so bypasses anything that method does.
		/// </summary>
		[Register ("setDiscoverServicesDelay", "(I)V", "GetSetDiscoverServicesDelay_IHandler")]
		public virtual unsafe void SetDiscoverServicesDelay (int p0)
		{
			const string __id = "setDiscoverServicesDelay.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_setLatchesTimeAccordingToVersion;
#pragma warning disable 0169
		static Delegate GetSetLatchesTimeAccordingToVersionHandler ()
		{
			if (cb_setLatchesTimeAccordingToVersion == null)
				cb_setLatchesTimeAccordingToVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetLatchesTimeAccordingToVersion);
			return cb_setLatchesTimeAccordingToVersion;
		}

		static void n_SetLatchesTimeAccordingToVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetLatchesTimeAccordingToVersion ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This method is protected and takes no arguments, so any values it sets are chosen on the
		/// Java side.
		/// </summary>
		[Register ("setLatchesTimeAccordingToVersion", "()V", "GetSetLatchesTimeAccordingToVersionHandler")]
		protected virtual unsafe void SetLatchesTimeAccordingToVersion ()
		{
			const string __id = "setLatchesTimeAccordingToVersion.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_setYetiUUIDMap;
#pragma warning disable 0169
		static Delegate GetSetYetiUUIDMapHandler ()
		{
			if (cb_setYetiUUIDMap == null)
				cb_setYetiUUIDMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetYetiUUIDMap);
			return cb_setYetiUUIDMap;
		}

		static void n_SetYetiUUIDMap (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetYetiUUIDMap ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This is the Java-side method named for the Yeti map. It is separate from the read-only
		/// YetiUIIDMap property and has its own cb_ delegate.
		/// </summary>
		[Register ("setYetiUUIDMap", "()V", "GetSetYetiUUIDMapHandler")]
		protected virtual unsafe void SetYetiUUIDMap ()
		{
			const string __id = "setYetiUUIDMap.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_stopDiscovery;
#pragma warning disable 0169
		static Delegate GetStopDiscoveryHandler ()
		{
			if (cb_stopDiscovery == null)
				cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopDiscovery);
			return cb_stopDiscovery;
		}

		static void n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopDiscovery ();
		}
#pragma warning restore 0169

		/// <summary>
		/// StopDiscovery and StopScan are separate Java methods, each an override of the base
		/// manager; this wrapper does not call one from the other.
		/// </summary>
		[Register ("stopDiscovery", "()V", "GetStopDiscoveryHandler")]
		public override unsafe void StopDiscovery ()
		{
			const string __id = "stopDiscovery.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_stopScan;
#pragma warning disable 0169
		static Delegate GetStopScanHandler ()
		{
			if (cb_stopScan == null)
				cb_stopScan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopScan);
			return cb_stopScan;
		}

		static void n_StopScan (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopScan ();
		}
#pragma warning restore 0169

		/// <summary>
		/// This has no arguments and no result, and it is dispatched virtually on the Java object
		/// like the other overrides.
		/// </summary>
		[Register ("stopScan", "()V", "GetStopScanHandler")]
		public override unsafe void StopScan ()
		{
			const string __id = "stopScan.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_unBond;
#pragma warning disable 0169
		static Delegate GetUnBondHandler ()
		{
			if (cb_unBond == null)
				cb_unBond = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_UnBond);
			return cb_unBond;
		}

		static bool n_UnBond (IntPtr jnienv, IntPtr native__this)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.UnBond ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The two overloads, unBond()Z and unBond(I)Z, are told apart by their JNI signature. Each
		/// has its own cb_ field and handler, so any further overload needs a new, distinct field
		/// name.
		/// </summary>
		[Register ("unBond", "()Z", "GetUnBondHandler")]
		public virtual unsafe bool UnBond ()
		{
			const string __id = "unBond.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_unBond_I;
#pragma warning disable 0169
		static Delegate GetUnBond_IHandler ()
		{
			if (cb_unBond_I == null)
				cb_unBond_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_UnBond_I);
			return cb_unBond_I;
		}

		static bool n_UnBond_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.UnBond (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The int is passed by value through a one-slot stack buffer, and the boolean result comes
		/// straight back from Java.
		/// </summary>
		[Register ("unBond", "(I)Z", "GetUnBond_IHandler")]
		public virtual unsafe bool UnBond (int p0)
		{
			const string __id = "unBond.(I)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_verifyConnection_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetVerifyConnection_Ljava_lang_String_Handler ()
		{
			if (cb_verifyConnection_Ljava_lang_String_ == null)
				cb_verifyConnection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_VerifyConnection_Ljava_lang_String_);
			return cb_verifyConnection_Ljava_lang_String_;
		}

		static bool n_VerifyConnection_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager __this = global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Connection.Ble.BleConnectionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a C# string before the override runs, and the
			// null-forgiving ! passes a Java null through unchanged.
			bool __ret = __this.VerifyConnection (p0!);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The parameter is nullable here, unlike the string in OnBluetoothDeviceFound. The Java
		/// string made by NewString is released in finally whatever the result.
		/// </summary>
		[Register ("verifyConnection", "(Ljava/lang/String;)Z", "GetVerifyConnection_Ljava_lang_String_Handler")]
		public override unsafe bool VerifyConnection (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "verifyConnection.(Ljava/lang/String;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
