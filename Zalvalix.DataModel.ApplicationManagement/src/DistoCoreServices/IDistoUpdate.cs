/*
 * Pairs coprocessor and DST-360 firmware calls: update condition, serial number, available and
 * current version info, and update; GetUpdateProgress takes no target, so one value serves both.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoUpdate
	{
		EFirmwareUpdateCondition IsCoprocessorUpdateAvailable();

		EFirmwareUpdateCondition IsDst360UpdateAvailable();

		ulong GetCoprocessorSerialNumber();

		ulong GetDst360SerialNumber();

		Blk3DFirmwareUpdateInfo GetCoprocessorUpdateInfo();

		Blk3DFirmwareUpdateInfo GetDst360UpdateInfo();

		Blk3DFirmwareUpdateInfo GetCurrentDst360Version();

		Blk3DFirmwareUpdateInfo GetCurrentCoprocessorVersion();

		void UpdateCoprocessor();

		void UpdateDst360();

		double GetUpdateProgress();
	}
}
