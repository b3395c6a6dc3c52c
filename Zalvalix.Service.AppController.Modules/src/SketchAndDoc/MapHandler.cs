/*
 * Holds a map snapshot handler behind a plain get/set property with no logic of its own.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class MapHandler
    {
        private IMapSnapshotHandler _snapshotHandler;

        public IMapSnapshotHandler SnapshotHandler
        {
            get { return _snapshotHandler; }
            set { _snapshotHandler = value; }
        }
    }
}
