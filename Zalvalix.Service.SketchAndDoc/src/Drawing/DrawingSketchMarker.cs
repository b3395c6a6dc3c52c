/*
 * Wraps a SketchMarker as a drawing element that holds one position point and a description. The
 * position is converted from the marker's stored point through the supplied converter. AddPoint
 * sets a new position from world coordinates and also adds that point to NestedElements. Every id
 * is built from the marker index.
 */
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchMarker : DrawingElement
    {
        private DrawingSketchPoint _markerPosition;

        private string _description = string.Empty;
        private readonly int _markerIndex;

        private SketchMarker _sketchMarker;

        private readonly ICoordinateConverter _coordinateConverter;

        /// <summary>
        /// Creates a marker with no position or stored SketchMarker; MarkerPosition stays null
        /// until AddPoint or the setter assigns it.
        /// </summary>
        public DrawingSketchMarker(int markerIndex, ICoordinateConverter coordinateConverter)
        {
            _markerIndex = markerIndex;
            _coordinateConverter = coordinateConverter;

            NestedElements = new ElementCollection();
            Id = GetMarkerId();
        }

        public DrawingSketchMarker(SketchMarker marker, int markerIndex, ICoordinateConverter coordinateConverter)
        {
            _sketchMarker = marker;
            _markerIndex = markerIndex;
            _coordinateConverter = coordinateConverter;

            NestedElements = new ElementCollection();
            Id = GetMarkerId();
            // Id has to be set before this call, because the point id is the marker id followed by
            // "_p" and the marker index.
            _markerPosition = new DrawingSketchPoint(GetNextPointId(), marker.Position, _coordinateConverter);
            _description = marker.Description;
            NestedElements.Add(_markerPosition);
        }


        public DrawingSketchPoint MarkerPosition { get => _markerPosition; set => _markerPosition = value; }
        public string Description { get => _description; set => _description = value; }
        public SketchMarker SketchMarker => _sketchMarker;

        /// <summary>
        /// Replaces MarkerPosition and appends the point to the nested elements, returning its
        /// index there; an earlier position point stays in NestedElements.
        /// </summary>
        public int AddPoint(World2DPoint position, bool isVisible)
        {
            var point = new DrawingSketchPoint(GetNextPointId(), position) { IsVisible = isVisible };
            MarkerPosition = point;
            return NestedElements.AddGetIndex(point);
        }

        private string GetMarkerId() => $"marker{_markerIndex}";
        /// <summary>
        /// Example: with marker index 3, Id is "marker3" and every point id is "marker3_p3".
        /// </summary>
        private string GetNextPointId() => $"{Id}_p{_markerIndex}";
    }
}
