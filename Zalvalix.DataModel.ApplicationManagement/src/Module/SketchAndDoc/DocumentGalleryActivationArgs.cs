using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    /// <summary>
    /// Carries the place index, file, plans folder and Id into the plan gallery screen. Every value
    /// is fixed at construction.
    /// </summary>
    public class DocumentGalleryActivationArgs : ApplicationData.ActivationArgs
    {
        #region fields
        private readonly DistoFile _file;
        private readonly string _folderName; //the folder of the current plans
        private readonly IdType _id;
        #endregion
        /// <summary>
        /// placeIndex comes first here, while DocumentAddSceneActivationArgs takes the file first.
        /// No argument is checked for null.
        /// </summary>
        public DocumentGalleryActivationArgs(int placeIndex, DistoFile file, string folderName, IdType id)
        {
            _placeIndex = placeIndex;
            _file = file;
            _folderName = folderName;
            _id = id;
        }
        public DistoFile File { get { return _file; } }
        public string FolderName { get { return _folderName; } }
        public IdType Id { get { return _id; } }
        /// <summary>
        /// when loaded from a gallery of plans add to the currentPlaceIndex, otherwise add to the last added place
        /// </summary>
        public int PlaceIndex { get { return _placeIndex; } }
        private int _placeIndex;
    }
}
