using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    /// <summary>
    /// Carries the file, place index and plan into the screen that adds a plan. Only Scene can be
    /// replaced after construction.
    /// </summary>
    public class DocumentAddSceneActivationArgs : ApplicationData.ActivationArgs
    {
        #region fields
        private readonly DistoFile _file;
        #endregion

        /// <summary>
        /// Same as the four-argument form with fromGallery false, so FromGallery reports that the
        /// plan is not from an outside gallery.
        /// </summary>
        public DocumentAddSceneActivationArgs(DistoFile file, int placeIndex, Scene scene)
        {
            _file = file;
            _placeIndex = placeIndex;
            _scene = scene;
            _fromGallery = false;
        }
        public DocumentAddSceneActivationArgs(DistoFile file, int placeIndex, Scene scene, bool fromGallery)
        {
            _file = file;
            _placeIndex = placeIndex;
            _scene = scene;
            _fromGallery = fromGallery;
        }
        /// <summary>
        /// when loaded from a gallery of plans add to the currentPlaceIndex, otherwise add to the last added place
        /// </summary>
        public int PlaceIndex { get { return _placeIndex; } }
        /// <summary>
        /// This is the only settable member. No member of this class changes the file, place index
        /// or gallery flag after the constructor.
        /// </summary>
        public Scene Scene { get { return _scene; } set { _scene = value; } }
        public DistoFile File { get { return _file; } }
        /// <summary>
        /// if true it means the scene comes from a gallery external to the project, the scene must be saved in the project
        /// </summary>
        public bool FromGallery { get { return _fromGallery; } }
        private int _placeIndex;
        private Scene _scene;
        private bool _fromGallery;
    }
}
