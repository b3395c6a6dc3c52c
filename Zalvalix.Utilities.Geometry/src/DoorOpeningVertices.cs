/*
 * Holds four points of a door opening, set in the constructor and exposed read-only. The fields
 * are readonly references, but World2DPoint has settable X and Y, so the points themselves can
 * still be changed by callers.
 */
namespace Zalvalix.Utilities.Geometry
{
    public class DoorOpeningVertices
    {
        public DoorOpeningVertices(World2DPoint commonVertice, World2DPoint parallelVertice, World2DPoint orthogonalVertice, World2DPoint forthVertex)
        {
            _commonVertice = commonVertice;
            _parallelVertice = parallelVertice;
            _orthogonalVertice = orthogonalVertice;
            _forthVertex = forthVertex;
        }

        private readonly World2DPoint _commonVertice;
        private readonly World2DPoint _parallelVertice;
        private readonly World2DPoint _orthogonalVertice;
        private readonly World2DPoint _forthVertex;

        public World2DPoint CommonVertice => _commonVertice;
        public World2DPoint ParallelVertice => _parallelVertice;
        public World2DPoint OrthogonalVertice => _orthogonalVertice;
        public World2DPoint ForthVertex => _forthVertex;
    }
}
