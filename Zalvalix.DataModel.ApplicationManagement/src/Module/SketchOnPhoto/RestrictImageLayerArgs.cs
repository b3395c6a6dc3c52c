/*
 * Read-only settings for limiting an image layer: image width and height plus two independent
 * flags, one that limits the world to the image bounds and one that disables movement on smaller
 * bounds. All four are fixed at construction, and nothing checks the size or sign of the width and
 * height.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchOnPhoto
{
    public class RestrictImageLayerArgs
    {
        private int _imageWIdth;
        private int _imageHeight;
        private bool _limitWorldToImageBounds;
        private bool _disableMovementOnSmallerBounds;

        public int ImageWidth
        {
            get { return _imageWIdth; }
        }

        public int ImageHeight
        {
            get { return _imageHeight; }
        }

        public bool LimitWorldToImageBounds
        {
            get { return _limitWorldToImageBounds; }
        }

        public bool DisableMovementOnSmallerBounds
        {
            get { return _disableMovementOnSmallerBounds; }
        }

        public RestrictImageLayerArgs(int imageWidth, int imageHeight, bool limitWorldToImageBounds, bool disableMovementOnSmallerBounds)
        {
            _imageWIdth = imageWidth;
            _imageHeight = imageHeight;
            _limitWorldToImageBounds = limitWorldToImageBounds;
            _disableMovementOnSmallerBounds = disableMovementOnSmallerBounds;
        }
    }
}
