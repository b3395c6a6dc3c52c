namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Notifies that the result of the calculation is ready.
	/// </summary>
	/// <param name="frame">The frame.</param>
	/// <param name="remainingFrames">Not evaluated frames to evaluate.</param>
	public delegate void StereoCalculationReadyCallback(int frame, int remainingFrames);
}
