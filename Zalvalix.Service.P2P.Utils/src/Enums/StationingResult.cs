/*
 * Possible stationing outcomes: one solution, two solutions or none.
 */
namespace Zalvalix.Service.P2P.Utils.Enums
{
    public enum StationingResult
    {
        OneSolution, TwoSolutions, NoSolution
    }
}
