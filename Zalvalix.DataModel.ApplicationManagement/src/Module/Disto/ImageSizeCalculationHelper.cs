using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.DataModel.ApplicationManagement.Module.Disto
{
    public class ImageSizeCalculationHelper
    {
        /// <summary>
        /// Crop size in pixels; every start and crosshair value assumes these two values.
        /// </summary>
        private int width = 960;
        private int height = 960;

        private double _startX;
        private double _startY;
        private double _crosshairX;
        private double _crosshairY;

        public double StartX
        {
            get { return _startX; }
        }

        public double StartY
        {
            get { return _startY; }
        }

        public double CrosshairX
        {
            get { return _crosshairX; }
        }

        public double CrosshairY
        {
            get { return _crosshairY; }
        }

        /// <summary>
        /// Positions a fixed 960 by 960 crop so that it is shifted against the laser offset, then
        /// clamps it into the image while moving the crosshair by the same amount, so the crosshair
        /// keeps pointing at the same image pixel.
        /// </summary>
        public void CalculateStartValues(LaserOffset offset, int imageWidth, int imageHeight)
        {
            //we have an image with a given size (imageWidth, imageHeight)
            //we want to crop a rectangle in the middle of the image
            // with a size (width, height)
            var halfX = (imageWidth-width)/2.0;
            var halfY = (imageHeight-height)/2.0;

            //we move the starting point of the cropping-rectangle in the opposite direction of the offset
            //so the difference vector will be added to the optimal crosshair position
            _startX = halfX-offset.X;
            _startY = halfY-offset.Y;
            //the resulting crosshair position is now the middle of the cropping rectangle
            _crosshairX = width/2.0;
            _crosshairY = height/2.0;
            //but now the cropping rectangle may be partly or completely outside of the image
            
            if (_startX<0)
            {
                //how far is the cropping startpoint left outside the image?
                var diffX = -_startX;
                // Continuing the example, startX goes from -40 to 0 and crosshairX from 480 to
                // 440, still the same image pixel.
                _startX+=diffX;
                //how to compensate: move it to the right!
                _crosshairX-=diffX;
            }
            // The left and right checks are applied one after the other, so if the image is
            // narrower than 960 both run and the crop ends up starting left of zero.
            if (_startX+width>imageWidth)
            {
                //how far is the cropping rect right outside the image?
                var diffX = _startX+width-imageWidth;
                _startX-=diffX;
                //how to compensate: move it to the left!
                _crosshairX+=diffX;
            }
            // Vertical clamping mirrors the horizontal case and is independent of it.
            if (_startY<0)
            {
                //how far is the cropping startpoint outside the image?
                var diffY = -_startY;
                _startY+=diffY;
                //how to compensate: move it to the bottom!
                _crosshairY-=diffY;
            }
            if (_startY+height>imageHeight)
            {
                //how far is the cropping rect outside the image?
                var diffY = _startY+height-imageHeight;
                _startY-=diffY;
                //how to compensate: move it to the top!
                _crosshairY+=diffY;
            }

        }
    }
}
