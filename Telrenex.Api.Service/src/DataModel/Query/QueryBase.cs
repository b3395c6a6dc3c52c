/*
 * Common base for commands; each subclass writes its own JSON.
 */
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public abstract class QueryBase : IFastJsonObject
    {
        public abstract string ToJson();
    }
}
