using Zalvatia.Framework.Common.TcpService;

namespace Zalvalix.Service.DistoCom
{
	/// <summary>
	/// The DistoCom service behind a TCP server; the server reports connections and access level
	/// through the TcpServiceProvider base.
	/// </summary>
	public class DistoComServiceProvider : TcpServiceProvider
	{
		private IArgosDiagnostic _diagnostic;

		public void SetDiagnostic(IArgosDiagnostic diagnostic)
		{
			_diagnostic = diagnostic;
		}
	}
}
