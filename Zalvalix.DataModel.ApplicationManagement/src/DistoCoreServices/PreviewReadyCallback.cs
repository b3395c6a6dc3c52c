namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies the preview ready callback.
	/// </summary>
	/// <param name="frame">The evaluated frame.</param>
	public delegate void PreviewReadyCallback(int frame);
}
