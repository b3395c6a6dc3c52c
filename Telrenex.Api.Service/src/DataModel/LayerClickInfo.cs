namespace Telrenex.Api.Service.DataModel
{
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="LayerClickInfo" />.
    /// </summary>
    public class LayerClickInfo
    {
        /// <summary>
        /// Gets or sets the Distance.
        /// </summary>
        [JsonProperty(PropertyName = "distance")]
        public double Distance { get; set; }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the Latitude.
        /// </summary>
        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the Longitude.
        /// </summary>
        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// Gets or sets the LayerId.
        /// </summary>
        [JsonProperty(PropertyName = "layerId")]
        public int LayerId { get; set; }

        /// <summary>
        /// Gets or sets the Nx.
        /// </summary>
        [JsonProperty(PropertyName = "nx")]
        public double Nx { get; set; }

        /// <summary>
        /// Gets or sets the Ny.
        /// </summary>
        [JsonProperty(PropertyName = "ny")]
        public double Ny { get; set; }

        /// <summary>
        /// Gets or sets the Nz.
        /// </summary>
        [JsonProperty(PropertyName = "nz")]
        public double Nz { get; set; }

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z.
        /// </summary>
        [JsonProperty(PropertyName = "z")]
        public double Z { get; set; }
    }
}
