/*
 * Wraps a Java response object that reports four float temperature readings, one per named sensor,
 * and exposes each reading as a read-only property. Every getter follows the same path: a constant
 * key made of the method name plus "()F", a virtual call through the shared _members table, and
 * the float returned unchanged. No units or scaling are applied here. The Java object is either
 * created from a Types.Commands value by the public constructor or adopted from an existing
 * reference by the internal one.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace CH.Alrinor.Sdk.Commands.Response {
	/// <summary>
	/// Ties this managed type to the named Java class. _members below uses the same name, and the
	/// two must stay equal.
	/// </summary>
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseTemperature", DoNotGenerateAcw=true)]
	public sealed class ResponseTemperature : global::CH.Alrinor.Sdk.Commands.Response.Response {
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// ManagedPeerType is typeof(ResponseTemperature), the type _members was built with.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Makes no Java call and no type check; the reference is adopted as given.
		/// </summary>
		internal ResponseTemperature (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseTemperature']/constructor[@name='ResponseTemperature' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Types$Commands;)V", "")]
		public unsafe ResponseTemperature (global::CH.Alrinor.Sdk.Types.Commands p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				__argsArray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// StartCreateInstance allocates the Java object but does not run its constructor
				// yet. The signature selects the constructor that takes one Types.Commands
				// argument, where $ marks Commands as a class nested in Types.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", GetType (), __argsArray);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same argument array. By this point SetHandle
				// has already paired the new object with this instance.
				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", this, __argsArray);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseTemperature']/method[@name='getTemperatureBLESensor' and count(parameter)=0]"
		public unsafe float TemperatureBLESensor {
			[Register ("getTemperatureBLESensor", "()F", "")]
			get {
				const string __id = "getTemperatureBLESensor.()F";
				try {
					// InvokeAbstractSingleMethod returns the Java float as a C# float, Single
					// being the runtime name for float.
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseTemperature']/method[@name='getTemperatureDistanceMeasurementSensor_Edm' and count(parameter)=0]"
		public unsafe float TemperatureDistanceMeasurementSensor_Edm {
			[Register ("getTemperatureDistanceMeasurementSensor_Edm", "()F", "")]
			get {
				const string __id = "getTemperatureDistanceMeasurementSensor_Edm.()F";
				try {
					// Follows the same pattern as the getter above and differs only in the key. A
					// typo in a key shows up when the method is looked up at run time, not at
					// compile time.
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseTemperature']/method[@name='getTemperatureHorizontalAngleSensor_Hz' and count(parameter)=0]"
		public unsafe float TemperatureHorizontalAngleSensor_Hz {
			[Register ("getTemperatureHorizontalAngleSensor_Hz", "()F", "")]
			get {
				const string __id = "getTemperatureHorizontalAngleSensor_Hz.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseTemperature']/method[@name='getTemperatureVerticalAngleSensor_V' and count(parameter)=0]"
		public unsafe float TemperatureVerticalAngleSensor_V {
			[Register ("getTemperatureVerticalAngleSensor_V", "()F", "")]
			get {
				const string __id = "getTemperatureVerticalAngleSensor_V.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
		/// <summary>
		/// Created once for the type. It resolves the Java class from this name and caches each
		/// method ID the first time its key is used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseTemperature", typeof (ResponseTemperature));
	}
}
