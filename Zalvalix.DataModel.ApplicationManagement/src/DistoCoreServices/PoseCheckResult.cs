namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies the stereo calibration error.
	/// </summary>
	public enum PoseCheckResult
	{
		/// <summary>
		/// Default value.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The current image sample is not in frame.
		/// </summary>
		NotInFrame,
		
		/// <summary>
		/// The current image sample does not provide enough feature points.
		/// </summary>
		NotEnoughFeatures,

		/// <summary>
		/// The pose check was successful.
		/// </summary>
		Successful
	}
}
