/*
 * Groups two image layers and two ambiguous-point crosshair layers, labelled first and second, so
 * a pair of points can be shown side by side. Update takes two picture points, flips them into
 * scene coordinates through CoordinateConverter and moves each crosshair layer, which then
 * notifies its own listeners. The conversion reads the converter's shared image height, so that
 * height must be set before Update is called. The image layers are only created and exposed here;
 * nothing in this class writes to them.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingAmbiguousPointModel
    {
        private readonly DrawingImageLayer _firstAmbiguousPointImage;
        private readonly DrawingImageLayer _secondAmbiguousPointImage;
        private readonly DrawingAmbiguousPointLayer _firstAmbiguousDrawingLayer;
        private readonly DrawingAmbiguousPointLayer _secondAmbiguousDrawingLayer;

        public DrawingAmbiguousPointModel()
        {
            _firstAmbiguousPointImage = new DrawingImageLayer();
            _secondAmbiguousPointImage = new DrawingImageLayer();
            // The "first" and "second" prefixes give the two crosshairs distinct ids.
            _firstAmbiguousDrawingLayer = new DrawingAmbiguousPointLayer("first");
            _secondAmbiguousDrawingLayer = new DrawingAmbiguousPointLayer("second");
        }

        public DrawingImageLayer FirstAmbiguousPointImage
        {
            get { return _firstAmbiguousPointImage; }
        }

        public DrawingImageLayer SecondAmbiguousPointImage
        {
            get { return _secondAmbiguousPointImage; }
        }

        public DrawingAmbiguousPointLayer FirstAmbiguousDrawingLayer
        {
            get { return _firstAmbiguousDrawingLayer; }
        }

        public DrawingAmbiguousPointLayer SecondAmbiguousDrawingLayer
        {
            get { return _secondAmbiguousDrawingLayer; }
        }

        public void Update(PicturePoint firstLayerPicturePoint, PicturePoint secondLayerPicturePoint)
        {
            // Only Position of each converted point is used; the metadata copied by the converter
            // is dropped.
            var firstDrawingScenePoint = CoordinateConverter.Convert(firstLayerPicturePoint);
            var secondDrawingScenePoint = CoordinateConverter.Convert(secondLayerPicturePoint);

            FirstAmbiguousDrawingLayer.Update(firstDrawingScenePoint.Position);
            SecondAmbiguousDrawingLayer.Update(secondDrawingScenePoint.Position);
        }
    }
}
