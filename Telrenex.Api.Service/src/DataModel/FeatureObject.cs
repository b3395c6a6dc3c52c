/*
 * Turns a feature with id, name, type, a list of 3D points, text, a closed flag, rotation and
 * alignment into one JSON object. Scalars go through the writer directly, while each point is
 * asked for its own JSON and spliced into the array by hand.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureObject:IFastJsonObject
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "points")]
        public Map3DPoint[] Points { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "closed")]
        public bool Closed { get; set; }

        [JsonProperty(PropertyName = "rotation")]
        public double Rotation { get; set; }


        [JsonProperty(PropertyName = "alignment")]
        public string Alignment { get; set; }

        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("id");
                jsonWriter.WriteValue(Id);
                jsonWriter.WritePropertyName("name");
                jsonWriter.WriteValue(Name);
                jsonWriter.WritePropertyName("type");
                jsonWriter.WriteValue(Type);
                jsonWriter.WritePropertyName("points");
                // A null Points still yields an empty array, so "points" is always present, as []
                // in that case.
                jsonWriter.WriteStartArray();

                if (Points != null)
                {
                    for (var i = 0; i < Points.Length; i++)
                    {
                        // WriteRaw bypasses the writer's state, so it never inserts separators
                        // itself; the comma is added by hand before every point after the first.
                        // Two points produce [p0,p1].
                        if (i > 0)
                        {
                            jsonWriter.WriteRaw(",");
                        }
                        var point = Points[i];
                        jsonWriter.WriteRaw(point.ToJson());
                    }
                }
                // Because the writer saw no array elements, WriteEndArray closes the bracket
                // without adding a comma.
                jsonWriter.WriteEndArray();
                jsonWriter.WritePropertyName("text");
                // A null string here is written as JSON null rather than left out.
                jsonWriter.WriteValue(Text);

                jsonWriter.WritePropertyName("closed");
                jsonWriter.WriteValue(Closed);

                jsonWriter.WritePropertyName("rotation");
                jsonWriter.WriteValue(Rotation);

                jsonWriter.WritePropertyName("alignment");
                jsonWriter.WriteValue(Alignment);

                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
