namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Newtonsoft.Json;
    using Zalvalix.Utilities.Geometry;
    /// <summary>
    /// Defines the <see cref="ImageConfigure" />.
    /// </summary>
    public class ImageConfigure:Configure
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the BitmapX.
        /// </summary>
        [JsonProperty(PropertyName = "bitmap-x")]
        public int BitmapX { get; set; }

        /// <summary>
        /// Gets or sets the BitmapY.
        /// </summary>
        [JsonProperty(PropertyName = "bitmap-y")]
        public int BitmapY { get; set; }

        /// <summary>
        /// Gets or sets the HeightOffset.
        /// </summary>
        [JsonProperty(PropertyName = "height-offset")]
        public int HeightOffset { get; set; }

        /// <summary>
        /// Gets or sets the MaxExtent.
        /// </summary>
        [JsonProperty(PropertyName = "maxExtent")]
        public int[] MaxExtent { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Projection.
        /// </summary>
        [JsonProperty(PropertyName = "projection")]
        public string Projection { get; set; }

        /// <summary>
        /// Gets or sets the RotateX.
        /// </summary>
        [JsonProperty(PropertyName = "rotate-x")]
        public int RotateX { get; set; }

        /// <summary>
        /// Gets or sets the RotateY.
        /// </summary>
        [JsonProperty(PropertyName = "rotate-y")]
        public int RotateY { get; set; }

        /// <summary>
        /// Gets or sets the ScaleX.
        /// </summary>
        [JsonProperty(PropertyName = "scale-x")]
        public double ScaleX { get; set; }

        /// <summary>
        /// Gets or sets the ScaleY.
        /// </summary>
        [JsonProperty(PropertyName = "scale-y")]
        public double ScaleY { get; set; }

        /// <summary>
        /// Gets or sets the SourceId.
        /// </summary>
        [JsonProperty(PropertyName = "source-id")]
        public int SourceId { get; set; }

        /// <summary>
        /// Gets or sets the StartX.
        /// </summary>
        [JsonProperty(PropertyName = "start-x")]
        public int StartX { get; set; }

        /// <summary>
        /// Gets or sets the StartY.
        /// </summary>
        [JsonProperty(PropertyName = "start-y")]
        public int StartY { get; set; }

        /// <summary>
        /// Gets or sets the TileX.
        /// </summary>
        [JsonProperty(PropertyName = "tile-x")]
        public int TileX { get; set; }

        /// <summary>
        /// Gets or sets the TileY.
        /// </summary>
        [JsonProperty(PropertyName = "tile-y")]
        public int TileY { get; set; }

        /// <summary>
        /// Gets or sets the UseParentTile.
        /// </summary>
        [JsonProperty(PropertyName = "use-parent-tile")]
        public bool UseParentTile { get; set; }

        /// <summary>
        /// Gets or sets the UseBorderTile.
        /// </summary>
        [JsonProperty(PropertyName = "use-border-tile")]
        public bool UseBorderTile { get; set; }
        #endregion

        /// <summary>
        /// Writes every tile and bitmap setting in one fixed order. Any key added here must also be
        /// added to the JsonProperty attributes, because the two paths are kept in step by hand.
        /// </summary>
        public override string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // Unset ints are written as 0 and unset bools as false, never left out. The engine
                // therefore always receives a full set of keys, and a default value is sent as if
                // it had been chosen.
                writer.WritePropertyWithValue("bitmap-x", BitmapX);
                writer.WritePropertyWithValue("bitmap-y", BitmapY);
                writer.WritePropertyWithValue("height-offset", HeightOffset);
                // MaxExtent is an int array written as a plain value array. Unlike the other keys
                // its name is camelCase, "maxExtent", and must stay spelled exactly this way.
                writer.WriteValueArray("maxExtent", MaxExtent);
                // Name and Projection may be null and are then written as JSON null.
                writer.WritePropertyWithValue("name", Name);
                writer.WritePropertyWithValue("projection", Projection);
                writer.WritePropertyWithValue("rotate-x", RotateX);
                writer.WritePropertyWithValue("rotate-y", RotateY);
                // ScaleX and ScaleY are doubles, so fractions such as 0.5 are kept, while the
                // rotate, start, tile and bitmap values are whole numbers only.
                writer.WritePropertyWithValue("scale-x", ScaleX);
                writer.WritePropertyWithValue("scale-y", ScaleY);
                writer.WritePropertyWithValue("source-id", SourceId);
                writer.WritePropertyWithValue("start-x", StartX);
                writer.WritePropertyWithValue("start-y", StartY);
                writer.WritePropertyWithValue("tile-x", TileX);
                writer.WritePropertyWithValue("tile-y", TileY);
                writer.WritePropertyWithValue("use-parent-tile", UseParentTile);
                writer.WritePropertyWithValue("use-border-tile", UseBorderTile);

                // The closing brace must be written inside the using block, before the text is
                // taken from the StringWriter.
                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
