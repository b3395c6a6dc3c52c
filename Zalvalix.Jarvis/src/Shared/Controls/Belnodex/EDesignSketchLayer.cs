using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    /// <summary>
    /// Layer ids of the design sketch model.
    /// </summary>
    public static class EDesignSketchLayer
    {
        public const int Sketch = DrawingSketchLayer.LineLayerId;
    }
}
