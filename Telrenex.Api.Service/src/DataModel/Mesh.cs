using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;
using System.IO;

namespace Telrenex.Api.Service.DataModel
{
    /// <summary>
    /// Defines the <see cref="Mesh" />.
    /// </summary>
    public class Mesh:IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Vertices.
        /// </summary>
        [JsonProperty(PropertyName = "vertices")]
        public float[] Vertices { get; set; }

        /// <summary>
        /// Gets or sets the TextCoords.
        /// </summary>
        [JsonProperty(PropertyName = "texcoords")]
        public int[] TextCoords { get; set; }

        /// <summary>
        /// Gets or sets the ColorIndices.
        /// </summary>
        [JsonProperty(PropertyName = "colorindices")]
        public float[] ColorIndices { get; set; }

        /// <summary>
        /// Gets or sets the ColorTable.
        /// </summary>
        [JsonProperty(PropertyName = "colortable")]
        public float[][] ColorTable { get; set; }

        /// <summary>
        /// Gets or sets the PointIndices.
        /// </summary>
        [JsonProperty(PropertyName = "pointindices")]
        public float[] PointIndices { get; set; }

        /// <summary>
        /// Gets or sets the EdgeIndices.
        /// </summary>
        [JsonProperty(PropertyName = "edgeindices")]
        public float[] EdgeIndices { get; set; }

        /// <summary>
        /// Gets or sets the TriangleIndices.
        /// </summary>
        [JsonProperty(PropertyName = "triangleindices")]
        public int[] TriangleIndices { get; set; }

        /// <summary>
        /// Gets or sets the Textures.
        /// </summary>
        [JsonProperty(PropertyName = "textures")]
        public Texture[] Textures { get; set; }

        /// <summary>
        /// Gets or sets the TriangleTextureIds.
        /// </summary>
        [JsonProperty(PropertyName = "triangletextureids")]
        public int[] TriangleTextureIds { get; set; }

        /// <summary>
        /// Gets or sets the LineWidth.
        /// </summary>
        [JsonProperty(PropertyName = "linewidth")]
        public int LineWidth { get; set; }

        /// <summary>
        /// Gets or sets the PointSize.
        /// </summary>
        [JsonProperty(PropertyName = "pointsize")]
        public int PointSize { get; set; }

        /// <summary>
        /// Key order follows the JsonProperty declarations. Null arrays are passed to the helpers;
        /// colortable uses the local writer because it is a nested array.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WriteValueArray("vertices", Vertices);
                writer.WriteValueArray("texcoords", TextCoords);
                writer.WriteValueArray("colorindices", ColorIndices);
                WriteColorTable(writer, "colortable", ColorTable);
                writer.WriteValueArray("pointindices", PointIndices);
                writer.WriteValueArray("edgeindices", EdgeIndices);
                writer.WriteValueArray("triangleindices", TriangleIndices);

                // Textures is written with WriteRawArray, so each texture's own ToJson text is
                // embedded.
                writer.WriteRawArray("textures", Textures);

                writer.WriteValueArray("triangletextureids", TriangleTextureIds);

                // LineWidth and PointSize are always written, including when they are 0.
                writer.WritePropertyName("linewidth");
                writer.WriteValue(LineWidth);

                writer.WritePropertyName("pointsize");
                writer.WriteValue(PointSize);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }

        /// <summary>
        /// Writes a jagged float array as an array of arrays. A null table becomes JSON null, and
        /// inner rows can differ in length, for example [[1,0,0],[0,1]].
        /// </summary>
        private static void WriteColorTable(JsonTextWriter writer, string propertyName, float[][] values)
        {
            writer.WritePropertyName(propertyName);

            if (values == null)
            {
                // Writes JSON null; the property name has already been written, so a value has to
                // follow it.
                writer.WriteValue(values);
            }
            else
            {
                writer.WriteStartArray();
                for (var i = 0; i < values.Length; i++)
                {
                    // A null row is not checked for; reading v.Length on a null row throws
                    // NullReferenceException.
                    var v = values[i];

                    writer.WriteStartArray();
                    for (var j = 0; j < v.Length; j++)
                    {
                        writer.WriteValue(v[j]);
                    }
                    writer.WriteEndArray();
                }

                writer.WriteEndArray();
            }
        }
    }
}
