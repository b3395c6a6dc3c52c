/*
 * Activation arguments for a point-matching query. They carry the query id with the fixed
 * match-points message id, the list of unresolved conflicts and a check-mode flag, all set once in
 * the constructor and read-only afterwards.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class MatchPointArgs : QueryActivationArgs
    {
        private readonly IList<UnresolvedConflict> _conflicts;
        private readonly bool _checkMode;

        public IList<UnresolvedConflict> Conflicts { get { return _conflicts; } }
        public bool CheckMode { get { return _checkMode; } }

        public MatchPointArgs(Guid queryId, IList<UnresolvedConflict> conflicts, bool checkMode) : 
            base(queryId, "reality_capture.scene.match_points")
        {
            _conflicts = conflicts;
            _checkMode = checkMode;
        }
    }
}
