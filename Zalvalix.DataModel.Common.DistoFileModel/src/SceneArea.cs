/*
 * A polygon of picture-point vertices with its area computation result, a list of per-line
 * computation results, an id and a description. The constructor creates all collections and the
 * result, so none is null for a new area. Nothing here ties the number of line results to the
 * number of vertices. Scene keeps these in Areas and reports changes to them as Areas.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

    public class SceneArea
    {
        private IdType _id;
        private XmlSerializableList<PicturePoint> _vertices;
        private AreaComputationResult _computationResult;
        private string _description;
        private XmlSerializableList<LineComputationResult> _linesComputationResult;

        public SceneArea()
        {
            // Each new area gets a new IdType.
            _id = new IdType();
            _vertices = new XmlSerializableList<PicturePoint>();
            _computationResult = new AreaComputationResult();
            _linesComputationResult = new XmlSerializableList<LineComputationResult>();
        }

        public IdType Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public XmlSerializableList<PicturePoint> Vertices
        {
            get { return _vertices; }
            set { _vertices = value; }
        }

        public XmlSerializableList<LineComputationResult> LinesComputationResult
        {
            get { return _linesComputationResult; }
            set { _linesComputationResult = value; }
        }

        public AreaComputationResult ComputationResult
        {
            get { return _computationResult; }
            set { _computationResult = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
