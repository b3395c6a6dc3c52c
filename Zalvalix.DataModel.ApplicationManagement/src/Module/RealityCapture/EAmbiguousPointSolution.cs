/*
 * Selects which of two point solutions applies; NotSpecified is the zero default.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public enum EAmbiguousPointSolution
    {
        NotSpecified,
        FirstSolution,
        SecondSolution
    }
}
