/*
 * Builds the query's JSON by hand, overriding QueryBase.ToJson to place the feature object's own
 * serialized text under a single getFeaturesAtScreenPosition key.
 */
namespace Telrenex.Api.Service.DataModel
{
    using DataModel.Query;
    using Newtonsoft.Json;
    using System.IO;
    /// <summary>
    /// Defines the <see cref="GetFeatureAtScreenPosition" />.
    /// </summary>
    public class GetFeatureAtScreenPosition : QueryBase
    {
        /// <summary>
        /// Gets or sets the FeatureObject.
        /// </summary>
        [JsonProperty(PropertyName = "getFeaturesAtScreenPosition")]
        public FeatureAtScreenPosition FeatureObject { get; set; }

        public override string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("getFeaturesAtScreenPosition");
                // WriteRawValue inserts the nested text as it is, without checking it.
                // FeatureObject must be set, since a null reference throws here before anything is
                // returned.
                writer.WriteRawValue(FeatureObject.ToJson());
                
                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
