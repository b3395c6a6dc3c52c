/*
 * Pixel width and height of a bitmap, set once in the constructor, used by
 * BitmapHelper.GetScaledSize.
 */
namespace Zalvatia.Framework.Common.Wrappers
{
    public class BitmapSize
    {
        public BitmapSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }
}
