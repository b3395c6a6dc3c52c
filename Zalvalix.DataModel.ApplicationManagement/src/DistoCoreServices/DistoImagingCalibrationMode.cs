namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Specifies the disto work mode using calibration data for imaging.
	/// This enum is equal to the enum DistoImagingCalibrationMode and must be updated each time the first version changes.
	/// </summary>
	public enum DistoImagingCalibrationMode
	{
		/// <summary>
		/// In production mode calibration data retrieved from flash (Disto Core Libray in productive mode) will be used for imaging.
		/// If no flash calibration data is present the imaging will fail.
		/// Type 128 JSON file should not be used.
		/// </summary>
		Production = 0,

		/// <summary>
		/// In default mode a default constant calibration will be used for imaging.
		/// The type 128 JSON file is used when existent and overwrites the internal calibration data.
		/// Flash access is disabled.
		/// </summary>
		Default,
		None
	}
}
