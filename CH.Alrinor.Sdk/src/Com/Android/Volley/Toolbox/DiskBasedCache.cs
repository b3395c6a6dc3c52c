/*
 * Exposes the Java class com/android/volley/toolbox/DiskBasedCache to C# by marshalling each call
 * across JNI. A call from C# goes through a public wrapper, which turns strings and objects into
 * JNI references. The wrapper then invokes the Java member named by its "name.signature" string
 * through the shared _members table and releases any temporary local reference in a finally block.
 * A call from Java into a managed subclass override takes the reverse path: a cached delegate from
 * a Get...Handler method reaches an n_ method, which finds the managed peer and calls the virtual
 * C# method. One of the two constructors must create and bind the Java instance before other
 * instance members are used.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']"
    [global::Android.Runtime.Register("com/android/volley/toolbox/DiskBasedCache", DoNotGenerateAcw=true)]
    #pragma warning disable CD7110, CD7112
    public class DiskBasedCache : global::Java.Lang.Object {
        /// <summary>
        /// Each of these fields caches the delegate that its Get...Handler method builds on first
        /// request, so later requests return the same delegate instead of creating a new one.
        /// </summary>
        static Delegate? cb_clear;
        static Delegate? cb_getFileForKey_Ljava_lang_String_;
        static Delegate? cb_initialize;
        static Delegate? cb_invalidate_Ljava_lang_String_Z;
        static Delegate? cb_remove_Ljava_lang_String_;
        /// <summary>
        /// Gives other bindings the JNI handle of the Java class, taken from the same _members
        /// table that the instance calls use.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning the shared table lets Java.Lang.Object resolve this type's Java members
        /// against the class path named in _members.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Together with ThresholdType, this tells the runtime which Java class and managed type
        /// mark this binding's level in the hierarchy, so calls on a managed subclass can be told
        /// apart from calls on this class itself.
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
        /// Wraps a Java object that already exists; the transfer value decides whether the wrapper
        /// takes over the given reference or leaves it with the caller.
        /// </summary>
        protected DiskBasedCache (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/constructor[@name='DiskBasedCache' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/io/File;)V", "")]
        public unsafe DiskBasedCache (global::Java.IO.File? p0) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle here means a Java instance is already bound to this peer, as when
            // Java itself created the object, so creating a second one would leave the first
            // without its managed counterpart.
            if (Handle != IntPtr.Zero)
                return;

            try {
                var __p = stackalloc JniArgumentValue [1];
                // A null file is sent as a zero handle, which Java receives as null.
                __p [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // Passing GetType() instead of this class lets a managed subclass be created as
                // its own Java type; SetHandle binds the result between the two calls, so this
                // peer already owns the object when FinishCreateInstance runs with the same
                // arguments.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/File;)V", GetType (), __p);
                // TransferLocalRef makes the peer take over the local reference from
                // StartCreateInstance, so nothing here deletes it separately.
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/io/File;)V", this, __p);
            } finally {
                // Keeps p0 reachable until both JNI calls are done; otherwise the file wrapper
                // could be collected and its Java reference released while its raw handle still
                // sits in __p.
                GC.KeepAlive (p0);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/constructor[@name='DiskBasedCache' and count(parameter)=2 and parameter[1][@type='java.io.File'] and parameter[2][@type='int']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/io/File;I)V", "")]
        public unsafe DiskBasedCache (global::Java.IO.File? p0, int p1) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // The same guard as in the one-argument constructor: a peer that is already bound must
            // not create another Java instance.
            if (Handle != IntPtr.Zero)
                return;

            try {
                var __p = stackalloc JniArgumentValue [2];
                __p [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // The int travels by value, so unlike p0 it needs no reference cleanup or
                // KeepAlive.
                __p [1] = new JniArgumentValue (p1);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/File;I)V", GetType (), __p);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/io/File;I)V", this, __p);
            } finally {
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Supplies the delegate that the runtime connects to Java's clear() when a managed
        /// subclass overrides Clear; the Register attribute on Clear names this method.
        /// </summary>
        static Delegate GetClearHandler ()
        {
            if (cb_clear == null)
                cb_clear = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Clear);
            return cb_clear;
        }

        static void n_Clear (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because native__this belongs to the JNI call frame, so the
            // looked-up peer must not delete it.
            global::Com.Android.Volley.Toolbox.DiskBasedCache __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.DiskBasedCache> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            // Calling the virtual method reaches the most derived C# override, so Java code that
            // calls clear() on a subclass instance runs that C# code.
            __this.Clear ();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/method[@name='clear' and count(parameter)=0]"
        [global::Android.Runtime.Register ("clear", "()V", "GetClearHandler")]
        public virtual unsafe void Clear ()
        {
            try {
                // Java.Interop dispatches virtually for a plain wrapper but calls this class's
                // Java method nonvirtually for a managed subclass, so base.Clear() inside an
                // override reaches Java instead of looping back through n_Clear.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("clear.()V", this, null);
            } finally {
            }
        }

        static Delegate GetGetFileForKey_Ljava_lang_String_Handler ()
        {
            if (cb_getFileForKey_Ljava_lang_String_ == null)
                cb_getFileForKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetFileForKey_Ljava_lang_String_);
            return cb_getFileForKey_Ljava_lang_String_;
        }

        /// <summary>
        /// Java calls this for getFileForKey overrides: the key is read into a managed string, and
        /// the returned File becomes a new local reference that Java takes over on return.
        /// </summary>
        static IntPtr n_GetFileForKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Android.Volley.Toolbox.DiskBasedCache __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.DiskBasedCache> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetFileForKey (p0));
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/method[@name='getFileForKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("getFileForKey", "(Ljava/lang/String;)Ljava/io/File;", "GetGetFileForKey_Ljava_lang_String_Handler")]
        public virtual unsafe global::Java.IO.File? GetFileForKey (string? p0)
        {
            // The Java string is a local reference owned by this method, so the finally block
            // deletes it whether the call returns or throws.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFileForKey.(Ljava/lang/String;)Ljava/io/File;", this, __args);
                // TransferLocalRef hands the returned reference to the File wrapper, which then
                // owns it.
                return global::Java.Lang.Object.GetObject<global::Java.IO.File> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static Delegate GetInitializeHandler ()
        {
            if (cb_initialize == null)
                cb_initialize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Initialize);
            return cb_initialize;
        }

        /// <summary>
        /// The same path as n_Clear: the JNI frame keeps native__this, and the call reaches any
        /// managed override of Initialize.
        /// </summary>
        static void n_Initialize (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Android.Volley.Toolbox.DiskBasedCache __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.DiskBasedCache> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            __this.Initialize ();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/method[@name='initialize' and count(parameter)=0]"
        [global::Android.Runtime.Register ("initialize", "()V", "GetInitializeHandler")]
        public virtual unsafe void Initialize ()
        {
            try {
                // With no parameters, null stands in for the argument array.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("initialize.()V", this, null);
            } finally {
            }
        }

        static Delegate GetInvalidate_Ljava_lang_String_ZHandler ()
        {
            if (cb_invalidate_Ljava_lang_String_Z == null)
                cb_invalidate_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_Invalidate_Ljava_lang_String_Z);
            return cb_invalidate_Ljava_lang_String_Z;
        }

        /// <summary>
        /// Java calls this for invalidate overrides; the boolean arrives as a plain value, and only
        /// the string needs conversion.
        /// </summary>
        static void n_Invalidate_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
        {
            global::Com.Android.Volley.Toolbox.DiskBasedCache __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.DiskBasedCache> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.Invalidate (p0, p1);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/method[@name='invalidate' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
        [global::Android.Runtime.Register ("invalidate", "(Ljava/lang/String;Z)V", "GetInvalidate_Ljava_lang_String_ZHandler")]
        public virtual unsafe void Invalidate (string? p0, bool p1)
        {
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                var __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_p0);
                // The boolean goes by value in the second slot, matching the Z in the signature.
                __args [1] = new JniArgumentValue (p1);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("invalidate.(Ljava/lang/String;Z)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static Delegate GetRemove_Ljava_lang_String_Handler ()
        {
            if (cb_remove_Ljava_lang_String_ == null)
                cb_remove_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Remove_Ljava_lang_String_);
            return cb_remove_Ljava_lang_String_;
        }

        /// <summary>
        /// Java reaches remove overrides here; the key string is read without taking over
        /// native_p0.
        /// </summary>
        static void n_Remove_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Android.Volley.Toolbox.DiskBasedCache __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.DiskBasedCache> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.Remove (p0);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='DiskBasedCache']/method[@name='remove' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("remove", "(Ljava/lang/String;)V", "GetRemove_Ljava_lang_String_Handler")]
        public virtual unsafe void Remove (string? p0)
        {
            // As in Invalidate, the key's local reference is released in finally even if the Java
            // call throws.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("remove.(Ljava/lang/String;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Binds this wrapper to its Java class path; every class_ref and method lookup in this
        /// class goes through this table by "name.signature" strings.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/DiskBasedCache", typeof (DiskBasedCache));
    }
}
