/*
 * Checks licensed features, reads history and grace period, adds keys by string, file or web, and
 * maps error codes to messages.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoLicense
	{
		bool IsFeatureLicensed(ELicenseFeature feature);

		LicenseHistoryEntry GetLicenseHistory();

		LicenseGracePeriod GetGracePeriod();

		void AddLicenseKey(string key);

		void ReadLicenseKeyFile(string path);

		void UpdateLicenseFromWeb();

		string GetErrorMessage(int errorCode);
	}
}
