// Stand-in for the Org.Apache.Http binding of Mono.Android (the legacy Apache HTTP client in android.jar): the
// interfaces and the request base class that CH.Alrinor.Sdk's Volley binding names. There is no Java side behind them.
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Apache.Http
{
	public interface IHttpMessage : IJavaObject { }
	public interface IHttpRequest : IHttpMessage { }
	public interface IHttpEntityEnclosingRequest : IHttpRequest { }
}

namespace Org.Apache.Http.Client
{
	[Register ("org/apache/http/client/HttpClient", "", "Org.Apache.Http.Client.IHttpClientInvoker")]
	public interface IHttpClient : IJavaObject { }

	[Register ("org/apache/http/client/HttpClient", DoNotGenerateAcw = true)]
	internal class IHttpClientInvoker : Java.Lang.Object, IHttpClient
	{
		public IHttpClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace Org.Apache.Http.Client.Methods
{
	[Register ("org/apache/http/client/methods/HttpUriRequest", "", "Org.Apache.Http.Client.Methods.IHttpUriRequestInvoker")]
	public interface IHttpUriRequest : IHttpRequest
	{
		string Method { get; }
		Java.Net.URI URI { get; }
		void Abort ();
		bool IsAborted { get; }
	}

	[Register ("org/apache/http/client/methods/HttpUriRequest", DoNotGenerateAcw = true)]
	internal class IHttpUriRequestInvoker : Java.Lang.Object, IHttpUriRequest
	{
		public IHttpUriRequestInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		/// <summary>
		/// Method and URI give null and IsAborted gives false in this stub, and Abort does nothing,
		/// unlike the Mono.Android invoker, which asks the wrapped Java request for each.
		/// </summary>
		public string Method => null;
		public Java.Net.URI URI => null;
		public void Abort () { }
		public bool IsAborted => false;
	}

	[Register ("org/apache/http/client/methods/HttpRequestBase", DoNotGenerateAcw = true)]
	public abstract class HttpRequestBase : Java.Lang.Object, IHttpUriRequest
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/apache/http/client/methods/HttpRequestBase", typeof (HttpRequestBase));

		protected HttpRequestBase () { }
		protected HttpRequestBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override Type ThresholdType => _members.ManagedPeerType;

		public abstract string Method { get; }
		public virtual Java.Net.URI URI { get; set; }
		/// <summary>
		/// Abort only sets the managed flag here; the Java HttpRequestBase also cancels the
		/// request's connection.
		/// </summary>
		public virtual void Abort () => IsAborted = true;
		public virtual bool IsAborted { get; private set; }
	}

	[Register ("org/apache/http/client/methods/HttpEntityEnclosingRequestBase", DoNotGenerateAcw = true)]
	public abstract class HttpEntityEnclosingRequestBase : HttpRequestBase, IHttpEntityEnclosingRequest
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/apache/http/client/methods/HttpEntityEnclosingRequestBase", typeof (HttpEntityEnclosingRequestBase));

		protected HttpEntityEnclosingRequestBase () { }
		protected HttpEntityEnclosingRequestBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override Type ThresholdType => _members.ManagedPeerType;
	}
}
