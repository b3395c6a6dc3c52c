/*
 * Represents a sketch label as a drawing element with one position point. One constructor creates
 * a hidden placeholder point. The other builds the point from an existing SketchLabel through the
 * coordinate converter and nests it. AddPoint later replaces the position and appends the new
 * point. Ids come from the label index and the current Id.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchLabel : DrawingElement
    {
        private DrawingSketchPoint _sketchLabelPosition;
        private SketchLabel _sketchLabelText;
        private readonly int _labelIndex;
        private readonly ICoordinateConverter _coordinateConverter;

        public DrawingSketchLabel(int labelIndex, ICoordinateConverter coordinateConverter)
        {
            _labelIndex = labelIndex;
            _coordinateConverter = coordinateConverter;
            // GetNextLabelId reads Id itself, so the label id is built from whatever Id holds
            // before this assignment. The point id is derived afterwards from the new label id.
            // For example, with labelIndex 3 the point id is the label id followed by "_p3".
            Id = GetNextLabelId();
            InitializeLabel();
        }

        public DrawingSketchLabel(SketchLabel label, int labelIndex, ICoordinateConverter coordinateConverter)
        {
            _labelIndex = labelIndex;
            _sketchLabelText = label;
            _coordinateConverter = coordinateConverter;
            InitializeLabel(label);
        }

        public DrawingSketchPoint SketchLabelPosition
        {
            get { return _sketchLabelPosition; }
            set { _sketchLabelPosition = value; }
        }

        public SketchLabel SketchLabelText
        {
            get { return _sketchLabelText; }
            set { _sketchLabelText = value; }
        }

        public int AddPoint(World2DPoint position, bool isVisible)
        {
            // The new point becomes the position, and the index from AddGetIndex is what the
            // caller receives. An earlier position point already in NestedElements is not removed.
            var point = new DrawingSketchPoint(GetNextPointId(), position) { IsVisible = isVisible };
            SketchLabelPosition = point;
            return NestedElements.AddGetIndex(point);
        }

        private void InitializeLabel()
        {
            NestedElements = new ElementCollection();
            // Unlike the SketchLabel path, this placeholder is not added to NestedElements. It is
            // reachable only through SketchLabelPosition.
            _sketchLabelPosition = new DrawingSketchPoint(GetNextPointId(), new World2DPoint());
            _sketchLabelPosition.IsVisible = false;
        }

        private void InitializeLabel(SketchLabel label)
        {
            Id = GetNextLabelId();
            NestedElements = new ElementCollection();
            // The stored label position is mapped through the coordinate converter. The point
            // starts hidden but is nested.
            _sketchLabelPosition = new DrawingSketchPoint(GetNextPointId(), label.Position, _coordinateConverter);
            _sketchLabelPosition.IsVisible = false;
            NestedElements.Add(_sketchLabelPosition);
        }

        private string GetNextLabelId()
        {
            return $@"{Id}label{_labelIndex}";
        }

        private string GetNextPointId()
        {
            return $@"{Id}_p{_labelIndex}";
        }
    }
}
