/*
 * Hosts one sketch composite window inside a multi-composite Android view, forwards touch gestures
 * to it and answers the two style callbacks used to draw its features. GetStyleIdCallback looks up
 * a feature by identifier and maps its drawing type and selection state to a numeric style id.
 * GetStyleCallback turns such an id back into a JSON style string through SketchStyleManager. The
 * composite window is created in the constructor, receives its view model in SetViewModel and gets
 * its service-side composite id in Configure. SetViewModel has to run before gestures, style
 * callbacks or Initialize reach the view, because each of them dereferences ViewModel.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using System;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchView : MultiCompositeView
    {
        /// <summary>
        ///     Composite window for rendering of the visible sketch content
        /// </summary>
        protected SketchCompositeWindow Composite;

        private static readonly ILogger ViewLogger = LogManager.GetLogger(typeof(SketchView));
        /// <summary>
        /// Null until SetViewModel is called.
        /// </summary>
        protected SketchViewModel ViewModel;

        protected SketchStyleProvider StyleProvider => ViewModel.Model.StyleProvider;

        /// <summary>
        /// A hard cast: the StyleManager given to the base must be a SketchStyleManager, or every
        /// member that reads this property throws InvalidCastException.
        /// </summary>
        private SketchStyleManager SketchStyleManager => (SketchStyleManager)StyleManager;

        public SketchView(Context context, IAttributeSet attrs)
            : base(context, attrs, new SketchStyleManager(new StylePlatformProvider()), ViewLogger)
        {
            // GetCompositeWindow is virtual, so a subclass override runs here before that
            // subclass's own constructor body has run.
            SetupComposite();
        }

        /// <summary>
        /// Lets a subclass supply its own manager, which must still be a SketchStyleManager for the
        /// style callbacks and Initialize to work.
        /// </summary>
        protected SketchView(Context context, IAttributeSet attrs, StyleManager manager)
            : base(context, attrs, manager, ViewLogger)
        {
            SetupComposite();
        }

        /// <summary>
        ///     Returns the composite window
        /// </summary>
        /// <returns>The composite window</returns>
        protected virtual SketchCompositeWindow GetCompositeWindow()
        {
            // Width and Height are read at construction time; Configure later overwrites position,
            // width and height on the window with the view's values at that point.
            return new SketchCompositeWindow(0, new World2DPoint(), Width, Height, this);
        }

        public void SetViewModel(SketchViewModel viewModel)
        {
            ViewModel = viewModel;

            // The window gets only the CompositeViewModel part, so view and window share that
            // sub-model.
            Composite.SetViewModel(ViewModel.CompositeViewModel);
        }

        public override void OnScroll(World2DPoint screenPos, World2DPoint toPosition)
        {
            // Scrolling passes through when no builder is active, or when the active builder
            // allows scrolling; otherwise the scroll is dropped and the sketch stays put while a
            // builder works.
            if (!ViewModel.CompositeViewModel.Controller.SketchDrawController.IsAnyBuilderActive ||
                ViewModel.CompositeViewModel.Controller.SketchDrawController.CanBeScrolled)
            {
                Composite.OnScroll(screenPos, toPosition);
            }
        }

        public override void OnZoomEvent(World2DPoint screenPos, float delta)
        {
            Composite.OnZoomEvent(screenPos, delta);
        }

        public override void OnSingleTapConfirmed(World2DPoint screenPos)
        {
            Composite.OnSingleTapConfirmed(screenPos);
        }

        public override void OnLongPress(World2DPoint screenPos)
        {
            Composite.OnLongPressAction(screenPos);
        }

        public override void OnSingleTapUp(World2DPoint screenPos)
        {
            Composite.OnSingleTapUp(screenPos);
        }

        public override void OnDoubleTap(World2DPoint screenPos)
        {
            Composite.OnDoubleTap(screenPos);
        }

        public override void OnSingleMove(World2DPoint screenPos)
        {
            Composite.OnSingleMove(screenPos);
        }

        public override void OnNoContact(World2DPoint screenPos)
        {
            Composite.OnNoContact(screenPos);
        }

        public override void OnContact(World2DPoint screenPos)
        {
            Composite.OnContact(screenPos);
        }

        /// <summary>
        /// Searches the active builder's elements, then the sketch layer's elements, then the
        /// builder's additional elements, and maps the first match to a style id. An identifier
        /// found nowhere gets 2000 with true; only an exception gives 2000 with false.
        /// </summary>
        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier,
            out int styleId)
        {
            try
            {
                DrawingElement feature = null;
                // A failure here lands in the catch below, and the method returns 2000 with false.
                if (ViewModel.ActiveBuilder.Elements != null)
                {
                    feature = ViewModel.ActiveBuilder.Elements.GetElement(featureIdentifier);
                }

                // The sketch layer is searched only when the builder had no match, so a builder
                // element shadows a layer element with the same identifier.
                if (feature == null && ViewModel.SketchLayer != null)
                {
                    feature = ViewModel.SketchLayer.Elements.GetElement(featureIdentifier);
                }

                if (feature == null)
                {
                    feature = ViewModel.ActiveBuilder.AdditionalElements.GetElement(featureIdentifier);
                }

                // GetStyleCallback has no branch for 2000, so unknown features end up with the
                // default sketch style.
                if (feature == null)
                {
                    styleId = 2000;
                    return true;
                }

                // All casts are made up front, but the branches below are tested in a fixed order
                // and the first non-null one decides; a feature matching several types gets the
                // style of the earliest branch.
                var line = feature as DrawingSketchLine;
                var crosshair = feature as DrawingCrosshairLine;
                var point = feature as DrawingSketchPoint;
                var wallOpeningLine = feature as DrawingSketchWallOpening;
                var wallOpeningSelectionLine = feature as DrawingSelectionLine;
                var wallOpeningSelectionLabel = feature as DrawingSelectionLabel;
                var marker = feature as DrawingSketchMarker;
                var arrowHead = feature as DrawingArrowHead;
                var polygon = feature as DrawingSketchPolygon;
                var polygonArea = feature as DrawingPolygonArea;
                var label = feature as DrawingSketchLabel;
                var measurement = feature as DrawingMeasurementLabel;

                if (line != null)
                {
                    // Selected lines ask the provider for the id of a style whose LineColor is 6;
                    // unselected lines use their own style values as they are.
                    var style = new DrawingSketchLineStyle(line.DrawingSketchLineStyle);
                    if (line.Selected)
                    {
                        style.LineColor = 6;
                    }

                    styleId = StyleProvider.GetLineStyleId(style);
                    return true;
                }

                if (arrowHead != null)
                {
                    // An arrow head takes the style of its owning line with IsLineMeasured set, so
                    // it does not follow the line's selection color.
                    var style = new DrawingSketchLineStyle(arrowHead.Line.DrawingSketchLineStyle);
                    style.IsLineMeasured = true;

                    styleId = StyleProvider.GetLineStyleId(style);

                    return true;
                }

                if (crosshair != null)
                {
                    styleId = 2002;
                    return true;
                }

                if (point != null)
                {
                    // Same pattern as lines: a selected point asks for a style whose PointColor is
                    // 6.
                    var style = new DrawingSketchPointStyle(point.DrawingSketchPointStyle);
                    if (point.Selected)
                    {
                        style.PointColor = 6;
                    }

                    styleId = StyleProvider.GetPointStyleId(style);
                    return true;
                }

                if (polygon != null)
                {
                    // GetStyleCallback resolves 10 to the polygon style.
                    styleId = 10;
                    return true;
                }

                if (wallOpeningLine != null)
                {
                    // 8004 and 8003 resolve to the selected and normal wall-opening styles in
                    // GetStyleCallback.
                    if (wallOpeningLine.Selected)
                    {
                        styleId = 8004;
                    }
                    else
                    {
                        styleId = 8003;
                    }

                    return true;
                }

                if (wallOpeningSelectionLine != null)
                {
                    styleId = 8005;
                    return true;
                }

                if (wallOpeningSelectionLabel != null)
                {
                    styleId = 8006;
                    return true;
                }

                if (marker != null)
                {
                    // 3001 and 3000 resolve to the marker_selected.png and marker.png icons, both
                    // aligned bottom-center.
                    if (marker.Selected)
                    {
                        styleId = 3001;
                    }
                    else
                    {
                        styleId = 3000;
                    }

                    return true;
                }

                if (label != null)
                {
                    // 1999 resolves to the selected label style, 1000 to
                    // GetSketchLabelStyle(false).
                    if (label.Selected)
                    {
                        styleId = 1999;
                    }
                    else
                    {
                        styleId = 1000;
                    }

                    return true;
                }

                // Measurement labels and polygon areas share id 1000 with unselected sketch
                // labels, so all three are drawn with the same label style.
                if (measurement != null || polygonArea != null)
                {
                    styleId = 1000;
                    return true;
                }

                styleId = 2000;
                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            // Reached only after an exception inside the try block, since every path in it
            // returns.
            styleId = 2000;
            return false;
        }

        /// <summary>
        /// Id ranges are tested first, then exact ids; anything unmatched, including 2000, falls to
        /// the default sketch style. For example 5123 is inside 5000 to 5999, so
        /// StyleProvider.GetLineStyle(5123) is serialized as a line style.
        /// </summary>
        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            // For the two range branches the id is handed back to StyleProvider to recover the
            // style object, which SketchStyleManager then serializes.
            if (IsInRange(styleId, 5000, 5999))
            {
                var style = StyleProvider.GetLineStyle((int)styleId);
                styleAsJson = SketchStyleManager.GetLineStyle(style);
                return;
            }

            if (IsInRange(styleId, 6000, 6999))
            {
                var style = StyleProvider.GetPointStyle((int)styleId);
                styleAsJson = SketchStyleManager.GetPointStyle(style);
                return;
            }

            if (styleId == 10)
            {
                styleAsJson = SketchStyleManager.GetPolygonStyle();
                return;
            }

            if (styleId == 3000)
            {
                styleAsJson = SketchStyleManager.GetIconStyle("marker.png", EIconAlignment.BottomCenter);
                return;
            }

            if (styleId == 3001)
            {
                styleAsJson = SketchStyleManager.GetIconStyle("marker_selected.png", EIconAlignment.BottomCenter);
                return;
            }

            if (styleId == 2002)
            {
                styleAsJson = SketchStyleManager.GetCrosshairStyle();
                return;
            }

            if (styleId == 8004)
            {
                styleAsJson = SketchStyleManager.GetSelectedWallOpeningStyle();
                return;
            }

            if (styleId == 8003)
            {
                styleAsJson = SketchStyleManager.GetWallOpeningStyle();
                return;
            }

            if (styleId == 8005)
            {
                styleAsJson = SketchStyleManager.GetWallOpeningSelectionLineStyle();
                return;
            }

            if (styleId == 8006)
            {
                styleAsJson = SketchStyleManager.GetWallOpeningSelectionLabelStyle();
                return;
            }

            if (styleId == 1000)
            {
                styleAsJson = SketchStyleManager.GetSketchLabelStyle(false);
                return;
            }

            if (styleId == 1999)
            {
                styleAsJson = SketchStyleManager.GetSketchLabelSelectedStyle();
                return;
            }

            // Fallback for every id not listed above, such as 2000 or 7000.
            styleAsJson = SketchStyleManager.GetDefaultSketchStyle();
        }

        /// <summary>
        /// Both bounds are inclusive: IsInRange(5999, 5000, 5999) is true, IsInRange(6000, 5000,
        /// 5999) is false. The uint and int operands are compared as long, so a negative start
        /// still compares numerically.
        /// </summary>
        protected bool IsInRange(uint test, int start, int end)
        {
            return test >= start && test <= end;
        }

        private void SetupComposite()
        {
            // The window must exist before it is added, and both happen in the constructor so
            // CompositeWindows already holds it when Initialize iterates the list.
            Composite = GetCompositeWindow();

            CompositeWindows.Add(Composite);
        }

        protected override void Initialize()
        {
            // The font size from the view model is applied to the style manager before any window
            // initializes.
            SketchStyleManager.SetFontSize(ViewModel.FontSize);

            foreach (var window in CompositeWindows)
            {
                window.Initialize();
            }
        }

        protected override void Configure()
        {
            // A new composite id is requested from the TelrenexService singleton on every
            // Configure, given to the window and registered with the base through AddCompositeId.
            var id = TelrenexService.Instance.CreateComposite();
            Composite.UpdateCompositeId(id);
            AddCompositeId(id);
            // The window is pinned to the view's top-left corner and sized to the whole view,
            // replacing the values captured in GetCompositeWindow.
            Composite.ScreenPosition = new World2DPoint(0, 0);
            Composite.Height = Height;
            Composite.Width = Width;

            // Runs after the id and size are set, so the base configures a fully prepared window.
            base.Configure();
        }
    }
}
