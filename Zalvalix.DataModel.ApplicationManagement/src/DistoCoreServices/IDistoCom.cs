/*
 * Sends a text command and returns a string in response.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoCom
	{
		string Send(string command);
	}
}
