namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies the stereo error callback.
	/// </summary>
	/// <param name="frame">The frame.</param>
	/// <param name="distoStatus">The status which caused the error.</param>
	public delegate void StereoErrorCallback(int frame, int distoStatus);
}
