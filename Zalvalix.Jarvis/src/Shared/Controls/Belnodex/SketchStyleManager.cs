/*
 * Builds the rendering styles for sketch features and serializes each one to a JSON string. It
 * covers lines, points, polygons, labels, crosshair, ground grid, wall openings and secure points,
 * with billboarded 3D variants of several of them. Each style getter builds a new style object, so
 * calls share no state beyond the provider colors, DisplayScaleFactor and _fontScaleFactor
 * inherited from StyleManager. Sizes are pixel values multiplied by DisplayScaleFactor, mostly
 * truncated to int. GetLineStyle and GetPointStyle translate stored sketch ids through GetColor
 * and GetLineThickness, which fall back to black and the level 1 width with a logged warning on
 * unknown ids.
 */
using Android.Locations;
using DistoAppKia.Helpers;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using SerializerHelper = Telrenex.Api.Service.SerializerHelper;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    /// <summary>
    /// Contains the different MVr Style Definition for a sketch
    /// </summary>
    public class SketchStyleManager : StyleManager
    {
        /// <summary>
        /// Base point size for sketch text before scaling; with DisplayScaleFactor 2 it yields 44,
        /// and the label methods multiply that further by _fontScaleFactor.
        /// </summary>
        protected const float SketchDefaultTextPointSize = 22f;

        public SketchStyleManager(IPlatformResourceStyleProvider sketchStyle) : base(sketchStyle)
        {
        }

        /// <summary>
        /// Hides, rather than overrides, the base DefaultStyle property, so only
        /// GetDefaultSketchStyle sees these sketch values; the inherited GetDefaultStyle and
        /// GetStyle still serialize the base version.
        /// </summary>
        private FeatureStyle DefaultStyle
        {
            get
            {
                // The base getter builds a new object on every read, so the edits below do not
                // leak into styles the base class returns later.
                FeatureStyle featureStyle = base.DefaultStyle;
                // Fill is the red channels of AlrinorRedColor at 0.2 alpha, so areas show the map
                // beneath; the outline is fully transparent.
                featureStyle.PolyInnerColor = new double[]
                    {ResProvider.AlrinorRedColor.Red, ResProvider.AlrinorRedColor.Green, ResProvider.AlrinorRedColor.Blue, 0.2};
                featureStyle.PolyOuterColor = new double[]{0,0,0,0};
                // Dashed line pattern at mask size 2, in contrast to the mask size of 150 used by
                // the explicit line styles below.
                featureStyle.LineMaskPattern = "dashed";
                featureStyle.LineMaskSize = 2;
                featureStyle.LineMaskNonStepZoomScale = true;
                featureStyle.PointOuterColor = ResProvider.BlackColor.Rgba;
                featureStyle.PointInnerColor = ResProvider.BlackColor.Rgba;
                // Truncated to int and, unlike the label styles, not scaled by _fontScaleFactor:
                // with DisplayScaleFactor 1.5 the size is 33, with 1.75 it is 38.5, stored as 38.
                featureStyle.TextPointSize = (int) (SketchDefaultTextPointSize * DisplayScaleFactor);
                featureStyle.TextColor = ResProvider.BlackColor.Rgba;
                featureStyle.TextBackgroundColor = ResProvider.TransparentColor.Rgba;

                return featureStyle;
            }
        }

        public string GetDefaultSketchStyle()
        {
            return SerializerHelper.Serialize(DefaultStyle);
        }

        /// <summary>
        /// Turns a stored sketch line style into JSON: the color id goes to both inner and outer
        /// color, the thickness level to both sizes, and measured lines draw solid while unmeasured
        /// ones draw dashed.
        /// </summary>
        public string GetLineStyle(DrawingSketchLineStyle drawingSketchLineStyle)
        {
            var lineStyle = new FeatureLineStyle {ZoomScaleLine = true};

            BelnodexColor color = GetColor(drawingSketchLineStyle.LineColor);

            lineStyle.LineInnercolor = color.Rgba;
            lineStyle.LineOutercolor = color.Rgba;

            // For example, ThicknessLevel3 with DisplayScaleFactor 2 gives 12 pixels for both the
            // inner and the outer size.
            int lineThickness = GetLineThickness(drawingSketchLineStyle.LineThickness);
            lineStyle.LineInnerSize = lineThickness;
            lineStyle.LineOuterSize = lineThickness;
            // Mask size 150 with expansion and non-step zoom scaling is the mask setup shared by
            // each FeatureLineStyle built in this class.
            lineStyle.LineMaskSize = 150;
            lineStyle.LineMaskNonStepZoomScale = true;
            lineStyle.LineMaskExpand = true;

            lineStyle.LineMaskPattern = drawingSketchLineStyle.IsLineMeasured ? "none" : "dashed";

            return lineStyle.ToJson();
        }

        public string GetSelectedWallOpeningStyle()
        {
            return new FeatureLineStyle
            {
                LineInnercolor = ResProvider._venetianRedColor.Rgba,
                LineOutercolor = ResProvider._venetianRedColor.Rgba,
                LineInnerSize = (int) (4f * DisplayScaleFactor),
                LineOuterSize = (int) (4f * DisplayScaleFactor),
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Same geometry as the selected opening style but in black, so selection changes only the
        /// color.
        /// </summary>
        public string GetWallOpeningStyle()
        {
            return new FeatureLineStyle
            {
                LineInnercolor = ResProvider.BlackColor.Rgba,
                LineOutercolor = ResProvider.BlackColor.Rgba,
                LineInnerSize = (int) (4f * DisplayScaleFactor),
                LineOuterSize = (int) (4f * DisplayScaleFactor),
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }
        
        /// <summary>
        /// Produces the same values as GetSelectedWallOpeningStyle; changing one does not change
        /// the other.
        /// </summary>
        public string GetWallOpeningSelectionLineStyle()
        {
            return new FeatureLineStyle
            {
                LineInnercolor = ResProvider._venetianRedColor.Rgba,
                LineOutercolor = ResProvider._venetianRedColor.Rgba,
                LineInnerSize = (int) (4f * DisplayScaleFactor),
                LineOuterSize = (int) (4f * DisplayScaleFactor),
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Uses the light font at the sketch text size without _fontScaleFactor, unlike
        /// GetSketchLabelStyle, and turns on depth testing and depth writing for the label raster.
        /// </summary>
        public string GetWallOpeningSelectionLabelStyle()
        {
            return new FeatureLabelStyle()
            {
                TextPointSize = (int)(SketchDefaultTextPointSize * DisplayScaleFactor),
                Font = "argos://Fonts/Roboto-Light.ttf",
                TextColor = ResProvider.BlackColor.Rgba,
                TextBackgroundColor = ResProvider.TransparentColor.Rgba,
                TextShadowColor = ResProvider.TransparentColor.Rgba,
                ZoomScaleRaster = true,
                TextManualPadding = new[] { 10, 10, 10, 10 },
                DepthTestRasters = true,
                DepthWriteRasters = true
            }.ToJson();
        }


        /// <summary>
        /// Widths are DisplayScaleFactor itself with no int truncation, so a factor of 1.5 gives a
        /// 1.5-pixel grey dotted line.
        /// </summary>
        public string GetCrosshairStyle()
        {
            return new FeatureLineStyle
            {
                LineInnercolor = ResProvider._greyColor.Rgba,
                LineOutercolor = ResProvider._greyColor.Rgba,
                LineInnerSize = DisplayScaleFactor,
                LineOuterSize = DisplayScaleFactor,
                ZoomScaleLine = true,
                LineMaskPattern = "dotted",
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Like the crosshair style but dim grey and solid.
        /// </summary>
        public string GetGroundGridStyle()
        {
            return new FeatureLineStyle
            {
                LineInnercolor = ResProvider._blurredDimGreyColor.Rgba,
                LineOutercolor = ResProvider._blurredDimGreyColor.Rgba,
                LineInnerSize = DisplayScaleFactor,
                LineOuterSize = DisplayScaleFactor,
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Billboarded line twice DisplayScaleFactor wide, red inside and charcoal outside; the
        /// float product is not truncated.
        /// </summary>
        public string Get3DLineStyle()
        {
            return new FeatureLineStyle
            {
                LineInnerSize = DisplayScaleFactor*2,
                LineOuterSize = DisplayScaleFactor*2,
                LineInnercolor = ResProvider.AlrinorRedColor.Rgba,
                LineOutercolor = ResProvider.CharocalColor.Rgba,
                Billboard = true,
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Color comes from the same id table as lines; the outer size of 10 exceeds the inner 6,
        /// so with DisplayScaleFactor 2 the sizes are 20 and 12.
        /// </summary>
        public string GetPointStyle(DrawingSketchPointStyle drawingSketchPointStyle)
        {
            var pointStyle = new FeaturePointStyle();

            BelnodexColor color = GetColor(drawingSketchPointStyle.PointColor);

            pointStyle.PointOuterColor = color.Rgba;
            pointStyle.PointInnerColor = color.Rgba;

            pointStyle.PointInnerSize = (int) (6f * DisplayScaleFactor);
            pointStyle.PointOuterSize = (int) (10f * DisplayScaleFactor);
            pointStyle.ZoomScalePoint = true;

            return pointStyle.ToJson();
        }

        public string GetPolygonStyle()
        {
            // Same fill as the sketch default style; the outline has a scaled size of 1.5 kept as
            // a float but a fully transparent color.
            var polygonStyle = new FeaturePolyStyle
            {
                PolyInnerColor = new double[]
                    {ResProvider.AlrinorRedColor.Red, ResProvider.AlrinorRedColor.Green, ResProvider.AlrinorRedColor.Blue, 0.2},
                PolyOuterColor = new double[] {0, 0, 0, 0},
                PolyOuterSize = 1.5f * DisplayScaleFactor,
                ZoomScalePoly = true
            };

            return polygonStyle.ToJson();
        }

        /// <summary>
        /// Shared by GetLineStyle and GetPointStyle. SketchLineColor.Red maps to the venetian red
        /// resource, not AlrinorRedColor; any unlisted id logs a warning and returns black.
        /// </summary>
        private BelnodexColor GetColor(int colorId)
        {
            switch (colorId)
            {
                case SketchLineColor.Black:
                    return ResProvider.BlackColor;

                case SketchLineColor.Grey:
                    return ResProvider._greyColor;

                case SketchLineColor.Orange:
                    return ResProvider._orangeColor;

                case SketchLineColor.Green:
                    return ResProvider._greenColor;

                case SketchLineColor.Blue:
                    return ResProvider._blueColor;

                case SketchLineColor.Yellow:
                    return ResProvider._yellowColor;

                case SketchLineColor.Red:
                    return ResProvider._venetianRedColor;

                default:
                    Logger.Warn("Line Color property does not match with the predefined colors setting it to black");
                    return ResProvider.BlackColor;
            }
        }

        /// <summary>
        /// Maps a SketchLineThickness id to a scaled pixel width from 4 to 9 units; an unknown id
        /// logs a warning and uses the ThicknessLevel1 width.
        /// </summary>
        private int GetLineThickness(int lineThicknessId)
        {
            // Truncation applies after scaling: ThicknessLevel2 with DisplayScaleFactor 2.5 gives
            // 12.5, returned as 12.
            switch (lineThicknessId)
            {
                case SketchLineThickness.ThicknessLevel1:
                    return (int) (4f * DisplayScaleFactor);

                case SketchLineThickness.ThicknessLevel2:
                    return (int) (5f * DisplayScaleFactor);

                case SketchLineThickness.ThicknessLevel3:
                    return (int) (6f * DisplayScaleFactor);

                case SketchLineThickness.ThicknessLevel4:
                    return (int) (7f * DisplayScaleFactor);

                case SketchLineThickness.ThicknessLevel5:
                    return (int) (8f * DisplayScaleFactor);

                case SketchLineThickness.ThicknessLevel6:
                    return (int) (9f * DisplayScaleFactor);

                default:
                    Logger.Warn("Line thickness property does not match with the predefined size, setting it to 1px");
                    return (int) (4f * DisplayScaleFactor);
            }
        }
        
        /// <summary>
        /// Virtual so a subclass can restyle labels. The size includes _fontScaleFactor from
        /// SetFontSize, which is 1 until that call; with DisplayScaleFactor 2 and a scale of 1.2,
        /// 22 * 2 * 1.2 = 52.8 becomes 52. Selection switches to the regular font and venetian red
        /// text.
        /// </summary>
        public virtual string GetSketchLabelStyle(bool selected)
        {
            FeatureLabelStyle labelStyle = new FeatureLabelStyle()
            {
                TextPointSize = (int) (SketchDefaultTextPointSize * DisplayScaleFactor*_fontScaleFactor),
                Font = selected ? "argos://Fonts/Roboto-Regular.ttf" : "argos://Fonts/Roboto-Light.ttf",
                TextColor = selected ? ResProvider._venetianRedColor.Rgba : ResProvider.BlackColor.Rgba,
                TextBackgroundColor = ResProvider.TransparentColor.Rgba,
                TextShadowColor = ResProvider.TransparentColor.Rgba,
                ZoomScaleRaster = true,
                TextManualPadding = new[] { 10, 10, 10, 10 }
            };

            return SerializerHelper.Serialize(labelStyle);
        }
        
        /// <summary>
        /// Not billboarded and uses AlrinorRedColor, unlike the selected case of
        /// GetSketchLabelStyle, which uses the venetian red color.
        /// </summary>
        public string GetSketchLabelSelectedStyle()
        {
            // Adds depth testing and depth writing for the raster, as
            // GetWallOpeningSelectionLabelStyle does, but keeps the font scale factor in the size.
            FeatureLabelStyle labelStyle = new FeatureLabelStyle()
            {
                TextPointSize = (int) (SketchDefaultTextPointSize * DisplayScaleFactor * _fontScaleFactor),
                Font = "argos://Fonts/Roboto-Light.ttf",
                TextColor = ResProvider.AlrinorRedColor.Rgba,
                TextBackgroundColor = ResProvider.TransparentColor.Rgba,
                TextShadowColor = ResProvider.TransparentColor.Rgba,
                ZoomScaleRaster = true,
                TextManualPadding = new[] { 10, 10, 10, 10 },
                DepthTestRasters = true,
                DepthWriteRasters = true
            };

            return SerializerHelper.Serialize(labelStyle);
        }

        public string GetOriginCrossStyle()
        {
            // Thin grey billboarded line one scaled pixel wide, kept as a double without
            // truncation.
            return new FeatureLineStyle()
            {
                LineInnerSize = 1d * DisplayScaleFactor,
                LineOuterSize = 1d * DisplayScaleFactor,
                LineInnercolor = ResProvider._greyColor.Rgba,
                LineOutercolor = ResProvider._greyColor.Rgba,
                Billboard = true,
                LineMaskPattern = "none",
                ZoomScaleLine = true,
                LineMaskSize = 150,
                LineMaskExpand = true,
                LineMaskNonStepZoomScale = true
            }.ToJson();
        }

        /// <summary>
        /// Billboarded venetian red point whose inner and outer sizes are equal at 7 scaled pixels.
        /// </summary>
        public string Get3DPointStyle()
        {
            return new FeaturePointStyle()
            {
                PointOuterColor = ResProvider._venetianRedColor.Rgba,
                PointInnerColor = ResProvider._venetianRedColor.Rgba,
                PointInnerSize =(int) (7 * DisplayScaleFactor),
                PointOuterSize = (int) (7 * DisplayScaleFactor),
                ZoomScalePoint = true,
                Billboard = true
            }.ToJson();
        }

        /// <summary>
        /// Same as GetPolygonStyle except for a fill alpha of 0.1 instead of 0.2.
        /// </summary>
        public string GetPolygon3DAreaStyle()
        {
            return new FeaturePolyStyle()
            {
                PolyInnerColor = new double[]
                    {ResProvider.AlrinorRedColor.Red, ResProvider.AlrinorRedColor.Green, ResProvider.AlrinorRedColor.Blue, 0.1},
                PolyOuterColor = new double[] {0, 0, 0, 0},
                PolyOuterSize = 1.5f * DisplayScaleFactor,
                ZoomScalePoly = true
            }.ToJson();
        }
        
        /// <summary>
        /// Same content as GetSketchLabelStyle plus Billboard, serialized through ToJson rather
        /// than SerializerHelper.
        /// </summary>
        public string GetSketch3DLabelStyle(bool selected)
        {
            FeatureLabelStyle labelStyle = new FeatureLabelStyle()
            {
                TextPointSize = (int) (SketchDefaultTextPointSize * DisplayScaleFactor * _fontScaleFactor),
                Font = selected ? "argos://Fonts/Roboto-Regular.ttf" : "argos://Fonts/Roboto-Light.ttf",
                TextColor = selected ? ResProvider._venetianRedColor.Rgba : ResProvider.BlackColor.Rgba,
                TextBackgroundColor = ResProvider.TransparentColor.Rgba,
                TextShadowColor = ResProvider.TransparentColor.Rgba,
                ZoomScaleRaster = true,
                TextManualPadding = new[] { 10, 10, 10, 10 },
                Billboard = true
            };

            return labelStyle.ToJson();
        }

        /// <summary>
        /// The outer ring is venetian red in both states; only the inner fill flips from black to
        /// venetian red when selected. The outer size of 14 is larger than the 12 of the 3D
        /// variant, and the style is not billboarded.
        /// </summary>
        public string GetSecurePointStyle(bool selected)
        {
            return new FeaturePointStyle()
            {
                PointOuterColor = ResProvider._venetianRedColor.Rgba,
                PointInnerColor = selected ? ResProvider._venetianRedColor.Rgba : ResProvider.BlackColor.Rgba,
                PointInnerSize = (int) (8f * DisplayScaleFactor),
                PointOuterSize = (int) (14f * DisplayScaleFactor),
                ZoomScalePoint = true
            }.ToJson();
        }
        
        /// <summary>
        /// Measured secure points get a green fill inside a black ring and take no selection flag.
        /// </summary>
        public string GetSecurePointMeasuredStyle()
        {
            return new FeaturePointStyle()
            {
                PointOuterColor = ResProvider.BlackColor.Rgba,
                PointInnerColor = ResProvider._greenColor.Rgba,
                PointInnerSize = (int) (8f * DisplayScaleFactor),
                PointOuterSize = (int) (12f * DisplayScaleFactor),
                ZoomScalePoint = true,
                Billboard = true
            }.ToJson();
        }

        /// <summary>
        /// Billboarded counterpart of GetSecurePointStyle with a 12-pixel outer size.
        /// </summary>
        public string GetSecurePoint3DStyle(bool selected)
        {
            return new FeaturePointStyle()
            {
                PointOuterColor = ResProvider._venetianRedColor.Rgba,
                PointInnerColor = selected ? ResProvider._venetianRedColor.Rgba : ResProvider.BlackColor.Rgba,
                PointInnerSize = (int) (8f * DisplayScaleFactor),
                PointOuterSize = (int) (12f * DisplayScaleFactor),
                ZoomScalePoint = true,
                Billboard = true
            }.ToJson();
        }

        /// <summary>
        /// Produces the same values as GetSecurePointMeasuredStyle.
        /// </summary>
        public string GetSecurePoint3DMeasuredStyle()
        {
            return new FeaturePointStyle()
            {
                PointOuterColor = ResProvider.BlackColor.Rgba,
                PointInnerColor = ResProvider._greenColor.Rgba,
                PointInnerSize = (int) (8f * DisplayScaleFactor),
                PointOuterSize = (int) (12f * DisplayScaleFactor),
                ZoomScalePoint = true,
                Billboard = true
            }.ToJson();
        }
    }
}
