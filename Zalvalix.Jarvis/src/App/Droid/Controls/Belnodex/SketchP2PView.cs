/*
 * Displays a 2D point-to-point sketch through one SketchP2PCompositeWindow and answers the
 * rendering SDK's style callbacks for it. GetStyleIdCallback finds the feature's element in the
 * view model's sketch layer and picks a numeric id from its type and from the P2P controller's
 * relocation state. GetStyleCallback maps that id to JSON from the SketchStyleManager.
 * SetViewModel must run before Initialize and before any style lookup, since both dereference the
 * stored view model. Configure creates and registers the composite id, sizes the window to the
 * view and configures each window directly. Only scroll, zoom, single tap, double tap and
 * no-contact are overridden here to reach the window.
 */
using System.Linq;
using Android.Content;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchP2PView : MultiCompositeView
    {
        private readonly SketchP2PCompositeWindow _composite;

        private static readonly ILogger ViewLogger = LogManager.GetLogger(typeof(SketchP2PView));

        private SketchP2PViewModel _viewModel;

        public SketchP2PView(Context context, IAttributeSet attrs) : base(context, attrs, new SketchStyleManager(new StylePlatformProvider()), ViewLogger)
        {
            // The window starts with id 0 and the view's size at construction time; Configure
            // replaces both.
            _composite = new SketchP2PCompositeWindow(0, new World2DPoint(), this.Width, this.Height, this);
            CompositeWindows.Add(_composite);
        }

        private SketchStyleManager SketchStyleManager => (SketchStyleManager)StyleManager;

        /// <summary>
        /// Stores the view model for the style lookup and font size, and gives the window its
        /// composite view model.
        /// </summary>
        public void SetViewModel(SketchP2PViewModel viewModel)
        {
            this._viewModel = viewModel;
            _composite.SetViewModel(viewModel.CompositeViewModel);
        }

        protected override void Initialize()
        {
            // The font size is set before any composite window initializes.
            SketchStyleManager.SetFontSize(_viewModel.FontSize);
            foreach (CompositeWindow compositeWindow in CompositeWindows)
            {
                compositeWindow.Initialize();
            }
        }

        /// <summary>
        /// The id is created, stored and registered, and the window is sized to the view, all
        /// before the loop. Each window is therefore configured and placed with its final id and
        /// size.
        /// </summary>
        protected override void Configure()
        {
            var id = TelrenexService.Instance.CreateComposite();
            _composite.UpdateCompositeId(id);
            AddCompositeId(id);
            _composite.ScreenPosition = new World2DPoint(0, 0);
            _composite.Height = Height;
            _composite.Width = Width;

            foreach (CompositeWindow compositeWindow in CompositeWindows)
            {
                compositeWindow.Configure();
                SetCompositeWindow(compositeWindow.Id, compositeWindow.ScreenPosition, Width, Height);
            }
            SetCompositeWindow(-1, new World2DPoint(), Width, Height);
        }

        /// <summary>
        /// There is no tag test here. Every feature is resolved through the sketch layer by exact
        /// id, with the first match winning. A missing layer, an id with no element, or any element
        /// type not handled below gives 2000.
        /// </summary>
        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            DrawingElement drawingElement = null;
            if (_viewModel.SketchLayer != null)
            {
                drawingElement = _viewModel.SketchLayer.Elements.FirstOrDefault(drawingElement => drawingElement.Id == featureIdentifier);
            }

            // Being measured wins over being the current relocation point, so a point that is both
            // gets 2015. While the relocation function is not selected, every secure point gets
            // 2014.
            if (drawingElement is DrawingSecurePoint securePoint)
            {
                if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsMeasured(securePoint.SketchPoint))
                {
                    styleId = 2015;
                }
                else if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsCurrentRelocationPoint(securePoint.SketchPoint))
                {
                    styleId = 2016;
                }
                else 
                {
                    styleId = 2014;
                }
                return true;
            }

            // A label is highlighted with 2018 only while relocation is selected and its secure
            // point is the current relocation point.
            if (drawingElement is DrawingSecurePointLabel securePointLabel)
            {
                if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsCurrentRelocationPoint(securePointLabel.SecurePoint.SketchPoint))
                {
                    styleId = 2018;
                }
                else 
                {
                    styleId = 2017;
                }
                return true;
            }

            // Measurement labels get 1000, which resolves to the same unhighlighted label style as
            // 2017.
            if (drawingElement is DrawingMeasurementLabel)
            {
                styleId = 1000;
                return true;
            }
                    
            styleId = 2000;
            return true;
        }

        /// <summary>
        /// 2014 and 2016 are the secure point style without and with highlighting, and 2015 is the
        /// measured style. Ids with no branch, including 2000, take the default style.
        /// </summary>
        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            if (styleId == 2014)
            {
                styleAsJson = SketchStyleManager.GetSecurePointStyle(false);
            }
            else if (styleId == 2016)
            {
                styleAsJson = SketchStyleManager.GetSecurePointStyle(true);
            }
            else if (styleId == 2015)
            {
                styleAsJson = SketchStyleManager.GetSecurePointMeasuredStyle();
            }
            else if (styleId == 2017)
            {
                styleAsJson = SketchStyleManager.GetSketchLabelStyle(false);
            }
            else if (styleId == 2018)
            {
                styleAsJson = SketchStyleManager.GetSketchLabelStyle(true);
            }
            else if (styleId == 1000)
            {
                styleAsJson = SketchStyleManager.GetSketchLabelStyle(false);
            }
            else
            {
                styleAsJson = SketchStyleManager.GetDefaultStyle();
            }
        }

        public override void OnScroll(World2DPoint screenPos, World2DPoint toPosition)
        {
            _composite.OnScroll(screenPos, toPosition);
        }

        public override void OnZoomEvent(World2DPoint screenPos, float delta)
        {
            _composite.OnZoomEvent(screenPos, delta);
        }

        /// <summary>
        /// This forwards to the window's OnSingleTapConfirmed, which keeps a confirmed single tap
        /// apart from the double tap forwarded below.
        /// </summary>
        public override void OnSingleTapConfirmed(World2DPoint screenPos)
        {
            _composite.OnSingleTapConfirmed(screenPos);
        }

        public override void OnDoubleTap(World2DPoint screenPos)
        {
            _composite.OnDoubleTap(screenPos);
        }

        public override void OnNoContact(World2DPoint screenPos)
        {
            _composite.OnNoContact(screenPos);
        }
    }
}
