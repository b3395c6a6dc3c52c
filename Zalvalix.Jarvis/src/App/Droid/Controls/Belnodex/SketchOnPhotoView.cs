/*
 * Draws a sketch over a photo and maps each feature the rendering SDK draws to a style.
 * GetStyleIdCallback first catches label features by identifier substring. It then looks the
 * identifier up in the active builder's elements, the line layer and the builder's additional
 * elements, in that order, and turns the element it finds into a numeric id. GetStyleCallback
 * later converts that id into JSON from the SketchOnPhotoStyleManager. Points and lines get ids
 * issued by the shared StyleProvider, which GetStyleCallback resolves back into their style
 * objects, while other element kinds use fixed ids. Initialize pushes the view model's font size
 * into the style manager before it initializes the composite windows.
 */
using System;
using Android.Content;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Logging;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchOnPhotoView : JarvisSketchView
    {
        private const string LineLabelSuffix = "linelabel";
        private const string LabelSuffix = "label";
        private const string LblSuffix = "lbl";
        private const string LblAreaSuffix = "poly0_area0";

        /// <summary>
        /// The cast holds because the constructor passes a SketchOnPhotoStyleManager to the base
        /// class.
        /// </summary>
        private SketchOnPhotoStyleManager SketchOnPhotoStyleManager => (SketchOnPhotoStyleManager)StyleManager;

        public SketchOnPhotoView(Context context, IAttributeSet attrs) : base(context, attrs, new SketchOnPhotoStyleManager(new StylePlatformProvider()))
        {
        }

        /// <summary>
        /// Every path returns true. Any exception, for example from a null active builder, is
        /// logged and answered with the default id 2000. For example, "a_linelabel" matches the
        /// first test and gets 1000 without any element lookup.
        /// </summary>
        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            try
            {
                if (featureIdentifier.Contains(LineLabelSuffix)
                    || featureIdentifier.Contains(LblSuffix)
                    || featureIdentifier.Contains(LblAreaSuffix))
                {
                    styleId = 1000;
                    return true;
                }

                // A failure here ends in the catch below with style 2000.
                var element = ViewModel.ActiveBuilder.Elements?.GetElement(featureIdentifier);
                // builderElement stays true only when the element came from the active builder's
                // own elements; both fallbacks clear it.
                bool builderElement = true;
                if (element == null && ViewModel.LineLayer != null)
                {
                    element = ViewModel.LineLayer.Elements.GetElement(featureIdentifier);
                    builderElement = false;
                }
                if (element == null)
                {
                    // This fallback is reached when neither the builder nor the line layer
                    // returned the element, including when the line layer is null.
                    element = ViewModel.ActiveBuilder.AdditionalElements.GetElement(featureIdentifier);
                    builderElement = false;
                }

                if (element is DrawingSketchLabel label)
                {
                    // Selected labels use 1999, which GetStyleCallback maps to the selected label
                    // style; other labels share 1000 with the labels matched by identifier.
                    styleId = label.Selected ? 1999 : 1000;
                    return true;
                }

                styleId = GetStyleId(element, builderElement);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to get style id", e);
            }
            styleId = 2000;
            return true;
        }

        /// <summary>
        /// A null element matches none of the type tests and gets 2000. Point and line styles are
        /// rebuilt with the element's Selected flag before StyleProvider issues an id, so the id
        /// carries the selection state that GetStyleCallback reads back from it.
        /// </summary>
        private int GetStyleId(DrawingElement element, bool builderElement)
        {
            if (element is DrawingSketchPoint point)
            {
                var pointStyle = new DrawingSketchPointStyle(point.DrawingSketchPointStyle);
                pointStyle.IsPointSelected = point.Selected;
                return StyleProvider.GetPointStyleId(pointStyle);
            }
            if (element is DrawingSketchLine line)
            {
                var lineStyle = new DrawingSketchLineStyle(line.DrawingSketchLineStyle);
                lineStyle.IsLineSelected = line.Selected;
                return StyleProvider.GetLineStyleId(lineStyle);
            }
            if (element is DrawingMeasurementLabel)
            {
                return 2008;
            }
            if (element is DrawingSketchPolygon || element is DrawingPolygonArea)
            {
                return 2007;
            }
            if (element is DrawingSketchMarker marker)
            {
                if (marker.Selected)
                {
                    return 3001;
                }
                return 3000;
            }
            return 2000;
        }

        /// <summary>
        /// Ids handled by the 6000 to 6999 range check are resolved through StyleProvider as point
        /// styles, and those in the 5000 to 5999 check as line styles. A selected point or line
        /// takes the fixed selected style and ignores its other attributes. Ids with no branch
        /// here, such as 2008 and 2000, take the default style.
        /// </summary>
        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            if (IsInRange(styleId, 6000, 6999))
            {
                DrawingSketchPointStyle pointStyle = StyleProvider.GetPointStyle((int)styleId);
                if (pointStyle.IsPointSelected)
                {
                    styleAsJson = SketchOnPhotoStyleManager.GetSelectedPointStyle();
                }
                else
                {
                    styleAsJson = SketchOnPhotoStyleManager.GetPointStyle(pointStyle);
                }
            }
            else if (IsInRange(styleId, 5000, 5999))
            {
                DrawingSketchLineStyle lineStyle = StyleProvider.GetLineStyle((int)styleId);
                if (lineStyle.IsLineSelected)
                {
                    styleAsJson = SketchOnPhotoStyleManager.GetSelectedLineStyle();
                }
                else
                {
                    styleAsJson = SketchOnPhotoStyleManager.GetLineStyle(lineStyle);
                }

            }
            else if (styleId == 1000)
            {
                styleAsJson = SketchOnPhotoStyleManager.GetSketchLabelStyle();
            }
            else if (styleId == 1999)
            {
                styleAsJson = SketchOnPhotoStyleManager.GetSketchLabelSelectedStyle();
            }
            else if (styleId == 2007)
            {
                styleAsJson = SketchOnPhotoStyleManager.GetPolyStyle();
            }
            else if (styleId == 3000)
            {
                // Markers are drawn as a centred icon, with a separate image while selected.
                styleAsJson = StyleManager.GetIconStyle("marker.png", EIconAlignment.Center);
            }
            else if (styleId == 3001)
            {
                styleAsJson = StyleManager.GetIconStyle("marker_selected.png", EIconAlignment.Center);
            }
            else
            {
                styleAsJson = SketchOnPhotoStyleManager.GetDefaultStyle();
            }
        }

        /// <summary>
        /// The font size is set before any composite window initializes, so the style manager
        /// already holds it when initialization starts.
        /// </summary>
        protected override void Initialize()
        {
            SketchOnPhotoStyleManager.SetFontSize(ViewModel.FontSize);
            foreach (CompositeWindow compositeWindow in CompositeWindows)
            {
                compositeWindow.Initialize();
            }
        }
    }
}
