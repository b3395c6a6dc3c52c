/*
 * Gives read access to a Java com/android/volley/toolbox/HttpResponse object through three
 * properties: its content as a .NET Stream, its content length and its status code. The class is
 * sealed and its one constructor is internal and wraps an existing Java object, so instances reach
 * C# only as results of other Java calls. Each getter calls its Java method nonvirtually through
 * the shared _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpResponse']"
    [global::Android.Runtime.Register("com/android/volley/toolbox/HttpResponse", DoNotGenerateAcw=true)]
    #pragma warning disable CD7110, CD7112
    public sealed class HttpResponse : global::Java.Lang.Object {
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
        /// Only this assembly can wrap a Java response; the transfer value decides who owns the
        /// given reference.
        /// </summary>
        internal HttpResponse (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpResponse']/method[@name='getContent' and count(parameter)=0]"
        public unsafe global::System.IO.Stream? Content {
            [global::Android.Runtime.Register ("getContent", "()Ljava/io/InputStream;", "")]
            get {
                try {
                    // The Java method declared on this class is called directly, without virtual
                    // lookup, which fits a sealed class that no managed subclass can override.
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getContent.()Ljava/io/InputStream;", this, null);
                    // InputStreamInvoker wraps the returned Java InputStream in a .NET Stream and
                    // takes over its local reference, so reading the Stream reads the Java stream.
                    return global::Android.Runtime.InputStreamInvoker.FromJniHandle (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpResponse']/method[@name='getContentLength' and count(parameter)=0]"
        public unsafe int ContentLength {
            [global::Android.Runtime.Register ("getContentLength", "()I", "")]
            get {
                try {
                    // The Java int returns as a C# int with nothing to release; each read of the
                    // property makes a new JNI call.
                    int __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method ("getContentLength.()I", this, null);
                    return __rm;
                } finally {
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpResponse']/method[@name='getStatusCode' and count(parameter)=0]"
        public unsafe int StatusCode {
            [global::Android.Runtime.Register ("getStatusCode", "()I", "")]
            get {
                try {
                    // Like ContentLength, this reads a fresh int from Java on every access.
                    int __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method ("getStatusCode.()I", this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Binds this wrapper to its Java class path; the three getters resolve through this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/HttpResponse", typeof (HttpResponse));
    }
}
