namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Firmware update condition.
	/// </summary>
	public enum EFirmwareUpdateCondition
	{
		/// <summary>
		/// No update.
		/// </summary>
		NoUpdate,

		/// <summary>
		/// Optional update is available.
		/// </summary>
		Optional,

		/// <summary>
		/// Repair mode - The firmware is corrupted.
		/// </summary>
		Repair,

		/// <summary>
		/// Mandatory update is available.
		/// </summary>
		Mandatory,
	}
}
