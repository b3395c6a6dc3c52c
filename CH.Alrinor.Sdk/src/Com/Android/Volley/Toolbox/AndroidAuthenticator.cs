/*
 * Wraps a Java authenticator object so managed code can create it and call its methods through
 * JNI, and lets Java call back into managed overrides. The constructors build the Java instance,
 * and the getters and InvalidateAuthToken call Java virtual methods by "name.signature" strings
 * through the shared _members table. Each Java-visible member is paired with a static handler
 * getter and an n_ method. The getter caches a delegate over the n_ method, which finds the
 * managed peer from native__this and forwards to the virtual member. The third Register argument
 * names that handler getter as a string, so the two names must stay in step.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Accounts;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox;

[Register("com/android/volley/toolbox/AndroidAuthenticator", DoNotGenerateAcw = true)]
public class AndroidAuthenticator : Java.Lang.Object, IAuthenticator
{
    /// <summary>
    /// Per-type table holding the Java class reference and the cached method and field lookups;
    /// every JNI call in this class goes through it.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/android/volley/toolbox/AndroidAuthenticator", typeof(AndroidAuthenticator));

    /// <summary>
    /// Cached marshalling delegates, one per Java-callable member. Each stays null until its
    /// handler getter first runs and is reused after that.
    /// </summary>
    private static Delegate cb_getAccount;
    private static Delegate cb_getAuthToken;
    private static Delegate cb_getAuthTokenType;
    private static Delegate cb_invalidateAuthToken_Ljava_lang_String_;

    /// <summary>
    /// Raw JNI handle of the Java class; it is the same value ThresholdClass returns.
    /// </summary>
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

    /// <summary>
    /// Wraps an existing Java object; transfer tells the base class whether this wrapper takes over
    /// the given reference.
    /// </summary>
    protected AndroidAuthenticator(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    [Register(".ctor", "(Landroid/content/Context;Landroid/accounts/Account;Ljava/lang/String;)V", "")]
    public unsafe AndroidAuthenticator(Context p0, Account p1, string p2)
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        const string signature = "(Landroid/content/Context;Landroid/accounts/Account;Ljava/lang/String;)V";

        // A non-zero handle means a Java object is already bound to this wrapper, so the
        // constructor returns instead of creating a second one.
        if (Handle != IntPtr.Zero)
            return;

        // The token type becomes a Java local reference here. The finally block deletes it even if
        // construction throws.
        IntPtr nativeTokenType = JNIEnv.NewString(p2);
        try
        {
            // The argument order must match the JNI signature: Context, Account, then String.
            JniArgumentValue* args = stackalloc JniArgumentValue[3];
            // A null managed argument is passed to Java as a null reference.
            args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
            args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
            args[2] = new JniArgumentValue(nativeTokenType);
            // StartCreateInstance creates the Java object and SetHandle binds this wrapper to it,
            // taking over the local reference. FinishCreateInstance then completes construction
            // with the same signature and arguments, so the three calls must run in this order.
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, args);
        }
        finally
        {
            JNIEnv.DeleteLocalRef(nativeTokenType);
            // Keeps the Context and Account wrappers reachable until the JNI call returns, so the
            // handles passed in args stay valid.
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }
    }

    [Register(".ctor", "(Landroid/content/Context;Landroid/accounts/Account;Ljava/lang/String;Z)V", "")]
    public unsafe AndroidAuthenticator(Context p0, Account p1, string p2, bool p3)
        : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        const string signature = "(Landroid/content/Context;Landroid/accounts/Account;Ljava/lang/String;Z)V";

        if (Handle != IntPtr.Zero)
            return;

        IntPtr nativeTokenType = JNIEnv.NewString(p2);
        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[4];
            args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
            args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
            args[2] = new JniArgumentValue(nativeTokenType);
            // The bool travels as the JNI boolean matching the trailing Z in the signature;
            // otherwise this follows the same steps as the three-argument constructor.
            args[3] = new JniArgumentValue(p3);
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, args);
        }
        finally
        {
            JNIEnv.DeleteLocalRef(nativeTokenType);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }
    }

    /// <summary>
    /// Creates the delegate on the first call and returns the cached instance after that.
    /// </summary>
    private static Delegate GetGetAccountHandler()
    {
        if (cb_getAccount == null)
            cb_getAccount = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetAccount));
        return cb_getAccount;
    }

    /// <summary>
    /// Entry point for calls from Java. The peer lookup uses DoNotTransfer because Java still owns
    /// native__this. The Account value is returned as a new local handle for the Java caller.
    /// </summary>
    private static IntPtr n_GetAccount(IntPtr jnienv, IntPtr native__this)
    {
        AndroidAuthenticator self = GetObject<AndroidAuthenticator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return JNIEnv.ToLocalJniHandle(self.Account);
    }

    public virtual unsafe Account Account
    {
        [Register("getAccount", "()Landroid/accounts/Account;", "GetGetAccountHandler")]
        get
        {
            // A null args pointer is passed because getAccount takes no parameters.
            // TransferLocalRef lets the returned wrapper take over and release the Java local
            // reference.
            JniObjectReference result = _members.InstanceMethods.InvokeVirtualObjectMethod("getAccount.()Landroid/accounts/Account;", this, null);
            return GetObject<Account>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    private static Delegate GetGetAuthTokenHandler()
    {
        if (cb_getAuthToken == null)
            cb_getAuthToken = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetAuthToken));
        return cb_getAuthToken;
    }

    private static IntPtr n_GetAuthToken(IntPtr jnienv, IntPtr native__this)
    {
        AndroidAuthenticator self = GetObject<AndroidAuthenticator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // NewString converts the managed token into a new Java string reference, which is handed
        // back to the Java caller.
        return JNIEnv.NewString(self.AuthToken);
    }

    public virtual unsafe string AuthToken
    {
        [Register("getAuthToken", "()Ljava/lang/String;", "GetGetAuthTokenHandler")]
        get
        {
            JniObjectReference result = _members.InstanceMethods.InvokeVirtualObjectMethod("getAuthToken.()Ljava/lang/String;", this, null);
            // GetString reads the Java string into a managed one and frees the returned local
            // reference because of TransferLocalRef.
            return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    private static Delegate GetGetAuthTokenTypeHandler()
    {
        if (cb_getAuthTokenType == null)
            cb_getAuthTokenType = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetAuthTokenType));
        return cb_getAuthTokenType;
    }

    private static IntPtr n_GetAuthTokenType(IntPtr jnienv, IntPtr native__this)
    {
        AndroidAuthenticator self = GetObject<AndroidAuthenticator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return JNIEnv.NewString(self.AuthTokenType);
    }

    public virtual unsafe string AuthTokenType
    {
        [Register("getAuthTokenType", "()Ljava/lang/String;", "GetGetAuthTokenTypeHandler")]
        get
        {
            JniObjectReference result = _members.InstanceMethods.InvokeVirtualObjectMethod("getAuthTokenType.()Ljava/lang/String;", this, null);
            // Follows the same read-and-release steps as AuthToken, using the getAuthTokenType
            // signature.
            return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    private static Delegate GetInvalidateAuthToken_Ljava_lang_String_Handler()
    {
        if (cb_invalidateAuthToken_Ljava_lang_String_ == null)
            cb_invalidateAuthToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_InvalidateAuthToken_Ljava_lang_String_));
        return cb_invalidateAuthToken_Ljava_lang_String_;
    }

    private static void n_InvalidateAuthToken_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
        AndroidAuthenticator self = GetObject<AndroidAuthenticator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // The token is read without taking ownership, because the Java caller still owns
        // native_p0.
        string token = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
        self.InvalidateAuthToken(token);
    }

    [Register("invalidateAuthToken", "(Ljava/lang/String;)V", "GetInvalidateAuthToken_Ljava_lang_String_Handler")]
    public virtual unsafe void InvalidateAuthToken(string p0)
    {
        // The token becomes a Java local reference for the call. The finally block deletes it
        // whether or not the invocation throws.
        IntPtr nativeToken = JNIEnv.NewString(p0);
        try
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(nativeToken);
            _members.InstanceMethods.InvokeVirtualVoidMethod("invalidateAuthToken.(Ljava/lang/String;)V", this, args);
        }
        finally
        {
            JNIEnv.DeleteLocalRef(nativeToken);
        }
    }
}
