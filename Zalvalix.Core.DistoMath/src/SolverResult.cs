namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Result of closing a polygon by fitting its angles (see ICeresSolver)
    /// </summary>
    public class SolverResult
    {
        /// <summary>
        /// Correction angle in radians for each line vector, in the order of the input
        /// </summary>
        public double[] AngleCorrections { get; set; }

        /// <summary>
        /// Factor to apply to the length of the last line
        /// </summary>
        public double LastLineScale { get; set; }

        /// <summary>
        /// Final cost of the fit; 0 means the polygon closes exactly
        /// </summary>
        public double Cost { get; set; }
    }
}
