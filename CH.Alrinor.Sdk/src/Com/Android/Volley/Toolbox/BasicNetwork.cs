/*
 * Wraps a Java network object built from a BaseHttpStack and, optionally, a ByteArrayPool. The
 * Debug and MPool properties read and write the Java static field DEBUG and the instance field
 * mPool on every access, so no managed copy of either is kept. LogError can be called from managed
 * code and can also be overridden. Java calls to it go through the cached handler delegate to
 * n_LogError, which converts the two Java strings and passes the long through unchanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox;

[Register("com/android/volley/toolbox/BasicNetwork", DoNotGenerateAcw = true)]
public class BasicNetwork : Java.Lang.Object
{
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/android/volley/toolbox/BasicNetwork", typeof(BasicNetwork));

    /// <summary>
    /// Cached delegate for LogError; it is null until Java first needs the handler.
    /// </summary>
    private static Delegate cb_logError_Ljava_lang_String_Ljava_lang_String_J;

    [Register("DEBUG")]
    protected static bool Debug
    {
        // The lookup key is the field name followed by its JNI type, here Z for boolean. The value
        // is read from Java on each access.
        get { return _members.StaticFields.GetBooleanValue("DEBUG.Z"); }
    }

    [Register("mPool")]
    protected ByteArrayPool MPool
    {
        get
        {
            // Reads the Java field each time; TransferLocalRef lets the returned wrapper release
            // the local reference.
            JniObjectReference value = _members.InstanceFields.GetObjectValue("mPool.Lcom/android/volley/toolbox/ByteArrayPool;", this);
            return GetObject<ByteArrayPool>(value.Handle, JniHandleOwnership.TransferLocalRef);
        }
        set
        {
            // The value is converted to a local handle only for the field write. It is deleted in
            // the finally block, because the Java field holds its own reference once set.
            IntPtr nativeValue = JNIEnv.ToLocalJniHandle(value);
            try
            {
                _members.InstanceFields.SetValue("mPool.Lcom/android/volley/toolbox/ByteArrayPool;", this, new JniObjectReference(nativeValue, JniObjectReferenceType.Invalid));
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeValue);
            }
        }
    }

    internal static IntPtr class_ref
    {
        get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
        get { return _members; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
        get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Type ThresholdType
    {
        get { return _members.ManagedPeerType; }
    }

    protected BasicNetwork(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    [Register(".ctor", "(Lcom/android/volley/toolbox/BaseHttpStack;)V", "")]
    public unsafe BasicNetwork(BaseHttpStack p0)
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        const string signature = "(Lcom/android/volley/toolbox/BaseHttpStack;)V";

        if (Handle != IntPtr.Zero)
            return;

        // The try block exists so the finally block can keep p0 alive until the JNI constructor
        // call is done.
        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            // A null stack becomes a null Java reference; nothing is checked on the managed side.
            args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, args);
        }
        finally
        {
            GC.KeepAlive(p0);
        }
    }

    [Register(".ctor", "(Lcom/android/volley/toolbox/BaseHttpStack;Lcom/android/volley/toolbox/ByteArrayPool;)V", "")]
    public unsafe BasicNetwork(BaseHttpStack p0, ByteArrayPool p1)
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        // Same construction steps as the one-argument constructor, with the pool added as the
        // second JNI argument.
        const string signature = "(Lcom/android/volley/toolbox/BaseHttpStack;Lcom/android/volley/toolbox/ByteArrayPool;)V";

        if (Handle != IntPtr.Zero)
            return;

        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
            args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, args);
        }
        finally
        {
            GC.KeepAlive(p0);
            // Keeps both wrappers reachable until the JNI call returns, so their handles in args
            // stay valid.
            GC.KeepAlive(p1);
        }
    }

    /// <summary>
    /// Creates the three-argument marshalling delegate once and reuses it after that.
    /// </summary>
    private static Delegate GetLogError_Ljava_lang_String_Ljava_lang_String_JHandler()
    {
        if (cb_logError_Ljava_lang_String_Ljava_lang_String_J == null)
            cb_logError_Ljava_lang_String_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLLJ_V(n_LogError_Ljava_lang_String_Ljava_lang_String_J));
        return cb_logError_Ljava_lang_String_Ljava_lang_String_J;
    }

    /// <summary>
    /// The long arrives as a plain value. Both strings are read without ownership, because Java
    /// still owns native_p0 and native_p1.
    /// </summary>
    private static void n_LogError_Ljava_lang_String_Ljava_lang_String_J(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, long p2)
    {
        BasicNetwork self = GetObject<BasicNetwork>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        string first = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
        string second = JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
        self.LogError(first, second, p2);
    }

    [Register("logError", "(Ljava/lang/String;Ljava/lang/String;J)V", "GetLogError_Ljava_lang_String_Ljava_lang_String_JHandler")]
    protected virtual unsafe void LogError(string p0, string p1, long p2)
    {
        // Both strings become Java local references before the try block. The finally block
        // deletes both, even if the invocation throws.
        IntPtr nativeFirst = JNIEnv.NewString(p0);
        IntPtr nativeSecond = JNIEnv.NewString(p1);
        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[3];
            args[0] = new JniArgumentValue(nativeFirst);
            args[1] = new JniArgumentValue(nativeSecond);
            // The long maps to the trailing J in the method signature.
            args[2] = new JniArgumentValue(p2);
            _members.InstanceMethods.InvokeVirtualVoidMethod("logError.(Ljava/lang/String;Ljava/lang/String;J)V", this, args);
        }
        finally
        {
            JNIEnv.DeleteLocalRef(nativeFirst);
            JNIEnv.DeleteLocalRef(nativeSecond);
        }
    }
}
