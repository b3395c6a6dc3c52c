namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Notifies an evaluation error for an image which was not able to be processed.
	/// </summary>
	/// <param name="frame">The frame.</param>
	/// <param name="distoStatus">The result status, which occured by processing a frame.</param>
	public delegate void ErrorCallback(int frame, int distoStatus);
}
