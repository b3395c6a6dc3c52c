namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// FTA level plane calibration states.
	/// </summary>
	public enum EFtaLevelPlaneStates
	{
		/// <summary>
		/// The FTA/DST-360 is not calibrated.
		/// </summary>
		NotCalibrated,

		/// <summary>
		/// The FTA/DST-360 is calibrated.
		/// </summary>
		Calibrated,

		/// <summary>
		/// Position error during FTA leveling.
		/// </summary>
		CalibratedPositionErrorDetected
	}
}
