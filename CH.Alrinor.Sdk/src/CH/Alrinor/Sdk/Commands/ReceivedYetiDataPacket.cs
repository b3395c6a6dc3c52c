/*
 * Wraps a Java packet class and six of its inner classes so managed code can read and set their
 * values through JNI. Every member forwards to Java by a "name.signature" key looked up in the
 * class's static JniPeerMembers table, and object results come back as local references that
 * GetObject or GetString takes over. For each Java method, a lazily cached static delegate wraps
 * an n_ method, so Java can call back into a managed override of the same member. The byte-array
 * setters and the nested-type constructors copy a managed array into a fresh Java array, call
 * Java, then copy the contents back and release the reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CH.Alrinor.Sdk.Commands
{
    /// <summary>
    /// Managed peer for the Java class named in the attribute. DoNotGenerateAcw means no Java
    /// callable wrapper is emitted for this type, because the Java class already exists. No public
    /// constructor is declared, so instances come only from existing Java references, through the
    /// protected constructor.
    /// </summary>
    [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket", DoNotGenerateAcw=true)]
    public class ReceivedYetiDataPacket : ReceivedDataPacket
    {
        /// <summary>
        /// Per-class table of Java method and field IDs, keyed by the JNI class name and shared by
        /// all instances. Each string key used below must match the Java method's name and JNI
        /// signature exactly, or the lookup fails when that member is first used.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket", typeof (ReceivedYetiDataPacket));

        /// <summary>
        /// Callback delegate caches, one per Java method. Each is filled on first request by its
        /// matching Get...Handler method and reused afterwards. It stays null until the runtime
        /// asks for it, which happens when a managed override of that member is registered with
        /// Java.
        /// </summary>
        static Delegate cb_getAccelerationAndRotation;
        static Delegate cb_getBasicMeasurements;
        static Delegate cb_getDistocom;
        static Delegate cb_getDistocomReceivedMessage;
        static Delegate cb_getMagnetometer;
        static Delegate cb_getP2P;
        static Delegate cb_getQuaternion;
        static Delegate cb_setAccelerationAndRotation_arrayB;
        static Delegate cb_setBasicMeasurements_arrayB;
        static Delegate cb_setMagnetometer_arrayB;
        static Delegate cb_setP2P_arrayB;
        static Delegate cb_setQuaternion_arrayB;
        static Delegate cb_setYetiDistocomData_Ljava_lang_String_;

        /// <summary>
        /// Raw JNI handle of the bound Java class, read from the shared _members table on every
        /// access rather than stored in a field of its own.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists. The transfer argument tells the base class
        /// whether this peer takes over the reference it is given or leaves it with the caller;
        /// GetObject in the getters of other wrappers can end up here.
        /// </summary>
        protected ReceivedYetiDataPacket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Handler named as the third argument of the Register attribute on
        /// AccelerationAndRotation. JNINativeWrapper.CreateDelegate wraps
        /// n_GetAccelerationAndRotation in a delegate the runtime can register as the native
        /// implementation of the Java getter. The delegate is held in a static field so it stays
        /// reachable for as long as Java may call the function pointer made from it.
        /// </summary>
        static Delegate GetGetAccelerationAndRotationHandler ()
        {
            if (cb_getAccelerationAndRotation == null)
                cb_getAccelerationAndRotation = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAccelerationAndRotation));
            return cb_getAccelerationAndRotation;
        }

        /// <summary>
        /// Entry point when Java calls getAccelerationAndRotation on an object whose managed peer
        /// overrides the property. DoNotTransfer leaves native__this owned by the JNI caller. The
        /// managed result is turned into a new local reference, which Java receives as the method's
        /// return value.
        /// </summary>
        static IntPtr n_GetAccelerationAndRotation (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.AccelerationAndRotation);
        }

        /// <summary>
        /// Calls the Java getter through _members; with no parameters the argument pointer is null.
        /// TransferLocalRef hands the returned local reference to GetObject, which takes ownership
        /// of it and gives back the managed peer for that Java object, building a
        /// YetiAccelerationAndRotation with its protected constructor when none exists yet.
        /// </summary>
        public virtual unsafe YetiAccelerationAndRotation AccelerationAndRotation {
            [Register ("getAccelerationAndRotation", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiAccelerationAndRotation;", "GetGetAccelerationAndRotationHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAccelerationAndRotation.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiAccelerationAndRotation;", this, null);
                return Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as every handler here: the first call builds the delegate
        /// and stores it, and later calls return the stored field without building another one.
        /// </summary>
        static Delegate GetGetBasicMeasurementsHandler ()
        {
            if (cb_getBasicMeasurements == null)
                cb_getBasicMeasurements = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetBasicMeasurements));
            return cb_getBasicMeasurements;
        }

        /// <summary>
        /// Dispatches to the virtual BasicMeasurements property, so a managed override supplies the
        /// object that Java sees as the getter's result.
        /// </summary>
        static IntPtr n_GetBasicMeasurements (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.BasicMeasurements);
        }

        /// <summary>
        /// Each read makes a fresh JNI call and nothing is cached on the managed side, so the value
        /// reflects whatever the Java object returns at that moment.
        /// </summary>
        public virtual unsafe YetiBasicMeasurements BasicMeasurements {
            [Register ("getBasicMeasurements", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiBasicMeasurements;", "GetGetBasicMeasurementsHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getBasicMeasurements.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiBasicMeasurements;", this, null);
                return Java.Lang.Object.GetObject<YetiBasicMeasurements> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetDistocomHandler ()
        {
            if (cb_getDistocom == null)
                cb_getDistocom = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDistocom));
            return cb_getDistocom;
        }

        /// <summary>
        /// Same shape as the other object callbacks: resolve the managed peer without taking
        /// ownership, read the virtual property, and return a local reference for Java.
        /// </summary>
        static IntPtr n_GetDistocom (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Distocom);
        }

        /// <summary>
        /// Returns the wrapper for the nested YetiDistocomData type. As with the other object
        /// getters, the wrapper returned by GetObject owns the local reference from Java and
        /// releases it.
        /// </summary>
        public virtual unsafe YetiDistocomData Distocom {
            [Register ("getDistocom", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiDistocomData;", "GetGetDistocomHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDistocom.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiDistocomData;", this, null);
                return Java.Lang.Object.GetObject<YetiDistocomData> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetDistocomReceivedMessageHandler ()
        {
            if (cb_getDistocomReceivedMessage == null)
                cb_getDistocomReceivedMessage = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDistocomReceivedMessage));
            return cb_getDistocomReceivedMessage;
        }

        static IntPtr n_GetDistocomReceivedMessage (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // A string result has no managed peer, so the managed string is copied into a new Java
            // string and that local reference is what Java receives.
            return JNIEnv.NewString (__this.DistocomReceivedMessage);
        }

        public virtual unsafe string DistocomReceivedMessage {
            [Register ("getDistocomReceivedMessage", "()Ljava/lang/String;", "GetGetDistocomReceivedMessageHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDistocomReceivedMessage.()Ljava/lang/String;", this, null);
                // GetString copies the Java string's characters into a managed string and, with
                // TransferLocalRef, frees the Java reference. Strings keep no peer, so each read
                // yields a new managed string.
                return JNIEnv.GetString (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetMagnetometerHandler ()
        {
            if (cb_getMagnetometer == null)
                cb_getMagnetometer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetMagnetometer));
            return cb_getMagnetometer;
        }

        static IntPtr n_GetMagnetometer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Magnetometer);
        }

        /// <summary>
        /// The JNI signature names the return type with a $, marking YetiMagnetometer as an inner
        /// class of the packet class. The key must keep that form exactly, or the method lookup
        /// fails.
        /// </summary>
        public virtual unsafe YetiMagnetometer Magnetometer {
            [Register ("getMagnetometer", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiMagnetometer;", "GetGetMagnetometerHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMagnetometer.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiMagnetometer;", this, null);
                return Java.Lang.Object.GetObject<YetiMagnetometer> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetP2PHandler ()
        {
            if (cb_getP2P == null)
                cb_getP2P = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetP2P));
            return cb_getP2P;
        }

        /// <summary>
        /// Dispatches to the virtual P2P property, so a managed override decides which YetiP2P
        /// object Java receives.
        /// </summary>
        static IntPtr n_GetP2P (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.P2P);
        }

        /// <summary>
        /// Read-only here: no set accessor exists. The raw bytes for this value go in through
        /// SetP2P instead, and this getter returns the object that the Java side holds afterwards.
        /// </summary>
        public virtual unsafe YetiP2P P2P {
            [Register ("getP2P", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiP2P;", "GetGetP2PHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getP2P.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiP2P;", this, null);
                return Java.Lang.Object.GetObject<YetiP2P> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetQuaternionHandler ()
        {
            if (cb_getQuaternion == null)
                cb_getQuaternion = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetQuaternion));
            return cb_getQuaternion;
        }

        static IntPtr n_GetQuaternion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Quaternion);
        }

        /// <summary>
        /// Returns the nested YetiQuaternion wrapper. Its W, X, Y and Z values are then read with
        /// further JNI calls, one call per component.
        /// </summary>
        public virtual unsafe YetiQuaternion Quaternion {
            [Register ("getQuaternion", "()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiQuaternion;", "GetGetQuaternionHandler")]
            get {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getQuaternion.()Lch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiQuaternion;", this, null);
                return Java.Lang.Object.GetObject<YetiQuaternion> (result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Whatever delegate type is named here must accept the parameters of
        /// n_SetAccelerationAndRotation_arrayB, because C# checks a method group against the
        /// delegate's signature when the delegate is created.
        /// </summary>
        static Delegate GetSetAccelerationAndRotation_arrayBHandler ()
        {
            if (cb_setAccelerationAndRotation_arrayB == null)
                cb_setAccelerationAndRotation_arrayB = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAccelerationAndRotation_arrayB));
            return cb_setAccelerationAndRotation_arrayB;
        }

        /// <summary>
        /// Java calls this with its own byte array. GetArray copies it into a new managed array,
        /// the virtual setter runs, and CopyArray writes the managed contents back, so changes made
        /// by a managed override show up in the Java array. When p0 is null, nothing is copied
        /// back.
        /// </summary>
        static void n_SetAccelerationAndRotation_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetAccelerationAndRotation (p0);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Copies p0 into a new Java byte array and passes that array as the single JNI argument,
        /// using a one-element argument buffer on the stack. Example: with a 6-byte array, all 6
        /// bytes are copied out, Java may change them in place, and the finally block copies all 6
        /// back into p0 before deleting the local reference, even if the Java call throws.
        /// </summary>
        [Register ("setAccelerationAndRotation", "([B)V", "GetSetAccelerationAndRotation_arrayBHandler")]
        public virtual unsafe void SetAccelerationAndRotation (byte[] p0)
        {
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                // InvokeVirtualVoidMethod makes an ordinary virtual call when this object's type
                // is exactly ReceivedYetiDataPacket. For a managed subclass it calls the Java
                // method non-virtually, so an override that calls base does not loop back into
                // itself.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setAccelerationAndRotation.([B)V", this, args);
            } finally {
                // Copy-back and release run only for a non-null p0. The local reference is deleted
                // here so that repeated calls do not keep filling the JNI local reference table.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                // Keeps p0 reachable until this point, after the JNI call and the copy-back have
                // both finished.
                GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetBasicMeasurements_arrayBHandler ()
        {
            if (cb_setBasicMeasurements_arrayB == null)
                cb_setBasicMeasurements_arrayB = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetBasicMeasurements_arrayB));
            return cb_setBasicMeasurements_arrayB;
        }

        /// <summary>
        /// Neither native__this nor native_p0 is deleted here, because both references belong to
        /// the JNI caller that invoked this callback.
        /// </summary>
        static void n_SetBasicMeasurements_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetBasicMeasurements (p0);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Uses the same copy-out, call and copy-back sequence as SetAccelerationAndRotation. Java
        /// receives a copy, so writes made to p0 after this returns do not reach the Java object
        /// unless the setter is called again.
        /// </summary>
        [Register ("setBasicMeasurements", "([B)V", "GetSetBasicMeasurements_arrayBHandler")]
        public virtual unsafe void SetBasicMeasurements (byte[] p0)
        {
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setBasicMeasurements.([B)V", this, args);
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetMagnetometer_arrayBHandler ()
        {
            if (cb_setMagnetometer_arrayB == null)
                cb_setMagnetometer_arrayB = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetMagnetometer_arrayB));
            return cb_setMagnetometer_arrayB;
        }

        /// <summary>
        /// Callback for a managed override of setMagnetometer. The override sees a managed copy of
        /// Java's array, and whatever it leaves in that copy is written back over the Java array.
        /// </summary>
        static void n_SetMagnetometer_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetMagnetometer (p0);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Bytes cross as Java's signed byte type while C# byte is unsigned, with the same bit
        /// pattern. Example: a managed value of 200 is seen by Java as -56, and if Java leaves it
        /// unchanged it comes back as 200.
        /// </summary>
        [Register ("setMagnetometer", "([B)V", "GetSetMagnetometer_arrayBHandler")]
        public virtual unsafe void SetMagnetometer (byte[] p0)
        {
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setMagnetometer.([B)V", this, args);
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetP2P_arrayBHandler ()
        {
            if (cb_setP2P_arrayB == null)
                cb_setP2P_arrayB = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetP2P_arrayB));
            return cb_setP2P_arrayB;
        }

        /// <summary>
        /// Same callback shape as the other array setters: a managed copy is made, the virtual
        /// SetP2P runs, and a non-null copy is written back into the Java array.
        /// </summary>
        static void n_SetP2P_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetP2P (p0);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Nothing here checks the length of p0; an array of any size, including an empty one, is
        /// forwarded as given to the Java setter.
        /// </summary>
        [Register ("setP2P", "([B)V", "GetSetP2P_arrayBHandler")]
        public virtual unsafe void SetP2P (byte[] p0)
        {
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setP2P.([B)V", this, args);
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetQuaternion_arrayBHandler ()
        {
            if (cb_setQuaternion_arrayB == null)
                cb_setQuaternion_arrayB = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetQuaternion_arrayB));
            return cb_setQuaternion_arrayB;
        }

        /// <summary>
        /// Dispatches to the virtual SetQuaternion, so a managed override receives the bytes Java
        /// passed and can change them before they are copied back.
        /// </summary>
        static void n_SetQuaternion_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetQuaternion (p0);
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        /// <summary>
        /// Sets the bytes that the Java object holds for its quaternion. Reading the result back
        /// goes through the Quaternion getter, which returns a YetiQuaternion wrapper rather than
        /// these raw bytes.
        /// </summary>
        [Register ("setQuaternion", "([B)V", "GetSetQuaternion_arrayBHandler")]
        public virtual unsafe void SetQuaternion (byte[] p0)
        {
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setQuaternion.([B)V", this, args);
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetYetiDistocomData_Ljava_lang_String_Handler ()
        {
            if (cb_setYetiDistocomData_Ljava_lang_String_ == null)
                cb_setYetiDistocomData_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetYetiDistocomData_Ljava_lang_String_));
            return cb_setYetiDistocomData_Ljava_lang_String_;
        }

        /// <summary>
        /// GetString copies the Java string into a managed string. Strings cannot be changed in
        /// place, so unlike the byte-array callbacks nothing is copied back afterwards.
        /// </summary>
        static void n_SetYetiDistocomData_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ReceivedYetiDataPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SetYetiDistocomData (p0);
        }

        /// <summary>
        /// Makes a temporary Java string from p0 and passes it as the only argument. The finally
        /// block releases that string whether or not the Java call throws; no copy-back step is
        /// needed because Java cannot change the string.
        /// </summary>
        [Register ("setYetiDistocomData", "(Ljava/lang/String;)V", "GetSetYetiDistocomData_Ljava_lang_String_Handler")]
        public virtual unsafe void SetYetiDistocomData (string p0)
        {
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JniArgumentValue* args = stackalloc JniArgumentValue [1];
                args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setYetiDistocomData.(Ljava/lang/String;)V", this, args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Wrapper for a Java inner class that holds acceleration and rotation values. The packet's
        /// AccelerationAndRotation getter returns instances of it, and the public constructor
        /// builds one from an outer packet and raw bytes. All its properties are read-only, and no
        /// parsing of the bytes happens in managed code.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiAccelerationAndRotation", DoNotGenerateAcw=true)]
        public class YetiAccelerationAndRotation : Java.Lang.Object
        {
            /// <summary>
            /// A table separate from the outer class's, keyed by the inner class's JNI name with $.
            /// Members of the inner class are always looked up here and never through the outer
            /// class's table.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiAccelerationAndRotation", typeof (YetiAccelerationAndRotation));

            /// <summary>
            /// One cache per Java getter. The RotationSensitivity delegate returns float, while the
            /// other eight return short.
            /// </summary>
            static Delegate cb_getAccSensitivity;
            static Delegate cb_getAcceleration_X;
            static Delegate cb_getAcceleration_Y;
            static Delegate cb_getAcceleration_Z;
            static Delegate cb_getRotationSensitivity;
            static Delegate cb_getRotation_X;
            static Delegate cb_getRotation_Y;
            static Delegate cb_getRotation_Z;
            static Delegate cb_getTimestampAndFlags;

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Used when the runtime wraps a Java instance that already exists, for example the
            /// object returned by the outer AccelerationAndRotation getter.
            /// </summary>
            protected YetiAccelerationAndRotation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", "")]
            public unsafe YetiAccelerationAndRotation (ReceivedYetiDataPacket __self, byte[] p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // The Java types are inner classes, so their JNI constructor takes the enclosing
                // ReceivedYetiDataPacket as a hidden first argument. The signature is built from
                // the declaring type's JNI name so it names that outer class. It must match the
                // Register attribute above,
                // "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", or the constructor
                // lookup fails.
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";[B)V";
                // If a handle is already set at this point, construction stops and no second Java
                // object is made.
                if (Handle != IntPtr.Zero)
                    return;
                // Copies the managed bytes into a fresh Java array for the constructor call.
                IntPtr native_p0 = JNIEnv.NewArray (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    // A null __self is passed to Java as a null outer instance.
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    // StartCreateInstance allocates the Java object, SetHandle attaches it to this
                    // managed instance, and FinishCreateInstance runs the Java constructor.
                    // Attaching in between means this wrapper already owns the object when the
                    // constructor body runs, and TransferLocalRef makes it responsible for the new
                    // reference.
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    // Copies back any change the Java constructor made to the array, then frees
                    // the temporary Java array.
                    if (p0 != null) {
                        JNIEnv.CopyArray (native_p0, p0);
                        JNIEnv.DeleteLocalRef (native_p0);
                    }
                    // Keeps the outer packet alive until the JNI calls that use its handle are
                    // done; without this, __self could be collected after its Handle was read but
                    // before the calls finished.
                    GC.KeepAlive (__self);
                    GC.KeepAlive (p0);
                }
            }

            static Delegate GetGetAccSensitivityHandler ()
            {
                if (cb_getAccSensitivity == null)
                    cb_getAccSensitivity = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetAccSensitivity));
                return cb_getAccSensitivity;
            }

            /// <summary>
            /// Primitive results cross JNI as plain values, so unlike the object callbacks no
            /// reference is created or released here.
            /// </summary>
            static short n_GetAccSensitivity (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.AccSensitivity;
            }

            /// <summary>
            /// No set accessor is declared, so this value can change only on the Java side.
            /// </summary>
            public virtual unsafe short AccSensitivity {
                [Register ("getAccSensitivity", "()S", "GetGetAccSensitivityHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getAccSensitivity.()S", this, null);
                }
            }

            static Delegate GetGetAcceleration_XHandler ()
            {
                if (cb_getAcceleration_X == null)
                    cb_getAcceleration_X = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetAcceleration_X));
                return cb_getAcceleration_X;
            }

            static short n_GetAcceleration_X (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Acceleration_X;
            }

            /// <summary>
            /// A JNI short is a signed 16-bit value from -32768 to 32767, the same width and range
            /// as C# short, so the value arrives without conversion.
            /// </summary>
            public virtual unsafe short Acceleration_X {
                [Register ("getAcceleration_X", "()S", "GetGetAcceleration_XHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getAcceleration_X.()S", this, null);
                }
            }

            static Delegate GetGetAcceleration_YHandler ()
            {
                if (cb_getAcceleration_Y == null)
                    cb_getAcceleration_Y = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetAcceleration_Y));
                return cb_getAcceleration_Y;
            }

            static short n_GetAcceleration_Y (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Acceleration_Y;
            }

            /// <summary>
            /// Read through its own cached method ID; each axis is a separate JNI call, so reading
            /// X, Y and Z makes three calls.
            /// </summary>
            public virtual unsafe short Acceleration_Y {
                [Register ("getAcceleration_Y", "()S", "GetGetAcceleration_YHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getAcceleration_Y.()S", this, null);
                }
            }

            static Delegate GetGetAcceleration_ZHandler ()
            {
                if (cb_getAcceleration_Z == null)
                    cb_getAcceleration_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetAcceleration_Z));
                return cb_getAcceleration_Z;
            }

            static short n_GetAcceleration_Z (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Acceleration_Z;
            }

            public virtual unsafe short Acceleration_Z {
                [Register ("getAcceleration_Z", "()S", "GetGetAcceleration_ZHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getAcceleration_Z.()S", this, null);
                }
            }

            static Delegate GetGetRotationSensitivityHandler ()
            {
                if (cb_getRotationSensitivity == null)
                    cb_getRotationSensitivity = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetRotationSensitivity));
                return cb_getRotationSensitivity;
            }

            /// <summary>
            /// Returns float to match the getter, so the delegate built for it must be a
            /// float-returning type rather than the short type used by the other callbacks in this
            /// class.
            /// </summary>
            static float n_GetRotationSensitivity (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.RotationSensitivity;
            }

            /// <summary>
            /// Unlike the other values in this class, this one is a float, read with
            /// InvokeVirtualSingleMethod and the signature ()F. The Invoke method's return type and
            /// the signature string must agree.
            /// </summary>
            public virtual unsafe float RotationSensitivity {
                [Register ("getRotationSensitivity", "()F", "GetGetRotationSensitivityHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getRotationSensitivity.()F", this, null);
                }
            }

            static Delegate GetGetRotation_XHandler ()
            {
                if (cb_getRotation_X == null)
                    cb_getRotation_X = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetRotation_X));
                return cb_getRotation_X;
            }

            static short n_GetRotation_X (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Rotation_X;
            }

            /// <summary>
            /// Read the same way as the acceleration axes: a 16-bit signed value returned exactly
            /// as Java gives it.
            /// </summary>
            public virtual unsafe short Rotation_X {
                [Register ("getRotation_X", "()S", "GetGetRotation_XHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getRotation_X.()S", this, null);
                }
            }

            static Delegate GetGetRotation_YHandler ()
            {
                if (cb_getRotation_Y == null)
                    cb_getRotation_Y = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetRotation_Y));
                return cb_getRotation_Y;
            }

            static short n_GetRotation_Y (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Rotation_Y;
            }

            public virtual unsafe short Rotation_Y {
                [Register ("getRotation_Y", "()S", "GetGetRotation_YHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getRotation_Y.()S", this, null);
                }
            }

            static Delegate GetGetRotation_ZHandler ()
            {
                if (cb_getRotation_Z == null)
                    cb_getRotation_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetRotation_Z));
                return cb_getRotation_Z;
            }

            static short n_GetRotation_Z (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Rotation_Z;
            }

            public virtual unsafe short Rotation_Z {
                [Register ("getRotation_Z", "()S", "GetGetRotation_ZHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getRotation_Z.()S", this, null);
                }
            }

            static Delegate GetGetTimestampAndFlagsHandler ()
            {
                if (cb_getTimestampAndFlags == null)
                    cb_getTimestampAndFlags = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetTimestampAndFlags));
                return cb_getTimestampAndFlags;
            }

            /// <summary>
            /// Each of the five nested classes has its own cb_getTimestampAndFlags field and its
            /// own _members table, so these are five separate Java methods even though they share a
            /// name.
            /// </summary>
            static short n_GetTimestampAndFlags (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiAccelerationAndRotation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.TimestampAndFlags;
            }

            /// <summary>
            /// Returned as one 16-bit value; this wrapper does not split the timestamp part from
            /// the flags.
            /// </summary>
            public virtual unsafe short TimestampAndFlags {
                [Register ("getTimestampAndFlags", "()S", "GetGetTimestampAndFlagsHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getTimestampAndFlags.()S", this, null);
                }
            }
        }

        /// <summary>
        /// Wrapper holding distance, direction and inclination readings, each a float paired with a
        /// short unit code. Instances come from the packet's BasicMeasurements getter or from the
        /// public constructor.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiBasicMeasurements", DoNotGenerateAcw=true)]
        public class YetiBasicMeasurements : Java.Lang.Object
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiBasicMeasurements", typeof (YetiBasicMeasurements));

            static Delegate cb_getDirection;
            static Delegate cb_getDirectionUnit;
            static Delegate cb_getDistance;
            static Delegate cb_getDistanceUnit;
            static Delegate cb_getInclination;
            static Delegate cb_getInclinationUnit;
            static Delegate cb_getTimestampAndFlags;

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            protected YetiBasicMeasurements (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Same construction sequence as the YetiAccelerationAndRotation constructor: the outer
            /// packet is the hidden first argument, and the byte array is copied out before the
            /// call and back afterwards.
            /// </summary>
            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", "")]
            public unsafe YetiBasicMeasurements (ReceivedYetiDataPacket __self, byte[] p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";[B)V";
                if (Handle != IntPtr.Zero)
                    return;
                IntPtr native_p0 = JNIEnv.NewArray (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    if (p0 != null) {
                        JNIEnv.CopyArray (native_p0, p0);
                        JNIEnv.DeleteLocalRef (native_p0);
                    }
                    // Keeps the outer packet reachable until its handle has been used in the JNI
                    // call.
                    GC.KeepAlive (__self);
                    GC.KeepAlive (p0);
                }
            }

            static Delegate GetGetDirectionHandler ()
            {
                if (cb_getDirection == null)
                    cb_getDirection = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetDirection));
                return cb_getDirection;
            }

            static float n_GetDirection (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Direction;
            }

            /// <summary>
            /// Float reading paired with DirectionUnit; the two come from separate JNI calls and
            /// are not combined here.
            /// </summary>
            public virtual unsafe float Direction {
                [Register ("getDirection", "()F", "GetGetDirectionHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getDirection.()F", this, null);
                }
            }

            static Delegate GetGetDirectionUnitHandler ()
            {
                if (cb_getDirectionUnit == null)
                    cb_getDirectionUnit = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetDirectionUnit));
                return cb_getDirectionUnit;
            }

            static short n_GetDirectionUnit (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.DirectionUnit;
            }

            /// <summary>
            /// Unit code for Direction, returned as a raw short. No mapping to a named unit is done
            /// in this wrapper.
            /// </summary>
            public virtual unsafe short DirectionUnit {
                [Register ("getDirectionUnit", "()S", "GetGetDirectionUnitHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getDirectionUnit.()S", this, null);
                }
            }

            static Delegate GetGetDistanceHandler ()
            {
                if (cb_getDistance == null)
                    cb_getDistance = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetDistance));
                return cb_getDistance;
            }

            static float n_GetDistance (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Distance;
            }

            /// <summary>
            /// Read on its own JNI call; to interpret it, pair it with DistanceUnit, which is
            /// fetched separately.
            /// </summary>
            public virtual unsafe float Distance {
                [Register ("getDistance", "()F", "GetGetDistanceHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getDistance.()F", this, null);
                }
            }

            static Delegate GetGetDistanceUnitHandler ()
            {
                if (cb_getDistanceUnit == null)
                    cb_getDistanceUnit = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetDistanceUnit));
                return cb_getDistanceUnit;
            }

            static short n_GetDistanceUnit (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.DistanceUnit;
            }

            /// <summary>
            /// Unit code for Distance, passed through as a raw number with no meaning attached
            /// here.
            /// </summary>
            public virtual unsafe short DistanceUnit {
                [Register ("getDistanceUnit", "()S", "GetGetDistanceUnitHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getDistanceUnit.()S", this, null);
                }
            }

            static Delegate GetGetInclinationHandler ()
            {
                if (cb_getInclination == null)
                    cb_getInclination = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetInclination));
                return cb_getInclination;
            }

            static float n_GetInclination (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Inclination;
            }

            /// <summary>
            /// Float reading whose unit code comes from InclinationUnit.
            /// </summary>
            public virtual unsafe float Inclination {
                [Register ("getInclination", "()F", "GetGetInclinationHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getInclination.()F", this, null);
                }
            }

            static Delegate GetGetInclinationUnitHandler ()
            {
                if (cb_getInclinationUnit == null)
                    cb_getInclinationUnit = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetInclinationUnit));
                return cb_getInclinationUnit;
            }

            static short n_GetInclinationUnit (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.InclinationUnit;
            }

            /// <summary>
            /// Unit code for Inclination, returned unchanged.
            /// </summary>
            public virtual unsafe short InclinationUnit {
                [Register ("getInclinationUnit", "()S", "GetGetInclinationUnitHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getInclinationUnit.()S", this, null);
                }
            }

            static Delegate GetGetTimestampAndFlagsHandler ()
            {
                if (cb_getTimestampAndFlags == null)
                    cb_getTimestampAndFlags = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetTimestampAndFlags));
                return cb_getTimestampAndFlags;
            }

            static short n_GetTimestampAndFlags (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiBasicMeasurements> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.TimestampAndFlags;
            }

            /// <summary>
            /// Separate Java method from the TimestampAndFlags members of the sibling classes; see
            /// this class's own _members lookup.
            /// </summary>
            public virtual unsafe short TimestampAndFlags {
                [Register ("getTimestampAndFlags", "()S", "GetGetTimestampAndFlagsHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getTimestampAndFlags.()S", this, null);
                }
            }
        }

        /// <summary>
        /// Unlike its sibling types, it is built from a string rather than bytes, has a settable
        /// int value, and exposes a Java field directly.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiDistocomData", DoNotGenerateAcw = true)]
        public class YetiDistocomData : Java.Lang.Object
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiDistocomData", typeof (YetiDistocomData));

            /// <summary>
            /// Three caches: two for the getters and one for the InSWDMode setter. DataId needs
            /// none, because it binds a field, and Java fields are not virtual and cannot be
            /// overridden.
            /// </summary>
            static Delegate cb_getInSWDMode;
            static Delegate cb_setInSWDMode_I;
            static Delegate cb_getRawString;

            /// <summary>
            /// Bound to a Java instance field named dataId rather than to a method, so reads and
            /// writes go straight to the field and no managed subclass can intercept them.
            /// </summary>
            [global::Android.Runtime.Register("dataId")]
            public string DataId {
                get {
                    // GetObjectValue returns a local reference that GetString frees after copying.
                    // Each read copies the current field value anew.
                    return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("dataId.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
                }
                set {
                    // Makes a temporary Java string, stores it in the field, then deletes the
                    // temporary local reference. The field holds its own reference, so the string
                    // stays alive on the Java side.
                    IntPtr native_value = JNIEnv.NewString (value);
                    try {
                        _members.InstanceFields.SetValue ("dataId.Ljava/lang/String;", this, new JniObjectReference (native_value));
                    } finally {
                        JNIEnv.DeleteLocalRef (native_value);
                    }
                }
            }

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Used when the runtime wraps a Java instance that already exists, such as the object
            /// returned by the outer Distocom getter.
            /// </summary>
            protected YetiDistocomData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Takes a string instead of a byte array, so the finally block releases the Java
            /// string without any copy-back, and only __self needs to be kept alive.
            /// </summary>
            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;Ljava/lang/String;)V", "")]
            public unsafe YetiDistocomData (ReceivedYetiDataPacket __self, string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Built from the declaring type like the other constructors, but ending with a
                // String parameter instead of a byte array; it must equal the signature in the
                // Register attribute above.
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Ljava/lang/String;)V";
                if (Handle != IntPtr.Zero)
                    return;
                IntPtr native_p0 = JNIEnv.NewString (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    // A null __self reaches Java as a null outer instance, as in the sibling
                    // constructors.
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_p0);
                    GC.KeepAlive (__self);
                }
            }

            static Delegate GetGetInSWDModeHandler ()
            {
                if (cb_getInSWDMode == null)
                    cb_getInSWDMode = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetInSWDMode));
                return cb_getInSWDMode;
            }

            /// <summary>
            /// Returns the int straight to Java; no reference handling is needed for a primitive.
            /// </summary>
            static int n_GetInSWDMode (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiDistocomData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.InSWDMode;
            }

            static Delegate GetSetInSWDMode_IHandler ()
            {
                if (cb_setInSWDMode_I == null)
                    cb_setInSWDMode_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetInSWDMode_I));
                return cb_setInSWDMode_I;
            }

            /// <summary>
            /// Java calls this with a plain int when a managed subclass overrides the setter; no
            /// references are involved.
            /// </summary>
            static void n_SetInSWDMode_I (IntPtr jnienv, IntPtr native__this, int p0)
            {
                var __this = Java.Lang.Object.GetObject<YetiDistocomData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.InSWDMode = p0;
            }

            /// <summary>
            /// The getter and the setter each carry their own Register attribute because they are
            /// separate Java methods, each with its own callback handler.
            /// </summary>
            public virtual unsafe int InSWDMode {
                [Register ("getInSWDMode", "()I", "GetGetInSWDModeHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt32Method ("getInSWDMode.()I", this, null);
                }
                [Register ("setInSWDMode", "(I)V", "GetSetInSWDMode_IHandler")]
                set {
                    // The single int is placed in a stack-allocated argument array. The value is
                    // passed as is, so any int, including negatives, reaches Java unchanged.
                    JniArgumentValue* args = stackalloc JniArgumentValue [1];
                    args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setInSWDMode.(I)V", this, args);
                }
            }

            static Delegate GetGetRawStringHandler ()
            {
                if (cb_getRawString == null)
                    cb_getRawString = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetRawString));
                return cb_getRawString;
            }

            /// <summary>
            /// Converts the managed string into a new Java string reference for the caller, the
            /// same way as the packet's DistocomReceivedMessage callback.
            /// </summary>
            static IntPtr n_GetRawString (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiDistocomData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.NewString (__this.RawString);
            }

            /// <summary>
            /// Each read returns a fresh managed copy of the Java string; no peer or cache is kept.
            /// </summary>
            public virtual unsafe string RawString {
                [Register ("getRawString", "()Ljava/lang/String;", "GetGetRawStringHandler")]
                get {
                    var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getRawString.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString (result.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }
        }

        /// <summary>
        /// Holds three float axes and a short TimestampAndFlags, all read-only. Instances come from
        /// the packet's Magnetometer getter or from the public constructor.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiMagnetometer", DoNotGenerateAcw=true)]
        public class YetiMagnetometer : Java.Lang.Object
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiMagnetometer", typeof (YetiMagnetometer));

            static Delegate cb_getMagnetometer_X;
            static Delegate cb_getMagnetometer_Y;
            static Delegate cb_getMagnetometer_Z;
            static Delegate cb_getTimestampAndFlags;

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            protected YetiMagnetometer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Same construction sequence as the other byte-array constructors: the outer packet is
            /// passed first, then the bytes are copied out and back around the call.
            /// </summary>
            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", "")]
            public unsafe YetiMagnetometer (ReceivedYetiDataPacket __self, byte[] p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";[B)V";
                if (Handle != IntPtr.Zero)
                    return;
                IntPtr native_p0 = JNIEnv.NewArray (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    if (p0 != null) {
                        JNIEnv.CopyArray (native_p0, p0);
                        JNIEnv.DeleteLocalRef (native_p0);
                    }
                    GC.KeepAlive (__self);
                    GC.KeepAlive (p0);
                }
            }

            static Delegate GetGetMagnetometer_XHandler ()
            {
                if (cb_getMagnetometer_X == null)
                    cb_getMagnetometer_X = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetMagnetometer_X));
                return cb_getMagnetometer_X;
            }

            /// <summary>
            /// Passes the float straight back to Java with no conversion or reference handling.
            /// </summary>
            static float n_GetMagnetometer_X (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiMagnetometer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Magnetometer_X;
            }

            /// <summary>
            /// A JNI float is a 32-bit float, matching C# float, so the value arrives with no
            /// conversion.
            /// </summary>
            public virtual unsafe float Magnetometer_X {
                [Register ("getMagnetometer_X", "()F", "GetGetMagnetometer_XHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getMagnetometer_X.()F", this, null);
                }
            }

            static Delegate GetGetMagnetometer_YHandler ()
            {
                if (cb_getMagnetometer_Y == null)
                    cb_getMagnetometer_Y = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetMagnetometer_Y));
                return cb_getMagnetometer_Y;
            }

            static float n_GetMagnetometer_Y (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiMagnetometer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Magnetometer_Y;
            }

            public virtual unsafe float Magnetometer_Y {
                [Register ("getMagnetometer_Y", "()F", "GetGetMagnetometer_YHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getMagnetometer_Y.()F", this, null);
                }
            }

            static Delegate GetGetMagnetometer_ZHandler ()
            {
                if (cb_getMagnetometer_Z == null)
                    cb_getMagnetometer_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetMagnetometer_Z));
                return cb_getMagnetometer_Z;
            }

            static float n_GetMagnetometer_Z (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiMagnetometer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Magnetometer_Z;
            }

            public virtual unsafe float Magnetometer_Z {
                [Register ("getMagnetometer_Z", "()F", "GetGetMagnetometer_ZHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getMagnetometer_Z.()F", this, null);
                }
            }

            static Delegate GetGetTimestampAndFlagsHandler ()
            {
                if (cb_getTimestampAndFlags == null)
                    cb_getTimestampAndFlags = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetTimestampAndFlags));
                return cb_getTimestampAndFlags;
            }

            static short n_GetTimestampAndFlags (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiMagnetometer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.TimestampAndFlags;
            }

            /// <summary>
            /// Same 16-bit value as the sibling classes' TimestampAndFlags, but read from this
            /// inner class's own Java method.
            /// </summary>
            public virtual unsafe short TimestampAndFlags {
                [Register ("getTimestampAndFlags", "()S", "GetGetTimestampAndFlagsHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getTimestampAndFlags.()S", this, null);
                }
            }
        }

        /// <summary>
        /// Holds two float angles, an inclination status code and TimestampAndFlags. Instances come
        /// from the packet's P2P getter or from the public constructor.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiP2P", DoNotGenerateAcw=true)]
        public class YetiP2P : Java.Lang.Object
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiP2P", typeof (YetiP2P));

            static Delegate cb_getHzAngle;
            static Delegate cb_getInclinationStatus;
            static Delegate cb_getTimestampAndFlags;
            static Delegate cb_getVeAngle;

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            protected YetiP2P (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Builds the Java inner object from the outer packet and raw bytes; the array is
            /// copied back after construction in case the Java constructor changed it.
            /// </summary>
            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", "")]
            public unsafe YetiP2P (ReceivedYetiDataPacket __self, byte[] p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";[B)V";
                if (Handle != IntPtr.Zero)
                    return;
                IntPtr native_p0 = JNIEnv.NewArray (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    if (p0 != null) {
                        JNIEnv.CopyArray (native_p0, p0);
                        JNIEnv.DeleteLocalRef (native_p0);
                    }
                    GC.KeepAlive (__self);
                    GC.KeepAlive (p0);
                }
            }

            static Delegate GetGetHzAngleHandler ()
            {
                if (cb_getHzAngle == null)
                    cb_getHzAngle = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetHzAngle));
                return cb_getHzAngle;
            }

            static float n_GetHzAngle (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiP2P> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.HzAngle;
            }

            /// <summary>
            /// Float angle read on its own JNI call. Pairing it with VeAngle takes a second call,
            /// and the two values are not guaranteed to be read atomically.
            /// </summary>
            public virtual unsafe float HzAngle {
                [Register ("getHzAngle", "()F", "GetGetHzAngleHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getHzAngle.()F", this, null);
                }
            }

            static Delegate GetGetInclinationStatusHandler ()
            {
                if (cb_getInclinationStatus == null)
                    cb_getInclinationStatus = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetInclinationStatus));
                return cb_getInclinationStatus;
            }

            static short n_GetInclinationStatus (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiP2P> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.InclinationStatus;
            }

            /// <summary>
            /// Status code returned as a raw short, with no meaning attached to its values in this
            /// wrapper.
            /// </summary>
            public virtual unsafe short InclinationStatus {
                [Register ("getInclinationStatus", "()S", "GetGetInclinationStatusHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getInclinationStatus.()S", this, null);
                }
            }

            static Delegate GetGetTimestampAndFlagsHandler ()
            {
                if (cb_getTimestampAndFlags == null)
                    cb_getTimestampAndFlags = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetTimestampAndFlags));
                return cb_getTimestampAndFlags;
            }

            static short n_GetTimestampAndFlags (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiP2P> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.TimestampAndFlags;
            }

            public virtual unsafe short TimestampAndFlags {
                [Register ("getTimestampAndFlags", "()S", "GetGetTimestampAndFlagsHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getTimestampAndFlags.()S", this, null);
                }
            }

            static Delegate GetGetVeAngleHandler ()
            {
                if (cb_getVeAngle == null)
                    cb_getVeAngle = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetVeAngle));
                return cb_getVeAngle;
            }

            static float n_GetVeAngle (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiP2P> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.VeAngle;
            }

            /// <summary>
            /// Second float angle, read the same way as HzAngle.
            /// </summary>
            public virtual unsafe float VeAngle {
                [Register ("getVeAngle", "()F", "GetGetVeAngleHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getVeAngle.()F", this, null);
                }
            }
        }

        /// <summary>
        /// Four float components and TimestampAndFlags. The W, X, Y and Z values are returned as
        /// stored on the Java side; nothing here normalises them or checks that they form a unit
        /// quaternion.
        /// </summary>
        [global::Android.Runtime.Register ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiQuaternion", DoNotGenerateAcw=true)]
        public class YetiQuaternion : Java.Lang.Object
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("ch/alrinor/sdk/commands/ReceivedYetiDataPacket$YetiQuaternion", typeof (YetiQuaternion));

            static Delegate cb_getQuaternion_W;
            static Delegate cb_getQuaternion_X;
            static Delegate cb_getQuaternion_Y;
            static Delegate cb_getQuaternion_Z;
            static Delegate cb_getTimestampAndFlags;

            internal static IntPtr class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            protected YetiQuaternion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Same construction sequence as the other byte-array constructors, using the outer
            /// packet as the hidden first argument.
            /// </summary>
            [Register (".ctor", "(Lch/alrinor/sdk/commands/ReceivedYetiDataPacket;[B)V", "")]
            public unsafe YetiQuaternion (ReceivedYetiDataPacket __self, byte[] p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                string signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";[B)V";
                if (Handle != IntPtr.Zero)
                    return;
                IntPtr native_p0 = JNIEnv.NewArray (p0);
                try {
                    JniArgumentValue* args = stackalloc JniArgumentValue [2];
                    args [0] = new JniArgumentValue (__self == null ? IntPtr.Zero : __self.Handle);
                    args [1] = new JniArgumentValue (native_p0);
                    var instance = _members.InstanceMethods.StartCreateInstance (signature, GetType (), args);
                    SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (signature, this, args);
                } finally {
                    if (p0 != null) {
                        JNIEnv.CopyArray (native_p0, p0);
                        JNIEnv.DeleteLocalRef (native_p0);
                    }
                    GC.KeepAlive (__self);
                    GC.KeepAlive (p0);
                }
            }

            static Delegate GetGetQuaternion_WHandler ()
            {
                if (cb_getQuaternion_W == null)
                    cb_getQuaternion_W = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetQuaternion_W));
                return cb_getQuaternion_W;
            }

            static float n_GetQuaternion_W (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiQuaternion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Quaternion_W;
            }

            /// <summary>
            /// One JNI call per component. Example: reading W, X, Y and Z together makes four
            /// separate calls to the Java object.
            /// </summary>
            public virtual unsafe float Quaternion_W {
                [Register ("getQuaternion_W", "()F", "GetGetQuaternion_WHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getQuaternion_W.()F", this, null);
                }
            }

            static Delegate GetGetQuaternion_XHandler ()
            {
                if (cb_getQuaternion_X == null)
                    cb_getQuaternion_X = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetQuaternion_X));
                return cb_getQuaternion_X;
            }

            static float n_GetQuaternion_X (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiQuaternion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Quaternion_X;
            }

            public virtual unsafe float Quaternion_X {
                [Register ("getQuaternion_X", "()F", "GetGetQuaternion_XHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getQuaternion_X.()F", this, null);
                }
            }

            static Delegate GetGetQuaternion_YHandler ()
            {
                if (cb_getQuaternion_Y == null)
                    cb_getQuaternion_Y = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetQuaternion_Y));
                return cb_getQuaternion_Y;
            }

            static float n_GetQuaternion_Y (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiQuaternion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Quaternion_Y;
            }

            public virtual unsafe float Quaternion_Y {
                [Register ("getQuaternion_Y", "()F", "GetGetQuaternion_YHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getQuaternion_Y.()F", this, null);
                }
            }

            static Delegate GetGetQuaternion_ZHandler ()
            {
                if (cb_getQuaternion_Z == null)
                    cb_getQuaternion_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetQuaternion_Z));
                return cb_getQuaternion_Z;
            }

            static float n_GetQuaternion_Z (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiQuaternion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.Quaternion_Z;
            }

            public virtual unsafe float Quaternion_Z {
                [Register ("getQuaternion_Z", "()F", "GetGetQuaternion_ZHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualSingleMethod ("getQuaternion_Z.()F", this, null);
                }
            }

            static Delegate GetGetTimestampAndFlagsHandler ()
            {
                if (cb_getTimestampAndFlags == null)
                    cb_getTimestampAndFlags = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_S (n_GetTimestampAndFlags));
                return cb_getTimestampAndFlags;
            }

            static short n_GetTimestampAndFlags (IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<YetiQuaternion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return __this.TimestampAndFlags;
            }

            /// <summary>
            /// Final member of the last nested class; like the other primitive getters, it returns
            /// the Java value unchanged, with no managed caching.
            /// </summary>
            public virtual unsafe short TimestampAndFlags {
                [Register ("getTimestampAndFlags", "()S", "GetGetTimestampAndFlagsHandler")]
                get {
                    return _members.InstanceMethods.InvokeVirtualInt16Method ("getTimestampAndFlags.()S", this, null);
                }
            }
        }
    }

}
