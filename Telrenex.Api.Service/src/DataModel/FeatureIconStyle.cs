/*
 * Icon styling data with bitmap and mesh scales and two alignment strings; it has no ToJson, so
 * only the attribute names govern its JSON form.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureIconStyle
    {
        /// <summary>
        /// The property name is singular but the key is "zoom-scale-rasters".
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-rasters")]
        public bool ZoomScaleRaster { get; set; }

        [JsonProperty(PropertyName = "icon")]
        public string Icon { get; set; }

        [JsonProperty(PropertyName = "bitmap-scale")]
        public double BitmapScale { get; set; }

        [JsonProperty(PropertyName = "mesh-scale")]
        public double MeshScale { get; set; }

        [JsonProperty(PropertyName = "bitmap-x-align")]
        public string BitmapXAlign { get; set; }

        [JsonProperty(PropertyName = "bitmap-y-align")]
        public string BitmapYAlign { get; set; }
    }
}
