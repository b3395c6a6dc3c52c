/*
 * Inputs for a calibration run: a list of targets and a separate check-target count that is not
 * tied to the list's length.
 */
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration
{
    public class CalibrationExecutionData
    {
        private readonly int _checkTargetCount;
        private readonly IList<CalibrationTarget> _targets;

        public CalibrationExecutionData(IList<CalibrationTarget> targets, int checkTargetCount)
        {
            _targets = targets;
            _checkTargetCount = checkTargetCount;
        }

        public int CheckTargetCount
        {
            get { return _checkTargetCount; }
        }

        public IList<CalibrationTarget> Targets
        {
            get { return _targets; }
        }

        /// <summary>
        /// Reads the stored list's live Count, so later changes to that list show here; a null list
        /// makes this throw.
        /// </summary>
        public int CalibrationTargetCount
        {
            get { return _targets.Count; }
        }
    }
}
