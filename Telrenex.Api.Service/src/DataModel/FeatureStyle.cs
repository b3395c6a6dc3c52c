namespace Telrenex.Api.Service.DataModel
{
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="FeatureStyle" />.
    /// </summary>
    public class FeatureStyle
    {
        /// <summary>
        /// Gets or sets the LineInnerSize line width inner width.
        /// </summary>
        [JsonProperty(PropertyName = "line-inner-size")]
        public double LineInnerSize { get; set; }

        /// <summary>
        /// Gets or sets the LineOuterSize outer width.
        /// </summary>
        [JsonProperty(PropertyName = "line-outer-size")]
        public double LineOuterSize { get; set; }

        /// <summary>
        /// Gets or sets the LineInnerColor color of inner line.
        /// </summary>
        [JsonProperty(PropertyName = "line-inner-color")]
        public double[] LineInnercolor { get; set; }

        /// <summary>
        /// Gets or sets the LineOuterColor color of outer line.
        /// </summary>
        [JsonProperty(PropertyName = "line-outer-color")]
        public double[] LineOutercolor { get; set; }

        /// <summary>
        /// Gets or sets the PointInnerSize point width inner width.
        /// </summary>
        [JsonProperty(PropertyName = "point-inner-size")]
        public double PointInnerSize { get; set; }

        /// <summary>
        /// Gets or sets the PointOuterSize outer width.
        /// </summary>
        [JsonProperty(PropertyName = "point-outer-size")]
        public double PointOuterSize { get; set; }

        /// <summary>
        /// Gets or sets the PointInnerColor color of inner point.
        /// </summary>
        [JsonProperty(PropertyName = "point-inner-color")]
        public double[] PointInnerColor { get; set; }

        /// <summary>
        /// Gets or sets the PointOuterColor color of outer point.
        /// </summary>
        [JsonProperty(PropertyName = "point-outer-color")]
        public double[] PointOuterColor { get; set; }

        /// <summary>
        /// Gets or sets the InnerColor.
        /// </summary>
        [JsonProperty(PropertyName = "inner-color")]
        public double[] InnerColor { get; set; }

        /// <summary>
        /// Gets or sets the OuterColor.
        /// </summary>
        [JsonProperty(PropertyName = "outer-color")]
        public double[] OuterColor { get; set; }

        /// <summary>
        /// Gets or sets the TextColor.
        /// </summary>
        [JsonProperty(PropertyName = "text-color")]
        public double[] TextColor { get; set; }

        /// <summary>
        /// Gets or sets the TextShadowColor.
        /// </summary>
        [JsonProperty(PropertyName = "text-shadow-color")]
        public double[] TextShadowColor { get; set; }

        /// <summary>
        /// Gets or sets the TextBackgroundColor.
        /// </summary>
        [JsonProperty(PropertyName = "text-background-color")]
        public double[] TextBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the TextPointSize.
        /// </summary>
        [JsonProperty(PropertyName = "text-point-size")]
        public int TextPointSize { get; set; }

        /// <summary>
        /// Gets or sets the Font.
        /// </summary>
        [JsonProperty(PropertyName = "font")]
        public string Font { get; set; }

        /// <summary>
        /// Gets or sets the ZoomScaleLine.
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-line")]
        public bool ZoomScaleLine { get; set; }

        /// <summary>
        /// Gets or sets the ZoomScalePoint.
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-point")]
        public bool ZoomScalePoint { get; set; }

        /// <summary>
        /// Gets or sets the ZoomScaleRaster.
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-rasters")]
        public bool ZoomScaleRaster { get; set; }

        /// <summary>
        /// Gets or sets the ZoomScalePoly.
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-poly")]
        public bool ZoomScalePoly { get; set; }

        /// <summary>
        /// Gets or sets the PolyInnerColor.
        /// </summary>
        [JsonProperty(PropertyName = "poly-inner-color")]
        public double[] PolyInnerColor { get; set; }

        /// <summary>
        /// Gets or sets the PolyOuterColor.
        /// </summary>
        [JsonProperty(PropertyName = "poly-outer-color")]
        public double[] PolyOuterColor { get; set; }

        /// <summary>
        /// Gets or sets the PolyOuterSize.
        /// </summary>
        [JsonProperty(PropertyName = "poly-outer-size")]
        public double PolyOuterSize { get; set; }

        /// <summary>
        /// Gets or sets the LineMaskPattern.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-pattern")]
        public string LineMaskPattern { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether LineMaskNonStepZoomScale.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-nostep-zoom-scale")]
        public bool LineMaskNonStepZoomScale { get; set; }

        /// <summary>
        /// Gets or sets the LineMaskZoomScale.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-zoom-scale")]
        public bool LineMaskZoomScale { get; set; }

        /// <summary>
        /// Gets or sets the LineMaskSize.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-size")]
        public double LineMaskSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Billboard.
        /// </summary>
        [JsonProperty(PropertyName = "billboard")]
        public bool Billboard { get; set; }
    }
}
