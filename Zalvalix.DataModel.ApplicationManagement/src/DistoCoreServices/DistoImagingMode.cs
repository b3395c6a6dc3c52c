namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Defines the operating mode of the imaging.
	/// </summary>
	public enum DistoImagingMode
	{
		/// <summary>
		/// The mode is not configured.
		/// </summary>
		NotConfigured,

		/// <summary>
		/// Standard imaging mode.
		/// </summary>
		Normal,

		/// <summary>
		/// Imaging calibration mode e.g. for factory calibration.
		/// </summary>
		Calibration,
		Snapshot,
		Innatus3
	}
}
