namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Closes a polygon given by its line vectors by correcting the line angles
    /// </summary>
    public interface ICeresSolver
    {
        /// <summary>
        /// Finds an angle correction per line so that the chain of line vectors closes.
        /// </summary>
        /// <param name="lineVectors">the lines, head to tail, only X and Y are used</param>
        /// <param name="lastLineMeasured">false lets the solver also scale the last line</param>
        SolverResult ClosePolygonByFittingAngles(Vector[] lineVectors, bool lastLineMeasured);
    }
}
