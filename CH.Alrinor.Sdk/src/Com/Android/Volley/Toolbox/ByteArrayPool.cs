/*
 * Wraps a Java byte-array pool that is constructed from an int. Byte arrays passed to or from
 * GetBuf and ReturnBuf are copied between Java and managed memory, not shared. For that reason
 * ReturnBuf copies the Java array back into the caller's array after the call. The Java-to-managed
 * callback does the same in the other direction once the override has run. BUF_COMPARATOR is read
 * from the Java static field on every access.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox;

[Register("com/android/volley/toolbox/ByteArrayPool", DoNotGenerateAcw = true)]
public class ByteArrayPool : Java.Lang.Object
{
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/android/volley/toolbox/ByteArrayPool", typeof(ByteArrayPool));

    /// <summary>
    /// Cached delegates for GetBuf and ReturnBuf; each is null until its handler getter first runs.
    /// </summary>
    private static Delegate cb_getBuf_I;
    private static Delegate cb_returnBuf_arrayB;

    [Register("BUF_COMPARATOR")]
    protected static Java.Util.IComparator BufComparator
    {
        get
        {
            JniObjectReference value = _members.StaticFields.GetObjectValue("BUF_COMPARATOR.Ljava/util/Comparator;");
            // Fetched from the Java static field each time; the returned wrapper takes over the
            // local reference.
            return GetObject<Java.Util.IComparator>(value.Handle, JniHandleOwnership.TransferLocalRef);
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

    protected ByteArrayPool(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    [Register(".ctor", "(I)V", "")]
    public unsafe ByteArrayPool(int p0)
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        const string signature = "(I)V";

        if (Handle != IntPtr.Zero)
            return;

        // Only an int is passed, so no local references need cleanup and no try/finally is used.
        JniArgumentValue* args = stackalloc JniArgumentValue[1];
        args[0] = new JniArgumentValue(p0);
        JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
        SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance(signature, this, args);
    }

    private static Delegate GetGetBuf_IHandler()
    {
        if (cb_getBuf_I == null)
            cb_getBuf_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_L(n_GetBuf_I));
        return cb_getBuf_I;
    }

    private static IntPtr n_GetBuf_I(IntPtr jnienv, IntPtr native__this, int p0)
    {
        ByteArrayPool self = GetObject<ByteArrayPool>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // The managed result is copied into a new Java array, which is returned to the Java
        // caller.
        return JNIEnv.NewArray(self.GetBuf(p0));
    }

    [Register("getBuf", "(I)[B", "GetGetBuf_IHandler")]
    public virtual unsafe byte[] GetBuf(int p0)
    {
        JniArgumentValue* args = stackalloc JniArgumentValue[1];
        args[0] = new JniArgumentValue(p0);
        JniObjectReference result = _members.InstanceMethods.InvokeVirtualObjectMethod("getBuf.(I)[B", this, args);
        // GetArray makes a separate managed copy and frees the local reference. For example, after
        // GetBuf(1024) returns, writes to the managed array do not reach Java's array unless it is
        // passed back through ReturnBuf.
        return (byte[])JNIEnv.GetArray(result.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
    }

    private static Delegate GetReturnBuf_arrayBHandler()
    {
        if (cb_returnBuf_arrayB == null)
            cb_returnBuf_arrayB = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_ReturnBuf_arrayB));
        return cb_returnBuf_arrayB;
    }

    private static void n_ReturnBuf_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
        ByteArrayPool self = GetObject<ByteArrayPool>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // Copies the Java array into a managed array without taking ownership of native_p0.
        byte[] buffer = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
        self.ReturnBuf(buffer);
        // Copies the override's changes back into the Java array so the Java caller sees them. The
        // copy is skipped when Java passed null.
        if (buffer != null)
            JNIEnv.CopyArray(buffer, native_p0);
    }

    [Register("returnBuf", "([B)V", "GetReturnBuf_arrayBHandler")]
    public virtual unsafe void ReturnBuf(byte[] p0)
    {
        // NewArray copies p0 into a new Java array for the call.
        IntPtr nativeBuffer = JNIEnv.NewArray(p0);
        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(nativeBuffer);
            _members.InstanceMethods.InvokeVirtualVoidMethod("returnBuf.([B)V", this, args);
        }
        finally
        {
            // For a non-null buffer, any changes Java made are copied back into p0 before the
            // local reference is deleted.
            if (p0 != null)
            {
                JNIEnv.CopyArray(nativeBuffer, p0);
                JNIEnv.DeleteLocalRef(nativeBuffer);
            }
            GC.KeepAlive(p0);
        }
    }
}
