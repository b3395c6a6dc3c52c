/*
 * Activation args holding a place index and a document file. Both are set in the constructor and
 * can still be changed afterwards. Nothing here checks the index range or a null file.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public class DocumentSelectSceneActivationArgs : ActivationArgs
    {
        private int _placeIndex;

        private DistoFile _documentFile;

        public DocumentSelectSceneActivationArgs(int placeIndex, DistoFile documentFile)
        {
            _placeIndex = placeIndex;
            _documentFile = documentFile;
        }

        public int PlaceIndex
        {
            get { return _placeIndex; }
            set { _placeIndex = value; }
        }

        public DistoFile DocumentFile
        {
            get { return _documentFile; }
            set { _documentFile = value; }
        }
    }
}
