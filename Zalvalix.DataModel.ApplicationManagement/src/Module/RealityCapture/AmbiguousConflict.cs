/*
 * Unresolved conflict that holds, besides the index, picture position and scene point kept by its
 * base, the list of candidate picture points that made it ambiguous. The list is stored as passed,
 * not copied.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class AmbiguousConflict : UnresolvedConflict
    {
        private readonly IList<PicturePoint> _ambiguousSolutions;

        public AmbiguousConflict(int index, PicturePoint position, ScenePoint scenePoint, IList<PicturePoint> ambiguousSolutions)
            : base(index, position, scenePoint)
        {
            _ambiguousSolutions = ambiguousSolutions;
        }

        public IList<PicturePoint> AmbiguousSolutions
        {
            get { return _ambiguousSolutions; }
        }
    }
}
