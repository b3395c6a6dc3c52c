/*
 * Image with a width, a height and int pixel data. The array is kept as given, not copied, and its
 * length is not checked against width times height.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class DistoCoreImage
    {
        private readonly int _width;
        private readonly int _height;
        private readonly int[] _data;

        public DistoCoreImage(int width, int height, int[] data)
        {
            _width = width;
            _height = height;
            _data = data;
        }

        public int Width { get { return _width; } }
        public int Height { get { return _height; } }
        public int[] Data { get { return _data; } }
    }
}
