/*
 * Holds camera state that Newtonsoft.Json maps to and from kebab-case keys: view and projection
 * matrices as flat double arrays, an integer viewport, eye, target and up vectors, and an
 * orthographic flag.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraInfo
    {
        /// <summary>
        /// Array lengths are not checked, so each array has whatever size the JSON holds.
        /// </summary>
        [JsonProperty(PropertyName = "view-matrix")]
        public double[] ViewMatrix { get; set; }

        [JsonProperty(PropertyName = "projection-matrix")]
        public double[] ProjectionMatrix { get; set; }

        [JsonProperty(PropertyName = "viewport")]
        public int[] Viewport { get; set; }

        [JsonProperty(PropertyName = "from-position")]
        public double[] FromPosition { get; set; }

        [JsonProperty(PropertyName = "to-position")]
        public double[] ToPosition { get; set; }

        [JsonProperty(PropertyName = "up-direction")]
        public double[] Updirection { get; set; }

        [JsonProperty(PropertyName = "ortho")]
        public bool Orthogonal { get; set; }
    }
}
