/*
 * Read-only identity of the core: serial and board numbers, library, imaging, BSP and coprocessor
 * versions, initialization status, imaging and calibration modes.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IDistoCoreInfo
	{
		ulong SerialNumber { get; }

		uint BoardNumber { get; }

		Version Version { get; }

		Version ImagingVersion { get; }

		string BspVersion { get; }
		DistoImagingMode ImagingOperatingMode { get; }

		Version CoProcessorVersion { get; }

		int InitializationStatus { get; }
		
		DistoImagingCalibrationMode CalibrationMode { get; }
	}
}
