/*
 * Carries Authenticator calls between managed code and Java in both directions. It uses the older
 * JNIEnv API, with method IDs cached in static fields rather than in a name-keyed table. Outbound,
 * AuthToken and InvalidateAuthToken resolve their method ID against class_ref on first use and
 * then call the Java object behind Handle. Inbound, the two handler getters hand out cached
 * delegates for the static n_ methods, which find the managed implementation for the Java this and
 * forward the call to it. Validate refuses to wrap a handle whose object does not implement the
 * interface.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1416:Validate platform compatibility")]
	[Register ("com/android/volley/toolbox/Authenticator", DoNotGenerateAcw=true)]
	internal class IAuthenticatorInvoker : global::Java.Lang.Object, global::Com.Android.Volley.Toolbox.IAuthenticator {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/android/volley/toolbox/Authenticator", typeof (IAuthenticatorInvoker));

		/// <summary>
		/// JNI handle of the Authenticator interface class, used here only to look up method IDs.
		/// </summary>
		static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public static new IAuthenticator? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IAuthenticator> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!_members.JniPeerType.IsInstanceOfType (handle))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type '{_members.JniPeerType.Name}'.");
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public IAuthenticatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
		}

		/// <summary>
		/// Stays zero until the first AuthToken read. After that the cached ID is reused for every
		/// instance, which works because a method ID belongs to the class, not to the object.
		/// </summary>
		static IntPtr id_getAuthToken;
		public unsafe string? AuthToken {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/interface[@name='Authenticator']/method[@name='getAuthToken' and count(parameter)=0]"
			[Register ("getAuthToken", "()Ljava/lang/String;", "GetGetAuthTokenHandler:Com.Android.Volley.Toolbox.IAuthenticatorInvoker, Disto.DistoApi.Binding")]
			get {
				if (id_getAuthToken == IntPtr.Zero)
					id_getAuthToken = JNIEnv.GetMethodID (class_ref, "getAuthToken", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference, which GetString converts and then
				// releases under TransferLocalRef.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_getAuthToken), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_invalidateAuthToken_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/interface[@name='Authenticator']/method[@name='invalidateAuthToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("invalidateAuthToken", "(Ljava/lang/String;)V", "GetInvalidateAuthToken_Ljava_lang_String_Handler:Com.Android.Volley.Toolbox.IAuthenticatorInvoker, Disto.DistoApi.Binding")]
		public unsafe void InvalidateAuthToken (string? p0)
		{
			if (id_invalidateAuthToken_Ljava_lang_String_ == IntPtr.Zero)
				id_invalidateAuthToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "invalidateAuthToken", "(Ljava/lang/String;)V");
			// A null p0 becomes a null Java string. Otherwise a new local reference is created,
			// and the finally block frees it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// JValue is the argument type taken by JNIEnv.CallVoidMethod, the counterpart of
				// JniArgumentValue in the other invokers.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_invalidateAuthToken_Ljava_lang_String_, __args);
			} finally {
				// Frees the string reference even if the Java method throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached so the delegate, and the function pointer Java holds for it, stay alive.
		/// </summary>
		static Delegate? cb_getAuthToken;
#pragma warning disable CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning disable CS3002 // Warning: Return type of 'Com.Android.Volley.Toolbox.IAuthenticatorInvoker.GetGetAuthTokenHandler()' is not CLS-compliant
		static Delegate GetGetAuthTokenHandler ()
		{
			if (cb_getAuthToken == null)
				cb_getAuthToken = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAuthToken);
			return cb_getAuthToken;
		}

		static IntPtr n_GetAuthToken (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Android.Volley.Toolbox.IAuthenticator __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.IAuthenticator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The returned local reference goes to Java as the method result, and a null AuthToken
			// becomes a null Java string.
			return JNIEnv.NewString (__this.AuthToken);
		}

		static Delegate? cb_invalidateAuthToken_Ljava_lang_String_;
#pragma warning restore CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning restore CS3002 // Warning: Return type of 'Com.Android.Volley.Toolbox.IAuthenticatorInvoker.GetGetAuthTokenHandler()' is not CLS-compliant
#pragma warning disable CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning disable CS3002 // Warning: Return type of 'Com.Android.Volley.Toolbox.IAuthenticatorInvoker.GetInvalidateAuthToken_Ljava_lang_String_Handler()' is not CLS-compliant
		static Delegate GetInvalidateAuthToken_Ljava_lang_String_Handler ()
		{
			if (cb_invalidateAuthToken_Ljava_lang_String_ == null)
				cb_invalidateAuthToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InvalidateAuthToken_Ljava_lang_String_);
			return cb_invalidateAuthToken_Ljava_lang_String_;
		}

		static void n_InvalidateAuthToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Android.Volley.Toolbox.IAuthenticator __this = global::Java.Lang.Object.GetObject<global::Com.Android.Volley.Toolbox.IAuthenticator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the Java string without taking ownership, since the JVM frees native_p0
			// after the call.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InvalidateAuthToken (p0);
		}
#pragma warning restore CS3001 // Warning: Argument type 'intptr' is not CLS-compliant
#pragma warning restore CS3002 // Warning: Return type of 'Com.Android.Volley.Toolbox.IAuthenticatorInvoker.GetInvalidateAuthToken_Ljava_lang_String_Handler()' is not CLS-compliant
	}
}
