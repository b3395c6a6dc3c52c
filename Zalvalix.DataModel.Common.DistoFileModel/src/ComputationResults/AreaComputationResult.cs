namespace Zalvalix.DataModel.Common.DistoFileModel.ComputationResults
{
    /// <summary>
    /// Area result; NaN in Area marks "not computed", and Vertices starts as an empty list.
    /// </summary>
    public class AreaComputationResult
    {
        /// <summary>
        /// Area in square meters
        /// </summary>
        private double _area;

        /// <summary>
        /// Vertices of the calculated area
        /// </summary>
        private XmlSerializableList<ScenePoint> _vertices;

        /// <summary>
        /// Default ctor
        /// </summary>
        public AreaComputationResult()
        {
            _vertices = new XmlSerializableList<ScenePoint>();
            // NaN rather than 0 so that a real zero area differs from a missing one; test with
            // double.IsNaN, since NaN == NaN is false.
            _area = double.NaN;
        }

        /// <summary>
        /// Vertices of the calculated area
        /// </summary>
        public XmlSerializableList<ScenePoint> Vertices
        {
            get { return _vertices; }
            set
            {
                _vertices = value;
            }
        }

        /// <summary>
        /// Area in square meters
        /// </summary>
        public double Area
        {
            get { return _area; }
            set
            {
                _area = value;
            }
        }

        /// <summary>
        /// Get empty area computation
        /// </summary>
        public static AreaComputationResult Empty
        {
            // Returns a fresh instance on every call, so changing one result never affects
            // another.
            get { return new AreaComputationResult(); }
        }
    }
}
