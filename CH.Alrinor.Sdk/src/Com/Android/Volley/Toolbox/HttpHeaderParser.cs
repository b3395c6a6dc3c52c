/*
 * Exposes static helpers of the Java class com/android/volley/toolbox/HttpHeaderParser that take a
 * header map or a string and return a string or a long. Each helper converts its C# arguments into
 * local JNI references and calls the static Java method named by its signature through
 * _members.StaticMethods. It then turns the result back into a C# value and deletes the temporary
 * references in a finally block. The public constructor creates a Java instance, but the static
 * helpers need none.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpHeaderParser']"
    [global::Android.Runtime.Register("com/android/volley/toolbox/HttpHeaderParser", DoNotGenerateAcw=true)]
    #pragma warning disable CD7110, CD7112
    public class HttpHeaderParser : global::Java.Lang.Object {
        internal static IntPtr class_ref {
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
        /// Wraps an existing Java object under the given ownership rule.
        /// </summary>
        protected HttpHeaderParser (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpHeaderParser']/constructor[@name='HttpHeaderParser' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe HttpHeaderParser () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // Leaves an already bound Java instance in place instead of creating another.
            if (Handle != IntPtr.Zero)
                return;

            // The no-argument constructor passes null instead of an argument array.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpHeaderParser']/method[@name='parseCharset' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
        [global::Android.Runtime.Register ("parseCharset", "(Ljava/util/Map;)Ljava/lang/String;", "")]
        public static unsafe string? ParseCharset (global::System.Collections.Generic.IDictionary<string?, string?>? p0)
        {
            // The dictionary becomes a local reference to a java.util.Map that the Java method can
            // read; this method owns that reference.
            IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string?, string?>.ToLocalJniHandle (p0);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                // Static invocation goes through the class, so no instance of this wrapper is
                // involved.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("parseCharset.(Ljava/util/Map;)Ljava/lang/String;", __args);
                // TransferLocalRef lets GetString release the returned Java string once it has
                // been read into a C# string.
                return JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
                // Keeps p0 reachable until after the call and the reference cleanup.
                GC.KeepAlive (p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpHeaderParser']/method[@name='parseCharset' and count(parameter)=2 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("parseCharset", "(Ljava/util/Map;Ljava/lang/String;)Ljava/lang/String;", "")]
        public static unsafe string? ParseCharset (global::System.Collections.Generic.IDictionary<string?, string?>? p0, string? p1)
        {
            IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string?, string?>.ToLocalJniHandle (p0);
            // The second argument gets its own local reference; finally deletes both, map first.
            IntPtr native_p1 = JNIEnv.NewString (p1);
            try {
                var __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_p0);
                __args [1] = new JniArgumentValue (native_p1);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("parseCharset.(Ljava/util/Map;Ljava/lang/String;)Ljava/lang/String;", __args);
                return JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
                JNIEnv.DeleteLocalRef (native_p1);
                GC.KeepAlive (p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpHeaderParser']/method[@name='parseDateAsEpoch' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("parseDateAsEpoch", "(Ljava/lang/String;)J", "")]
        public static unsafe long ParseDateAsEpoch (string? p0)
        {
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                // A Java long maps directly to a C# long, so the result needs no conversion or
                // release; only the argument string is cleaned up.
                var __rm = _members.StaticMethods.InvokeInt64Method ("parseDateAsEpoch.(Ljava/lang/String;)J", __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Binds this wrapper to its Java class path; the static calls resolve through this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/HttpHeaderParser", typeof (HttpHeaderParser));
    }
}
