/*
 * Immutable event data that pairs a frame number with the PoseCheckResult computed for it, both
 * set once in the constructor.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class PoseCheckCompleteEventArgs
    {
        private readonly int _frame;
        private readonly PoseCheckResult _result;

        public PoseCheckCompleteEventArgs(int frame, PoseCheckResult result)
        {
            _frame = frame;
            _result = result;
        }

        public PoseCheckResult Result { get { return _result; } }

        public int Frame { get { return _frame; } }
    }
}
