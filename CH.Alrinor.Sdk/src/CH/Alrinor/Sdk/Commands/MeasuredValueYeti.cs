/*
 * Wraps a Java subclass of MeasuredValue; it adds only a (float) constructor and inherits every
 * accessor. The inherited getters run on this Java object, so any override in the Java subclass
 * applies.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
	/// <summary>
	/// Binds the measured value of a Yeti device (its own unit conversion in Java).
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package/class[@name='MeasuredValueYeti']"
	[global::Android.Runtime.Register ("ch/alrinor/sdk/commands/MeasuredValueYeti", DoNotGenerateAcw=true)]
	public class MeasuredValueYeti : global::CH.Alrinor.Sdk.Commands.MeasuredValue
	{
		/// <summary>
		/// This class has its own member table so that the constructor below resolves (F)V on the
		/// Java subclass; resolving it in MeasuredValue's table would create the Java base class
		/// instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/MeasuredValueYeti", typeof (MeasuredValueYeti));

		/// <summary>
		/// The new modifier hides MeasuredValue.class_ref, so each binding exposes the handle of
		/// its own Java class.
		/// </summary>
		internal static new IntPtr class_ref {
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
		/// Lets the runtime wrap an existing Java object of this class, chaining to the matching
		/// protected base constructor.
		/// </summary>
		internal MeasuredValueYeti (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: constructor[@name='MeasuredValueYeti' and count(parameter)=1]
		[Register (".ctor", "(F)V", "")]
		public unsafe MeasuredValueYeti (float p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The chain to base(IntPtr.Zero, DoNotTransfer) picks MeasuredValue's wrapping
			// constructor, not MeasuredValue(float), so only this body creates a Java object.
			const string __id = "(F)V";

			// A handle already set means a derived constructor made the Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Follows the same create, bind and finish order as MeasuredValue, but runs
				// against this class's member table.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
			}
		}

	}
}
