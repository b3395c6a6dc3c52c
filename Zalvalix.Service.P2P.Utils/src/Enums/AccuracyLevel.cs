/*
 * Three accuracy grades: High, Low and Bad.
 */
namespace Zalvalix.Service.P2P.Utils.Enums
{
    public enum AccuracyLevel
    {
        High, Low, Bad
    }
}
