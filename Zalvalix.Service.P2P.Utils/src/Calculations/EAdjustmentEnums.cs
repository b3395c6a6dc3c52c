namespace Zalvalix.Service.P2P.Utils.Calculations
{
    /// <summary>
    /// This enumeration specifies contents of observations.
    /// </summary>
    public enum EObservationTypeT
    {
        /// <summary>
        /// Raw instrumental output at station and target.
        /// </summary>
        OT_Raw,
        /// <summary>
        /// Angles, distances, and height differences reduced to MSL and center of target.
        /// </summary>
        OT_Reduced
    }

    /// <summary>
    /// Specifies whether observed heights are measured height differences or heights above sea level.
    /// </summary>
    public enum EReferenceHeightT
    {
        /// <summary>
        /// Height above sea level is measured as height difference (2-point leveling).
        /// </summary>
        RH_MeasHeight,
        /// <summary>
        /// Height above sea level is measured as height angle and distance (tacheometry).
        /// </summary>
        RH_SeaLevel
    }

    /// <summary>
    /// Specifies how residuals are treated in statistics.
    /// </summary>
    public enum EWeightingMethodT
    {
        /// <summary>
        /// Least square with reasonable treatment of outliers.
        /// </summary>
        WM_LeastSquare,
        /// <summary>
        /// Method is robust against outliers.
        /// </summary>
        WM_Robust
    }

    /// <summary>
    /// This structure stores one residual and its editing status derived 
    /// from rounding residuals based on standard deviations.
    /// </summary>
    public struct ResidualT
    {
        /// <summary>
        /// Stores the residual value.
        /// </summary>
        public double Value;

        /// <summary>
        /// Stores the flag when the residual is considered an outlier.
        /// </summary>
        public bool Outlier;
    }
}
