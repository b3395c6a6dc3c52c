namespace Zalvalix.DataModel.Common.DistoFileModel.ComputationResults
{
    /// <summary>
    /// Line result. All three parts start as null and stay null until set, so readers must check
    /// for null.
    /// </summary>
    public class LineComputationResult
    {
        #region Members
        /// <summary>
        /// Base point 
        /// </summary>
        private ScenePoint _startPoint;

        /// <summary>
        /// Measure point
        /// </summary>
        private ScenePoint _endPoint;

        /// <summary>
        /// The length of the line
        /// </summary>
        private SceneLength _length;

        #endregion

        #region Ctor
        /// <summary>
        /// Default ctor
        /// </summary>
        public LineComputationResult()
        {
            _startPoint = null;
            _endPoint = null;
            _length = null;
        }
        #endregion

        #region Public Interfaces

        /// <summary>
        /// Base point 
        /// </summary>
        public ScenePoint StartPoint
        {
            get { return _startPoint; }
            set
            {
                _startPoint = value;
            }
        }

        /// <summary>
        /// Measure point
        /// </summary>
        public ScenePoint EndPoint
        {
            get { return _endPoint; }
            set
            {
                _endPoint = value;
            }
        }

        /// <summary>
        /// The length of the line
        /// </summary>
        public SceneLength Length
        {
            get { return _length; }
            set
            {
                _length = value;
            }
        }
        #endregion
    }
}
