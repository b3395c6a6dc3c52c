/*
 * Base style provider that serializes map feature styles: a single default style with id 2000,
 * icon styles with an alignment, and a font choice per text size. The constructor captures the
 * provider and its display scale factor once, and every size afterwards is multiplied by that
 * factor. SetFontSize stores a font scale factor that DefaultStyle ignores and that subclasses
 * fold into label sizes. DefaultStyle returns a new object per read, so a subclass can modify the
 * result freely.
 */
using Android.Locations;
using Zalvalix.GarnoRix.Wrapper;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class StyleManager
    {
        /// <summary>
        /// The only id GetStyle resolves, and the id GetStyleId hands out for every feature.
        /// </summary>
        public const int DefaultStyleId = 2000;

        protected const float DefaultLineInnerSize = 1f;
        protected const float DefaultLineOuterSize = 1.5f;
        protected const float DefaultPointInnerSize = 6f;
        protected const float DefaultPointOuterSize = 12f;
        protected const float DefaultPolyOuterSize = 1.5f;
        protected const float DefaultTextPointSize = 25f;
        /// <summary>
        /// Multiplier for label text size; stays 1 until SetFontSize changes it.
        /// </summary>
        protected double _fontScaleFactor = 1d;
        protected readonly float DisplayScaleFactor;
        protected FontSizes _fontSize;
        protected readonly IPlatformResourceStyleProvider ResProvider;

        protected static readonly ILogger Logger = LogManager.LoggerProvider.GetLogger(typeof(StyleManager));

        public StyleManager(IPlatformResourceStyleProvider provider)
        {
            ResProvider = provider;
            // Read once here; a later change on the provider does not reach styles built by this
            // instance.
            DisplayScaleFactor = provider.ProvideDisplayScaleFactor;
        }


        public string GetStyle(uint styleId)
        {
            // Any other id yields an empty string rather than null.
            if (styleId == DefaultStyleId)
                return GetDefaultStyle();

            return string.Empty;
        }

        public bool GetStyleId(int compositeId, int sdklayerId, string featureId, out int styleId)
        {
            // Ignores all three arguments: every feature gets the default style and the lookup
            // always succeeds.
            styleId = DefaultStyleId;
            return true;
        }

        public string GetDefaultStyle()
        {
            return SerializerHelper.Serialize(DefaultStyle);
        }

        public string GetIconStyle(string iconAssetName)
        {
            // Icons anchor at bottom center unless an alignment is given.
            return GetIconStyle(iconAssetName, EIconAlignment.BottomCenter);
        }
        
        public string GetIconStyle(string iconAssetName, EIconAlignment alignment)
        {
            
            // DisplayScaleFactor is truncated before halving: a factor of 2.75 becomes 2, giving
            // bitmap and mesh scales of 1.0.
            var featureStyle = new FeatureIconStyle {ZoomScaleRaster = true, BitmapScale = 0.5*(int) DisplayScaleFactor,  MeshScale = 0.5*(int) DisplayScaleFactor, Icon = "argos://Icons/" + iconAssetName };
            SetAlignment(featureStyle, alignment);
            return SerializerHelper.Serialize(featureStyle);
        }

        private void SetAlignment(FeatureIconStyle style, EIconAlignment alignment)
        {
            switch (alignment)
            {
                case EIconAlignment.TopCenter:
                    style.BitmapXAlign = "hcenter";
                    style.BitmapYAlign = "top";
                    break;
                case EIconAlignment.LeftCenter:
                    style.BitmapXAlign = "left";
                    style.BitmapYAlign = "vcenter";
                    break;
                case EIconAlignment.BottomCenter:
                    style.BitmapXAlign = "hcenter";
                    style.BitmapYAlign = "bottom";
                    break;
                case EIconAlignment.RightCenter:
                    style.BitmapXAlign = "right";
                    style.BitmapYAlign = "vcenter";
                    break;
                // Any alignment not listed above is centered on both axes.
                default:
                    style.BitmapXAlign = "hcenter";
                    style.BitmapYAlign = "vcenter";
                    break;
            }
        }

        public FeatureStyle DefaultStyle
        {
            get
            {
                var featureStyle = new FeatureStyle
                {
                    LineInnerSize = 1f * DisplayScaleFactor,
                    LineOuterSize = 1.5f * DisplayScaleFactor,
                    LineInnercolor = ResProvider.AlrinorRedColor.Rgba,
                    LineOutercolor = ResProvider.CharocalColor.Rgba,
                    PointInnerSize = 6f * DisplayScaleFactor,
                    PointOuterSize = DefaultPointOuterSize * DisplayScaleFactor,
                    PointOuterColor = ResProvider.AlrinorRedColor.Rgba,
                    PointInnerColor = ResProvider.NightRiderColor.Rgba,
                    PolyInnerColor = new[]
                        {ResProvider.WhiteSmokeColor.Red, ResProvider.WhiteSmokeColor.Green, ResProvider.WhiteSmokeColor.Blue, 0.5},
                    PolyOuterColor = ResProvider.BlackColor.Rgba,
                    PolyOuterSize = (int) (1.5f * DisplayScaleFactor),
                    InnerColor = ResProvider.FaluRedColor.Rgba,
                    OuterColor = ResProvider.BlackColor.Rgba,
                    TextPointSize = (int) (DefaultTextPointSize * DisplayScaleFactor),
                    Font = GetFont(FontSizes.Default),
                    TextColor = ResProvider.BlackColor.Rgba,
                    TextBackgroundColor = new[]
                        {ResProvider.DimGreyColor.Red, ResProvider.DimGreyColor.Green, ResProvider.DimGreyColor.Blue, 0.001},
                    TextShadowColor = new[]
                        {ResProvider.NightRiderColor.Red, ResProvider.NightRiderColor.Green, ResProvider.NightRiderColor.Blue, 0.0},

                    ZoomScaleLine = true,
                    ZoomScalePoint = true,
                    ZoomScaleRaster = true,
                    ZoomScalePoly = true,
                    LineMaskSize = 100
                };

                return featureStyle;
            }
        }


        public void SetFontSize(FontSizes size)
        {
            _fontSize = size;
            // _fontSize is stored but not read in this class; only the scale factor feeds into
            // sizes.
            _fontScaleFactor = FontUtility.FontScaleFactor(size);
        }

        protected string GetFont(FontSizes size)
        {
            // Large and Largest switch to the regular weight; every other size, including Default,
            // uses the light weight.
            switch (size)
            {
                case FontSizes.Large:
                case FontSizes.Largest:
                    return "argos://Fonts/Roboto-Regular.ttf";

                default:
                    return "argos://Fonts/Roboto-Light.ttf";
            }
        }
    }
}
