using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Type to represent a 3D point in the telrenex library
    /// </summary>
    public class Map3DPoint : IFastJsonObject
    {
        /// <summary>
        /// Serialized both by attributes and by the hand-written ToJson below.
        /// </summary>
        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// The x value of the map point
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public double X
        {
            get => _x;
            set => _x = value;
        }

        /// <summary>
        /// the y value of the map point
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public double Y
        {
            get => _y;
            set => _y = value;
        }

        /// <summary>
        /// The z value of the map point
        /// </summary>
        [JsonProperty(PropertyName = "z")]
        public double Z
        {
            get => _z;
            set => _z = value;
        }

        /// <summary>
        /// create a map point
        /// </summary>
        public Map3DPoint() { }

        /// <summary>
        /// Create a 3d point
        /// </summary>
        /// <param name="x">the position on the x axis</param>
        /// <param name="y">the position on the y axis</param>
        /// <param name="z">the position on the z axis</param>
        public Map3DPoint(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Turn properties into the 3d point json
        /// </summary>
        public string ToJson()
        {
            // Writes {"x":..,"y":..,"z":..} by hand. The keys must match the JsonProperty names so
            // both serialization paths agree.
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            jsonTextWriter.WritePropertyWithValue("x", X);
            jsonTextWriter.WritePropertyWithValue("y", Y);
            jsonTextWriter.WritePropertyWithValue("z", Z);

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
