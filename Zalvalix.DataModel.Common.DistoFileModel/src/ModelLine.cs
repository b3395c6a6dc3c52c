/*
 * A line measured between two picture points, with its own id, line type, computation result,
 * measured length and description, building on MeasurementBase. The constructor creates the id,
 * both points and the computation result, so a new line has none of these null. The setters accept
 * any value, null included, and nothing here checks that the points differ or that MeasuredLength
 * matches the computed result.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

    public class ModelLine : MeasurementBase
    {
        private IdType _id;
        private ModelLineType _lineType;
        private PicturePoint _startPoint;
        private PicturePoint _endPoint;
        private LineComputationResult _computationResult;
        private double _measuredLength;
        private string _description;

        public ModelLine()
        {
            // Each new line gets a new IdType; a deserializer or caller that sets Id replaces it.
            _id = new IdType();
            _startPoint = new PicturePoint();
            _endPoint = new PicturePoint();
            _computationResult = new LineComputationResult();
        }

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public ModelLineType LineType
        {
            get { return _lineType; }
            set { _lineType = value; }
        }
        public PicturePoint StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }
        public PicturePoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        public LineComputationResult ComputationResult
        {
            get { return _computationResult; }
            set { _computationResult = value; }
        }

        public double MeasuredLength
        {
            get { return _measuredLength; }
            set { _measuredLength = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
