using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    /// <summary>
    /// represents a picture point already attributed within a VM, that could not be linked with the current scene point
    /// </summary>
    public class UnresolvedConflict
    {
        #region fields
        private readonly int _index;
        private readonly PicturePoint _position;
        private readonly ScenePoint _scenePoint;
        #endregion

        /// <summary>
        /// Unlike HandledConflict, this holds one ScenePoint instead of a list of MatchingPoint
        /// values. Arguments are stored unchecked and never change.
        /// </summary>
        public UnresolvedConflict(int index, PicturePoint position, ScenePoint scenePoint)
        {
            _index = index;
            _position = position;
            _scenePoint = scenePoint;
        }

        public PicturePoint Position => _position;

        public int Index => _index;

        public ScenePoint ScenePoint => _scenePoint;
    }
}
