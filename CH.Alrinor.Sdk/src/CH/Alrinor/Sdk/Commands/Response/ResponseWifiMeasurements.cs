/*
 * Wraps a Java measurement response, a subtype of ResponseMeasurement, that exposes four angle
 * values as MeasuredValue objects plus several float and int readings. The angle getters receive a
 * Java object and convert it into a managed MeasuredValue wrapper, while the float and int getters
 * pass primitives through unchanged. Every getter reaches Java through this type's own _members
 * table, so these keys are looked up on this Java class rather than on the base class. The two
 * constructors match those of the other response types: create from a Types.Commands value, or
 * adopt an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace CH.Alrinor.Sdk.Commands.Response {
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/response/ResponseWifiMeasurements", DoNotGenerateAcw=true)]
	public sealed class ResponseWifiMeasurements : global::CH.Alrinor.Sdk.Commands.Response.ResponseMeasurement {
		/// <summary>
		/// Hides ResponseMeasurement's class_ref, so each level keeps the handle for its own Java
		/// class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/dotnet/android-bindings-documentation/issues/38")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns this type's method table rather than the base type's.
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
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this when a Java ResponseWifiMeasurements reaches managed code without
		/// an existing wrapper.
		/// </summary>
		internal ResponseWifiMeasurements (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/constructor[@name='ResponseWifiMeasurements' and count(parameter)=1 and parameter[1][@type='ch.alrinor.sdk.Types.Commands']]"
		[Register (".ctor", "(Lch/alrinor/sdk/Types$Commands;)V", "")]
		public unsafe ResponseWifiMeasurements (global::CH.Alrinor.Sdk.Types.Commands p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The instance is already paired with a Java object, so no new one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __argsArray = stackalloc JniArgumentValue [1];
				// A null argument becomes a JNI null. Otherwise the Commands object's existing
				// handle is sent.
				__argsArray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", GetType (), __argsArray);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lch/alrinor/sdk/Types$Commands;)V", this, __argsArray);
			} finally {
				// Needed because only the raw handle, not p0 itself, is referenced while Java
				// runs.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getHorizontalAngleWithTilt_HZ' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility",
		    Justification = "https://github.com/xamarin/xamarin-android/issues/6962"
		)]
		public unsafe global::CH.Alrinor.Sdk.Commands.MeasuredValue? HorizontalAngleWithTilt_HZ {
			[Register ("getHorizontalAngleWithTilt_HZ", "()Lch/alrinor/sdk/commands/MeasuredValue;", "")]
			get {
				// The return part of the signature is an L…; class type, so the object-returning
				// invoke is used and a handle comes back.
				const string __id = "getHorizontalAngleWithTilt_HZ.()Lch/alrinor/sdk/commands/MeasuredValue;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// GetObject returns null for a null Java result and reuses an existing managed
					// wrapper for the same Java object when there is one. Otherwise it creates a
					// new MeasuredValue wrapper, and TransferLocalRef hands that wrapper the local
					// reference to release.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.MeasuredValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getHorizontalAngleWithoutTilt_NI_HZ' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility",
		    Justification = "https://github.com/xamarin/xamarin-android/issues/6962"
		)]
		public unsafe global::CH.Alrinor.Sdk.Commands.MeasuredValue? HorizontalAngleWithoutTilt_NI_HZ {
			[Register ("getHorizontalAngleWithoutTilt_NI_HZ", "()Lch/alrinor/sdk/commands/MeasuredValue;", "")]
			get {
				const string __id = "getHorizontalAngleWithoutTilt_NI_HZ.()Lch/alrinor/sdk/commands/MeasuredValue;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// Uses the same conversion as the with-tilt getter; the two differ only in
					// which Java getter is invoked.
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.MeasuredValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getICross' and count(parameter)=0]"
		public unsafe float ICross {
			[Register ("getICross", "()F", "")]
			get {
				const string __id = "getICross.()F";
				try {
					// "()F" means no parameters and a float result, which is returned without
					// conversion.
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getILen' and count(parameter)=0]"
		public unsafe float ILen {
			[Register ("getILen", "()F", "")]
			get {
				const string __id = "getILen.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getIState' and count(parameter)=0]"
		public unsafe int IState {
			[Register ("getIState", "()I", "")]
			get {
				const string __id = "getIState.()I";
				try {
					// "()I": the Java int is returned as it is, with no range checking.
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getIhz' and count(parameter)=0]"
		public unsafe float Ihz {
			[Register ("getIhz", "()F", "")]
			get {
				const string __id = "getIhz.()F";
				try {
					// Each access is a new JNI call, so reading the same value repeatedly costs a
					// call every time.
					var __rm = _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getVerticalAngleWithTilt_V' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility",
		    Justification = "https://github.com/xamarin/xamarin-android/issues/6962"
		)]
		public unsafe global::CH.Alrinor.Sdk.Commands.MeasuredValue? VerticalAngleWithTilt_V {
			[Register ("getVerticalAngleWithTilt_V", "()Lch/alrinor/sdk/commands/MeasuredValue;", "")]
			get {
				const string __id = "getVerticalAngleWithTilt_V.()Lch/alrinor/sdk/commands/MeasuredValue;";
				try {
					// Returns a wrapper for the Java MeasuredValue, or null, as the horizontal
					// getters do.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.MeasuredValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ch.alrinor.sdk.commands.response']/class[@name='ResponseWifiMeasurements']/method[@name='getVerticalAngleWithoutTilt_NI_V' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility",
		    Justification = "https://github.com/xamarin/xamarin-android/issues/6962"
		)]
		public unsafe global::CH.Alrinor.Sdk.Commands.MeasuredValue? VerticalAngleWithoutTilt_NI_V {
			[Register ("getVerticalAngleWithoutTilt_NI_V", "()Lch/alrinor/sdk/commands/MeasuredValue;", "")]
			get {
				const string __id = "getVerticalAngleWithoutTilt_NI_V.()Lch/alrinor/sdk/commands/MeasuredValue;";
				try {
					// This is the last of four angle getters with the same shape, so a change to
					// the conversion has to be made in each of them.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::CH.Alrinor.Sdk.Commands.MeasuredValue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
		/// <summary>
		/// Keys used above, such as "getIState.()I", are resolved against the Java class named here
		/// and cached after first use.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/response/ResponseWifiMeasurements", typeof (ResponseWifiMeasurements));
	}
}
