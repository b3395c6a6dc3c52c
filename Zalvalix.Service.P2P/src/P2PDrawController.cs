/*
 * Turns single taps on the dynamic drawing layer into secure-point selections for relocation.
 * UpdateDrawingModel must be called before OnSingleTap, because the layer is read from the stored
 * model. Taps act only while relocation is selected in the P2P controller. The sketch type decides
 * whether 3D or 2D secure-point elements are searched, and a tapped point wins over a tapped
 * label.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Relocation;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using System.Linq;
using Zalvalix.Utilities.Geometry.ExtensionMethods;

namespace Zalvalix.Service.P2P
{
    public class P2PDrawController
    {
        private readonly P2PController _p2PController;
        private readonly RelocationController _relocationController;
        private DrawingSketchModel _drawingModel;

        public P2PDrawController(P2PController p2PController, RelocationController relocationController)
        {
            _p2PController = p2PController;
            _relocationController = relocationController;
        }

        /// <summary>
        /// Read from the current model on each access.
        /// </summary>
        private DrawingSketchLayer DrawingSketchLayer => _drawingModel.GetLayer((int) DrawingLayerEnum.Dynamic);

        public void UpdateDrawingModel(DrawingSketchModel model)
        {
            _drawingModel = model;
        }

        public void OnSingleTap(string[] elements, World2DPoint position)
        {
            // Tapped element ids are resolved against the dynamic layer only.
            var drawingElements = DrawingSketchLayer.Elements.GetElements(elements);
            var elementCollection = new ElementCollection(drawingElements);

            if (_p2PController.RelocationFunctionSelected)
            {
                // Sketch types other than the three below ignore the tap.
                switch (_p2PController.CurrentSketchType)
                {
                    // Existing points use 3D elements; a label leads through SecurePoint3D to the
                    // same sketch point its point would give.
                    case SketchType.ExistingPoints:
                        var points = elementCollection.GetElements<DrawingSecurePoint3D>();
                        var securePointLabels = elementCollection.GetElements<DrawingSecurePointLabel3D>();
                        var clickedPoint = points.FirstOrDefault();
                        var clickedLabel = securePointLabels.FirstOrDefault();
                        if (clickedPoint != null)
                        {
                            _relocationController.SelectSecurePoint(clickedPoint.SketchPoint);
                        }
                        else if (clickedLabel != null)
                        {
                            _relocationController.SelectSecurePoint(clickedLabel.SecurePoint3D.SketchPoint);
                        }
                        break;
                    // Relocation and secure station share the 2D element lookup.
                    case SketchType.Relocation:
                    case SketchType.SecureStation:
                        var points2D = elementCollection.GetElements<DrawingSecurePoint>();
                        var securePointLabels2D = elementCollection.GetElements<DrawingSecurePointLabel>();
                        var clickedPoint2D = points2D.FirstOrDefault();
                        var clickedLabel2D = securePointLabels2D.FirstOrDefault();
                        if (clickedPoint2D != null)
                        {
                            _relocationController.SelectSecurePoint(clickedPoint2D.SketchPoint);
                        }
                        else if (clickedLabel2D != null)
                        {
                            _relocationController.SelectSecurePoint(clickedLabel2D.SecurePoint.SketchPoint);
                        }
                        break;
                }
            }
        }

    }
}
