/*
 * Sits between a point-to-point sketch page and its map window. It holds the drawing layer, the
 * view area and the P2P controller that the window reads. It raises DataChanged, to which the
 * window subscribes to re-fit the zoom, and ElementTapped when a tap resolves to a sketch point.
 * Screen-space questions are forwarded to the parent view-model, and taps are routed either to the
 * controller's draw logic or into a tapped-point notification.
 */
using System;
using System.Linq;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchP2PCompositeViewModel : CompositeViewModel
    {
        private readonly DrawingSketchLayer _sketchLayer;
        private readonly ViewArea _viewArea;
        private readonly SketchP2PViewModel _parent;
        private readonly IP2PController _p2PController;
        private Zalvalix.Service.AppController.Modules.SketchAndDoc.MapHandler _mapHandler;
        
        public event EventHandler<DrawingSketchPoint> ElementTapped;
        public event EventHandler DataChanged;

        public SketchP2PCompositeViewModel(DrawingSketchLayer sketchLayer, ViewArea viewArea,
            SketchP2PViewModel parent, Zalvalix.Service.AppController.Modules.SketchAndDoc.MapHandler mapHandler, IP2PController p2PController)
        {
            _sketchLayer = sketchLayer;
            _viewArea = viewArea;
            _parent = parent;
            _mapHandler = mapHandler;
            _p2PController = p2PController;
        }   

        /// <summary>
        /// Write-only; it forwards to the map handler. The window sets its snapshot handler on
        /// resume and null on pause.
        /// </summary>
        public Telrenex.Api.Service.IMapSnapshotHandler MapSnapshotHandler
        {
            set
            {
                _mapHandler.SnapshotHandler = value;
            }
        }
        
        public DrawingSketchLayer SketchLayer
        {
            get { return _sketchLayer; }
        }

        public ViewArea ViewArea
        {
            get { return _viewArea; }
        }

        public IP2PController P2PController
        {
            get { return _p2PController; }
        }

        /// <summary>
        /// Public entry that raises DataChanged. The subscribed window reacts with a zoom-to-fit.
        /// </summary>
        public void HandleDataChanged()
        {
            NotifyDataChanged();
        }

        /// <summary>
        /// Raised with null when a tap hit no sketch point, so listeners can clear a selection.
        /// </summary>
        public void NotifyElementTapped(DrawingSketchPoint sketchPoint)
        {
            if (null != ElementTapped)
            {
                ElementTapped(this, sketchPoint);
            }
        }

        private void NotifyDataChanged()
        {
            if (null != DataChanged)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The parent reports how much of the screen its overlays cover. The window uses this to
        /// shrink the usable map area.
        /// </summary>
        public double GetUnusableScreenWidth()
        {
            return _parent.GetUnuseableScreenWidth();
        }

        public double GetUnusableScreenHeight()
        {
            return _parent.GetUnuseableScreenHeight();
        }
        
        /// <summary>
        /// In relocation mode the tap goes to the draw controller unchanged. Otherwise the tapped
        /// element ids are narrowed to sketch points, and only the first one is reported.
        /// </summary>
        public void OnSingleTap(string[] elements, World2DPoint position)
        {
            if (_p2PController.RelocationFunctionSelected)
            {
                _p2PController.DrawController.OnSingleTap(elements, position);
            }
            else
            {
                var elementCollection = new Telrenex.Api.Service.ElementCollection(_sketchLayer.Elements.GetElements(elements));
                var sketchPoints = elementCollection.GetElements<DrawingSketchPoint>();

                if (sketchPoints.Any())
                {
                    NotifyElementTapped(sketchPoints[0]);
                }
                else
                {
                    NotifyElementTapped(null);
                }
            }
        }
    }
}
