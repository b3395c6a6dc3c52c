/*
 * Displays a 3D point-to-point measurement sketch through one SketchP2PMeasure3DCompositeWindow
 * and forwards each gesture to that window, two-finger drags included. Styling runs in two steps.
 * GetStyleIdCallback maps a feature identifier to a numeric id using identifier tags, the
 * element's type in the view model's sketch layer and the P2P controller's relocation state.
 * GetStyleCallback then turns that id into JSON from the SketchStyleManager. SetViewModel must run
 * before Initialize and before any style lookup, since both read the stored view model. Configure
 * creates the composite id, sizes the window to the view, and then configures and places every
 * composite window itself instead of calling the base configuration.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Localization;
using Zalvatia.Framework.Logging;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchP2PMeasure3DView : MultiCompositeView
    {
        private const string GroundGridTag = "groundgrid";
        private const string OriginTag = "origin";
        private static readonly ILogger ViewLogger = LogManager.GetLogger(typeof(SketchP2PMeasure3DView));

        private readonly SketchP2PMeasure3DCompositeWindow _composite;
        private SketchP2PMeasure3DViewModel _viewModel;

        public SketchP2PMeasure3DView(Context context, IAttributeSet attrs) : base(context, attrs, new SketchStyleManager(new StylePlatformProvider()), ViewLogger)
        {
            // The window starts with id 0 and the view's size at construction time; Configure
            // replaces both.
            _composite = new SketchP2PMeasure3DCompositeWindow(0, new World2DPoint(), this.Width, this.Height, this);
            CompositeWindows.Add(_composite);
        }

        /// <summary>
        /// The cast holds because the constructor passes a SketchStyleManager to the base class.
        /// </summary>
        private SketchStyleManager SketchStyleManager => (SketchStyleManager)StyleManager;

        public PerspectiveCameraModel Camera => _composite.PerspectiveCamera;

        public override void OnScroll(World2DPoint screenPos, World2DPoint toPosition)
        {
            _composite.OnScroll(screenPos, toPosition);
        }

        public override void OnZoomEvent(World2DPoint screenPos, float delta)
        {
            _composite.OnZoomEvent(screenPos, delta);
        }

        public override void OnSingleTapConfirmed(World2DPoint screenPos)
        {
            _composite.OnSingleTap(screenPos);
        }

        public override void OnSingleMove(World2DPoint screenPos)
        {
            _composite.OnSingleMove(screenPos);
        }

        public override void OnNoContact(World2DPoint screenPos)
        {
            _composite.OnNoContact(screenPos);
        }

        public override void OnContact(World2DPoint screenPos)
        {
            _composite.OnContact(screenPos);
        }

        public override void OnRotate(World2DPoint pos, double delta)
        {
            _composite.OnRotate(pos, delta);
        }

        public override void OnTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos)
        {
            _composite.OnTwoFingerDrag(deltaX, deltaY, pos);
        }

        /// <summary>
        /// The origin tag is tested before the ground grid tag, so an identifier containing both,
        /// such as "origin_groundgrid", gets 8001. Every path returns true. Anything unmatched,
        /// including an identifier with no element in the sketch layer, gets 2000.
        /// </summary>
        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            if (featureIdentifier.Contains(OriginTag))
            {
                styleId = 8001;
                return true;
            }

            // Draw ground grid
            if (featureIdentifier.Contains(GroundGridTag))
            {
                styleId = 1;
                return true;
            }

            DrawingElement drawingElement = null;
            if (_viewModel.SketchLayer !=null)
            {
                // Ids are compared exactly and the first match wins; the result stays null when
                // the layer is missing or nothing matches.
                drawingElement = _viewModel.SketchLayer.Elements.FirstOrDefault(drawingElement => drawingElement.Id == featureIdentifier);
            }
            if (drawingElement is DrawingSketchPoint3D)
            {
                styleId = 2006;
                return true;
            }

            if (drawingElement is DrawingSketchLine3D)
            {
                styleId = 2005; 
                return true;
            }

            if (drawingElement is DrawingSketchPolygon3D)
            {
                styleId = 2004; 
                return true;
            }

            // Polygon areas and line measurement labels share id 1000, which resolves to the
            // unhighlighted 3D label style.
            if (drawingElement is DrawingPolygonArea3D)
            {
                styleId = 1000;
                return true;
            }

            if (drawingElement is DrawingLineMeasurementLabel3D)
            {
                styleId = 1000;
                return true;
            }

            // Being measured wins over being the current relocation point, so a point that is both
            // gets 2010. While the relocation function is not selected, every secure point gets
            // 2009.
            if (drawingElement is DrawingSecurePoint3D securePoint3D)
            {
                if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsMeasured(securePoint3D.SketchPoint))
                {
                    styleId = 2010;
                }
                else if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsCurrentRelocationPoint(securePoint3D.SketchPoint))
                {
                    styleId = 2011;
                }
                else 
                {
                    styleId = 2009;
                }
                return true;
            }

            // A label gets the highlighted id 2013 only while relocation is selected and its
            // secure point is the current relocation point. Whether the point is measured does not
            // change the label.
            if (drawingElement is DrawingSecurePointLabel3D securePointLabel3D)
            {
                if (_viewModel.CompositeViewModel.P2PController.RelocationFunctionSelected && _viewModel.CompositeViewModel.P2PController.IsCurrentRelocationPoint(securePointLabel3D.SecurePoint3D.SketchPoint))
                {
                    styleId = 2013;
                }
                else 
                {
                    styleId = 2012;
                }
                return true;
            }

            styleId = 2000;
            return true;
        }

        /// <summary>
        /// 2009 and 2011 are the secure point style without and with highlighting, and 2012 and
        /// 2013 are the same pair for labels. 2012 and 1000 resolve to the same label style.
        /// Unknown ids, including the default 2000, fall to the 3D line style.
        /// </summary>
        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            if (styleId == 1)
            {
                styleAsJson = SketchStyleManager.GetGroundGridStyle();
            }
            else if (styleId == 8001)
            {
                styleAsJson = SketchStyleManager.GetOriginCrossStyle();
            }
            else if (styleId == 2006)
            {
                styleAsJson = SketchStyleManager.Get3DPointStyle(); 
            }
            else if (styleId == 2005)
            {
                styleAsJson = SketchStyleManager.Get3DLineStyle();
            }
            else if (styleId == 2004)
            {
                styleAsJson = SketchStyleManager.GetPolygon3DAreaStyle();
            }
            else if (styleId == 1000)
            {
                styleAsJson = SketchStyleManager.GetSketch3DLabelStyle(false);
            }
            else if (styleId == 2009)
            {
                styleAsJson = SketchStyleManager.GetSecurePoint3DStyle(false);
            }
            else if (styleId == 2010)
            {
                styleAsJson = SketchStyleManager.GetSecurePoint3DMeasuredStyle();
            }
            else if (styleId == 2011)
            {
                styleAsJson = SketchStyleManager.GetSecurePoint3DStyle(true);
            }
            else if (styleId == 2012)
            {
                styleAsJson = SketchStyleManager.GetSketch3DLabelStyle(false);
            }
            else if (styleId == 2013)
            {
                styleAsJson = SketchStyleManager.GetSketch3DLabelStyle(true);
            }
            else
            {
                styleAsJson = SketchStyleManager.Get3DLineStyle();
            }
        }

        protected override void Initialize()
        {
            // This needs SetViewModel to have run first. The font size reaches the style manager
            // before any composite window initializes.
            SketchStyleManager.SetFontSize(_viewModel.FontSize);
            foreach (CompositeWindow compositeWindow in CompositeWindows)
            {
                compositeWindow.Initialize();
            }
        }

        /// <summary>
        /// The id is created, stored in the window and registered, and the window is sized to the
        /// view, all before the loop. Each window is therefore configured and placed with its final
        /// id, position and size.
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
        /// Stores the view model for style lookup and font size, and gives the window the composite
        /// view model.
        /// </summary>
        public void SetViewModel(SketchP2PMeasure3DViewModel viewModel)
        {
            this._viewModel = viewModel;
            _composite.SetViewModel(viewModel.CompositeViewModel);
        }
    }
}
