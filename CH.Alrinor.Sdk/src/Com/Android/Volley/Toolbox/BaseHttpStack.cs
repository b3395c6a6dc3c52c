/*
 * Wraps an abstract Java HTTP stack class. The public no-argument constructor creates the
 * Java-side object for managed subclasses. BaseHttpStackInvoker is a concrete type bound to the
 * same Java class name, so an existing Java instance can be wrapped without instantiating the
 * abstract class. Each type keeps its own peer member table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox;

[Register("com/android/volley/toolbox/BaseHttpStack", DoNotGenerateAcw = true)]
public abstract class BaseHttpStack : Java.Lang.Object
{
    /// <summary>
    /// Holds the Java class lookup for BaseHttpStack; the invoker keeps its own table instead of
    /// sharing this one.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/android/volley/toolbox/BaseHttpStack", typeof(BaseHttpStack));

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

    protected BaseHttpStack(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    [Register(".ctor", "()V", "")]
    public unsafe BaseHttpStack()
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        const string signature = "()V";

        // A handle already set means a Java object exists for this wrapper, so no new one is
        // created.
        if (Handle != IntPtr.Zero)
            return;

        // The args pointer is null because the ()V constructor takes no parameters.
        JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), null);
        SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance(signature, this, null);
    }
}

[Register("com/android/volley/toolbox/BaseHttpStack", DoNotGenerateAcw = true)]
internal class BaseHttpStackInvoker : BaseHttpStack
{
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/android/volley/toolbox/BaseHttpStack", typeof(BaseHttpStackInvoker));

    public BaseHttpStackInvoker(IntPtr handle, JniHandleOwnership transfer)
        : base(handle, transfer)
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
        get { return _members; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Type ThresholdType
    {
        get { return _members.ManagedPeerType; }
    }
}
