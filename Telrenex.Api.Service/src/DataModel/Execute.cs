/*
 * Abstract base for execute payloads; every subclass must produce its own JSON text.
 */
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public abstract class Execute:IFastJsonObject
    {
        public abstract string ToJson();
    }
}
