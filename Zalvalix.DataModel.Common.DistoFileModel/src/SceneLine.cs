/*
 * A measured line between two picture points, with id, computation result, measured length and
 * description, building on MeasurementBase. It matches ModelLine except that it has no line type.
 * The constructor creates the id, both points and the result. Scene keeps these in Lines and
 * reports changes to them as Lines.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

    public class SceneLine : MeasurementBase
    {
        private IdType _id;
        private PicturePoint _startPoint;
        private PicturePoint _endPoint;
        private LineComputationResult _computationResult;
        
        private double _measuredLength;
        private string _description;

        public SceneLine()
        {
            // New IdType for each line; setting Id replaces it.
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
