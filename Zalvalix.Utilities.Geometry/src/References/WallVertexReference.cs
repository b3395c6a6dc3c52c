/*
 * A 2D point that also carries the ids of the wall lines meeting at it and a vertex type. Two
 * vertices can then be paired by a line they share.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.References
{
    public class WallVertexReference : World2DPoint
    {
        public List<IdType> LinkedLineIds { get; }
        public EVertexType VertexType { get; set; }

        public WallVertexReference(World2DPoint point, List<IdType> linkedLineIds, EVertexType vertexType) : base(point.X, point.Y)
        {
            LinkedLineIds = linkedLineIds;
            VertexType = vertexType;
        }

        /// <summary>
        /// Walks this vertex's ids in order and returns the first one also found in the other list.
        /// It returns false with a null id when nothing is shared, including when either list is
        /// empty.
        /// </summary>
        public bool TryGetMatchingLineId(List<IdType> matchingLineIdsPointB, out IdType matchingId)
        {
            matchingId = null;
            foreach (var linkedLineId in LinkedLineIds)
            {
                if (matchingLineIdsPointB.Contains(linkedLineId))
                {
                    matchingId = linkedLineId;
                    return true;
                }
            }

            return false;
        }
    }
}
