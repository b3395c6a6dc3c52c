using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies the preview ready callback.
	/// </summary>
	/// <param name="frame">The evaluated frame.</param>
	public delegate void StereoPreviewReadyCallback(int frame);

	/// <summary>
	/// Specifies the stereo pose check callback.
	/// </summary>
	/// <param name="frame">The frame.</param>
	/// <remarks>
	/// The pose check is needed for the calibration to check if enough correlations
	/// can be done.
	/// </remarks>
	public delegate void StereoPoseCheckCallback(int frame, PoseCheckResult result);
}
