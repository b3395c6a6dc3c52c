namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// License scope.
	/// </summary>
	public enum ELicenseScope
	{
		/// <summary>
		/// Basic license.
		/// </summary>
		Basic,

		/// <summary>
		/// Advanced license.
		/// </summary>
		Advanced
	}
}
