namespace Zalvalix.Service.P2P.Utils.Calculations
{
    /// <summary>
    /// This struct stores all constants used in P2P methods.
    /// </summary>
    public struct MathConstants
    {
        /// <summary>
        /// Holds 2π
        /// </summary>
        public const double Pi2 = 2.0 * Pi;

        /// <summary>
        /// Holds value of PI  
        /// </summary>
        public const double Pi = 3.14159265358979323846;

        /// <summary>
        /// Pi divided by two
        /// </summary>
        public const double PiHalf = 1.57079632679489661923;

        /// <summary>
        /// Holds value for Earth radius in meters.
        /// </summary>
        public const double EarthRadius = 6378e3;
    }

    /// <summary>
    /// Type for all error codes.
    /// </summary>
    // ReSharper disable InconsistentNaming
    public enum EMAT_RcT
    {
        /** Success. */
        MAT_RC_OK = 0,
        /** Calculation not converg. */
        MAT_TooManyIterations,
        /** L.s. matrix is singular. */
        MAT_SingularMatrix,
        /** Provisional point value is needed, but not available. */
        MAT_NoProvisionalValues,
        /** At least two tie points are identical. */
        MAT_IdenticalTiePoints,
        /** Setup point coincides with a tie point. */
        MAT_SetupEqualsTiePoint,
        /** Arcsine or arccosine argument outside [-1,1]. */
        MAT_NoSolution,
        /** Stationing has only one solution (e.g. min no. observations) */
        MAT_OneSolution,
        /** Stationing has two solutions (min no. tie points observed). */
        MAT_TwoSolutions,
        /** Stationing delivers height, but no planar solution (duro 2-point). */
        MAT_HeightSolution,
        /** Stationing has planar solution, but no height (digi 2-point). */
        MAT_2DSolution,
        /** Stationing has complete 3D solution. */
        MAT_3DSolution,
        /** Number of observations in adjustment is too low. */
        MAT_TooFewObservations,
        /** Plausibility error, i.e. |vi| >= 5 khi (von Sundern). */
        MAT_PlausibilityError,
        /** Two points in point file have identical point numbers. */
        MAT_IdenticalPoints,
        /** Two points in point file have different coords, but identical 
        points numbers. */
        MAT_DifferentPoints,
        /** Height reductions are not comparable. */
        MAT_NotComparable,
        /** No coordinate system defined, or SPRI not compatible with 
        current */
        MAT_NoCoordSys,
        /** Projection point outside the validity range of the transform. */
        MAT_PrjPointOutside,
        /** Geoid height calc. at given point not possible. */
        MAT_GeoidPointOutside,
        /** Conversion point (CH1903 region) outside the validity range of the 
        transform. */
        MAT_CscsPointOutside,
        /** Transform does not deliver the requested result. */
        MAT_ConversionFailed,
        /** Azimuth undefined (two points with identical planar coordinates). */
        MAT_AzimuthNotDefined,
        /** Distance between two points is too large (zenith angle deviates
        from 90 deg, although H sensor is used). */
        MAT_DistanceTooLarge,
        /** Provisional point has non-zero height standard deviation. */
        MAT_BadHeightQuality
    }
    // ReSharper restore InconsistentNaming
}
