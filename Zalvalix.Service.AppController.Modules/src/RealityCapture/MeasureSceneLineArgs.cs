/*
 * Activation arguments for measuring one scene line. The line's own id becomes the query id, so
 * line must not be null, and the caller supplies the message id.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class MeasureSceneLineArgs : QueryActivationArgs
    {
        private readonly SceneLine _line;

        public SceneLine Line
        {
            get { return _line; }
        }

        public MeasureSceneLineArgs(SceneLine line, string userMessageId) : base(line.Id.Id, userMessageId)
        {
            _line = line;
        }
    }
}
