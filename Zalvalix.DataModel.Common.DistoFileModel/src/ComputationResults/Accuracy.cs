namespace Zalvalix.DataModel.Common.DistoFileModel.ComputationResults
{
    /// <summary>
    /// Capture mode
    /// </summary>
    public enum ECaptureMode
    {
        NotSet = -1,
        SingleShot = 0,
        MultiShot = 1
    }

    /// <summary>
    /// Point accuracy class
    /// </summary>
    public enum EPointAccuracyClass
    {
        NotSet = -1,
        HighAccClass = 0,
        MidAccClass = 1,
        LowAccClass = 2
    }

    /// <summary>
    /// Accuracy data for one point. The defaults are a 3x3 zero covariance and NotSet for capture
    /// mode and class.
    /// </summary>
    public class Accuracy
    {
        #region Members
        /// <summary>
        /// Point's covariance matrix
        /// </summary>
        private double[][] _covariance;

        /// <summary>
        /// singleshot / multishot
        /// </summary>
        private ECaptureMode _captureMode;

        /// <summary>
        /// Accuracy class
        /// </summary>
        private EPointAccuracyClass _accuracyClass;

        /// <summary>
        /// Instrument baselength
        /// </summary>
        private double _baseLength;

        #endregion
        #region Ctor
        /// <summary>
        /// Default ctor
        /// </summary>
        public Accuracy()
        {
            // Three rows of three, one per coordinate axis. The setter does not check this shape,
            // so a null or other shape can be assigned.
            _covariance = new[]
            {
                new double[3],
                new double[3],
                new double[3]               
            };

            // NotSet (-1) tells "never assigned" apart from SingleShot (0), which is the enum
            // default.
            _captureMode = ECaptureMode.NotSet;
            _accuracyClass = EPointAccuracyClass.NotSet;
        }
        #endregion
        #region Public interfaces

        /// <summary>
        /// Point's covariance matrix
        /// </summary>
        public double[][] Covariance
        {
            get { return _covariance; }
            set
            {
                // Stores the caller's array reference as is, so later changes to that array show
                // through here.
                _covariance = value;
            }
        }

        /// <summary>
        /// singleshot / multishot
        /// </summary>
        public ECaptureMode CaptureMode
        {
            get { return _captureMode; }
            set
            {
                _captureMode = value;
            }
        }

        /// <summary>
        /// Accuracy class
        /// </summary>
        public EPointAccuracyClass AccuracyClass
        {
            get { return _accuracyClass; }
            set
            {
                _accuracyClass = value;
            }
        }

        /// <summary>
        /// Base length
        /// </summary>
        public double BaseLength
        {
            get { return _baseLength; }
            set
            {
                // BaseLength starts at 0.0; no unit or range is checked.
                _baseLength = value;
            }
        }

        #endregion
    }
}
