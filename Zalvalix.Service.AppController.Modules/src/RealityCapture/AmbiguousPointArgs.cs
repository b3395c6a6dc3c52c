/*
 * Activation arguments for a query that must resolve ambiguous point matches; they pass the query
 * id and a fixed query key to the base class and expose the caller's conflict list.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class AmbiguousPointArgs: QueryActivationArgs
    {
        private readonly IList<AmbiguousConflict> _conflicts;

        public IList<AmbiguousConflict> Conflicts => _conflicts;

        public AmbiguousPointArgs(Guid queryId, IList<AmbiguousConflict> conflicts)
        : base(queryId, "reality_capture.scene.match_points")
        {
            // The list is kept by reference, not copied, so changes the caller makes to it later
            // show through Conflicts.
            _conflicts = conflicts;
        }
    }
}
