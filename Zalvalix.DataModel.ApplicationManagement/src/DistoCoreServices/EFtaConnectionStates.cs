namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// FTA/DST-360 connection states.
	/// </summary>
	public enum EFtaConnectionStates
	{
		/// <summary>
		/// Connected.
		/// </summary>
		Connected,

		/// <summary>
		/// Connected and calibrated (factory calibration or user calibration).
		/// </summary>
		ConnectedAndCalibrated,

		/// <summary>
		/// Disconnected.
		/// </summary>
		Disconnected,

		/// <summary>
		/// Fatal connection error.
		/// </summary>
		ErrorFatal,

		/// <summary>
		/// A reconnection is required.
		/// </summary>
		ErrorReconnectionRequired,

		/// <summary>
		/// Connected and available for firmware update.
		/// </summary>
		ConnectedInUpdateMode,
		Weak,
		Strong,
		Paired,
		DeviceOnAndCommanded,
		AlreadyCommanded
	}
}
