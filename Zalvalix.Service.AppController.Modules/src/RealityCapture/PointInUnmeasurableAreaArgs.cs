/*
 * Carries the point-in-unmeasurable-area conflicts and a check flag to a query page, tied to a
 * query id and to a fixed page key that is passed to the base class.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PointInUnmeasurableAreaArgs : QueryActivationArgs
    {
        private readonly IList<PointInUnmeasurableAreaConflict> _conflicts;
        private readonly bool _checkMode;

        public IList<PointInUnmeasurableAreaConflict> Conflicts
        {
            get { return _conflicts; }
        }
        
        public bool CheckMode { get { return _checkMode; } }

        public PointInUnmeasurableAreaArgs(Guid queryId, IList<PointInUnmeasurableAreaConflict> conflicts, bool checkMode)
            : base(queryId, "reality_capture.scene.match_points")
        {
            // The list is stored as passed in, so any later changes the caller makes to it are
            // visible through Conflicts.
            _conflicts = conflicts;
            _checkMode = checkMode;
        }
    }
}
