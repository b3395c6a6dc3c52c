/*
 * Wraps a Java value object, and forwards its two constructors and all its accessors one-for-one
 * through JNI. Each constructor creates the Java peer and binds it to the wrapper. Each getter,
 * and ConvertDistance, makes a fresh virtual call, so the managed side keeps no copy of any value
 * and sees whatever the Java object holds at that moment. Unit is the only member with a setter.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds a measured value: the value as measured, its unit and the value converted to that unit (ConvertDistance).
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='MeasuredValue']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/MeasuredValue", DoNotGenerateAcw=true)]
	public class MeasuredValue : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached member table for this Java class. MeasuredValueYeti keeps its own table, so the
		/// two classes look up their constructors against different Java classes.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/MeasuredValue", typeof (MeasuredValue));

		internal static IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected so that the runtime can wrap existing Java objects, and so that
		/// MeasuredValueYeti can chain here without creating a second Java object.
		/// </summary>
		protected MeasuredValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: constructor[@name='MeasuredValue' and count(parameter)=1]
		[Register (".ctor", "(F)V", "")]
		public unsafe MeasuredValue (float p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(F)V";

			// A handle already set means a derived constructor made the Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// StartCreateInstance creates the Java object for the (float) signature, SetHandle
				// binds it and takes over its local reference, and FinishCreateInstance completes
				// construction. Nothing needs freeing in finally because the float is passed by
				// value.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: constructor[@name='MeasuredValue' and count(parameter)=2]
		[Register (".ctor", "(FS)V", "")]
		public unsafe MeasuredValue (float p0, short p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(FS)V";

			// A handle already set means a derived constructor made the Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// The short goes to Java as a 16-bit value, as the S in the signature requires.
				// For example, MeasuredValue(2.5f, 3) passes 2.5 and 3 to the Java (float, short)
				// constructor.
				__args [1] = new JniArgumentValue (p1);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: method[@name='getOriginalValue' and count(parameter)=0]
		public virtual unsafe float OriginalValue {
			[Register ("getOriginalValue", "()F", "")]
			get {
				const string __id = "getOriginalValue.()F";
				try {
					// This is a virtual call, so when the wrapped object is a Java subclass, that
					// subclass's override of the getter runs if it has one.
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getConvertedValue' and count(parameter)=0]
		public virtual unsafe float ConvertedValue {
			[Register ("getConvertedValue", "()F", "")]
			get {
				const string __id = "getConvertedValue.()F";
				try {
					return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getConvertedValueStr' and count(parameter)=0]
		public virtual unsafe string ConvertedValueStr {
			[Register ("getConvertedValueStr", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getConvertedValueStr.()Ljava/lang/String;";
				try {
					// The Java string comes back as a local reference. GetString converts it and
					// frees that reference, and returns null when Java returned null.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='getUnit' and count(parameter)=0]
		public virtual unsafe short Unit {
			[Register ("getUnit", "()S", "")]
			get {
				const string __id = "getUnit.()S";
				try {
					// Reads and writes are separate getUnit and setUnit calls, so a value set here
					// is seen again only by reading it back from Java.
					return _members.InstanceMethods.InvokeVirtualInt16Method (__id, this, null);
				} finally {
				}
			}
			[Register ("setUnit", "(S)V", "")]
			set {
				const string __id = "setUnit.(S)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: method[@name='convertDistance' and count(parameter)=0]
		[Register ("convertDistance", "()V", "")]
		public virtual unsafe void ConvertDistance ()
		{
			const string __id = "convertDistance.()V";
			try {
				// Runs the Java method on this object. Nothing on the managed side changes, so
				// read the getters again afterwards to see any result.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

	}
}
