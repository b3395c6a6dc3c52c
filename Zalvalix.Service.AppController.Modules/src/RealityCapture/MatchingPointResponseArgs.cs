/*
 * Response arguments answering a point-matching query: they pair the originating query id, under
 * the fixed resolved-conflict message id, with the given list of handled conflicts, exposed
 * read-only.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class MatchingPointResponseArgs : QueryActivationArgs
    {
        private readonly IList<HandledConflict> _resolvedConflicts;

        public MatchingPointResponseArgs(Guid queryId,
            IList<HandledConflict> resolvedConflicts) : base(queryId, "reality_capture.scene.resolved_conflict")
        {
            _resolvedConflicts = resolvedConflicts;
        }

        public IList<HandledConflict> ResolvedConflicts
        {
            get { return _resolvedConflicts; }
        }
    }
}
