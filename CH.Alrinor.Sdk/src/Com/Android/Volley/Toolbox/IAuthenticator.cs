/*
 * Declares the managed form of the Volley toolbox Authenticator interface: a readable auth-token
 * string and a method that invalidates a given token. Managed classes implement it to serve Java
 * callers, and Java implementations are reached through IAuthenticatorInvoker.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Volley.Toolbox {
	[Register ("com/android/volley/toolbox/Authenticator", "", "Com.Android.Volley.Toolbox.IAuthenticatorInvoker")]
	public interface IAuthenticator : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// Appears as a property because the Java side is a getter; the Register attribute on get
		/// maps it back to getAuthToken.
		/// </summary>
		string? AuthToken {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/interface[@name='Authenticator']/method[@name='getAuthToken' and count(parameter)=0]"
			[Register ("getAuthToken", "()Ljava/lang/String;", "GetGetAuthTokenHandler:Com.Android.Volley.Toolbox.IAuthenticatorInvoker, Disto.DistoApi.Binding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.volley.toolbox']/interface[@name='Authenticator']/method[@name='invalidateAuthToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("invalidateAuthToken", "(Ljava/lang/String;)V", "GetInvalidateAuthToken_Ljava_lang_String_Handler:Com.Android.Volley.Toolbox.IAuthenticatorInvoker, Disto.DistoApi.Binding")]
		void InvalidateAuthToken (string? p0);

	}

}
