using Zalvalix.DataModel.Common.DistoFileModel;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    /// <summary>
    /// represents a picture point already attributed within a VM, to another scene point different from the current scene point
    /// </summary>
    public class HandledConflict
    {
        #region fields
        private readonly int _index;
        private readonly PicturePoint _position;
        private readonly IList<MatchingPoint> _matchedPositions;
        #endregion

        /// <summary>
        /// The list is stored as given, not copied, so the caller's later changes show through
        /// MatchedPositions. No argument is checked for null.
        /// </summary>
        public HandledConflict(int index, PicturePoint position, IList<MatchingPoint> matchedPositions)
        {
            _index = index;
            _position = position;
            _matchedPositions = matchedPositions;
        }

        public IList<MatchingPoint> MatchedPositions => _matchedPositions;
        public PicturePoint Position => _position;
        public int Index => _index;
    }
}
