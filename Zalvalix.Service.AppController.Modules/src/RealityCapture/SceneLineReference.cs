/*
 * Marks which scene line a reference points to by its index, which is fixed at construction and
 * exposed through LineIndex.
 */
using Zalvalix.Service.AppController.Modules.Disto;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneLineReference : ReferenceDataContainer
    {
        private readonly int _lineIndex;

        public SceneLineReference(int lineIndex)
        {
            _lineIndex = lineIndex;
        }

        public int LineIndex
        {
            get { return _lineIndex; }
        }
    }
}
