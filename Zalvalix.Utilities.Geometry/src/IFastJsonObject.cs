/*
 * Contract for types that write their own JSON text directly.
 */
namespace Zalvalix.Utilities.Geometry
{
    public interface IFastJsonObject
    {
        string ToJson();
    }
}
