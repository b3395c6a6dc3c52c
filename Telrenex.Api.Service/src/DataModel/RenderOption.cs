/*
 * Abstract base that makes each render option supply its own ToJson.
 */
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public abstract class RenderOption : IFastJsonObject
    {
        public abstract string ToJson();
    }
}
