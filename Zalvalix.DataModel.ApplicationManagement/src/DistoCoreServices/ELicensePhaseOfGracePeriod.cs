namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Phases of grace period.
	/// </summary>
	public enum ELicensePhaseOfGracePeriod
	{
		/// <summary>
		/// Licence has Normal duration.
		/// </summary>
		NotExpired,

		/// <summary>
		/// First phase of warning over expired normal licence, 10 days
		/// </summary>
		Phase1,

		/// <summary>
		/// Second phase of warning over expired normal licence, additional 5 days
		/// </summary>
		Phase2,

		/// <summary>
		/// Third phase of warning over expired normal licence, additional 3 days
		/// </summary>
		Phase3,

		/// <summary>
		/// Fourth phase of warning over expired normal licence, additional 2 days
		/// </summary>
		Phase4,

		/// <summary>
		/// Licence has expired, no grace period.
		/// </summary>
		Expired,
		Warning
	}
}
