/*
 * Exposes whether the imaging library is in calibration mode and lets callers announce that the
 * mode may have changed.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    /// <summary>
    /// Encapsulates the calibration setting so that it can be communicated between pages. It does not serialized.
    /// </summary>
    public class CalibrationModeModel
    {
        public event EventHandler CalibrationModeChanged;

        private readonly IDistoCoreLibrary _distoCoreLibrary;

        public CalibrationModeModel(IDistoCoreLibrary distoCoreLibrary)
        {
            _distoCoreLibrary = distoCoreLibrary;
        }

        public bool Enabled
        {
            get
            {
                // Read from the library on every access; nothing is cached.
                return _distoCoreLibrary.ImagingOperatingMode == DistoImagingMode.Calibration;
            }
        }

        private void NotifyCalibrationModeChanged()
        {
            if (CalibrationModeChanged != null)
            {
                CalibrationModeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The only place the event is raised, so subscribers learn of a mode switch only when some
        /// caller invokes this.
        /// </summary>
        public void Update()
        {
            NotifyCalibrationModeChanged();
        }
    }
}
