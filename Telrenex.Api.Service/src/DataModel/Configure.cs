/*
 * Abstract base for configure payloads; each subclass supplies its own hand-written JSON.
 */
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public abstract class Configure:IFastJsonObject
    {
        public abstract string ToJson();
    }
}
