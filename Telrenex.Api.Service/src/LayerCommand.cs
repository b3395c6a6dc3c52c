using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Query that includes a layer Id and query.
    /// </summary>
    public class LayerCommand : IFastJsonObject
    {
        /// <summary>
        /// The wrapped query, written under the "executeOnLayer" key.
        /// </summary>
        private CmdQuery _executeOnLayer;

        /// <summary>
        /// Query that should execute on the layer
        /// </summary>
        [JsonProperty(PropertyName = "executeOnLayer")]
        public CmdQuery ExecuteOnLayer
        {
            get => _executeOnLayer;
            set => _executeOnLayer = value;
        }

        /// <summary>
        /// Create a layer command to execute on a layer
        /// </summary>
        /// <param name="query">The query to execute, {</param>
        /// <param name="layerId">the id of the layer to execute the query on</param>
        public LayerCommand(QueryBase query, int layerId)
        {
            // Defaults: hidden layers are skipped, and execution carries on after a success.
            _executeOnLayer = new CmdQuery
            {
                Query = query,
                ExecuteOnHidden = false,
                Id = layerId,
                StopAtFirstSuccess = false
            };
        }

        /// <summary>
        /// Create a layer command to execute on a layer, set stop at first success
        /// </summary>
        /// <param name="query">The query to execute, {</param>
        /// <param name="layerId">the id of the layer to execute the query on</param>
        /// <param name="executeOnHidden">flag to indicate if the query can be executed on hidden layers</param>
        /// <param name="stopAtFirstSuccess">Flag to indicate wether to continue with the next layer on success</param>
        public LayerCommand(QueryBase query, int layerId, bool executeOnHidden, bool stopAtFirstSuccess)
        {
            _executeOnLayer = new CmdQuery
            {
                Query = query,
                ExecuteOnHidden = executeOnHidden,
                Id = layerId,
                StopAtFirstSuccess = stopAtFirstSuccess
            };
        }

        /// <summary>
        /// Create a layer command to execute on a layer
        /// </summary>
        /// <param name="query">The query to execute, {</param>
        /// <param name="layerId">the id of the layer to execute the query on</param>
        /// <param name="executeOnHidden">flag to indicate if the query can be executed on hidden layers</param>
        public LayerCommand(QueryBase query, int layerId, bool executeOnHidden)
        {
            // Same as the full overload, with StopAtFirstSuccess fixed to false.
            _executeOnLayer = new CmdQuery
            {
                Query = query,
                ExecuteOnHidden = executeOnHidden,
                Id = layerId,
                StopAtFirstSuccess = false

            };
        }

        /// <summary>
        /// Turn properties into command body json
        /// </summary>
        public string ToJson()
        {
            // The JSON is written by hand. The inner CmdQuery JSON is inserted raw, so it must
            // already be a valid JSON value, giving {"executeOnLayer":{...}}.
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            jsonTextWriter.WritePropertyWithRawValue("executeOnLayer", _executeOnLayer.ToJson());

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
