/*
 * Displays a 3D sketch through one Sketch3DCompositeWindow, passes each touch gesture straight to
 * that window, and answers the rendering SDK's two-step style lookup. GetStyleIdCallback turns a
 * feature identifier into a numeric style id, and GetStyleCallback turns that id into JSON from
 * the SketchStyleManager, so the two methods must agree on every id. SetViewModel has to run
 * before any style id is requested, because the lookup reads the sketch layer from the stored view
 * model. Configure gets a composite id from TelrenexService and gives the window its id, position
 * and size before the base configuration runs.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Localization;
using Zalvatia.Framework.Logging;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel.Camera;
using PointF = Android.Graphics.PointF;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class Sketch3DView : MultiCompositeView
    {
        private const string GroundGridTag = "groundgrid";
        private const string OriginTag = "origin";
        private static readonly ILogger ViewLogger = LogManager.GetLogger(typeof(Sketch3DView));

        private readonly Sketch3DCompositeWindow _composite;
        private Sketch3DViewModel _viewModel;

        public Sketch3DView(Context context, IAttributeSet attrs) 
            : base(context, attrs, new SketchStyleManager(new StylePlatformProvider()), ViewLogger)
        {
            // The window starts with id 0 and the view's size at construction time; Configure
            // later replaces the id and overwrites the position, width and height.
            _composite = new Sketch3DCompositeWindow(0, new World2DPoint(), Width, Height, this);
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

        /// <summary>
        /// Tags are matched by substring with the ground grid tested first, so an identifier such
        /// as "groundgrid_origin" gets style 1. Every path returns true. An identifier that matches
        /// no tag and no element gets 2000, the same id the origin tag yields.
        /// </summary>
        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            // Draw ground grid
            if (featureIdentifier.Contains(GroundGridTag))
            {
                styleId = 1;
                return true;
            }
            if (featureIdentifier.Contains(OriginTag))
            {
                styleId = 2000;
                return true;
            }

            DrawingElement? drawingElement = null;
            if (_viewModel.SketchLayer !=null)
            {
                // Element ids are compared exactly and the first match wins; with no sketch layer
                // or no match, drawingElement stays null and falls through to 2000.
                drawingElement = _viewModel.SketchLayer.Elements.FirstOrDefault(drawingElement => drawingElement.Id == featureIdentifier);
            }

            // Point
            if (drawingElement is DrawingSketchPoint3D)
            {
                styleId = 2006;
                return true;
            }

            // Area
            if (drawingElement is DrawingSketchPolygon3D)
            {
                styleId = 2004;
                return true;
            }

            styleId = 2000;
            return true;
        }

        /// <summary>
        /// Ids 1, 2004 and 2006 get their own styles; 2000 and any other id fall to the 3D line
        /// style.
        /// </summary>
        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            if (styleId == 1)
            {
                styleAsJson = SketchStyleManager.GetGroundGridStyle();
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
            else
            {
                styleAsJson = SketchStyleManager.Get3DLineStyle();
            }
        }

        protected override void Initialize()
        {
            foreach (CompositeWindow compositeWindow in CompositeWindows)
            {
                compositeWindow.Initialize();
            }
        }

        /// <summary>
        /// The new id is stored in the window and registered with the view. The window is then set
        /// to fill the view from its top-left corner, and only after that does the base
        /// configuration run.
        /// </summary>
        protected override void Configure()
        {
            var id = TelrenexService.Instance.CreateComposite();
            _composite.UpdateCompositeId(id);
            AddCompositeId(id);

            _composite.ScreenPosition = new World2DPoint(0, 0);
            _composite.Height = Height;
            _composite.Width = Width;

            base.Configure();
        }

        /// <summary>
        /// Stores the view model for the style lookup and gives the window the composite view
        /// model.
        /// </summary>
        public void SetViewModel(Sketch3DViewModel viewModel)
        {
            this._viewModel = viewModel;
            _composite.SetViewModel(viewModel.CompositeViewModel);
        }
    }
}
