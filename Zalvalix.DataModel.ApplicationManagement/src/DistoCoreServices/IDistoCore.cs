/*
 * Core lifecycle: initialize with config directory and log level, suspend, resume, wait until
 * resumed.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoCore
	{
		void DistoCoreInit(string configDir, EDistoCoreLogLevel logLevel);

		void DistoCoreSuspend();

		void DistoCoreResume();

		void WaitForDistoCoreResumed(int timeout);
	}
}
