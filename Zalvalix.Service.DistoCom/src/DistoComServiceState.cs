/*
 * States a DistoCom service can be in, from stopped to idle.
 */
namespace Zalvalix.Service.DistoCom
{
	public enum DistoComServiceState
	{
		Stopped,
		Disconnected,
		Unauthorized,
		Idle,
	}
}
