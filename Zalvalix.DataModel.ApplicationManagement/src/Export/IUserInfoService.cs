/*
 * Checks for user info on a DistoFile, copies user data into it and saves it.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
	public interface IUserInfoService
	{
		bool IsUserInfoAvailable(DistoFile file);

		void CopyUserDataToFile(DistoFile file);

		void SaveDistoFile(DistoFile file);
	}
}
