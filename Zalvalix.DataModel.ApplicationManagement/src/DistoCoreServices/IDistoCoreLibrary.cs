namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Entry point to the DISTO core library; Initialize must be called before the sub-services are
	/// used, and UpdateDistoCoreInfo refreshes the values inherited from IDistoCoreInfo.
	/// </summary>
	public interface IDistoCoreLibrary : IDistoCoreInfo
	{
		/// <summary>
		/// Initializes the specified library.
		/// </summary>
		/// <param name="configFolder"></param>
		/// <param name="logLevel"></param>
		void Initialize(string configFolder, EDistoCoreLogLevel logLevel);

		/// <summary>
		/// Gets IDistoCore.
		/// </summary>
		IDistoCore Core { get; }

		/// <summary>
		/// Gets IDistoStereo.
		/// </summary>
		IDistoStereo Stereo { get; }

		/// <summary>
		/// Gets IDistoSensor.
		/// </summary>
		IDistoSensor Sensor { get; }

		/// <summary>
		/// Gets IDistoCom.
		/// </summary>
		IDistoCom DistoCom { get; }

		/// <summary>
		/// Gets IDistoLicense.
		/// </summary>
		IDistoLicense License { get; }

		/// <summary>
		/// Gets firmware updater.
		/// </summary>
		IDistoUpdate FirmwareUpdater { get; }

		/// <summary>
		/// Gets DISTO camera calibration.
		/// </summary>
		IDistoCalibration Calibration { get; }

		/// <summary>
		/// Updates the DISTO core info.
		/// </summary>
		void UpdateDistoCoreInfo();
	}
}
