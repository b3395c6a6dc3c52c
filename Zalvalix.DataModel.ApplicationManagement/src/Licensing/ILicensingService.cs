using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Licensing
{
	/// <summary>
	/// Licensing service, which provides access to license related functions, like adding
	/// a new license, updating an existing license from a license key and more.
	/// <remarks>
	/// The DISTO engine contains all licensing and verfies all licenses inlcuding updated and
	/// new licenses. So the DISTO engine is the source of truth. The DISTO engine provides
	/// all functions to update a new license and more.
	/// </remarks>
	/// </summary>
	public interface ILicensingService
	{
		/// <summary>
		/// Raised when the license state changes, e.g. after an activation.
		/// </summary>
		event EventHandler<EventArgs> LicensingChanged;

		/// <summary>
		/// Checks whether the given feature is supported by this application or not.
		/// </summary>
		/// <param name="feature">The feature.</param>
		bool CheckFeature(ELicenseFeature feature);

		/// <summary>
		/// Gets the license history.
		/// </summary>
		LicenseHistoryEntry GetLicenseHistory();

		/// <summary>
		/// Gets the grace period.
		/// </summary>
		LicenseGracePeriod GetGracePeriod();

		/// <summary>
		/// Activates the license from a license key.
		/// </summary>
		/// <param name="license">The license.</param>
		void ActivateLicense(string license);

		/// <summary>
		/// Activates a license from a file path (*.lic file).
		/// </summary>
		/// <param name="path">The path.</param>
		void ActivateLicenseFromFile(string path);

        /// <summary>
        /// Activates the license online from the web.
        /// </summary>
        /// <returns>Returns the corresponding license error code.</returns>
        ELicenseErrorCode ActivateLicenseFromWeb();
    }
}
