/*
 * Wraps one SceneLine as a drawable line that owns two hidden endpoint elements and a label, all
 * held in NestedElements. Child ids come from the line's Id and from how many children exist when
 * each child is made. For a line id "7", the start point becomes "7_p1", the end point "7_p2" and
 * the label "7_label". So Id must be set, and each point added, before the next id is built.
 * ComputedLength and MeasuredLength give NaN when there is no usable value.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingSceneLine : DrawingElement
    {
        private const string LineWithoutSceneLine = "TEMP";
        private readonly SceneLine _sceneLine;
        private readonly DrawingSceneLineLabel _label;
        private DrawingScenePoint _startPoint;
        private DrawingScenePoint _endPoint;

        /// <summary>
        /// NaN when the scene line, its computation result or that result's length is missing, or
        /// when an endpoint has a calculator that reports it as not measurable.
        /// </summary>
        public double ComputedLength
        {
            get
            {
                if (_sceneLine?.ComputationResult?.Length != null)
                {
                    // line is measurable only when all points are
                    if ((_startPoint.Calculator == null || _startPoint.IsMeasureable) &&
                        (_endPoint.Calculator == null || _endPoint.IsMeasureable))
                    {
                        return _sceneLine.ComputationResult.Length.Value;
                    }
                }

                return double.NaN;
            }
        }

        /// <summary>
        /// A measured length within double.Epsilon of zero counts as no measurement and gives NaN,
        /// as does a missing scene line.
        /// </summary>
        public double MeasuredLength => _sceneLine != null && Math.Abs(_sceneLine.MeasuredLength) > double.Epsilon ? _sceneLine.MeasuredLength : double.NaN;

        public DrawingScenePoint StartPoint
        {
            get => _startPoint;
            set => _startPoint = value;
        }

        public DrawingScenePoint EndPoint
        {
            get => _endPoint;
            set => _endPoint = value;
        }

        public SceneLine SceneLine => _sceneLine;

        /// <summary>
        /// Builds a new collection on every read: this line first, then its nested elements as
        /// GetAllElement returns them.
        /// </summary>
        public ElementCollection AllElements
        {
            get
            {
                ElementCollection collection = new ElementCollection();
                collection.Add(this);
                collection.Add(NestedElements.GetAllElement());
                return collection;
            }
        }

        public DrawingSceneLineLabel Label => _label;
        /// <summary>
        /// Both line and line.ComputationResult are dereferenced without checks, so neither may be
        /// null.
        /// </summary>
        public DrawingSceneLine(SceneLine line)
        {
            _sceneLine = line;

            Id = line.Id.Id.ToString();

            NestedElements = new ElementCollection();

            _startPoint = CoordinateConverter.Convert(line.StartPoint);
            // The count is 0 here, so the start point gets "_p1". Adding it before the end point's
            // id is built makes that id "_p2".
            _startPoint.Id = GetNextPointId();
            _startPoint.IsVisible = false;
            // ScenePoint links each drawing endpoint to the computed scene point for that end.
            _startPoint.ScenePoint = line.ComputationResult.StartPoint;
            NestedElements.Add(_startPoint);

            _endPoint = CoordinateConverter.Convert(line.EndPoint);
            _endPoint.Id = GetNextPointId();
            _endPoint.IsVisible = false;
            _endPoint.ScenePoint = line.ComputationResult.EndPoint;
            NestedElements.Add(_endPoint);

            _label = new DrawingSceneLineLabel(this, GetLabelId());
            NestedElements.Add(_label);
        }

        [Obsolete("use DrawingSceneLine(SceneLine line) instead")]
        public DrawingSceneLine()
        {
            // Neither point is added to NestedElements, so both ids are built from an empty
            // collection and both come out as "TEMP_p1". The first AddPoint call then replaces the
            // start point.
            NestedElements = new ElementCollection();
            Id = LineWithoutSceneLine;
            _startPoint = new DrawingScenePoint(GetNextPointId(), new World2DPoint(), SnappingType.No);
            _startPoint.IsVisible = false;
            _endPoint = new DrawingScenePoint(GetNextPointId(), new World2DPoint(), SnappingType.No);
            _endPoint.IsVisible = false;
            _label = new DrawingSceneLineLabel(this, GetLabelId());
            NestedElements.Add(_label);
        }

        [Obsolete("use DrawingSceneLine(SceneLine line) instead")]
        public DrawingSceneLine(World2DPoint start, World2DPoint end, string id)
        {
            NestedElements = new ElementCollection();
            Id = id;
            _startPoint = new DrawingScenePoint(GetNextPointId(), start, SnappingType.No);
            NestedElements.Add(_startPoint);
            _startPoint.IsVisible = false;
            _endPoint = new DrawingScenePoint(GetNextPointId(), end, SnappingType.No);
            _endPoint.IsVisible = false;
            NestedElements.Add(_endPoint);
            _label = new DrawingSceneLineLabel(this, GetLabelId());
            NestedElements.Add(_label);
        }

        /// <summary>
        /// Sets the start point while it is not among the nested elements yet; any later call
        /// replaces the end point, in the nested elements too.
        /// </summary>
        public void AddPoint(World2DPoint position, SnappingType snappingType)
        {
            if (!NestedElements.Contains(_startPoint))
            {
                _startPoint = new DrawingScenePoint(GetNextPointId(), position, snappingType);
                NestedElements.Add(_startPoint);
            }
            else
            {
                NestedElements.Remove(_endPoint);
                // The new id is based on the child count after the old end point is removed.
                _endPoint = new DrawingScenePoint(GetNextPointId(), position, snappingType);
                NestedElements.Add(_endPoint);
            }
        }

        private string GetNextPointId()
        {
            return $"{Id}_p{NestedElements.Count + 1}";
        }

        private string GetLabelId()
        {
            return $"{Id}_label";
        }
    }
}
