/*
 * Builds the excavation volume label from a volume, an outline of vertices and an Id derived from
 * the excavation's id. The values have private setters, so they are fixed once the constructor
 * runs.
 */
using Zalvalix.Core.DistoMath;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents the excavation volume label
    /// </summary>
    public class DrawingExcavationVolume : DrawingElement
    {
        public DrawingExcavationVolume(string id, double volume, Point2D[] vertices)
        {
            ExcavationVolume = volume;
            // The suffix keeps the label's Id apart from the excavation's own id, for example
            // "exc1" becomes "exc1_volume".
            Id = GetExcavationVolumeId(id);
            Vertices = vertices;
        }

        public double ExcavationVolume { get; private set; }
        public Point2D[] Vertices { get; private set; }

        private string GetExcavationVolumeId(string excavationId)
        {
            return $"{excavationId}_volume";
        }
    }
}
