/*
 * Holds one settable flag, ScalingRequired, which starts false; UndoEventArgs passes it along.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class DocumentInfo
    {
        private bool _scalingRequired;

        public bool ScalingRequired
        {
            get { return _scalingRequired; }
            set { _scalingRequired = value; }
        }
    }
}
