/*
 * A drawable label tied to one DrawingSceneLine; the layer reads Line.SceneLine through it to
 * decide whether the label is shown.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingSceneLineLabel : DrawingElement
    {
        private readonly DrawingSceneLine _line;

        public DrawingSceneLineLabel(DrawingSceneLine line, string id)
        {
            _line = line;
            Id = id;
        }

        public DrawingSceneLine Line => _line;
    }
}
