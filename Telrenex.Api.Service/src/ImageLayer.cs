/*
 * Mutable holder for an image layer's id, name, priority, width, height and tile size, with no
 * validation.
 */
namespace Telrenex.Api.Service
{
    public class ImageLayer
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Priority { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Tilesize { get; set; }
    }
}
