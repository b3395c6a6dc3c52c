/*
 * Exposes one Java static field as a read-only managed property, read through JNI on every access.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds the SDK's unit conversion constants.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ch.alrinor.sdk.commands']/class[@name='MeasurementConverter']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/MeasurementConverter", DoNotGenerateAcw=true)]
	public sealed class MeasurementConverter : global::Java.Lang.Object
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/MeasurementConverter", typeof (MeasurementConverter));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This constructor is internal and there is no public one, so managed code uses only the
		/// static property.
		/// </summary>
		internal MeasurementConverter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: field[@name='DEFAULT_WIFI_DISTANCE_UNIT']
		[Register ("DEFAULT_WIFI_DISTANCE_UNIT")]
		public static short DefaultWifiDistanceUnit {
			get {
				const string __id = "DEFAULT_WIFI_DISTANCE_UNIT.S";
				// The field value arrives as an int and is narrowed to short, the same type as
				// MeasuredValue.Unit and ReceivedBleDataPacket.DistanceUnit.
				return (short) _members.StaticFields.GetInt32Value (__id);
			}
		}
	}
}
