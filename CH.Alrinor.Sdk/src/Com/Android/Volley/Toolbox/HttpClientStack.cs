/*
 * Wraps the Java class com/android/volley/toolbox/HttpClientStack, marked obsolete here, together
 * with its nested HttpPatch request class. A stack is built from an IHttpClient, which the
 * constructor passes to Java as a JNI handle. The protected MClient property then reads and writes
 * the Java mClient field by name and type signature. OnPrepareRequest can be overridden from C#:
 * Java reaches the override through a cached delegate and n_OnPrepareRequest, while calls made
 * from C# go to the Java method. HttpPatch is a sealed request type that managed code creates from
 * nothing, a string or a URI, and whose Method is read from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack']"
    [global::System.ObsoleteAttribute(@"This class is obsoleted in this android platform")]
    [global::Android.Runtime.Register("com/android/volley/toolbox/HttpClientStack", DoNotGenerateAcw=true)]
    #pragma warning disable CD7110, CD7112
    public class HttpClientStack : global::Java.Lang.Object {
        /// <summary>
        /// Holds the delegate for calls of onPrepareRequest from Java into C#; the handler method
        /// below creates it on first request and reuses it afterwards.
        /// </summary>
        static Delegate? cb_onPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack']/field[@name='mClient']"
        [global::Android.Runtime.Register ("mClient")]
        protected global::Org.Apache.Http.Client.IHttpClient MClient {
            get {
                // GetObjectValue returns a local reference to the field's current value, and
                // TransferLocalRef lets the returned wrapper take it over, so each read reflects
                // whatever the Java field holds at that moment.
                return global::Java.Lang.Object.GetObject<global::Org.Apache.Http.Client.IHttpClient>(_members.InstanceFields.GetObjectValue("mClient.Lorg/apache/http/client/HttpClient;", this).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
            }
            set {
                // A temporary local reference is made for the value, stored into the Java field
                // and deleted in finally; the field keeps the object through its own reference.
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue ("mClient.Lorg/apache/http/client/HttpClient;", this, new JniObjectReference (native_value));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }
        /// <summary>
        /// Gives other bindings the JNI handle of the Java class, taken from _members.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning the shared table lets the base class resolve members against the
        /// HttpClientStack class path.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Marks this binding's Java class as the dispatch boundary, which lets calls on managed
        /// subclasses be told apart from calls on this class.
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
        /// Wraps an existing Java object; the transfer value decides who owns the given reference.
        /// </summary>
        protected HttpClientStack (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack']/constructor[@name='HttpClientStack' and count(parameter)=1 and parameter[1][@type='org.apache.http.client.HttpClient']]"
        [global::Android.Runtime.Register (".ctor", "(Lorg/apache/http/client/HttpClient;)V", "")]
        public unsafe HttpClientStack (global::Org.Apache.Http.Client.IHttpClient? p0) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // A bound handle means Java already created this object, so no second instance is
            // made.
            if (Handle != IntPtr.Zero)
                return;

            try {
                var __p = stackalloc JniArgumentValue [1];
                // The double cast is needed because IHttpClient is an interface not known to
                // derive from Java.Lang.Object; an implementation that is not a Java.Lang.Object
                // throws InvalidCastException here, before any Java object exists.
                __p [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) p0).Handle);
                // GetType() lets a managed subclass be created as its own Java type; SetHandle
                // binds the object before FinishCreateInstance runs with the same arguments.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lorg/apache/http/client/HttpClient;)V", GetType (), __p);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lorg/apache/http/client/HttpClient;)V", this, __p);
            } finally {
                // Keeps the client wrapper alive until the JNI calls have used its raw handle.
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Named by the Register attribute on OnPrepareRequest, this supplies the delegate through
        /// which Java calls a managed override.
        /// </summary>
        static Delegate GetOnPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_Handler ()
        {
            if (cb_onPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_ == null)
                cb_onPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_);
            return cb_onPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_;
        }

        static void n_OnPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Android.Volley.Toolbox.HttpClientStack __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.HttpClientStack> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            // The request handle is looked up as an IHttpUriRequest wrapper without taking over
            // native_p0, which stays owned by the JNI call frame.
            global::Org.Apache.Http.Client.Methods.IHttpUriRequest? p0 = global::Java.Lang.Object.GetObject<global::Org.Apache.Http.Client.Methods.IHttpUriRequest> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            // The virtual call reaches the most derived C# override of OnPrepareRequest.
            __this.OnPrepareRequest (p0);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack']/method[@name='onPrepareRequest' and count(parameter)=1 and parameter[1][@type='org.apache.http.client.methods.HttpUriRequest']]"
        [global::Android.Runtime.Register ("onPrepareRequest", "(Lorg/apache/http/client/methods/HttpUriRequest;)V", "GetOnPrepareRequest_Lorg_apache_http_client_methods_HttpUriRequest_Handler")]
        protected virtual unsafe void OnPrepareRequest (global::Org.Apache.Http.Client.Methods.IHttpUriRequest? p0)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The same interface double cast as in the constructor; a null request goes to
                // Java as a zero handle.
                __args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) p0).Handle);
                // For a managed subclass this calls the Java implementation nonvirtually, so
                // base.OnPrepareRequest inside an override does not loop back through the n_
                // method.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("onPrepareRequest.(Lorg/apache/http/client/methods/HttpUriRequest;)V", this, __args);
            } finally {
                // Keeps the request wrapper reachable until the Java call has returned.
                GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Binds HttpClientStack to its Java class path; field, method and constructor lookups in
        /// this class go through this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/HttpClientStack", typeof (HttpClientStack));

        // Metadata.xml XPath class reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']"
        [global::Android.Runtime.Register ("com/android/volley/toolbox/HttpClientStack$HttpPatch", DoNotGenerateAcw=true)]
        public sealed class HttpPatch : global::Org.Apache.Http.Client.Methods.HttpEntityEnclosingRequestBase {

            // Metadata.xml XPath field reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']/field[@name='METHOD_NAME']"
            [global::Android.Runtime.Register ("METHOD_NAME")]
            public const string MethodName = (string) "PATCH";
            /// <summary>
            /// Gives other bindings the JNI handle of the nested Java class.
            /// </summary>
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
            /// Being internal, this wrapping constructor is reachable only from this assembly, for
            /// Java HttpPatch objects that already exist.
            /// </summary>
            internal HttpPatch (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']/constructor[@name='HttpClientStack.HttpPatch' and count(parameter)=0]"
            [global::Android.Runtime.Register (".ctor", "()V", "")]
            public unsafe HttpPatch () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
            {
                // Skips creation when Java already created and bound this object.
                if (Handle != IntPtr.Zero)
                    return;

                // The no-argument constructor passes null instead of an argument array.
                var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            }

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']/constructor[@name='HttpClientStack.HttpPatch' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
            public unsafe HttpPatch (string? p0) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                // The URI string gets a local reference that both creation calls use; finally
                // deletes it afterwards, even if creation throws.
                IntPtr native_p0 = JNIEnv.NewString (p0);
                try {
                    var __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_p0);
                    var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
                    SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_p0);
                }
            }

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']/constructor[@name='HttpClientStack.HttpPatch' and count(parameter)=1 and parameter[1][@type='java.net.URI']]"
            [global::Android.Runtime.Register (".ctor", "(Ljava/net/URI;)V", "")]
            public unsafe HttpPatch (global::Java.Net.URI? p0) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    var __p = stackalloc JniArgumentValue [1];
                    // A null URI is sent as a zero handle.
                    __p [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                    var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/net/URI;)V", GetType (), __p);
                    SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance ("(Ljava/net/URI;)V", this, __p);
                } finally {
                    // Keeps the URI wrapper reachable until its raw handle is no longer needed.
                    GC.KeepAlive (p0);
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/class[@name='HttpClientStack.HttpPatch']/method[@name='getMethod' and count(parameter)=0]"
            public override unsafe string? Method {
                [global::Android.Runtime.Register ("getMethod", "()Ljava/lang/String;", "")]
                get {
                    // Each read asks the Java object for its method name; TransferLocalRef lets
                    // GetString release the returned string reference after reading it.
                    try {
                        var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getMethod.()Ljava/lang/String;", this, null);
                        return JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    } finally {
                    }
                }
            }

            /// <summary>
            /// The $ in the class path is the JVM name of a nested class, so this table binds
            /// HttpPatch to HttpClientStack's inner class.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/HttpClientStack$HttpPatch", typeof (HttpClientStack.HttpPatch));
        }
    }
}
