/*
 * Builds the JSON style strings that the sketch-on-photo map uses to draw lines, points, polygons
 * and labels. Each public getter fills a feature style object from resource colours and sizes
 * multiplied by the display scale factor, then serializes it. Line and point colour ids and line
 * thickness ids are turned into concrete values by private lookup switches, and unknown ids are
 * logged and replaced with fallbacks. Selected variants reuse the same sizes but swap in the red
 * resource colour.
 */
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchOnPhotoStyleManager : StyleManager
    {
        /// <summary>
        /// Unscaled widths in scene units. Every use multiplies them by DisplayScaleFactor, so at a
        /// factor of 2 the default line is 4 inner and 8 outer.
        /// </summary>
        protected const float SceneLineInnerSize = 2;
        protected const float SceneLineOuterSize = 4;

        /// <summary>
        /// Point diameters before scaling. ScenePointInnerSize also sets the outer width of a
        /// selected line.
        /// </summary>
        protected const float ScenePointInnerSize = 8;
        protected const float ScenePointOuterSize = 14;

        /// <summary>
        /// Base label size before display and font scaling.
        /// </summary>
        private const float LabelFontSize = 25f;

        public SketchOnPhotoStyleManager(IPlatformResourceStyleProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// Shared base for line styles: a white core over a black outline of the scaled default
        /// widths, scaled with zoom, with no mask pattern. Callers overwrite only the fields they
        /// change.
        /// </summary>
        private FeatureLineStyle GetDefaultLineStyle()
        {
            return new FeatureLineStyle
            {
                LineInnerSize = SceneLineInnerSize * this.DisplayScaleFactor,
                LineOuterSize = SceneLineOuterSize * this.DisplayScaleFactor,
                LineInnercolor = this.ResProvider.WhiteColor.Rgba,
                LineOutercolor = this.ResProvider.BlackColor.Rgba,
                ZoomScaleLine = true,
                LineMaskPattern = "none",
                LineMaskSize = 150,
                LineMaskNonStepZoomScale = true
            };
        }

        /// <summary>
        /// The selected line keeps the default white core, but its outline becomes red and widens
        /// to ScenePointInnerSize × scale, for example 8 instead of 4 at a factor of 1.
        /// </summary>
        public string GetSelectedLineStyle()
        {
            var pathStyle = GetDefaultLineStyle();
            pathStyle.LineOuterSize = ScenePointInnerSize * this.DisplayScaleFactor;
            pathStyle.LineOutercolor = this.ResProvider.AlrinorRedColor.Rgba;

            return SerializerHelper.Serialize(pathStyle);
        }
        
        /// <summary>
        /// The colour and thickness ids from the sketch style are resolved through the lookups
        /// below. The outline is thickness + 2, and those 2 are not scaled: thickness id 2 at a
        /// factor of 1 gives inner 6 and outer 8.
        /// </summary>
        public string GetLineStyle(DrawingSketchLineStyle lineStyle)
        {
            var color = this.GetLineColor(lineStyle.LineColor);
            var thickness = this.GetLineThickness(lineStyle.LineThickness);

            FeatureLineStyle pathStyle = GetDefaultLineStyle();
            pathStyle.LineInnerSize = thickness;
            pathStyle.LineOuterSize = thickness + 2;
            pathStyle.LineInnercolor = color.Rgba;
            
            return SerializerHelper.Serialize(pathStyle);
        }
        
        /// <summary>
        /// Points always use the scaled default sizes, and only the colour varies.
        /// </summary>
        public string GetPointStyle(DrawingSketchPointStyle pointStyle)
        {
            var style = new FeaturePointStyle();
            var color = this.GetPointColor(pointStyle.PointColor);

            style.PointInnerSize = ScenePointInnerSize * this.DisplayScaleFactor;
            style.PointOuterSize = ScenePointOuterSize * this.DisplayScaleFactor;
            
            // GetPointColor returns null for id 0 and for any unknown id. Both get a red outline
            // around a dark centre, not a single solid colour.
            if (color == null)
            {
                style.PointOuterColor = this.ResProvider.AlrinorRedColor.Rgba;
                style.PointInnerColor = this.ResProvider.NightRiderColor.Rgba;
            }
            else
            {
                style.PointOuterColor = color.Rgba;
                style.PointInnerColor = color.Rgba;
            }
            
            style.ZoomScalePoint = true;
            return SerializerHelper.Serialize(style);
        }

        /// <summary>
        /// Same sizes as GetPointStyle, but solid red whatever colour the point was given.
        /// </summary>
        public string GetSelectedPointStyle()
        {
            var style = new FeaturePointStyle();
            
            style.PointInnerSize = ScenePointInnerSize * this.DisplayScaleFactor;
            style.PointOuterSize = ScenePointOuterSize * this.DisplayScaleFactor;
            
            style.PointOuterColor = this.ResProvider.AlrinorRedColor.Rgba;
            style.PointInnerColor = this.ResProvider.AlrinorRedColor.Rgba;
            
            style.ZoomScalePoint = true;
            return SerializerHelper.Serialize(style);
        }

        /// <summary>
        /// Starts from the inherited DefaultStyle and sets the text background to dim grey at alpha
        /// 0.5 and the polygon outline to white.
        /// </summary>
        public string GetPolyStyle()
        {
            FeatureStyle style = DefaultStyle;

            style.TextBackgroundColor = new[] { ResProvider.DimGreyColor.Red, ResProvider.DimGreyColor.Green, ResProvider.DimGreyColor.Blue, 0.5d };
            style.PolyOuterColor = ResProvider.WhiteColor.Rgba;
            
            return SerializerHelper.Serialize(style);
        }

        /// <summary>
        /// The point size truncates 25 × display scale × font scale to an int, so factors of 2 and
        /// 1.2 give 60. The shadow alpha of 0 makes the shadow invisible, and there are 10 pixels
        /// of padding on each side.
        /// </summary>
        public string GetSketchLabelStyle()
        {
            FeatureLabelStyle style = new FeatureLabelStyle
            {
                TextPointSize = (int) (LabelFontSize * this.DisplayScaleFactor * this._fontScaleFactor),
                Font = GetFont(this._fontSize),
                TextColor = ResProvider.BlackColor.Rgba,
                TextBackgroundColor = new[] { ResProvider.DimGreyColor.Red, ResProvider.DimGreyColor.Green, ResProvider.DimGreyColor.Blue, 0.5d },
                TextShadowColor = new[] { ResProvider.NightRiderColor.Red, ResProvider.NightRiderColor.Green, ResProvider.NightRiderColor.Blue, 0.0d },
                ZoomScaleRaster = true,
                TextManualPadding = new int[] { 10, 10, 10, 10 },
                DepthTestRasters = true,
                DepthWriteRasters = true
            };

            return SerializerHelper.Serialize(style);
        }
        
        /// <summary>
        /// Unlike the normal label, this ignores _fontScaleFactor and uses a fixed font path, so at
        /// a display factor of 2 it is always 50. The text is red.
        /// </summary>
        public string GetSketchLabelSelectedStyle()
        {
            FeatureLabelStyle style = new FeatureLabelStyle
            {
                TextPointSize = (int) (LabelFontSize * this.DisplayScaleFactor),
                Font = "argos://Fonts/Roboto-Light.ttf",
                TextColor = ResProvider.AlrinorRedColor.Rgba,
                TextBackgroundColor = new[] { ResProvider.DimGreyColor.Red, ResProvider.DimGreyColor.Green, ResProvider.DimGreyColor.Blue, 0.5d },
                TextShadowColor = new[] { ResProvider.NightRiderColor.Red, ResProvider.NightRiderColor.Green, ResProvider.NightRiderColor.Blue, 0.0d },
                ZoomScaleRaster = true,
                TextManualPadding = new int[] { 10, 10, 10, 10 },
                DepthTestRasters = true,
                DepthWriteRasters = true
            };

            return SerializerHelper.Serialize(style);
        }

        
        /// <summary>
        /// Maps the line colour ids 0–6 to resource colours. Any other id logs a warning and falls
        /// back to white, so a line always gets a colour.
        /// </summary>
        private BelnodexColor GetLineColor(int colorId)
        {
            switch (colorId)
            {
                case 0:
                    return ResProvider.WhiteColor;
                case 1:
                    return ResProvider._greyColor;
                case 2:
                    return ResProvider._orangeColor;
                case 3:
                    return ResProvider._greenColor;
                case 4:
                    return ResProvider._blueColor;
                case 5:
                    return ResProvider._yellowColor;
                case 6:
                    return ResProvider._venetianRedColor;
                default:
                    Logger.Warn("Line Color property for Sketch on Photo does not match with the predefined colors setting it to White");
                    return ResProvider.WhiteColor;
            }
        }

        /// <summary>
        /// Id 0 is missing here on purpose relative to GetLineColor, so it falls to the default and
        /// returns null. GetPointStyle then applies its own fallback colours.
        /// </summary>
        private BelnodexColor GetPointColor(int colorId)
        {
            switch (colorId)
            {
                case 1:
                    return ResProvider._greyColor;
                case 2:
                    return ResProvider._orangeColor;
                case 3:
                    return ResProvider._greenColor;
                case 4:
                    return ResProvider._blueColor;
                case 5:
                    return ResProvider._yellowColor;
                case 6:
                    return ResProvider._venetianRedColor;
                default:
                    Logger.Warn("Point Color property Sketch on Photo does not match with the predefined colors setting it to black");
                    return null;
            }
        }

        /// <summary>
        /// The width is (4 + id) × the display factor, truncated to an int. At a factor of 1.5, id
        /// 1 gives 7.5, which becomes 7. Unknown ids log a warning and use the id 0 width.
        /// </summary>
        private int GetLineThickness(int lineThicknessId)
        {
            switch (lineThicknessId)
            {
                case 0:
                    return (int) (4 * this.DisplayScaleFactor); //= 1
                case 1:
                    return (int) (5 * this.DisplayScaleFactor); //= 2
                case 2:
                    return (int) (6 * this.DisplayScaleFactor); //= 3
                case 3:
                    return (int) (7 * this.DisplayScaleFactor); //= 4
                case 4:
                    return (int) (8 * this.DisplayScaleFactor); //= 5
                case 5:
                    return (int) (9 * this.DisplayScaleFactor); //= 6
                default:
                    Logger.Warn("Line thickness property does not match with the predefined size, setting it to 1px");
                    return (int) (4 * this.DisplayScaleFactor);
            }
        }
    }
}
