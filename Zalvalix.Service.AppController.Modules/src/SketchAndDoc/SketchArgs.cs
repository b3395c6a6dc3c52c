/*
 * Argument objects for sketch activation. ActivateSketchArgs fixes the file, sketch id and P2P
 * visibility at construction, and exposes two flags that callers can still set afterwards. The
 * subclasses only forward their constructor arguments to their bases.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ActivateNewSketchImportPlanArgs : ActivateNewSketchArgs
    {
        /// <summary>
        /// Module and page are passed unchanged to the ActivateNewSketchArgs constructor.
        /// </summary>
        public ActivateNewSketchImportPlanArgs(ModuleModel fromModule, PageModel fromPage)
            : base(fromModule, fromPage)
        {
        }
    }

    public class ActivateNewSketchInProjectArgs : ActivateSketchArgs
    {
        /// <summary>
        /// Leaves File and SketchId at their default values, so readers of these properties must
        /// handle that case.
        /// </summary>
        public ActivateNewSketchInProjectArgs() { }

        /// <summary>
        /// Forwards to the two-argument base constructor, so P2PVisible stays false.
        /// </summary>
        public ActivateNewSketchInProjectArgs(DistoFile file, IdType sketchId) : base(file, sketchId)
        {
        }
    }

    public class ActivateSketchArgs : ActivationArgs
    {
        private readonly DistoFile _file;
        private readonly IdType _sketchId;
        private readonly bool _p2pVisible;
        /// <summary>
        /// Unlike the readonly fields above, these two flags can change after construction through
        /// their setters.
        /// </summary>
        private bool _openNewSKetchFromOrganiser;
        private bool _comingFromMove;

        public DistoFile File { get { return _file; } }
        public IdType SketchId { get { return _sketchId; } }
        public bool P2PVisible { get { return _p2pVisible; } }

        public bool OpenNewSketchFromOrganiser
        {
            get => _openNewSKetchFromOrganiser;
            set => _openNewSKetchFromOrganiser = value;
        }

        public bool ComingFromMove
        {
            get => _comingFromMove;
            set => _comingFromMove = value;
        }

        public ActivateSketchArgs(DistoFile file, IdType sketchId)
        {
            _file = file;
            _sketchId = sketchId;
        }

        public ActivateSketchArgs(DistoFile file, IdType sketchId, bool p2pVisible)
        {
            _file = file;
            _sketchId = sketchId;
            _p2pVisible = p2pVisible;
        }

        public ActivateSketchArgs()
        {
        }
    }
}
