/*
 * An id plus a polygon of picture points, with no computation result, unlike SceneArea; Scene
 * keeps these in EnhanceAreas.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class SceneEnhanceArea
    {
        private IdType _id;
        private XmlSerializableList<PicturePoint> _vertices;
        
        public SceneEnhanceArea()
        {
            _id = new IdType();
            _vertices = new XmlSerializableList<PicturePoint>();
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
    }
}
