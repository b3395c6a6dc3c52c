namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Notification events.
	/// </summary>
	public enum FtaNotificationEvents
	{
		/// <summary>
		/// The connection state has changed.
		/// </summary>
		FtaConnectionChanged,

		/// <summary>
		/// The level plane calibration status has changed.
		/// </summary>
		FtaLevelPlaneChanged,

		/// <summary>
		/// FTA/DST-360 freefall detected.
		/// </summary>
		FreefallDetected
	}
}
